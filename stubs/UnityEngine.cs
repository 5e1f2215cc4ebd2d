// Stand-in for the Unity engine: objects, components, the player loop with coroutines, and the
// hierarchy. It lets the game's scripts run here; it draws nothing and detects no collisions.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;
        internal float destroyAt = float.MaxValue;

        public static T FindObjectOfType<T>()
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>()
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }

        /// <summary>
        /// The object goes at the end of the first frame that is t seconds or more from now.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            // Only GameObjects are ever removed when destroyAt comes due, so destroying a
            // component does nothing here, unlike Unity, which removes that component.
            obj.destroyAt = Time.time + t;
        }

        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            // Copies the components shallowly, without the Transform or any children, so the clone
            // starts at the origin with no hierarchy. Unity copies the whole hierarchy and its
            // position.
            foreach (Component component in original.components.Skip(1))
                copy.Add((Component)component.MemberwiseClone());
            return copy;
        }

        /// <summary>
        /// Only a GameObject is accepted; a component throws InvalidCastException, where Unity
        /// would keep that component's object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        // As in the engine, a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = Add(new Transform());
            all.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// No OnEnable or OnDisable is called, unlike in Unity.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        /// <summary>
        /// Awake waits for the next PlayerLoop.Frame, unlike Unity, which calls it during
        /// AddComponent on an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() { return Add(new T()); }

        internal T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        // Inactive children are searched too.
        public T[] GetComponentsInChildren<T>()
        {
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        /// <summary>
        /// Calls the named method, private ones too, on every MonoBehaviour of this object. The
        /// host reports contacts this way.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
                behaviour.Call(methodName, value);
        }

        internal void Remove()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Remove();
            transform.parent = null;
            all.Remove(this);
            destroyed = true;
            foreach (Component component in components)
            {
                component.destroyed = true;
                if (component is MonoBehaviour behaviour && behaviour.awoken) behaviour.Call("OnDestroy");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    /// <summary>
    /// Positions are kept relative to the parent; rotation and scale are not passed on to children.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        // A new parent keeps the world position, as the engine does.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = world;
            }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
                if ((found = found.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return found;
        }

        public void Rotate(float x, float y, float z) { localRotation *= Quaternion.Euler(x, y, z); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal object Call(string methodName, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return null;
            return method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }

        public void StartCoroutine(string methodName) { StartCoroutine((IEnumerator)Call(methodName)); }

        // The routine runs at once up to its first yield.
        public void StartCoroutine(IEnumerator routine) { PlayerLoop.Step(new PlayerLoop.Routine { owner = this, body = routine }); }
    }

    /// <summary>
    /// The engine's frame, which the host calls once a frame.
    /// </summary>
    public static class PlayerLoop
    {
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; public float wakeAt; }
        private static readonly List<Routine> routines = new List<Routine>();
        private static int frame;

        internal static void Step(Routine routine)
        {
            if (!routine.body.MoveNext()) return;
            // Any yielded value but WaitForSeconds waits only for the next frame, a nested
            // IEnumerator included, unlike Unity, which waits for a yielded routine to finish.
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.frame = frame;
            routine.wakeAt = Time.time + (wait == null ? 0f : wait.seconds);
            routines.Add(routine);
        }

        public static void Frame(float dt = 0.02f)
        {
            // Each frame runs exactly one FixedUpdate, with fixedDeltaTime equal to dt, and never
            // LateUpdate or OnEnable, unlike Unity's fixed-rate physics loop.
            frame++;
            Time.time += dt;
            Time.deltaTime = Time.fixedDeltaTime = dt;
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
                if (!behaviour.awoken) { behaviour.awoken = true; behaviour.Call("Awake"); }
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
                if (!behaviour.started && behaviour.enabled) { behaviour.started = true; behaviour.Call("Start"); }
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
                if (behaviour.enabled) behaviour.Call("FixedUpdate");
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
                if (body.bodyType == RigidbodyType2D.Dynamic) body.transform.position += (Vector3)(body.velocity * dt);
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
                if (behaviour.enabled) behaviour.Call("Update");
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy) routines.Remove(routine);
                else if (routine.frame < frame && Time.time + 1e-4f >= routine.wakeAt)
                {
                    routines.Remove(routine);
                    Step(routine);
                }
            }
            foreach (GameObject gameObject in GameObject.all.ToArray())
                if (gameObject.destroyAt <= Time.time + 1e-4f) gameObject.Remove();
        }

        /// <summary>
        /// Destroys every object, as closing the game would.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in GameObject.all.ToArray())
                gameObject.Remove();
        }
    }

    public static class Time
    {
        public static float time, deltaTime = 0.02f, fixedDeltaTime = 0.02f;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) { System.Console.WriteLine(message); }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) { return random.Next(minInclusive, maxExclusive); }
    }

    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SerializeField : System.Attribute { }
}
