// Stand-in for UnityEngine physics components (Unity engine): colliders, rigidbody, collision data; values only, no simulation.
namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    public struct JointSpring
    {
        public float spring, damper, targetPosition;
    }

    public class WheelCollider : Collider
    {
        public JointSpring suspensionSpring = new JointSpring { spring = 35000f, damper = 4500f, targetPosition = 0.5f };
        public float suspensionDistance = 0.3f;
        /// <summary>Settable here (the host lifts the car off the ground or puts it back).</summary>
        public bool isGrounded { get; set; } = true;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;

        /// <summary>Changes velocity as one physics step (Unity's default 0.02 s) would; nothing moves.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            const float step = 0.02f;
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (step / mass); break;
                case ForceMode.Acceleration: velocity += force * step; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }
    }

    /// <summary>What OnCollisionEnter receives; the host fills collider (the one hit) and relativeVelocity.</summary>
    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
        public GameObject gameObject => collider != null ? collider.gameObject : null;
    }
}
