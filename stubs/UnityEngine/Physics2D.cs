// Stand-in for the Unity engine: axis-aligned 2D box colliders, casts and trigger messages. No part of the game.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal virtual bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.isPrefab && !gameObject.destroyed; } }
        internal virtual void Bounds(out Vector2 min, out Vector2 max) { min = max = transform.position; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal override void Bounds(out Vector2 min, out Vector2 max)
        {
            // Own and parent scales are applied but rotation is not, so a rotated box stays
            // axis-aligned here, unlike in Unity.
            Vector3 scale = transform.localScale;
            for (Transform t = transform.parent; t != null; t = t.parent) scale = Vector3.Scale(scale, t.localScale);
            Vector2 centre = (Vector2)transform.position + new Vector2(offset.x * scale.x, offset.y * scale.y);
            Vector2 half = new Vector2(Math.Abs(size.x * scale.x) / 2, Math.Abs(size.y * scale.y) / 2);
            min = centre - half;
            max = centre + half;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics2D
    {
        internal static IEnumerable<Collider2D> All()
        {
            foreach (GameObject go in Host.objects.ToArray())
                foreach (Component c in go.components)
                    if (c is Collider2D col && col.Live) yield return col;
        }

        // Every collider that the box touches on its sweep, nearest first, those it starts in included.
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance)
        {
            // The angle argument is ignored, so the swept box is always axis-aligned, whereas
            // Unity rotates it by angle.
            var hits = new List<RaycastHit2D>();
            Vector2 dir = direction.normalized;
            foreach (Collider2D c in All())
            {
                c.Bounds(out Vector2 min, out Vector2 max);
                min -= size / 2;
                max += size / 2;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                if (!Slab(origin.x, dir.x, min.x, max.x, ref enter, ref exit)) continue;
                if (!Slab(origin.y, dir.y, min.y, max.y, ref enter, ref exit)) continue;
                if (enter < exit && enter <= distance && exit > 0)
                    hits.Add(new RaycastHit2D { collider = c, distance = Math.Max(0, enter) });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Slab(float start, float d, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(d) < 1e-6f) return start > min && start < max;
            float t1 = (min - start) / d, t2 = (max - start) / d;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return true;
        }

        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB)
        {
            Vector2 min = new Vector2(Math.Min(pointA.x, pointB.x), Math.Min(pointA.y, pointB.y));
            Vector2 max = new Vector2(Math.Max(pointA.x, pointB.x), Math.Max(pointA.y, pointB.y));
            return All().Where(c => Overlaps(c, min, max, true)).ToArray();
        }

        public static Collider2D[] OverlapPointAll(Vector2 point) { return OverlapAreaAll(point, point); }

        static bool Overlaps(Collider2D c, Vector2 min, Vector2 max, bool inclusive)
        {
            c.Bounds(out Vector2 cmin, out Vector2 cmax);
            if (inclusive) return cmin.x <= max.x && min.x <= cmax.x && cmin.y <= max.y && min.y <= cmax.y;
            return cmin.x < max.x && min.x < cmax.x && cmin.y < max.y && min.y < cmax.y;
        }

        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static bool Holds(GameObject a, GameObject b)
        {
            for (Transform t = b.transform; t != null; t = t.parent) if (t.gameObject == a) return true;
            return false;
        }

        // Sends OnTriggerEnter2D/OnTriggerExit2D for pairs that began or stopped touching.
        internal static void SendTriggers()
        {
            Collider2D[] live = All().ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    // A pair gets trigger messages without any Rigidbody2D, which Unity requires
                    // on at least one of the two objects.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (Holds(a.gameObject, b.gameObject) || Holds(b.gameObject, a.gameObject)) continue;
                    b.Bounds(out Vector2 min, out Vector2 max);
                    if (Overlaps(a, min, max, false)) now.Add((a, b));
                }
            touching.RemoveWhere(p => !p.Item1.Live || !p.Item2.Live);
            foreach (var p in now.Where(p => !touching.Contains(p) && !touching.Contains((p.Item2, p.Item1))).ToArray())
            {
                touching.Add(p);
                Send(p, "OnTriggerEnter2D");
            }
            foreach (var p in touching.Where(p => !now.Contains(p) && !now.Contains((p.Item2, p.Item1))).ToArray())
            {
                touching.Remove(p);
                Send(p, "OnTriggerExit2D");
            }
        }

        static void Send((Collider2D, Collider2D) p, string message)
        {
            if (p.Item1.Live && p.Item2.Live) p.Item1.gameObject.SendMessage(message, p.Item2);
            if (p.Item1.Live && p.Item2.Live) p.Item2.gameObject.SendMessage(message, p.Item1);
        }

        internal static void Clear() { touching.Clear(); }
    }
}
