// Part of the stand-in engine (stubs/UnityEngine): objects, components, scripts, transforms, and
// the engine's small static services (time, input, cursor, log, scenes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        /// <summary>
        /// A destroyed object equals null, as the engine's objects do.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        /// <summary>
        /// Only the name comes back here, while Unity's Object.ToString adds the type in brackets
        /// after the name.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj is not null)
            {
                Host.destroys.Add((obj, Time.time + t));
            }
        }

        /// <summary>
        /// Clones the object with its children and components; the clone's scripts wake next frame.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = Clone(original, null);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        public static GameObject Instantiate(GameObject original, Transform parent) => Clone(original, parent);

        static GameObject Clone(GameObject original, Transform parent)
        {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            clone.SetActive(original.activeSelf);
            clone.transform.parent = parent;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localRotation = original.transform.localRotation;
            foreach (Component c in original.components.Where(c => c is not Transform))
            {
                // MemberwiseClone copies fields shallowly, so a list field or a reference to an
                // object inside the original stays shared with the original. Unity gives the clone
                // its own copies and points references within the copied hierarchy at the clone's
                // objects.
                var copy = (Component)c.MemberwiseCloneOf();
                copy.gameObject = clone;
                if (copy is MonoBehaviour m)
                {
                    m.awoken = m.started = false;
                }
                clone.components.Add(copy);
            }
            foreach (Transform child in original.transform.children.ToList())
            {
                Clone(child.gameObject, clone.transform);
            }
            return clone;
        }

        internal object MemberwiseCloneOf() => MemberwiseClone();

        public static T FindObjectOfType<T>() where T : Object =>
            GameObject.all.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        public bool CompareTag(string t) => tag == t;

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return new T[0];
            }
            return components.Where(c => !c.destroyed).OfType<T>()
                .Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            T c = GetComponent<T>();
            return c != null || transform.parent == null ? c : transform.parent.gameObject.GetComponentInParent<T>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        /// <summary>
        /// Calls the named method, whatever its visibility, on each script of this object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList())
            {
                Host.Call(m, methodName, value);
            }
        }

        /// <summary>
        /// The name is matched whole, so a path with slashes finds only an object named exactly
        /// that, while Unity's Find walks such a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so switching it calls neither OnEnable nor OnDisable, which Unity's
        /// property does for a script.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Calls the named method after this many seconds of scaled time.
        /// </summary>
        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));

        /// <summary>
        /// Runs to the first yield now, then once a frame after Update.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var c = new Host.Routine { owner = this, body = routine };
            // The object's activity is not checked here, while Unity refuses to start a coroutine
            // on an inactive object and logs an error. Nothing is returned here either, where
            // Unity returns a Coroutine.
            if (Host.Step(c))
            {
                Host.routines.Add(c);
            }
        }

        public void StopCoroutine(IEnumerator routine) => Host.routines.RemoveAll(c => c.body == routine);
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    public enum Space
    {
        World
    }

    /// <summary>
    /// Position and rotation only; this stand-in has no scale.
    /// </summary>
    public class Transform : Component
    {
        Vector3 local;
        Quaternion localRot = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition
        {
            get => local;
            set => local = value;
        }

        public Quaternion localRotation
        {
            get => localRot;
            set => localRot = value;
        }

        public Vector3 position
        {
            get => parent == null ? local : parent.rotation * local + parent.position;
            set => local = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRot : parent.rotation * localRot;
            set => localRot = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            get => localRot.eulerAngles;
            set => localRot = Quaternion.Euler(value);
        }

        /// <summary>
        /// Setting the parent keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            if (worldPosition != position)
            {
                rotation = Quaternion.LookRotation(worldPosition - position);
            }
        }

        public void Translate(Vector3 translation, Space relativeTo) => position += translation;

        public void Rotate(Vector3 axis, float angle) => localRot = localRot * Quaternion.AngleAxis(angle, axis);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspectorAttribute : Attribute
    {
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
    }

    public enum KeyCode
    {
        A, D, E, R, S, W,
        Space, LeftShift, Escape, Alpha1, Mouse0
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static float mouseX, mouseY;

        /// <summary>
        /// The screen centre, unless the host moves it.
        /// </summary>
        public static Vector3 mousePosition = new Vector3(Camera.ScreenWidth / 2f, Camera.ScreenHeight / 2f, 0);

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        public static float GetAxisRaw(string axisName) => axisName switch
        {
            "Horizontal" => (GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.A) ? 1 : 0),
            "Vertical" => (GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.S) ? 1 : 0),
            "Mouse X" => mouseX,
            "Mouse Y" => mouseY,
            _ => throw new ArgumentException("Input axis " + axisName + " is not set up")
        };

        /// <summary>
        /// Returns the raw value, so keys jump straight to -1, 0 or 1 with no smoothing, unlike
        /// Unity's GetAxis, which eases towards them.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        /// <summary>
        /// The host ends the run.
        /// </summary>
        public static void Quit() => Host.QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>
    /// Drawn only by an editor: nothing to do here.
    /// </summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name => Host.SceneNames[buildIndex];
    }

    /// <summary>
    /// A load takes effect at the end of the frame.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.loadRequest = sceneBuildIndex;
        public static void LoadScene(string sceneName) => Host.loadRequest = Array.IndexOf(Host.SceneNames, sceneName);
        public static Scene GetActiveScene() => new Scene { buildIndex = Host.sceneIndex };
    }
}
