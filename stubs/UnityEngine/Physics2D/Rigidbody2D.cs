// Stand-in for UnityEngine.Rigidbody2D and its enums: body type, simulated, constraints, gravity scale, velocity and drag, moved by the 2D physics step.
using System;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    [Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }
    public enum CollisionDetectionMode2D { Discrete = 0, Continuous = 1 }

    public sealed class Rigidbody2D : Component
    {
        RigidbodyType2D m_BodyType = RigidbodyType2D.Dynamic;
        bool m_Simulated = true;
        internal Vector2 m_Velocity;

        public Rigidbody2D() { Physics2D.Register(this); }

        public RigidbodyType2D bodyType { get { return m_BodyType; } set { m_BodyType = value; if (value == RigidbodyType2D.Static) m_Velocity = Vector2.zero; } }
        public bool simulated
        {
            get { return m_Simulated; }
            set { if (m_Simulated == value) return; m_Simulated = value; if (!value) Physics2D.DropContacts(null, this); }
        }
        public RigidbodyConstraints2D constraints { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float drag { get; set; }
        /// <summary>
        /// Stored only: the step moves and sweeps every body the same way whichever mode is set.
        /// </summary>
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }
        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = m_BodyType == RigidbodyType2D.Static ? Vector2.zero : value; } }
        public Vector2 position
        {
            get { return transform.position; }
            set { var t = transform; t.position = new Vector3(value.x, value.y, t.position.z); }
        }

        internal bool Moves { get { return !m_Destroyed && m_GameObject != null && m_Simulated && m_BodyType != RigidbodyType2D.Static && m_GameObject.Live; } }
    }
}
