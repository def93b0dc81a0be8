// Stand-in of the game engine's physics and camera: trigger colliders, raycasts, a perspective camera.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        internal bool Usable => enabled && gameObject.InScene && gameObject.activeInHierarchy;
        internal Vector3 WorldCenter => transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, center);
        internal virtual Vector3 HalfSize => Vector3.zero;
        internal virtual float Radius => 0f;
        internal override void CopyTo(Component clone)
        {
            var c = (Collider)clone;
            c.enabled = enabled; c.isTrigger = isTrigger; c.center = center;
        }

        // Spheres against spheres and boxes; boxes stay axis-aligned.
        internal bool Overlaps(Collider other)
        {
            Vector3 a = WorldCenter, b = other.WorldCenter;
            if (this is SphereCollider && other is SphereCollider) return (a - b).magnitude < Radius + other.Radius;
            if (this is BoxCollider && other is BoxCollider)
            {
                Vector3 d = a - b, s = HalfSize + other.HalfSize;
                return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
            }
            Collider box = this is BoxCollider ? this : other, sphere = box == this ? other : this;
            Vector3 c = sphere.WorldCenter, bc = box.WorldCenter, h = box.HalfSize;
            Vector3 nearest = new Vector3(Mathf.Clamp(c.x, bc.x - h.x, bc.x + h.x), Mathf.Clamp(c.y, bc.y - h.y, bc.y + h.y), Mathf.Clamp(c.z, bc.z - h.z, bc.z + h.z));
            return (nearest - c).magnitude < sphere.Radius;
        }

        // Distance along the ray to where it enters this collider, or -1.
        internal float Hit(Ray ray)
        {
            Vector3 o = ray.origin - WorldCenter, d = ray.direction;
            if (this is SphereCollider)
            {
                float b = Vector3.Dot(o, d), c = o.sqrMagnitude - Radius * Radius, disc = b * b - c;
                if (disc < 0) return -1;
                float t = -b - (float)Math.Sqrt(disc);
                // When the ray starts inside the sphere this gives the exit distance, so it still
                // counts as a hit; the engine's raycast does not report colliders that contain its
                // origin.
                if (t < 0) t = -b + (float)Math.Sqrt(disc);
                return t < 0 ? -1 : Math.Max(t, 0);
            }
            // The box test runs along world axes and ignores the object's rotation, unlike the
            // engine, whose boxes turn with their transform; an origin inside the box returns 0
            // below rather than no hit.
            Vector3 h = HalfSize;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { h.x, h.y, h.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f) { if (Math.Abs(os[i]) > hs[i]) return -1; continue; }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || far < 0) return -1;
            return Math.Max(near, 0);
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        internal override void CopyTo(Component clone) { base.CopyTo(clone); ((SphereCollider)clone).radius = radius; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize { get { Vector3 s = transform.lossyScale; return new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)) / 2; } }
        internal override void CopyTo(Component clone) { base.CopyTo(clone); ((BoxCollider)clone).size = size; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = Vector3.Normalize(direction); }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        const int defaultLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = defaultLayers)
        {
            hitInfo = default;
            float best = maxDistance;
            bool found = false;
            foreach (var c in Engine.objects.ToList().SelectMany(o => o.components.OfType<Collider>()))
            {
                if (!c.Usable || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = c.Hit(ray);
                if (t < 0 || t > best) continue;
                best = t; found = true;
                hitInfo = new RaycastHit { collider = c, distance = t, point = ray.origin + ray.direction * t };
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float aspect => (float)Screen.width / Screen.height;
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        internal override void CopyTo(Component clone) => ((Camera)clone).fieldOfView = fieldOfView;

        float HalfHeight(float depth) => depth * (float)Math.Tan(fieldOfView * Math.PI / 360.0);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(p.z);
            return new Vector3(0.5f + p.x / (2 * h * aspect), 0.5f + p.y / (2 * h), p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            var p = new Vector3((position.x - 0.5f) * 2 * h * aspect, (position.y - 0.5f) * 2 * h, position.z);
            return transform.position + transform.rotation * p;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 through = ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, 1f));
            // The ray starts at the camera's position; the engine's ray starts on the near
            // clipping plane.
            return new Ray(transform.position, through - transform.position);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, settable sizes stand in for the engine's read-only values, which report the
        /// actual window.
        /// </summary>
        public static int width = 540, height = 960;
    }
}
