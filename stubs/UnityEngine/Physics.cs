// Stands in for the Unity engine's physics, in the plainest way: box colliders as world-aligned
// boxes, rigidbodies moved by their velocity with gravity and landing on solid colliders, contact
// messages as colliders start, stay in and end touching, and rays against the boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public class Collider : Component
    {
        public bool isTrigger;

        internal Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>The smallest world-aligned box around the turned box: its lowest and highest corners.</summary>
        internal (Vector3 min, Vector3 max) Bounds()
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int corner = 0; corner < 8; corner++)
            {
                var offset = new Vector3((corner & 1) == 0 ? -0.5f : 0.5f, (corner & 2) == 0 ? -0.5f : 0.5f, (corner & 4) == 0 ? -0.5f : 0.5f);
                Vector3 point = transform.TransformPoint(center + new Vector3(offset.x * size.x, offset.y * size.y, offset.z * size.z));
                min = new Vector3(Math.Min(min.x, point.x), Math.Min(min.y, point.y), Math.Min(min.z, point.z));
                max = new Vector3(Math.Max(max.x, point.x), Math.Max(max.y, point.y), Math.Max(max.z, point.z));
            }
            return (min, max);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            // Changes velocity at once and uses the frame's Time.deltaTime for Force, whereas
            // Unity applies added forces in its next physics step over the fixed time step; e.g. a
            // force of (0, 10, 0) on mass 2 over 0.02 s adds 0.1 to velocity.y.
            velocity += force / mass * (mode == ForceMode.Force ? Time.deltaTime : 1f);
        }
    }

    public class Collision
    {
        public readonly Collider collider;

        internal Collision(Collider other) => collider = other;

        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public Transform transform;
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            contacts.Clear();
            ignored.Clear();
        }

        public static void IgnoreCollision(Collider first, Collider second) => ignored.Add(Pair(first, second));

        static (T, T) Pair<T>(T first, T second) where T : Object => first.id < second.id ? (first, second) : (second, first);

        static List<BoxCollider> Active()
        {
            var found = new List<BoxCollider>();
            foreach (GameObject gameObject in Engine.objects)
            {
                if (gameObject.activeInHierarchy) found.AddRange(gameObject.components.FindAll(c => c is BoxCollider).ConvertAll(c => (BoxCollider)c));
            }
            return found;
        }

        static bool Touch((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;

        static bool CanTouch(BoxCollider a, BoxCollider b)
        {
            Rigidbody body = a.attachedRigidbody;
            return (body == null || body != b.attachedRigidbody) && !ignored.Contains(Pair<Collider>(a, b));
        }

        internal static void Step(float deltaTime)
        {
            List<BoxCollider> colliders = Active();
            foreach (GameObject gameObject in Engine.objects.ToArray())
            {
                Rigidbody body = gameObject.GetComponent<Rigidbody>();
                if (body == null || body.isKinematic || !gameObject.activeInHierarchy) continue;
                if (body.useGravity) body.velocity += gravity * deltaTime;
                Vector3 move = body.velocity * deltaTime;
                body.transform.position += move;
                // A body that comes down onto a solid collider stops on top of it.
                foreach (BoxCollider own in colliders.FindAll(c => !c.isTrigger && c.attachedRigidbody == body))
                {
                    foreach (BoxCollider other in colliders)
                    {
                        if (other.isTrigger || !CanTouch(own, other)) continue;
                        var ownBounds = own.Bounds();
                        var otherBounds = other.Bounds();
                        // Only a landing from above is resolved: before this move, the body's
                        // bottom must have been no more than 0.01 below the other collider's top.
                        // Sideways overlaps are left as they are, so bodies pass through walls,
                        // unlike Unity, which pushes colliders apart in every direction.
                        if (move.y <= 0 && Touch(ownBounds, otherBounds) && ownBounds.min.y - move.y >= otherBounds.max.y - 0.01f)
                        {
                            body.transform.position += Vector3.up * (otherBounds.max.y - ownBounds.min.y);
                            body.velocity.y = 0f;
                        }
                    }
                }
            }

            var touching = new HashSet<(BoxCollider, BoxCollider)>();
            var bounds = colliders.ConvertAll(collider => collider.Bounds());
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    // Any two touching colliders make a contact here, even with no Rigidbody on
                    // either; in Unity, contact and trigger messages need a Rigidbody on at least
                    // one of the two.
                    if (CanTouch(colliders[i], colliders[j]) && Touch(bounds[i], bounds[j])) touching.Add(Pair(colliders[i], colliders[j]));
                }
            }
            foreach (var pair in touching) Tell(pair, contacts.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in contacts)
            {
                // A contact whose collider was switched off or destroyed ends without a message, as in the engine.
                if (!touching.Contains(pair) && pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy) Tell(pair, "Exit");
            }
            contacts = touching;
        }

        static void Tell((BoxCollider, BoxCollider) pair, string phase)
        {
            (BoxCollider a, BoxCollider b) = pair;
            if (a.isTrigger || b.isTrigger)
            {
                Engine.Send(a.gameObject, "OnTrigger" + phase, b);
                Engine.Send(b.gameObject, "OnTrigger" + phase, a);
            }
            else
            {
                Engine.Send(a.gameObject, "OnCollision" + phase, new Collision(b));
                Engine.Send(b.gameObject, "OnCollision" + phase, new Collision(a));
            }
        }

        /// <summary>The nearest collider that the ray meets within maxDistance; colliders the ray starts in are passed over.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            direction = direction.normalized;
            float nearest = maxDistance;
            bool found = false;
            foreach (BoxCollider collider in Active())
            {
                var (min, max) = collider.Bounds();
                float enter = 0f, exit = float.MaxValue;
                int axis = -1;
                for (int i = 0; i < 3; i++)
                {
                    float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z;
                    float d = i == 0 ? direction.x : i == 1 ? direction.y : direction.z;
                    float low = i == 0 ? min.x : i == 1 ? min.y : min.z;
                    float high = i == 0 ? max.x : i == 1 ? max.y : max.z;
                    if (MathF.Abs(d) < 1e-6f)
                    {
                        if (o < low || o > high) exit = -1f;
                        continue;
                    }
                    float t1 = (low - o) / d, t2 = (high - o) / d;
                    if (Math.Min(t1, t2) > enter)
                    {
                        enter = Math.Min(t1, t2);
                        axis = i;
                    }
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (axis < 0 || enter > exit || enter > nearest) continue;
                nearest = enter;
                found = true;
                float side = -MathF.Sign(axis == 0 ? direction.x : axis == 1 ? direction.y : direction.z);
                hitInfo = new RaycastHit
                {
                    point = origin + direction * enter,
                    normal = new Vector3(axis == 0 ? side : 0, axis == 1 ? side : 0, axis == 2 ? side : 0),
                    transform = collider.transform
                };
            }
            return found;
        }
    }
}
