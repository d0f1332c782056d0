/*
 * Keeps a count for each distinct value in a max-heap ordered by that count, so the most frequent
 * or heaviest value can be read or taken first. The heap lives in a List indexed from 1, with a
 * sentinel bucket at index 0 added on first use, so Count is size + 1 while things are consistent.
 * add finds an existing value by linear scan and raises its count, or appends a new bucket; either
 * way the bucket is then sifted up. remove swaps the root with the last bucket, drops it and sifts
 * down.
 */
using UnityEngine;
using Assets.YomiAssets.Scripts.Data;
using System.Collections.Generic;

namespace Assets.YomiAssets.Scripts.Data
{
	public class AdaptablePriorityQueue<V>
	{

		/// <summary>
		/// Heap storage: index 0 holds the sentinel, the children of index i sit at 2i and 2i+1,
		/// and its parent at i/2.
		/// </summary>
		private List<Bucket<V>> dataArray;
		/// <summary>
		/// Number of real buckets, excluding the sentinel; it is also the index of the last bucket.
		/// </summary>
		private int size;

		public AdaptablePriorityQueue()
		{
			// Starts with capacity 11. resize doubles the capacity once size exceeds half of it,
			// for example after the sixth distinct value, since 6 > 11 / 2 = 5.
			dataArray = new List<Bucket<V>>(11);
			size = 0;
		}

		public void add(V value)
		{
			// size >= Count means the Count == size + 1 relationship has broken; these checks only
			// log and never stop the operation.
			if (size > 0 && size >= dataArray.Count)
			{
				Debug.Log("size goes in : " + size + "countcheck: " + dataArray.Count);
			}
			// The sentinel is added only while the list is empty; removing the last real bucket
			// leaves it in place, so it is never added twice.
			if (dataArray.Count == 0)
			{
				dataArray.Add(new Bucket<V>(-1, value));
			}
			// Linear search over indices 1..size, so each add costs time proportional to size
			// before any heap work.
			for (int i = 1; i < (size + 1); i++)
			{
				if (dataArray[i].getValue().Equals(value))
				{
					dataArray[i].setData(dataArray[i].getData() + 1);
					// Only the count rose, so sifting up is enough to restore order around this
					// bucket.
					heapifyUp(i);

					if (size > dataArray.Capacity / 2)
					{
						resize();
					}
					if (size >= dataArray.Count)
					{
						Debug.Log("size comes out: " + size + " count check: " + dataArray.Count);
					}
					return;
				}
			}
			// A new value starts at count 1 at index size + 1, the end of the heap.
			dataArray.Add(new Bucket<V>(1, value));
			size++;
			heapifyUp(size);

			if (size > dataArray.Capacity / 2)
			{
				resize();
			}
			if (size >= dataArray.Count)
			{
				Debug.Log("size comes out: " + size + " count check: " + dataArray.Count);
			}
		}

		public void add(V value, int data)
		{
			if (size > 0 && size >= dataArray.Count)
			{
				Debug.Log("size goes in : " + size + "countcheck: " + dataArray.Count);
			}
			if (dataArray.Count == 0)
			{
				dataArray.Add(new Bucket<V>(-1, value));
			}
			for (int i = 1; i < (size + 1); i++)
			{
				if (size >= dataArray.Count)
				{
					Debug.Log("i: " + i + " size: " + size + " count check: " + dataArray.Count);
				}
				if (dataArray[i].getValue().Equals(value))
				{
					// data is added to the existing count rather than replacing it; a new value
					// starts at data instead of 1.
					dataArray[i].setData(dataArray[i].getData() + data);
					heapifyUp(i);

					if (size > dataArray.Capacity / 2)
					{
						resize();
					}
					if (size >= dataArray.Count)
					{
						Debug.Log("size comes out: " + size + " count check: " + dataArray.Count);
					}
					return;
				}
			}
			dataArray.Add(new Bucket<V>(data, value));
			size++;
			heapifyUp(size);

			if (size > dataArray.Capacity / 2)
			{
				resize();
			}
			if (size >= dataArray.Count)
			{
				Debug.Log("size comes out: " + size + " countCheck" + dataArray.Count);
			}
		}

		/// <summary>
		/// Copies every entry, the sentinel included, into a new list with twice the capacity,
		/// keeping each index unchanged.
		/// </summary>
		public void resize()
		{
			List<Bucket<V>> resizedList = new List<Bucket<V>>(dataArray.Capacity * 2);
			for (int i = 0; i < dataArray.Count; i++)
			{
				if (size >= dataArray.Count)
				{
					Debug.Log("size: " + size + " capacity: " + dataArray.Capacity + "count " + dataArray.Count);
				}
				resizedList.Insert(i, dataArray[i]);
			}
			if (resizedList.Count != dataArray.Count)
			{
				Debug.Log("Resize Error!!!: resize count: " + resizedList.Count + " data count: " + dataArray.Count);
			}
			dataArray = resizedList;
		}

