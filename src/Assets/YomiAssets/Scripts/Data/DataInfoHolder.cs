/*
 * Holds the tallies the game collects, one counting queue per category, in a singleton component
 * that is created on demand. The first access to Instance creates a DataCollector GameObject, and
 * adding the component runs Awake, which builds the empty queues. The update methods feed
 * identifiers into the queues. classifyPlayer reads the top two weapon counts and adds a
 * designation to GamePlanInference. ReInit clears every tally by replacing the queues.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.YomiAssets.Scripts.Data;

namespace Assets.YomiAssets.Scripts.Data
{
	public class DataInfoHolder : MonoBehaviour
	{
		//public properties
		public AdaptablePriorityQueue<string> WeaponPreference;
		public AdaptablePriorityQueue<string> GamePlanInference;
		public AdaptablePriorityQueue<string> DeathTracking;
		public AdaptablePriorityQueue<string> SkilledDefense;
		public AdaptablePriorityQueue<string> DefensiveAccuracy;
		public AdaptablePriorityQueue<string> DamageRatio;

		//property for singleton access
		private static DataInfoHolder single;
		/// <summary>
		/// single is assigned only here, so a DataInfoHolder created any other way is never what
		/// Instance returns.
		/// </summary>
		public static DataInfoHolder Instance
		{
			get
			{
				if (single == null)
				{
					GameObject dataCollector = new GameObject("DataCollector");
					single = dataCollector.AddComponent<DataInfoHolder>();
					return single;
				}
				else
				{
					return single;
				}
			}
		}

		void Awake()
		{
			WeaponPreference = new AdaptablePriorityQueue<string>();
			DeathTracking = new AdaptablePriorityQueue<string>();
			SkilledDefense = new AdaptablePriorityQueue<string>();
			GamePlanInference = new AdaptablePriorityQueue<string>();
			DamageRatio = new AdaptablePriorityQueue<string>();
			DefensiveAccuracy = new AdaptablePriorityQueue<string>();
		}

		void Update()
		{
		}

		/// <summary>
		/// Replaces all six queues with new empty ones; anyone still holding a reference to an old
		/// queue keeps its old counts.
		/// </summary>
		public void ReInit()
		{
			WeaponPreference = new AdaptablePriorityQueue<string>();
			DeathTracking = new AdaptablePriorityQueue<string>();
			SkilledDefense = new AdaptablePriorityQueue<string>();
			GamePlanInference = new AdaptablePriorityQueue<string>();
			DamageRatio = new AdaptablePriorityQueue<string>();
			DefensiveAccuracy = new AdaptablePriorityQueue<string>();
		}

		//methods used for updating the data set
		public void updateWeaponPreference(string identifier)
		{
			WeaponPreference.add(identifier);
		}

		public void updateWeaponPreference(string identifier, int priority)
		{
			WeaponPreference.add(identifier, priority);
		}

		public void updateGamePlanInference(string identifier)
		{
			GamePlanInference.add(identifier);
		}

		public void updateGamePlanInference(string identifier, int priority)
		{
			GamePlanInference.add(identifier, priority);
		}

		/// <summary>
		/// Each element adds one to its count, so a duplicate counts once per occurrence: the list
		/// a, b, a gives a 2 and b 1.
		/// </summary>
		public void updateDeathTracking(List<string> identifierArray)
		{
			foreach (string val in identifierArray)
			{
				DeathTracking.add(val);
			}
		}

		public void updateSkilledDefense(string identifier)
		{
			SkilledDefense.add(identifier);
		}

		public void updateSkilledDefense(string identifier, int priority)
		{
			SkilledDefense.add(identifier, priority);
		}

		public void updateDamageRatio(string identifier)
		{
			DamageRatio.add(identifier);
		}

		public void updateDamageRatio(string identifier, int priority)
		{
			DamageRatio.add(identifier, priority);
		}

		public void classifyPlayer()
		{
			string newestDesignation;

			// With no weapon use recorded yet there is nothing to classify.
			Bucket<string> player1WeaponPref = WeaponPreference.remove();
			if (player1WeaponPref == null)
				return;
			// Both top buckets are removed to reach the runner-up, then put back with their counts
			// through add(value, data), which leaves the tallies unchanged.
			Bucket<string> player2WeaponPref = WeaponPreference.remove();
			WeaponPreference.add(player1WeaponPref.getValue(), player1WeaponPref.getData());
			if (player2WeaponPref != null)
			{
				WeaponPreference.add(player2WeaponPref.getValue(), player2WeaponPref.getData());
				// Runner-up count over top count. For example, 6 / 10 = 0.6 gives balanced and 4 /
				// 10 = 0.4 gives the top weapon's name; equal counts give 1, which is balanced.
				float ratio = ((float)player2WeaponPref.getData() / player1WeaponPref.getData());
				if (ratio > 0.5f)
				{
					newestDesignation = "balanced";
				}
				else
				{
					newestDesignation = player1WeaponPref.getValue();
				}
			}
			else
			{
				newestDesignation = player1WeaponPref.getValue();
			}

			// With non-negative counts, the designation ends up above the current top. Because
			// add(value, data) adds to an existing count, an existing count of 2 with a top of 3
			// becomes 2 + 4 = 6, and a new designation enters at 4.
			if(GamePlanInference.isEmpty())
				this.updateGamePlanInference(newestDesignation);
			else
				this.updateGamePlanInference(newestDesignation, GamePlanInference.peek().getData() + 1);
		}
	}
}
