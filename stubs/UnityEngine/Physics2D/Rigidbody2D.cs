// Stand-in for the Unity engine API (UnityEngine.Rigidbody2D): velocity, drag, gravity and forces integrated each frame by Physics2D.
namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public sealed class Rigidbody2D : Component
    {
        private Vector2 force;

        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public bool freezeRotation { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            // Here an impulse changes velocity, and a force is stored, whatever the body type; in
            // Unity, forces act only on Dynamic bodies.
            if (mode == ForceMode2D.Impulse) velocity += f / Mass;
            else force += f;
        }

        public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode = ForceMode2D.Force) => AddForce(transform.rotation * (Vector3)relativeForce, mode);

        private float Mass => mass > 0f ? mass : 1f;

        /// <summary>One step: v += (gravity*scale + F/m)*dt; v *= 1/(1+drag*dt); move; turn about z unless frozen. Kinematic bodies only move.</summary>
        internal void Integrate(float dt)
        {
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += (Physics2D.gravity * gravityScale + force / Mass) * dt;
                velocity *= 1f / (1f + drag * dt);
                angularVelocity *= 1f / (1f + angularDrag * dt);
            }
            force = Vector2.zero;
            if (bodyType == RigidbodyType2D.Static) return;
            Transform t = transform;
            Vector3 p = t.position;
            t.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
            if (!freezeRotation && angularVelocity != 0f) t.rotation = Quaternion.Euler(0f, 0f, angularVelocity * dt) * t.rotation;
        }
    }
}
