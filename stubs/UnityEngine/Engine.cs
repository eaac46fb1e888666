// Stand-in for the Unity engine: the player loop, time, input, randomness and sphere-only physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the player loop: each Frame advances time, then sends Start, collisions and
    /// Update to the live behaviours, then runs the due invokes and coroutines.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static double now;
        private static int frame;

        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public float delay;
            public float period;
            public double due;
            public int frame;
            public bool dead;
        }

        public static void Frame(float deltaTime, bool mouseDown = false)
        {
            frame++;
            now += deltaTime;
            Time.time = (float)now;
            Time.deltaTime = deltaTime;
            Input.mouseDown = mouseDown;

            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => Live(b) && started.Add(b)))
            {
                Send(behaviour, "Start");
            }

            Collide();

            foreach (MonoBehaviour behaviour in behaviours.Where(b => Live(b) && started.Contains(b)))
            {
                Send(behaviour, "Update");
            }

            // Invokes first, then coroutines; a small margin keeps float sums from missing a due time.
            foreach (Routine routine in routines.OrderBy(r => r.body != null).ToList())
            {
                // Due invokes and coroutines run here whatever the state of their owner's object;
                // Unity stops a behaviour's coroutines once its GameObject is deactivated.
                while (!routine.dead && routine.frame <= frame && routine.due <= now + 1e-6)
                {
                    if (routine.body == null)
                    {
                        Send(routine.owner, routine.name);
                        routine.due += routine.period;
                    }
                    else
                    {
                        Step(routine);
                    }
                }
            }

            routines.RemoveAll(r => r.dead);
            Input.mouseDown = false;
        }

        public static void Clear()
        {
            objects.Clear();
            routines.Clear();
            started.Clear();
            touching.Clear();
            now = 0;
            frame = 0;
            Time.time = 0;
            Time.deltaTime = 0;
        }

        internal static bool Live(MonoBehaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        internal static object Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void Start(Routine routine)
        {
            routines.Add(routine);
            routine.due = now + routine.delay;
            routine.frame = frame;
            if (routine.body != null)
            {
                Step(routine);
            }
        }

        // Runs a coroutine up to its next yield; it resumes in a later frame, once its wait is over.
        private static void Step(Routine routine)
        {
            routine.dead = !routine.body.MoveNext();
            routine.due = now + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
            routine.frame = frame + 1;
        }

        internal static IEnumerable<SphereCollider> Colliders()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<SphereCollider>()).Where(c => c.enabled);
        }

        private static void Collide()
        {
            List<SphereCollider> colliders = Colliders().ToList();
            HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    SphereCollider a = colliders[i];
                    SphereCollider b = colliders[j];
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
                    {
                        continue;
                    }

                    overlapping.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        // Any two overlapping enabled sphere colliders send OnCollisionEnter to
                        // both objects, once per new overlap. No Rigidbody is needed, and
                        // OnCollisionStay and OnCollisionExit are never sent. Unity sends
                        // collision messages only when a Rigidbody takes part, and it sends Stay
                        // and Exit as well.
                        Hit(a.gameObject, b.gameObject);
                        Hit(b.gameObject, a.gameObject);
                    }
                }
            }

            touching = overlapping;
        }

        private static void Hit(GameObject self, GameObject other)
        {
            foreach (MonoBehaviour behaviour in self.components.OfType<MonoBehaviour>().Where(Live).ToList())
            {
                Send(behaviour, "OnCollisionEnter", new Collision { gameObject = other });
            }
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
    }

    public static class Input
    {
        internal static bool mouseDown;

        /// <summary>
        /// Button 0 is the Cardboard trigger, down only in the frame in which the host pressed it.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }
    }

    public static class Random
    {
        private static System.Random source = new System.Random();

        public static void InitState(int seed)
        {
            source = new System.Random(seed);
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return source.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * source.Next(int.MaxValue) / (int.MaxValue - 1f);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// Every collider here is a sphere centred on its object.
    /// </summary>
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;
    }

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
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest collider in front of the ray within maxDistance; one the ray starts inside is missed.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            foreach (SphereCollider sphere in Engine.Colliders())
            {
                Vector3 toOrigin = ray.origin - sphere.transform.position;
                float b = Vector3.Dot(toOrigin, ray.direction);
                float discriminant = b * b - Vector3.Dot(toOrigin, toOrigin) + sphere.radius * sphere.radius;
                float distance = -b - (float)Math.Sqrt(Math.Max(discriminant, 0));
                if (discriminant >= 0 && distance >= 0 && distance <= hitInfo.distance)
                {
                    Vector3 point = ray.origin + ray.direction * distance;
                    hitInfo = new RaycastHit { point = point, normal = (point - sphere.transform.position).normalized, distance = distance, collider = sphere };
                }
            }

            return hitInfo.collider != null;
        }
    }
}
