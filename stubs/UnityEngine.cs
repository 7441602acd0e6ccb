// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), which can't be had here.
// No rendering: only the types and members that the game's scripts call, plus Player, the frame loop that Unity
// runs and that the console host drives. Geometry is in canvas units, the canvas at the origin and no camera.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static T Instantiate<T>(T original) where T : Object {
            // Only a GameObject can be copied: any other Object fails the cast, whereas Unity
            // clones a component by copying its whole object. The copy always becomes a root.
            GameObject copy = ((GameObject)(Object)original).Clone(original.name + "(Clone)");
            Player.roots.Add(copy);
            return (T)(Object)copy;
        }

        /// <summary>
        /// Detaches at once, calls no OnDestroy and ignores anything but a GameObject, unlike
        /// Unity, which destroys after the current update, runs OnDestroy and removes just the
        /// component when given one.
        /// </summary>
        public static void Destroy(Object obj) {
            GameObject gameObject = obj as GameObject;
            if (gameObject == null) return;
            gameObject.transform.SetParent(null, false);
            Player.roots.Remove(gameObject);
        }
    }

    public class GameObject : Object {
        List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; }
        public bool active { get { return activeSelf; } }
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject(string name) {
            this.name = name;
            activeSelf = true;
            transform = AddComponent<RectTransform>();
        }

        public void SetActive(bool value) { activeSelf = value; }

        public T GetComponent<T>() {
            foreach (Component component in components)
                if (component is T found) return found;
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T();
            Attach(component);
            return component;
        }

        void Attach(Component component) {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour) Player.behaviours.Add(behaviour);
        }

        internal GameObject Clone(string cloneName) {
            GameObject copy = new GameObject(cloneName);
            copy.activeSelf = activeSelf;
            copy.components.Clear();
            foreach (Component component in components) {
                Component componentCopy = component.Copy();
                if (componentCopy is Transform) copy.transform = (Transform)componentCopy;
                copy.Attach(componentCopy);
            }
            foreach (Transform child in transform) child.gameObject.Clone(child.name).transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        internal virtual Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Transform : Component, IEnumerable {
        List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Quaternion localRotation;
        // Only the game's lines are turned, and never under a turned parent: rotation and localRotation are one.
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
        public Vector3 position { get { return parent == null ? localPosition : parent.position + localPosition; } }

        /// <summary>
        /// worldPositionStays is ignored: localPosition is always kept, so passing true moves the
        /// object in the world, unlike Unity.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays) {
            if (parent != null) parent.children.Remove(this);
            parent = newParent;
            if (parent == null) return;
            parent.children.Add(this);
            Player.roots.Remove(gameObject);
        }

        public void Rotate(float x, float y, float z) { localRotation.eulerAngles += new Vector3(x, y, z); }

        // All children, active or not, as Unity enumerates them.
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        // The world point in this transform's frame: less its world position, turned back by its z rotation.
        internal Vector2 ToLocal(Vector3 point) {
            Vector3 d = point - position;
            double angle = -localRotation.eulerAngles.z * Mathf.Deg2Rad;
            return new Vector2((float)(d.x * Math.Cos(angle) - d.y * Math.Sin(angle)), (float)(d.x * Math.Sin(angle) + d.y * Math.Cos(angle)));
        }

        internal override Component Copy() {
            Transform copy = (Transform)base.Copy();
            copy.parent = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public class RectTransform : Transform {
        public Vector2 sizeDelta, offsetMin, offsetMax;
    }

    public class MonoBehaviour : Component {
        public void StartCoroutine(IEnumerator routine) { Player.StartCoroutine(this, routine); }
    }

    public class Animation : Component {
        public string lastPlayed;
        /// <summary>
        /// Only the clip name is recorded and no clip plays, unlike Unity.
        /// </summary>
        public void Play(string clip) { lastPlayed = clip; }
    }

    public class AudioSource : Component {
        public bool loop;
        public bool isPlaying { get; private set; }
        public bool paused { get; private set; }
        public void Play() { isPlaying = true; paused = false; }
        public void Pause() { isPlaying = false; paused = true; }
        public void Stop() { isPlaying = false; paused = false; }
    }

    public class Camera : Component { }

    public class Canvas : Component { }

    public class Sprite : Object { }

    public struct Color32 {
        public byte r, g, b, a;
    }

    public class Collider2D : Component { }

    public class BoxCollider2D : Collider2D {
        public Vector2 size;
    }

    public class CircleCollider2D : Collider2D {
        const float contactOffset = 0.01f;
        public float radius;

        // The circle and the turned box overlap, or their edges are within the contact offset.
        public bool IsTouching(BoxCollider2D box) {
            // Computed from positions at the moment of the call, whereas Unity reports contacts
            // found by the last physics step.
            Vector2 p = box.transform.ToLocal(transform.position);
            float dx = Math.Max(Math.Abs(p.x) - box.size.x / 2, 0), dy = Math.Max(Math.Abs(p.y) - box.size.y / 2, 0);
            return Mathf.Sqrt(dx * dx + dy * dy) <= radius + contactOffset;
        }
    }

    public static class RectTransformUtility {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) {
            Vector2 p = rect.ToLocal(screenPoint);
            return Math.Abs(p.x) <= rect.sizeDelta.x / 2 && Math.Abs(p.y) <= rect.sizeDelta.y / 2;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
            // Ignores the camera and the rect's rotation and always returns true, whereas Unity
            // projects the point through the camera onto the rect's turned plane.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }

    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static bool operator ==(Vector2 a, Vector2 b) { return Math.Abs(a.x - b.x) < 1e-5f && Math.Abs(a.y - b.y) < 1e-5f; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (Vector2)a == (Vector2)b && Math.Abs(a.z - b.z) < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
    }

    public struct Quaternion {
        public Vector3 eulerAngles;
        // The old API, in radians.
        public static Quaternion EulerAngles(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) * Mathf.Rad2Deg }; }
        public static bool operator ==(Quaternion a, Quaternion b) { return a.eulerAngles == b.eulerAngles; }
        public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
    }

    public static class Mathf {
        public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Acos(float f) { return (float)Math.Acos(f); }
    }

    public static class Time {
        /// <summary>
        /// A fixed step of 1/30 second for every frame, whereas Unity measures each frame's real
        /// time.
        /// </summary>
        public static float deltaTime = 1f / 30;
    }

    public enum KeyCode { Escape }

    public static class Input {
        // Set by the host for one frame.
        public static Vector3 mousePosition;
        public static bool mouseDown, mouseUp, escapeDown;
        /// <summary>
        /// The button number is ignored: every button reads the one flag the host sets, unlike
        /// Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return mouseDown; }
        public static bool GetMouseButtonUp(int button) { return mouseUp; }
        public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && escapeDown; }
    }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, LinuxPlayer }

    public static class Application {
        public static string loadedLevelName = string.Empty;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static void LoadLevel(string name) { Player.nextScene = name; }
        public static void Quit() { Player.quit = true; }
    }

    // In memory only, for the life of the process.
    public static class PlayerPrefs {
        public static SortedDictionary<string, object> values = new SortedDictionary<string, object>();
        static T Get<T>(string key, T defaultValue) { return values.TryGetValue(key, out object value) && value is T ? (T)value : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class WaitForSeconds {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Unity's player loop: scenes built by name, Start, Update and OnDestroy found by name, coroutines, frames.
    public static class Player {
        class Routine {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resumeAt;
        }

        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static List<GameObject> roots = new List<GameObject>();
        public static string nextScene;
        public static bool quit;
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static List<Routine> routines = new List<Routine>();
        static double now;

        static bool InScene(GameObject gameObject) {
            Transform top = gameObject.transform;
            while (top.parent != null) top = top.parent;
            return roots.Contains(top.gameObject);
        }

        static List<MonoBehaviour> Live() { return behaviours.Where(b => b.gameObject.activeInHierarchy && InScene(b.gameObject)).ToList(); }

        static void Call(MonoBehaviour behaviour, string method) {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try {
                if (info != null) info.Invoke(behaviour, null);
            } catch (TargetInvocationException e) {
                Debug.Log(e.InnerException);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine) {
            bool more = false;
            try {
                more = routine.body.MoveNext();
            } catch (Exception e) {
                Debug.Log(e);
            }
            WaitForSeconds wait = more ? routine.body.Current as WaitForSeconds : null;
            if (more) routine.resumeAt = now + (wait == null ? 0 : wait.seconds);
            else routines.Remove(routine);
        }

        // Ends the current scene (its behaviours get OnDestroy) and builds the named one.
        public static void Load(string name) {
            nextScene = null;
            if (!scenes.ContainsKey(name)) {
                Debug.Log("Scene '" + name + "' couldn't be loaded");
                return;
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(started.Contains).ToList()) Call(behaviour, "OnDestroy");
            roots.Clear();
            behaviours.Clear();
            started.Clear();
            routines.Clear();
            Application.loadedLevelName = name;
            scenes[name]();
        }

        /// <summary>
        /// Awake, OnEnable and LateUpdate are never called, unlike in Unity.
        /// </summary>
        public static void Frame() {
            now += Time.deltaTime;
            List<Routine> waiting = routines.ToList();
            foreach (MonoBehaviour behaviour in Live())
                if (started.Add(behaviour)) Call(behaviour, "Start");
            foreach (MonoBehaviour behaviour in Live())
                if (started.Contains(behaviour)) Call(behaviour, "Update");
            foreach (Routine routine in waiting)
                if (routines.Contains(routine) && InScene(routine.owner.gameObject) && now + 1e-6 >= routine.resumeAt) Step(routine);
            Input.mouseDown = Input.mouseUp = Input.escapeDown = false;
            if (nextScene != null) Load(nextScene);
        }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        public static void LoadScene(string name) { Application.LoadLevel(name); }
    }
}

namespace UnityEngine.UI {
    public class Image : Component {
        public Sprite sprite;
        public Color32 color;
    }

    public class Text : Component {
        public string text;
    }
}
