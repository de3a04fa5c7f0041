// Stand-in for the Unity engine (not the engine): box colliders, the character controller and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
    // A box of the given size around its transform, turned with it.
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal static IEnumerable<Collider> live => Engine.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>());

        // How far along the ray (a unit direction) it comes into the box: infinity when it misses or starts inside.
        internal float Enter(Vector3 origin, Vector3 direction)
        {
            N.Quaternion back = N.Quaternion.Inverse(transform.rotation.q);
            N.Vector3 o = N.Vector3.Transform((origin - transform.position).Numeric, back), d = N.Vector3.Transform(direction.Numeric, back);
            N.Vector3 half = size.Numeric / 2, a = (-half - o) / d, b = (half - o) / d, near = N.Vector3.Min(a, b), far = N.Vector3.Max(a, b);
            float enter = Math.Max(near.X, Math.Max(near.Y, near.Z)), exit = Math.Min(far.X, Math.Min(far.Y, far.Z));
            return enter >= 0 && enter <= exit ? enter : float.PositiveInfinity;
        }
    }

    public class CharacterController : Collider
    {
        public bool isGrounded;

        // Moves along each axis up to the first solid box in the way, sliding along it, keeps to the ground at y = 0,
        // and sends OnTriggerEnter to its behaviours for each trigger box that it comes into.
        public void Move(Vector3 motion)
        {
            Vector3 from = transform.position, to = from;
            List<Collider> others = live.Where(c => c.gameObject != gameObject).ToList();
            foreach (Vector3 step in new[] { new Vector3(motion.x, 0, 0), new Vector3(0, motion.y, 0), new Vector3(0, 0, motion.z) })
            {
                float length = step.magnitude;
                if (length == 0) continue;
                Vector3 direction = step.normalized;
                foreach (Collider solid in others.Where(c => !c.isTrigger)) length = Math.Min(length, Math.Max(0, solid.Enter(to, direction) - 0.01f));
                to += direction * length;
            }
            isGrounded = to.y <= 0;
            if (isGrounded) to.y = 0;
            transform.position = to;
            float way = (to - from).magnitude;
            if (way == 0) return;
            Vector3 path = (to - from).normalized;
            foreach (Collider trigger in others.Where(c => c.isTrigger && c.Enter(from, path) <= way))
            {
                foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(behaviour, "OnTriggerEnter", trigger);
            }
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        // The nearest box on an active object that the ray meets within maxDistance; a box that it starts in is not met.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 unit = direction.normalized;
            foreach (Collider collider in Collider.live)
            {
                float distance = collider.Enter(origin, unit);
                if (distance > maxDistance) continue;
                maxDistance = distance;
                hitInfo.transform = collider.transform;
            }
            return hitInfo.transform != null;
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (ignore) ignored.Add(Pair(layer1, layer2));
            else ignored.Remove(Pair(layer1, layer2));
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignored.Contains(Pair(layer1, layer2));

        static (int, int) Pair(int a, int b) => (Math.Min(a, b), Math.Max(a, b));

        internal static void Reset() => ignored.Clear();
    }
}
