// Stand-in for the Unity engine's GameObject (plain, runs the scripts).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool building;
        internal bool keepOnLoad;
        internal bool isPrefab;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var type in components) AddComponent(type);
        }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            Attach(rect ? new RectTransform() : new Transform());
            EngineLoop.Register(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool IsPrefab => isPrefab || (transform.parent != null && transform.parent.gameObject.IsPrefab);
        internal bool Live => !destroyed && !IsPrefab && activeInHierarchy;

        internal void Attach(Component c)
        {
            c.gameObject = this;
            if (c is Transform && components.Count > 0) components[0] = c; else components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var required in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (required != null && !required.IsAbstract && GetComponent(required) == null) AddComponent(required);
            var c = (Component)Activator.CreateInstance(type);
            Object.FillSerializedDefaults(c, 0);
            Attach(c);
            if (!building && Live) EngineLoop.Awaken(c);
            return c;
        }

        public void SetActive(bool value)
        {
            if (value != activeSelfField) ChangeLife(() => activeSelfField = value);
        }

        /// <summary>Makes a change that may take this object and its children into or out of the live scene:
        /// the behaviours that leave it get OnDisable, those that join it Awake and OnEnable.</summary>
        internal void ChangeLife(Action change)
        {
            var wasLive = AllBehaviours().Where(EngineLoop.IsEnabledLive).ToList();
            change();
            foreach (var b in wasLive) if (!EngineLoop.IsEnabledLive(b)) EngineLoop.Deactivate(b);
            Activated();
        }

        internal void Activated()
        {
            foreach (var c in AllBehaviours().ToList())
                if (c.gameObject.Live) EngineLoop.Awaken(c);
        }

        internal IEnumerable<Component> AllBehaviours() =>
            components.Concat(transform.children.ToList().SelectMany(t => t.gameObject.AllBehaviours()));

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            // Asking for a RectTransform turns a plain Transform into one, unlike Unity, where
            // GetComponent returns null when there is none.
            if (type == typeof(RectTransform) && !(transform is RectTransform)) transform.UpgradeToRect();
            return components.FirstOrDefault(type.IsInstanceOfType);
        }
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeSelfField) return;
            found.AddRange(go.components.OfType<T>());
            foreach (var child in go.transform.children) Collect(child.gameObject, includeInactive, found);
        }
        public T GetComponentInParent<T>() => GetComponentsInParent<T>().FirstOrDefault();
        /// <summary>
        /// includeInactive is ignored and inactive ancestors are searched too, unlike Unity, whose
        /// default skips inactive objects.
        /// </summary>
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (var t = transform; t != null; t = t.parent) found.AddRange(t.gameObject.components.OfType<T>());
            return found.ToArray();
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null);
        /// <summary>
        /// options is ignored: with RequireReceiver and no receiver nothing is logged, unlike
        /// Unity, which logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (activeInHierarchy) EngineLoop.Send(this, methodName, value);
        }

        /// <summary>
        /// Matches the whole name only, unlike Unity, which also takes a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => EngineLoop.LiveObjects.FirstOrDefault(g => g.name == name);
        /// <summary>
        /// An undefined tag gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineLoop.LiveObjects.Where(g => g.tag == tag).ToArray();
    }
}
