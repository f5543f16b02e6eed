// Stand-in for UnityEngine.Collider2D, BoxCollider2D and Collision2D: box shapes in world space through the object's transform, kept in the 2D physics registry.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour, IActivationListener
    {
        bool m_IsTrigger;
        Vector2 m_Offset;

        public Collider2D() { Physics2D.Register(this); }

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.m_Parent)
                    foreach (var c in t.m_GameObject.m_Components)
                        if (c is Rigidbody2D rb && !rb.m_Destroyed) return rb;
                return null;
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            var p = new Vector2[4];
            return Participates && GetCorners(p) && Physics2D.Contains(p, point);
        }

        // In the simulation: enabled, on a live object, and not on a Rigidbody2D that is switched off.
        internal bool Participates
        {
            get
            {
                if (m_Destroyed || m_GameObject == null || !enabled || !m_GameObject.Live) return false;
                var rb = attachedRigidbody;
                return rb == null || rb.simulated;
            }
        }

        // The shape's four corners in world space, in order around it; false when the collider has no shape.
        internal virtual bool GetCorners(Vector2[] p) { return false; }

        void IActivationListener.OnActivationChanged() { if (!Participates) Physics2D.DropContacts(this, null); }
    }

    public class BoxCollider2D : Collider2D
    {
        Vector2 m_Size = Vector2.one;
        public Vector2 size { get { return m_Size; } set { m_Size = value; } }

        internal override bool GetCorners(Vector2[] p)
        {
            var t = transform;
            if (t == null) return false;
            Vector3 pos = t.position, s = t.lossyScale;
            Quaternion r = t.rotation;
            Vector2 o = offset, h = m_Size * 0.5f;
            p[0] = pos + r * Vector3.Scale(s, new Vector3(o.x - h.x, o.y - h.y, 0f));
            p[1] = pos + r * Vector3.Scale(s, new Vector3(o.x + h.x, o.y - h.y, 0f));
            p[2] = pos + r * Vector3.Scale(s, new Vector3(o.x + h.x, o.y + h.y, 0f));
            p[3] = pos + r * Vector3.Scale(s, new Vector3(o.x - h.x, o.y + h.y, 0f));
            return true;
        }
    }

    // What OnCollisionEnter2D/Stay2D/Exit2D receive: `collider` is the other object's collider, `otherCollider` the receiver's.
    public class Collision2D
    {
        internal Collider2D m_Collider, m_OtherCollider;
        internal Rigidbody2D m_Rigidbody, m_OtherRigidbody;
        public Collider2D collider { get { return m_Collider; } }
        public Collider2D otherCollider { get { return m_OtherCollider; } }
        public Rigidbody2D rigidbody { get { return m_Rigidbody; } }
        public Rigidbody2D otherRigidbody { get { return m_OtherRigidbody; } }
        public GameObject gameObject { get { return m_Rigidbody != null ? m_Rigidbody.gameObject : m_Collider?.gameObject; } }
        public Transform transform { get { return gameObject?.transform; } }
    }
}