		public bool isEmpty()
		{
			if (size == 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public Bucket<V> peek()
		{
			if (size > 0)
			{
				// Index 1 is the root, the bucket with the highest count; an empty queue yields
				// null.
				return dataArray[1];
			}
			return null;
		}

		public Bucket<V> remove()
		{
			if (size >= dataArray.Count)
			{
				Debug.Log("remove in: " + size + " count check: " + dataArray.Count);
			}

			if (size > 0)
			{
				Bucket<V> answer = dataArray[1];

				if (size > 1)
				{
					// Moving the last bucket to the root lets RemoveAt take the old root off the
					// end without shifting other buckets.
					swap(1, size);

					dataArray.RemoveAt(size);
					size--;

					heapifyDown(1);
					dataArray.TrimExcess();


					if (size >= dataArray.Count)
					{
						Debug.Log("size comes out: " + size + " countcheck: " + dataArray.Count);
					}
					return answer;
				}
				// Single-bucket case: writes every stored entry to the log, then removes index 1
				// and leaves only the sentinel.
				int j = 0;
				foreach (Bucket<V> v in dataArray)
				{
					if (v != null)
					{
						Debug.Log("E: " + j + v.getData() + v.getValue());
					}
					Debug.Log("E: " + j);
					j++;
				}
				dataArray.RemoveAt(size);
				size--;
				if (size >= dataArray.Count)
				{
					Debug.Log("removed success: " + size + " count check: " + dataArray.Count);
				}
				dataArray.TrimExcess();
				return answer;
			}
			if (size >= dataArray.Count)
			{
				Debug.Log("removed: " + size + " count check: " + dataArray.Count);
			}
			return null;
		}

		public int getSize()
		{
			return size;
		}

		private void heapifyUp(int arrayIndex)
		{
			if (arrayIndex == 1)	//base case
			{
				return;
			}

			// Strict comparison: a bucket equal to its parent stays put. For example, index 5 is
			// compared with index 2.
			if (dataArray[arrayIndex].getData() > dataArray[arrayIndex / 2].getData())
			{
				swap(arrayIndex, arrayIndex / 2);
				heapifyUp(arrayIndex/2);
			}
		}

		private void heapifyDown(int arrayIndex)
		{
			if (arrayIndex > size)	//base case
			{
				return;
			}
			// Both children exist and the left one is larger. A swap happens only if the left
			// child beats the parent; otherwise the parent already outranks both and sifting
			// stops.
			if (((arrayIndex*2)+1) <= size && dataArray[arrayIndex*2].getData() > dataArray[(arrayIndex*2)+1].getData())
			{
				if (dataArray[arrayIndex].getData() < dataArray[arrayIndex * 2].getData())
				{
					swap(arrayIndex, arrayIndex * 2);
					heapifyDown(arrayIndex*2);
				}
			}
			else if (((arrayIndex*2)+1) <= size && dataArray[arrayIndex].getData() < dataArray[(arrayIndex*2)+1].getData())
			{
				// Reached when the right child is at least as large as the left, so ties go to the
				// right child.
				swap(arrayIndex, (arrayIndex*2)+1);
				heapifyDown((arrayIndex*2)+1);
			}
			else if ((arrayIndex*2) <= size && dataArray[arrayIndex].getData() < dataArray[arrayIndex*2].getData())
			{
				// In effect only the case where index 2i is the last bucket, because every other
				// case was settled above.
				swap(arrayIndex, arrayIndex * 2);
				heapifyDown(arrayIndex*2);
			}
		}

		/// <summary>
		/// Exchanges two buckets by index. When Count no longer exceeds size, it logs each stored
		/// value first and then swaps anyway.
		/// </summary>
		private void swap(int putOn, int pulledOff)
		{
			if (size >= dataArray.Count)
			{
				Debug.Log("ERROR!!! : swapin size: " + size + "swapin " + " count" + dataArray.Count);
				foreach (Bucket<V> val in dataArray)
				{
					Debug.Log("stuff " + val.getValue());
				}
			}

			Bucket<V> temp = dataArray[pulledOff];

			dataArray[pulledOff] = dataArray[putOn];
			dataArray[putOn] = temp;
		}

	}

	/// <summary>
	/// Pairs an int count or weight (data) with the value it belongs to; only data can change after
	/// construction.
	/// </summary>
	public class Bucket<V>
	{

		private int data;
		private V value;

		public Bucket(int data, V value)
		{
			this.data = data;
			this.value = value;
		}

		public int getData()
		{
			return data;
		}

		public void setData(int data)
		{
			this.data = data;
		}

		public V getValue()
		{
			return value;
		}
	}
}
