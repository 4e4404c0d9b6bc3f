// The engine stand-in, continued: its physics (box colliders, raycasts, falling and resting bodies,
// trigger and collision messages) and the world that runs the frames, calls the scripts' messages by
// name and prints what a player would see or hear. Not Unity; see the top of Engine.cs.
using System.Collections;
using System.Globalization;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;

        /// <summary>Host-side: the size of the axis-aligned box around the object's position.</summary>
        public Vector3 size = new(1, 1, 1);

        internal Vector3 Min => transform.position - size * 0.5f;
        internal Vector3 Max => transform.position + size * 0.5f;

        /// <summary>How far along the ray the box starts; -1 on a miss or when the box holds the origin.</summary>
        internal float RayDistance(Vector3 origin, Vector3 direction)
        {
            float near = 0, far = float.MaxValue;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                float o = origin[i], d = direction[i], low = Min[i], high = Max[i];
                inside &= o > low && o < high;
                if (MathF.Abs(d) < 1e-6f) { if (o < low || o > high) return -1; continue; }
                float t1 = (low - o) / d, t2 = (high - o) / d;
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
            }
            return inside || near > far ? -1 : near;
        }

        internal bool Overlaps(Collider other)
        {
            for (int i = 0; i < 3; i++)
                if (Min[i] >= other.Max[i] - 1e-4f || other.Min[i] >= Max[i] - 1e-4f) return false;
            return true;
        }
    }

    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        /// <summary>
        /// The controller moves by the whole motion through any wall and is then only set down onto
        /// the ground or a collider's top; Unity's controller is stopped by colliders on the way.
        /// </summary>
        public void Move(Vector3 motion)
        {
            transform.position = transform.position + motion;
            isGrounded = World.Rest(this);
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
        /// <summary>
        /// Adds force times deltaTime to velocity, as for a mass of 1.
        /// </summary>
        public void AddForce(Vector3 force) => velocity = velocity + force * Time.deltaTime;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (var c in World.All<Collider>())
            {
                float distance = c.RayDistance(origin, direction);
                if (distance >= 0 && distance < nearest) { nearest = distance; hitInfo.collider = c; }
            }
            return hitInfo.collider != null;
        }
    }

    internal static class World
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new();
        static readonly List<(MonoBehaviour owner, IEnumerator steps, float until, int frame)> routines = new();
        static HashSet<(Collider, Collider)> contacts = new();
        static HashSet<string> printedLastFrame = new(), printedThisFrame = new();
        static bool building;
        static int frame, sceneToLoad = -1;
        static AsyncOperation loading;

        internal static IEnumerable<GameObject> Active() => objects.Where(g => g.activeInHierarchy).ToList();
        /// <summary>The components of a type on active objects, in creation order.</summary>
        internal static List<T> All<T>() => Active().SelectMany(g => g.components).OfType<T>().ToList();

        /// <summary>Prints a line, time first, unless the scene is being built or the line was printed
        /// in the previous frame.</summary>
        internal static void Say(string line)
        {
            if (building || line == null) return;
            if (!printedLastFrame.Contains(line)) Console.WriteLine(Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " " + line);
            printedThisFrame.Add(line);
        }

        /// <summary>Calls a message by name, private ones too; what the script throws is printed.</summary>
        internal static object Call(MonoBehaviour owner, string method, params object[] args)
        {
            var m = owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || m.GetParameters().Length != args.Length) return null;
            try { return m.Invoke(owner, args); }
            catch (TargetInvocationException e) { Report(e.InnerException, owner, method); return null; }
        }

        /// <summary>True while a component's constructor and field initializers run.</summary>
        internal static bool constructing;

        /// <summary>Gives the value, or throws as Unity does when a constructor or field initializer asks for it.</summary>
        internal static T OutsideConstructor<T>(string member, Func<T> value) => constructing
            ? throw new InvalidOperationException(member + " can't be called from a constructor or field initializer; call it in Awake or Start")
            : value();

        internal static void Report(Exception e, Component owner, string method) =>
            Say($"{e.GetType().Name}: {e.Message} ({owner.GetType().Name}.{method})");

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps) => Advance((owner, steps, 0, 0));

        static void Advance((MonoBehaviour owner, IEnumerator steps, float until, int frame) routine)
        {
            try { if (!routine.steps.MoveNext()) return; }
            catch (Exception e) { Report(e, routine.owner, "coroutine"); return; }
            float until = routine.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : -1;
            routines.Add((routine.owner, routine.steps, until, frame));
        }

        internal static AsyncOperation RequestLoad(int index)
        {
            sceneToLoad = index;
            return loading = new AsyncOperation();
        }

        internal static void Frame()
        {
            frame++;
            // Each frame is 0.02 game seconds times timeScale, whatever the real time, so
            // timeScale 0 freezes Time.time and all falling.
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.elapsed += Time.deltaTime;
            // Start and Update are the only per-frame messages here; Awake, OnEnable, LateUpdate
            // and FixedUpdate are never called by the frame, unlike Unity.
            foreach (var b in All<MonoBehaviour>().Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
            StepPhysics();
            foreach (var b in All<MonoBehaviour>().Where(b => b.started))
                if (b.gameObject.activeInHierarchy) Call(b, "Update");
            foreach (var due in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
            {
                invokes.Remove(due);
                Call(due.owner, due.method);
            }
            foreach (var routine in routines.ToList())
                if (routine.until >= 0 ? Time.time >= routine.until : frame > routine.frame)
                {
                    routines.Remove(routine);
                    Advance(routine);
                }
            foreach (var agent in All<NavMeshAgent>()) agent.Walk();
            Input.pressed.Clear();
            Sweep();
            if (sceneToLoad >= 0) Load();
            (printedLastFrame, printedThisFrame) = (printedThisFrame, new HashSet<string>());
        }

        static bool Gone(GameObject g) => g.destroyed || g.transform.parent != null && Gone(g.transform.parent.gameObject);

        static bool Kept(GameObject g) => g.kept || g.transform.parent != null && Kept(g.transform.parent.gameObject);

        static void Sweep()
        {
            objects.RemoveAll(Gone);
            invokes.RemoveAll(i => Gone(i.owner.gameObject));
            routines.RemoveAll(r => Gone(r.owner.gameObject));
        }

        static void Load()
        {
            var (name, build) = SceneManager.scenes[sceneToLoad];
            sceneToLoad = -1;
            foreach (var g in objects.Where(g => !Kept(g))) g.destroyed = true;
            Sweep();
            building = true;
            try { build(); }
            finally { building = false; }
            loading.isDone = true;
            Say($"scene {name} loaded");
        }

        static void StepPhysics()
        {
            foreach (var body in All<Rigidbody>().Where(b => !b.isKinematic))
            {
                // Gravity acts on every free body each frame, with no drag.
                body.velocity.y -= 9.81f * Time.deltaTime;
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
                if (Rest(body)) body.velocity = default;
            }
            var colliders = All<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    if (!colliders[i].Overlaps(colliders[j])) continue;
                    now.Add(pair);
                    if (!contacts.Contains(pair)) Touch(colliders[i], colliders[j], "Enter");
                }
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p) && colliders.Contains(p.Item1) && colliders.Contains(p.Item2)))
                Touch(a, b, "Exit");
            contacts = now;
        }

        /// <summary>Sends OnTriggerEnter/Exit where one is a trigger and one side is a body, else
        /// OnCollisionEnter where one side falls freely; to the behaviours of both objects.</summary>
        static void Touch(Collider a, Collider b, string phase)
        {
            static bool Body(Collider c) => c is CharacterController || c.GetComponent<Rigidbody>() != null;
            static bool Free(Collider c) => c.GetComponent<Rigidbody>() is { isKinematic: false };
            // OnTriggerStay, OnCollisionStay and OnCollisionExit are never sent, and bodies that
            // collide are not pushed apart.
            if ((a.isTrigger || b.isTrigger) && (Body(a) || Body(b)))
            {
                Send(a, "OnTrigger" + phase, b);
                Send(b, "OnTrigger" + phase, a);
            }
            else if (phase == "Enter" && !a.isTrigger && !b.isTrigger && (Free(a) || Free(b)))
            {
                Send(a, "OnCollisionEnter", new Collision { collider = b });
                Send(b, "OnCollisionEnter", new Collision { collider = a });
            }
        }

        static void Send(Collider to, string message, object about)
        {
            foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(b, message, about);
        }

        static bool Within(Transform t, Transform root) => t == root || t.parent != null && Within(t.parent, root);

        /// <summary>Sets a body down on the ground or on the top of a solid collider under it (its centre
        /// lower) within a step of 0.5, when it has reached it; true when it rests.</summary>
        internal static bool Rest(Component body)
        {
            var t = body.transform;
            var own = body.GetComponent<Collider>();
            var p = t.position;
            float half = own == null ? 0 : own.size.y / 2, bottom = p.y - half, support = 0;
            foreach (var c in All<Collider>())
            {
                // A collider can hold the body only if its centre is lower, its box spans the
                // body's centre in x and z, and its top is within 0.5 above the body's bottom.
                // With no such collider the body lands on an implicit floor at height 0, which
                // Unity does not have.
                if (c.isTrigger || Within(c.transform, t) || c.transform.position.y >= p.y || p.x < c.Min.x || p.x > c.Max.x || p.z < c.Min.z || p.z > c.Max.z) continue;
                if (c.Max.y <= bottom + 0.5f && c.Max.y > support) support = c.Max.y;
            }
            if (bottom > support) return false;
            t.position = new Vector3(p.x, support + half, p.z);
            return true;
        }
    }
}
