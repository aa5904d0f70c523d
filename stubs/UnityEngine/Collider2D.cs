// Stand-in for the Unity engine's 2D colliders: Collider2D, BoxCollider2D, CircleCollider2D
// (plain shapes: axis-aligned boxes and circles at the transform plus offset, scaled, rotation ignored).
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal Vector2 Scale2 { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal Vector2 Center
        {
            get { Vector3 s = transform.lossyScale; return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y); }
        }
        /// <summary>Half the size of the shape's box (its bounding box for a circle).</summary>
        internal virtual Vector2 HalfSize => Vector2.zero;
        internal virtual bool IsCircle => false;
        internal float Radius => HalfSize.x;

        public Bounds bounds => new Bounds(Center, HalfSize * 2f);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 HalfSize => Vector2.Scale(size, Scale2) / 2f;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override bool IsCircle => true;
        internal override Vector2 HalfSize { get { Vector2 s = Scale2; float r = radius * Math.Max(s.x, s.y); return new Vector2(r, r); } }
    }
}
