// Stand-in for the Unity engine: rays against box colliders, rigidbodies and configurable joints.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for Unity's ray and physics types. Physics.Raycast here tests rays only against
    /// enabled BoxColliders on active objects, with no layer mask and no trigger filter, so a ray
    /// passes through every other collider type, unlike Unity, which tests all of them.
    /// </summary>
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 normal;
        public Vector3 point;
        public float distance;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    /// <summary>
    /// This stub's Rigidbody has no members, unlike Unity's Rigidbody.
    /// </summary>
    public class Rigidbody : Component
    {
    }

    public enum ConfigurableJointMotion
    {
        Locked,
        Limited,
        Free
    }

    public class ConfigurableJoint : Component
    {
        public Rigidbody connectedBody;
        public ConfigurableJointMotion xMotion = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion yMotion = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion zMotion = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularXMotion = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularYMotion = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularZMotion = ConfigurableJointMotion.Free;
    }

    public static class Physics
    {
        /// <summary>The nearest box (turned and scaled with its object) that the ray enters within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            foreach (GameObject go in EngineHost.LiveObjects())
            {
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (box == null || !box.enabled || !go.activeInHierarchy) continue;
                Transform t = go.transform;
                Vector3 o = t.InverseTransformPoint(ray.origin) - box.center;
                Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - t.InverseTransformPoint(ray.origin);
                float near = float.MinValue, far = float.MaxValue;
                int axis = -1;
                for (int i = 0; i < 3; i++)
                {
                    float half = box.size[i] / 2;
                    if (Math.Abs(d[i]) < 1e-9f)
                    {
                        if (Math.Abs(o[i]) > half) far = -1;
                        continue;
                    }
                    float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
                    if (Math.Min(t1, t2) > near)
                    {
                        near = Math.Min(t1, t2);
                        axis = i;
                    }
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (axis < 0 || near > far || near < 0 || near > maxDistance || near >= hit.distance) continue;
                var local = new Vector3(axis == 0 ? -Math.Sign(d.x) : 0, axis == 1 ? -Math.Sign(d.y) : 0, axis == 2 ? -Math.Sign(d.z) : 0);
                hit = new RaycastHit { collider = box, normal = (t.rotation * local).normalized, point = ray.origin + ray.direction * near, distance = near };
            }
            return hit.collider != null;
        }
    }
}
