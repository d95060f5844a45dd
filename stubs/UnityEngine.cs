// Stand-in for the Unity engine's core (UnityEngine): objects, components, the player loop and
// coroutines. It is not the engine: a plain host that runs the game's scripts outside it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the game's scripts without the engine. A GameObject owns its component list and a
    /// Transform tree, and each added component is registered with EngineHost. EngineHost sends
    /// Awake once the scene is running and the object is active. StartScene is called once, then
    /// each Frame drives Start, FixedUpdate with the 2D physics step, Update, coroutines, tweens
    /// and animation events. Instantiate copies a tree, points references inside it at the copies,
    /// then registers them.
    /// </summary>
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies a GameObject tree with its components; references inside the tree lead to the copies.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            // Only a GameObject can be copied here: a component passed in gives a null cast and a
            // NullReferenceException. Unity instead copies the component's whole object and
            // returns the copy's matching component.
            GameObject copy = (original as GameObject).CopyTree(null, map);
            foreach (Component component in map.Values.OfType<Component>())
            {
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object target && map.TryGetValue(target, out Object mapped))
                        {
                            field.SetValue(component, mapped);
                        }
                    }
                }
            }
            foreach (Component component in map.Values.OfType<Component>())
            {
                EngineHost.Register(component);
            }
            return (T)(Object)copy;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal bool inScene = true;
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; private set; }

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in components.Where(type => !typeof(Transform).IsAssignableFrom(type)))
            {
                AddComponent(type);
            }
        }

        GameObject(GameObject original)
        {
            // The copy keeps the original's name, where Unity adds "(Clone)" to an instantiated
            // object's name.
            name = original.name;
            tag = original.tag;
            active = original.active;
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            // Activation only sends Awake to behaviours not yet awoken, and deactivation only
            // stops coroutines; OnEnable and OnDisable are never sent, unlike Unity.
            if (active != value)
            {
                active = value;
                EngineHost.ActiveChanged(this);
            }
        }

        /// <summary>
        /// Adds the components that the type requires first, as the engine does.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            EngineHost.Register(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public Component GetComponentInChildren(Type type)
        {
            return SelfAndChildren().Where(go => go.activeInHierarchy).Select(go => go.GetComponent(type)).FirstOrDefault(c => c != null);
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T));
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return SelfAndChildren().Where(go => includeInactive || go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).ToArray();
        }

        internal IEnumerable<GameObject> SelfAndChildren()
        {
            return new[] { this }.Concat(transform.children.SelectMany(child => child.gameObject.SelfAndChildren()));
        }

        internal GameObject CopyTree(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(this);
            foreach (Component component in components)
            {
                Component clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            copy.transform = (Transform)map[transform];
            copy.transform.children = new List<Transform>();
            copy.transform.SetParent(parent);
            map[this] = copy;
            foreach (Transform child in transform.children)
            {
                child.gameObject.CopyTree(copy.transform, map);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponentInChildren(Type type)
        {
            return gameObject.GetComponentInChildren(type);
        }

        internal Component Clone()
        {
            // A shallow copy: list and array fields stay shared with the original, while Unity
            // gives an instantiated copy its own serialized lists and arrays.
            var clone = (Component)MemberwiseClone();
            if (clone is MonoBehaviour behaviour)
            {
                behaviour.awoken = behaviour.started = false;
            }
            return clone;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: changing it sends neither OnEnable nor OnDisable, unlike Unity's
        /// enabled property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            EngineHost.StopCoroutines(this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        internal Vector3 euler;

        /// <summary>
        /// World position; a parent does not move its children on this host.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get; private set; }

        /// <summary>
        /// Reads back in 0..360, as the engine does; the angle set is kept as it was for the rigidbody.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z)); }
            set { euler = value; }
        }

        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }

        static float Wrap(float angle)
        {
            angle %= 360f;
            return angle < 0 ? angle + 360f : angle;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class YieldInstruction
    {
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal int frame;
        internal float until;
        internal bool endOfFrame;
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// Does the engine's part: holds the scene's components and runs the player loop over them. The
    /// host builds the objects, calls StartScene once, then Frame for each frame.
    /// </summary>
    public static class EngineHost
    {
        static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool running;
        static bool inFrame;
        static bool atEndOfFrame;

        internal static IEnumerable<T> All<T>()
        {
            return components.OfType<T>().Where(c => (c as Component).gameObject.inScene && (c as Component).gameObject.activeInHierarchy).ToList();
        }

        /// <summary>
        /// A new scene in the same process: every stand-in's state fresh, the PlayerPrefs file kept.
        /// </summary>
        public static void NewScene()
        {
            components.Clear();
            coroutines.Clear();
            running = false;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Load();
            Social.localUser = new LocalUser();
            EventSystems.EventSystem.current = null;
            Animator.pending.Clear();
            DG.Tweening.Tween.running.Clear();
            GoogleMobileAds.Api.RewardBasedVideoAd.Instance = new GoogleMobileAds.Api.RewardBasedVideoAd();
            UnityEngine.Purchasing.UnityPurchasing.SetPaidByTest(false);
            Firebase.Analytics.FirebaseAnalytics.Reset();
        }

        /// <summary>
        /// Keeps a prefab out of the scene: it gets no messages until it is instantiated.
        /// </summary>
        public static void Prefab(GameObject prefab)
        {
            foreach (GameObject go in prefab.SelfAndChildren())
            {
                go.inScene = false;
                components.RemoveAll(go.components.Contains);
            }
        }

        /// <summary>
        /// The scene starts: Awake on every component of an active object, in the order created.
        /// </summary>
        public static void StartScene()
        {
            running = true;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                Awaken(behaviour);
            }
        }

        internal static void Register(Component component)
        {
            if (component.gameObject.inScene)
            {
                components.Add(component);
                if (component is MonoBehaviour behaviour)
                {
                    Awaken(behaviour);
                }
            }
        }

        internal static void ActiveChanged(GameObject go)
        {
            if (go.activeInHierarchy)
            {
                foreach (MonoBehaviour behaviour in go.SelfAndChildren().SelectMany(child => child.components).OfType<MonoBehaviour>().ToList())
                {
                    Awaken(behaviour);
                }
            }
            else
            {
                coroutines.RemoveAll(routine => !routine.owner.gameObject.activeInHierarchy);
            }
        }

        static void Awaken(MonoBehaviour behaviour)
        {
            if (running && !behaviour.awoken && behaviour.gameObject.inScene && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
        }

        /// <summary>
        /// One frame of the given length: Start where due, FixedUpdate and physics for every 0.02 s of
        /// scaled time, Update, coroutines, tweens and animation events, then the end of the frame.
        /// </summary>
        public static void Frame(float seconds)
        {
            inFrame = true;
            Time.frameCount++;
            for (int i = 0; i < components.Count; i++)
            {
                if (components[i] is MonoBehaviour behaviour && behaviour.awoken && !behaviour.started && Live(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            float end = Time.time + seconds * Time.timeScale;
            Time.inFixedStep = true;
            while (Time.fixedTime + Time.fixedDeltaTime <= end + 1e-5f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.time = Time.fixedTime;
                SendAll("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            Time.inFixedStep = false;
            Time.time = end;
            Time.frameDelta = seconds * Time.timeScale;
            // No LateUpdate is ever sent, unlike Unity, which sends it after Update on each frame.
            SendAll("Update");
            Resume(false);
            DG.Tweening.Tween.Tick();
            Animator.Tick();
            atEndOfFrame = true;
            Resume(true);
            atEndOfFrame = inFrame = false;
        }

        static bool Live(MonoBehaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.inScene && behaviour.gameObject.activeInHierarchy;
        }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(b => b.started).ToList())
            {
                if (Live(behaviour))
                {
                    Send(behaviour, message);
                }
            }
        }

        /// <summary>
        /// Sends a message to every live behaviour on the object, as GameObject.SendMessage does.
        /// </summary>
        internal static void Send(GameObject go, string message, params object[] args)
        {
            // Disabled behaviours are skipped, so trigger and collision messages from the physics
            // step miss them; Unity sends those messages to disabled scripts too.
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().Where(Live).ToList())
            {
                Send(behaviour, message, args);
            }
        }

        /// <summary>
        /// Messages are found by name, private or public, as the engine finds them.
        /// </summary>
        static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            if (!messages.TryGetValue((behaviour.GetType(), message), out MethodInfo method))
            {
                for (Type type = behaviour.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                messages[(behaviour.GetType(), message)] = method;
            }
            try
            {
                method?.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Coroutine { owner = owner, body = body };
            coroutines.Add(routine);
            Step(routine);
            return routine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            coroutines.RemoveAll(routine => routine.owner == owner);
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine routine in coroutines.ToList())
            {
                if (coroutines.Contains(routine) && routine.endOfFrame == endOfFrame && Time.frameCount >= routine.frame && Time.time >= routine.until)
                {
                    Step(routine);
                }
            }
        }

        static void Step(Coroutine routine)
        {
            bool more;
            try
            {
                more = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                coroutines.Remove(routine);
                return;
            }
            object wait = routine.body.Current;
            routine.endOfFrame = wait is WaitForEndOfFrame;
            routine.frame = routine.endOfFrame && inFrame && !atEndOfFrame ? Time.frameCount : Time.frameCount + 1;
            // Only WaitForEndOfFrame and WaitForSeconds are recognised. Anything else yielded, a
            // Coroutine included, resumes on the next frame, while Unity waits for a yielded
            // Coroutine to finish.
            routine.until = wait is WaitForSeconds seconds ? Time.time + seconds.seconds : 0f;
        }
    }
}
