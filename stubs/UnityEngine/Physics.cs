// Stands in for the Unity engine: box colliders, rays, planes and the orthographic camera.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    /// <summary>
    /// An axis-aligned box in world space, scaled with its transform.
    /// </summary>
    public class BoxCollider : Behaviour
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public BoxCollider collider;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(origin, direction, out RaycastHit hit, maxDistance, layerMask);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        /// <summary>
        /// The nearest enabled box of an active object whose layer is in the mask.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Ray ray = new Ray(origin, direction);
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled && (layerMask & 1 << b.gameObject.layer) != 0))
            {
                // Rotation is ignored, so boxes stay axis-aligned, unlike Unity's box colliders,
                // which turn with their transform.
                Vector3 c = box.transform.position + Vector3.Scale(box.transform.lossyScale, box.center);
                Vector3 h = Vector3.Scale(box.transform.lossyScale, box.size) * 0.5f;
                // Because near starts at 0, a ray starting inside a box hits it at distance 0,
                // while Unity does not report such boxes.
                float near = 0f, far = maxDistance;
                if (Slab(ray.origin.x, ray.direction.x, c.x, Math.Abs(h.x), ref near, ref far)
                    && Slab(ray.origin.y, ray.direction.y, c.y, Math.Abs(h.y), ref near, ref far)
                    && Slab(ray.origin.z, ray.direction.z, c.z, Math.Abs(h.z), ref near, ref far)
                    && near < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { point = ray.GetPoint(near), distance = near, collider = box };
                }
            }
            return hitInfo.collider != null;
        }

        private static bool Slab(float o, float d, float c, float h, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-7f)
            {
                return Math.Abs(o - c) <= h;
            }
            float t1 = (c - h - o) / d, t2 = (c + h - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }

    public struct Plane
    {
        public Vector3 normal;
        public float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal.normalized;
            distance = -Vector3.Dot(normal, inPoint);
        }

        /// <summary>
        /// False when the ray runs parallel to the plane or away from it.
        /// </summary>
        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(ray.direction, normal);
            enter = Math.Abs(along) < 1e-7f ? 0f : (-Vector3.Dot(ray.origin, normal) - distance) / along;
            return Math.Abs(along) >= 1e-7f && enter > 0f;
        }
    }

    /// <summary>
    /// An orthographic camera looking along its forward axis; orthographicSize is half the view
    /// height in world units.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// Returns the first camera found, with no check of the MainCamera tag that Unity uses.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();

        private float unitsPerPixel => orthographicSize * 2f / Screen.height;

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), transform.rotation * Vector3.forward);

        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + transform.rotation * new Vector3((p.x - Screen.width / 2f) * unitsPerPixel, (p.y - Screen.height / 2f) * unitsPerPixel, p.z);

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            return new Vector3(l.x / unitsPerPixel + Screen.width / 2f, l.y / unitsPerPixel + Screen.height / 2f, l.z);
        }
    }
}
