// Stand-in for the Unity engine, not the engine: plain physics. A collider is a sphere of radius 0.5
// at its transform, the world is flat ground at y = 0, and the main camera looks straight down.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component { }

    public class CharacterController : Collider { }

    public class Collision { }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        internal const float ColliderRadius = 0.5f;

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Object.FindObjectsOfType<Collider>()
                .Where(c => Vector3.Distance(c.transform.position, position) <= radius + ColliderRadius).ToArray();

        // Hits the ground.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            var distance = ray.direction.y == 0 ? -1 : -ray.origin.y / ray.direction.y;
            if (distance < 0) return false;
            hitInfo.point = ray.origin + ray.direction * distance;
            return true;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectOfType<Camera>();

        // The vertical ray through ground point (x, y).
        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(new Vector3(position.x, transform.position.y, position.y), new Vector3(0, -1, 0));
    }

    public enum ForceMode { Force }

    // Mass 1: integrates its forces and drag in FixedUpdate, moves its transform, and sends
    // OnCollisionEnter to both objects when it starts touching another collider.
    public class Rigidbody : Component
    {
        Vector3 velocity, force;
        List<Collider> touching = new List<Collider>();

        public bool freezeRotation;
        public float drag;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public void AddForce(Vector3 value, ForceMode mode) => force += value;

        void FixedUpdate()
        {
            velocity = (velocity + force * Time.deltaTime) * Mathf.Clamp(1 - drag * Time.deltaTime, 0, 1);
            force = Vector3.zero;
            transform.position += velocity * Time.deltaTime;
            var own = GetComponent<Collider>();
            if (own == null) return;
            var now = Physics.OverlapSphere(transform.position, Physics.ColliderRadius).Where(c => c != own).ToList();
            foreach (var other in now.Where(c => !touching.Contains(c)))
            {
                gameObject.SendMessage("OnCollisionEnter", new Collision());
                other.gameObject.SendMessage("OnCollisionEnter", new Collision());
            }
            touching = now;
        }
    }
}
