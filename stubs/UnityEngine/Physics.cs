// Stand-in for the Unity engine's physics and camera: colliders are axis-aligned boxes, bodies fall,
// move and rest on static colliders, and the camera is a plain perspective one.
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only Force and Impulse exist here; Unity's ForceMode also has Acceleration and
    /// VelocityChange.
    /// </summary>
    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Collider : Component
    {
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Bounds are a box of size centred on the position, ignoring rotation and scale, unlike
        /// Unity's colliders, which follow their shape and transform.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, size);
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        Vector3 force;

        public Vector3 velocity { get; set; }

        public Quaternion rotation
        {
            get => transform.rotation;
            set => transform.rotation = value;
        }

        /// <summary>
        /// The position changes at once here; Unity applies MovePosition during the next physics
        /// update.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!float.IsFinite(force.x) || !float.IsFinite(force.y) || !float.IsFinite(force.z))
                return;
            if (mode == ForceMode.Impulse)
                velocity += force / mass;
            else
                this.force += force;
        }

        internal void Step(Collider[] statics, float deltaTime)
        {
            velocity += (force / mass + Physics.gravity) * deltaTime;
            force = Vector3.zero;
            transform.position += velocity * deltaTime;
            Collider own = GetComponent<Collider>();
            if (own == null)
                return;
            bool grounded = false;
            foreach (Collider c in statics)
            {
                Bounds a = own.bounds, b = c.bounds;
                int axis = -1;
                float push = 0;
                for (int i = 0; i < 3; i++)
                {
                    float up = b.max[i] - a.min[i], down = a.max[i] - b.min[i];
                    if (up <= 0 || down <= 0)
                    {
                        axis = -1;
                        break;
                    }
                    float least = up < down ? up : -down;
                    if (axis < 0 || System.Math.Abs(least) < System.Math.Abs(push))
                    {
                        axis = i;
                        push = least;
                    }
                }
                if (axis < 0)
                    continue;
                Vector3 p = transform.position, v = velocity;
                p[axis] += push;
                if (v[axis] * push < 0)
                    v[axis] = 0;
                transform.position = p;
                velocity = v;
                grounded |= axis == 1 && push > 0;
            }
            // Plain friction: resting on a collider slows the body in the horizontal plane.
            float slow = grounded ? Mathf.Clamp01(1 - Physics.friction * deltaTime) : 1;
            velocity = new Vector3(velocity.x * slow, velocity.y, velocity.z * slow);
        }
    }

    public static class Physics
    {
        public const float friction = 1.5f;

        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        public static void Simulate(float step)
        {
            if (step <= 0)
                return;
            // Bodies are pushed out of colliders that have no Rigidbody only, so two bodies pass
            // through each other, unlike in Unity.
            Collider[] statics = Engine.Live<Collider>().Where(c => c.GetComponent<Rigidbody>() == null).ToArray();
            foreach (Rigidbody body in Engine.Live<Rigidbody>())
                body.Step(statics, step);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(new Ray(origin, direction), out _, maxDistance);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            foreach (Collider c in Engine.Live<Collider>())
            {
                Bounds b = c.bounds;
                float near = 0, far = float.PositiveInfinity;
                Vector3 normal = Vector3.zero;
                bool inside = true, missed = false;
                for (int i = 0; i < 3 && !missed; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i];
                    inside &= o > b.min[i] && o < b.max[i];
                    if (d == 0)
                    {
                        missed = o < b.min[i] || o > b.max[i];
                        continue;
                    }
                    float t1 = (b.min[i] - o) / d, t2 = (b.max[i] - o) / d, side = -1;
                    if (t1 > t2)
                    {
                        (t1, t2) = (t2, t1);
                        side = 1;
                    }
                    if (t1 > near)
                    {
                        near = t1;
                        normal = Vector3.zero;
                        normal[i] = side;
                    }
                    far = System.Math.Min(far, t2);
                    missed = near > far;
                }
                if (!missed && !inside && near <= hitInfo.distance)
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, normal = normal, distance = near, collider = c };
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Engine.Live<Collider>().Where(c =>
            {
                Bounds b = c.bounds;
                Vector3 closest = position;
                for (int i = 0; i < 3; i++)
                    closest[i] = System.Math.Clamp(position[i], b.min[i], b.max[i]);
                return Vector3.Distance(closest, position) <= radius;
            }).ToArray();
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        /// <summary>
        /// Fixed at 1280 by 720 here; Unity reports the size of the actual render target.
        /// </summary>
        public int pixelWidth => 1280;
        public int pixelHeight => 720;
        float aspect => (float)pixelWidth / pixelHeight;
        float tan => Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(0.5f + v.x / (2 * v.z * tan * aspect), 0.5f + v.y / (2 * v.z * tan), v.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 v = ScreenToViewportPoint(position);
            return new Ray(transform.position, transform.rotation * new Vector3((2 * v.x - 1) * tan * aspect, (2 * v.y - 1) * tan, 1));
        }
    }
}
