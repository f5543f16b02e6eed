// Stand-in for UnityEngine.Joint2D and SpringJoint2D: a spring that keeps a body at a distance from its connected body in the 2D physics step.
namespace UnityEngine
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class Joint2D : Behaviour
    {
        public Joint2D() { Physics2D.Register(this); }
        public Rigidbody2D connectedBody { get; set; }
        internal virtual void Apply(float dt) { }
    }

    public sealed class SpringJoint2D : Joint2D
    {
        float m_Distance = 1f;
        [System.NonSerialized] bool m_Configured;
        public bool autoConfigureDistance { get; set; } = true;
        public float distance { get { return m_Distance; } set { m_Distance = value; m_Configured = true; } }
        public float dampingRatio { get; set; }
        public float frequency { get; set; } = 1f;

        // Spring of the given frequency (per unit mass) and damping ratio along the line between the bodies; frequency 0 (or too stiff for the step) holds the distance rigidly.
        internal override void Apply(float dt)
        {
            var a = GetComponent<Rigidbody2D>(); var b = connectedBody;
            if (a == null || b == null || !enabled || !m_GameObject.Live || !a.Moves || !b.Moves) return;
            Vector2 pa = a.position, pb = b.position, d = pb - pa;
            float len = d.magnitude;
            if (autoConfigureDistance && !m_Configured) { m_Distance = len; m_Configured = true; }
            if (len < 1e-5f) return;
            Vector2 n = d / len;
            bool da = a.bodyType == RigidbodyType2D.Dynamic, db = b.bodyType == RigidbodyType2D.Dynamic;
            if (!da && !db) return;
            float stretch = len - m_Distance, omega = 2f * Mathf.PI * Mathf.Max(0f, frequency), zeta = Mathf.Clamp01(dampingRatio);
            float vRel = Vector2Dot(b.m_Velocity - a.m_Velocity, n);
            if (omega > 0f && omega * dt < 1f)
            {
                Vector2 acc = n * (omega * omega * stretch + 2f * zeta * omega * vRel) * dt;
                if (da && db) { a.m_Velocity += acc * 0.5f; b.m_Velocity -= acc * 0.5f; }
                else if (da) a.m_Velocity += acc; else b.m_Velocity -= acc;
                return;
            }
            float wa = da && db ? 0.5f : da ? 1f : 0f, wb = 1f - wa;
            Physics2D.Shift(a, n * (stretch * wa)); Physics2D.Shift(b, -n * (stretch * wb));
            a.m_Velocity += n * (vRel * wa); b.m_Velocity -= n * (vRel * wb);
        }

        static float Vector2Dot(Vector2 x, Vector2 y) { return x.x * y.x + x.y * y.y; }
    }
}
