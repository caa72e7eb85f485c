// Stand-in for Unity's physics, kept plain: every Collider is a sphere at its transform, a
// Rigidbody moves by its velocity and stops where it meets another collider, and both sides get
// OnCollisionEnter.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Impulse }

    public class Collider : Component
    {
        public bool enabled = true;
        public float radius = 0.5f;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity = true;

        /// <summary>An impulse: the torque, turned into world space, adds straight to the spin.</summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity += transform.rotation * torque;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
        public Collider collider;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
        {
            return Cast(ray.origin, ray.direction, maxDistance, null, out hit);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
        {
            return Cast(origin, direction.normalized, maxDistance, null, out hit);
        }

        /// <summary>Nearest enabled sphere collider on an active object that the ray enters.</summary>
        static bool Cast(Vector3 origin, Vector3 dir, float maxDistance, Transform ignore, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || ignore != null && IsWithin(c.transform, ignore)) continue;
                Vector3 center = c.transform.position;
                Vector3 toCenter = center - origin;
                if (toCenter.sqrMagnitude <= c.radius * c.radius) continue;
                float along = Vector3.Dot(toCenter, dir);
                float distSq = toCenter.sqrMagnitude - along * along;
                float r2 = c.radius * c.radius;
                if (along < 0 || distSq > r2) continue;
                float t = along - Mathf.Sqrt(r2 - distSq);
                if (t > best) continue;
                best = t;
                found = true;
                hit.point = origin + dir * t;
                hit.normal = (hit.point - center).normalized;
                hit.distance = t;
                hit.collider = c;
            }
            return found;
        }

        static bool IsWithin(Transform t, Transform root)
        {
            for (; t != null; t = t.parent)
                if (t == root) return true;
            return false;
        }

        internal static void Step(float dt)
        {
            if (dt <= 0) return;
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                if (!rb.gameObject.activeInHierarchy) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                if (rb.angularVelocity != Vector3.zero)
                    rb.transform.rotation = Quaternion.AngleAxis(rb.angularVelocity.magnitude * dt * Mathf.Rad2Deg, rb.angularVelocity) * rb.transform.rotation;
                Vector3 move = rb.velocity * dt;
                if (move == Vector3.zero) continue;
                Vector3 from = rb.transform.position;
                if (Cast(from, move.normalized, move.magnitude, rb.transform, out RaycastHit hit))
                {
                    // The body's own radius is ignored: its center lands on the other sphere's
                    // surface and all its velocity is dropped, whereas Unity stops the two shapes
                    // where they touch.
                    rb.transform.position = hit.point;
                    rb.velocity = Vector3.zero;
                    Collide(rb.gameObject, hit.collider.gameObject, hit.collider, hit.point, hit.normal);
                    Collide(hit.collider.gameObject, rb.gameObject, rb.GetComponent<Collider>(), hit.point, -hit.normal);
                }
                else rb.transform.position = from + move;
            }
        }

        static void Collide(GameObject receiver, GameObject other, Collider otherCollider, Vector3 point, Vector3 normal)
        {
            Collision collision = new Collision
            {
                gameObject = other,
                collider = otherCollider,
                contacts = new[] { new ContactPoint { point = point, normal = normal } }
            };
            foreach (MonoBehaviour b in receiver.GetComponents<MonoBehaviour>().ToArray())
                if (b.isActiveAndEnabled) b.SendMessageSafe("OnCollisionEnter", collision);
        }
    }
}
