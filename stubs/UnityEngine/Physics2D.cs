// Stand-in for the Unity engine's Physics2D (plain: casts and overlaps against the enabled colliders of active
// objects on the mask's layers, bodies moved by their velocity, and the trigger messages, once a frame).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int AllLayers = -1;
        public const int DefaultRaycastLayers = -5;

        static Dictionary<(int, int), (Collider2D a, Collider2D b)> _touching = new Dictionary<(int, int), (Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() =>
            EngineLoop.LiveObjects.SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled && !c.destroyed).ToList();

        static IEnumerable<Collider2D> Candidates(int layerMask) =>
            Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0);

        // Shapes

        static bool Overlap(Vector2 ca, Vector2 ha, bool circleA, Vector2 cb, Vector2 hb, bool circleB)
        {
            if (circleA && circleB) { float r = ha.x + hb.x; return (ca - cb).sqrMagnitude < r * r; }
            if (circleA || circleB)
            {
                Vector2 cc = circleA ? ca : cb, bc = circleA ? cb : ca, bh = circleA ? hb : ha;
                float r = circleA ? ha.x : hb.x;
                var closest = new Vector2(Mathf.Clamp(cc.x, bc.x - bh.x, bc.x + bh.x), Mathf.Clamp(cc.y, bc.y - bh.y, bc.y + bh.y));
                return (closest - cc).sqrMagnitude < r * r;
            }
            return Math.Abs(ca.x - cb.x) < ha.x + hb.x && Math.Abs(ca.y - cb.y) < ha.y + hb.y;
        }

        static bool Overlap(Collider2D a, Collider2D b) => Overlap(a.Center, a.HalfSize, a.IsCircle, b.Center, b.HalfSize, b.IsCircle);

        /// <summary>Sweeps a point (or a box of half size <paramref name="box"/>) from origin along dir, against one collider: how far it goes before touching.</summary>
        static bool Cast(Collider2D c, Vector2 origin, Vector2 dir, float distance, Vector2 box, out RaycastHit2D hit)
        {
            hit = default;
            Vector2 center = c.Center;
            float t;
            if (c.IsCircle && box == Vector2.zero)
            {
                float r = c.Radius;
                Vector2 m = origin - center;
                float b = Vector2.Dot(m, dir), k = m.sqrMagnitude - r * r;
                if (k <= 0f) t = 0f;
                else
                {
                    float disc = b * b - k;
                    if (b > 0f || disc < 0f) return false;
                    t = -b - (float)Math.Sqrt(disc);
                }
            }
            else
            {
                // Against a circle collider, a box cast tests the box given by the circle's
                // HalfSize, so it can hit near the corners where Unity's exact circle sweep would
                // miss.
                Vector2 half = c.HalfSize + box, min = center - half, max = center + half;
                float tMin = 0f, tMax = distance;
                for (int axis = 0; axis < 2; axis++)
                {
                    if (Math.Abs(dir[axis]) < 1e-9f)
                    {
                        if (origin[axis] < min[axis] || origin[axis] > max[axis]) return false;
                        continue;
                    }
                    float t1 = (min[axis] - origin[axis]) / dir[axis], t2 = (max[axis] - origin[axis]) / dir[axis];
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    tMin = Math.Max(tMin, t1);
                    tMax = Math.Min(tMax, t2);
                    if (tMin > tMax) return false;
                }
                t = tMin;
            }
            if (t > distance) return false;
            hit = new RaycastHit2D { collider = c, distance = t };
            return true;
        }

        static RaycastHit2D[] CastAll(Vector2 origin, Vector2 direction, float distance, Vector2 box, int layerMask)
        {
            Vector2 dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var c in Candidates(layerMask))
                if (Cast(c, origin, dir, distance, box, out var hit)) hits.Add(hit);
            return hits.OrderBy(h => h.distance).ToArray();
        }

        // Casts

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            CastAll(origin, direction, distance, Vector2.zero, layerMask);
        /// <summary>
        /// The angle argument is ignored here, as it is in OverlapBoxAll below, so the box stays
        /// axis-aligned, while Unity turns it by that many degrees.
        /// </summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            CastAll(origin, direction, distance, size / 2f, layerMask).FirstOrDefault();

        // Overlaps

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers) =>
            Candidates(layerMask).Where(c => Overlap(point, size / 2f, false, c.Center, c.HalfSize, c.IsCircle)).ToArray();

        // The frame's physics step, called by EngineLoop after FixedUpdate.

        /// <summary>Moves the bodies by their velocity, then sends OnTriggerExit2D, OnTriggerEnter2D and
        /// OnTriggerStay2D to both sides of each pair of overlapping colliders of which one is a trigger
        /// (and to the object holding a child collider's Rigidbody2D). Nothing runs while time is stopped.</summary>
        internal static void StepTriggers()
        {
            if (Time.timeScale <= 0f) return;
            foreach (var body in EngineLoop.LiveObjects.SelectMany(g => g.GetComponents<Rigidbody2D>()).ToList())
                body.Step(Time.deltaTime);

            var colliders = Colliders();
            var now = new Dictionary<(int, int), (Collider2D a, Collider2D b)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Unity sends trigger messages only when at least one side has a Rigidbody2D,
                    // but here any pair with a trigger counts, even two colliders without a body.
                    if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject) continue;
                    Rigidbody2D body = a.attachedRigidbody;
                    if (body != null && body == b.attachedRigidbody) continue;
                    if (Overlap(a, b)) now[Key(a, b)] = (a, b);
                }

            foreach (var pair in _touching)
                if (!now.ContainsKey(pair.Key)) Notify(pair.Value.a, pair.Value.b, "OnTriggerExit2D");
            foreach (var pair in now)
                Notify(pair.Value.a, pair.Value.b, _touching.ContainsKey(pair.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            _touching = now;
        }

        static (int, int) Key(Collider2D a, Collider2D b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x, y) : (y, x);
        }

        static void Notify(Collider2D a, Collider2D b, string message)
        {
            Send(a, b, message);
            Send(b, a, message);
        }

        // A destroyed or inactive side hears nothing; its partner still does.
        static void Send(Collider2D self, Collider2D other, string message)
        {
            if (self == null || !self.gameObject.activeInHierarchy) return;
            EngineLoop.Send(self.gameObject, message, other);
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) EngineLoop.Send(body.gameObject, message, other);
        }
    }
}
