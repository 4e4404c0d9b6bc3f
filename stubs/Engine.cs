// The engine stand-in: a plain replacement for the parts of the Unity engine that the game's scripts
// in src/ call, so that they run here without Unity. It is not Unity and draws nothing: it keeps the
// scene's objects, runs frames (World.cs) and prints what a player would see or hear, as
// shared/DESIGN.md describes. Members marked "host-side" are for the host's part (example/), not the
// scripts.
using System.Collections;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>
        /// Only GameObjects can be destroyed in this stub: a component throws InvalidCastException,
        /// whereas Unity removes just that component. The object leaves the scene at the end of the
        /// frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            var gameObject = (GameObject)obj;
            World.Say(gameObject.name + " destroyed");
            gameObject.destroyed = true;
        }

        /// <summary>
        /// Again GameObjects only; Unity also accepts a component and keeps its object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        /// <summary>
        /// The copy gets the original's components but not its children, unlike Unity, which clones
        /// the whole hierarchy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copy = ((GameObject)original).Copy();
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            World.All<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new();
        internal bool destroyed, kept;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            World.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value != active) World.Say(name + (value ? " shown" : " hidden"));
            active = value;
        }

        /// <summary>
        /// Only the whole name matches here; Unity also takes a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => World.Active().FirstOrDefault(g => g.name == name);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            if (typeof(T) == typeof(Rigidbody) && GetComponent<Rigidbody>() != null)
            {
                World.Say("error: can't add a second Rigidbody to " + name);
                return null;
            }
            if (typeof(T) == typeof(Rigidbody)) World.Say(name + " gets a Rigidbody");
            // As in Unity, the component exists before its constructor runs, and stays when that throws.
            var component = (T)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(T));
            component.gameObject = this;
            components.Add(component);
            World.constructing = true;
            try { typeof(T).GetConstructor(Type.EmptyTypes).Invoke(component, null); }
            catch (System.Reflection.TargetInvocationException e) { World.Report(e.InnerException, component, "constructor"); }
            finally { World.constructing = false; }
            return component;
        }

        /// <summary>Host-side: keeps this object (a prefab) out of the scene until it is instantiated.</summary>
        public void MakePrefab() => World.objects.Remove(this);

        internal GameObject Copy()
        {
            var copy = (GameObject)MemberwiseClone();
            copy.name = name + "(Clone)";
            copy.components = components.Select(c => c.CopyFor(copy)).ToList();
            copy.transform = copy.GetComponent<Transform>();
            World.objects.Add(copy);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyFor(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time) => World.invokes.Add((this, methodName, Time.time + time));
        public void StartCoroutine(IEnumerator routine) => World.StartCoroutine(this, routine);
        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)World.Call(this, methodName));
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        Vector3 localPosition;
        Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set { var p = position; var r = rotation; parentTransform = value; position = p; rotation = r; }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        /// <summary>
        /// Set-only here; in Unity it can also be read.
        /// </summary>
        public Vector3 localEulerAngles { set => localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);

        internal float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        internal float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;
        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        internal static Quaternion identity => new(0, 0, 0, 1);
        internal static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);

        /// <summary>Unity's order: z first, then x, then y.</summary>
        internal static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            float half = degrees * MathF.PI / 360, s = MathF.Sin(half);
            return new(ax * s, ay * s, az * s, MathF.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new(r.x, r.y, r.z);
        }
    }

    public static class Time
    {
        static float scale = 1;
        internal static double elapsed;
        public static float deltaTime { get; internal set; }
        public static float time => (float)elapsed;

        public static float timeScale
        {
            get => scale;
            set { if (value != scale) World.Say(FormattableString.Invariant($"timeScale {value}")); scale = value; }
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new();
        public static int Range(int min, int max) => World.OutsideConstructor("Random.Range", () => generator.Next(min, max));
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float PingPong(float t, float length) => length - MathF.Abs(t % (2 * length) - length);
    }

    public enum KeyCode { E, Space }

    public static class Input
    {
        internal static readonly HashSet<string> pressed = new();
        static readonly Dictionary<string, float> axes = new();

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key.ToString());
        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        /// <summary>Host-side: presses a button or key (by name) for the next frame.</summary>
        public static void Press(string buttonOrKey) => pressed.Add(buttonOrKey);

        /// <summary>Host-side: holds an axis at a value until it is set again.</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    }

    public static class Debug
    {
        /// <summary>
        /// A null message prints nothing here; Unity logs it as Null.
        /// </summary>
        public static void Log(object message) => World.Say(message?.ToString());

        /// <summary>Draws a line in the editor's scene view, which does not exist here.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new(1, 0, 0, 1);
    }

    public static class Application
    {
        /// <summary>
        /// An unregistered name gives index -1, which the world treats as no load pending, so
        /// nothing happens and nothing is printed, whereas Unity logs an error.
        /// </summary>
        public static void LoadLevel(string name) => World.RequestLoad(SceneManager.scenes.FindIndex(s => s.name == name));
        /// <summary>
        /// The scene is built in one step at the end of the current frame, when isDone turns true;
        /// this stub reports no progress.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(int index) => World.RequestLoad(index);

        /// <summary>Host-side: runs one frame.</summary>
        public static void RunFrame() => World.Frame();
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class RenderSettings
    {
        static Material sky;
        public static Material skybox { get => World.OutsideConstructor("RenderSettings.skybox", () => sky); set { World.Say("skybox " + value.name); sky = value; } }
    }

    public class Material : Object
    {
        /// <summary>Host-side.</summary>
        public Material(string name) => this.name = name;

        /// <summary>Sets a shader property; nothing is drawn here.</summary>
        public void SetInt(string name, int value) { }
    }

    public class Sprite : Object
    {
        /// <summary>Host-side.</summary>
        public Sprite(string name) => this.name = name;
    }

    public class AudioClip : Object
    {
        public float length { get; }

        /// <summary>Host-side: a blank clip of the given length in seconds.</summary>
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class Camera : Component { }

    public class SpriteRenderer : Component
    {
        Sprite shown;
        public Sprite sprite { get => shown; set { if (value != shown) World.Say($"{name} shows {value?.name}"); shown = value; } }
    }

    public class Animator : Component
    {
        string last;

        /// <summary>
        /// This only prints, and only when the trigger differs from the last one set; unlike Unity,
        /// no animation or state changes.
        /// </summary>
        public void SetTrigger(string name)
        {
            if (name != last) World.Say($"{gameObject.name} animator: {name}");
            last = name;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        float level = 1;

        public float volume
        {
            get => level;
            set { if (value != level) World.Say(FormattableString.Invariant($"{name} volume {value}")); level = value; }
        }

        /// <summary>
        /// This only prints; no clip plays and nothing records that one is playing.
        /// </summary>
        public void Play() => World.Say($"{name} plays {clip?.name}");

        /// <summary>Stops the clip; no sound is made here, so there is nothing to stop.</summary>
        public void Stop() { }

        /// <summary>
        /// volumeScale is ignored.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => World.Say($"{name} plays {clip.name}");
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        Sprite shown;
        public Sprite sprite { get => shown; set { if (value != shown) World.Say($"{name} shows {value?.name}"); shown = value; } }
    }

    public class Text : Component
    {
        string shown = "";
        public Color color = new(1, 1, 1, 1);
        public string text { get => shown; set { if (value != shown) World.Say($"{name} reads \"{value}\""); shown = value; } }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Component
    {
        Vector3? target;
        public float speed;
        /// <summary>
        /// The agent walks straight at its destination, through anything, at speed units a second.
        /// speed starts at 0 here, not at Unity's 3.5, so the agent stays put until speed is set.
        /// </summary>
        public Vector3 destination { get => target ?? transform.position; set => target = value; }

        internal void Walk()
        {
            if (target is not Vector3 goal) return;
            var gap = goal - transform.position;
            float step = speed * Time.deltaTime, length = gap.magnitude;
            transform.position = length <= step ? goal : transform.position + gap * (step / length);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Host-side: the scenes in build order, each with the code that builds it.</summary>
    public static class SceneManager
    {
        internal static readonly List<(string name, Action build)> scenes = new();
        public static void Register(string name, Action build) => scenes.Add((name, build));
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Host-side: UI click dispatch.</summary>
    public static class EventSystem
    {
        /// <summary>Presses the UI button wired to a public method: calls it on the first active
        /// behaviour that has it. False when no button is wired to it.</summary>
        public static bool Click(string method)
        {
            var target = World.All<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(method) != null);
            if (target != null) World.Call(target, method);
            return target != null;
        }
    }
}
