/*
 * Stand-in for Unity's GameObject: its components, active state and messages. Activating an
 * object runs Awake and OnEnable of the components that become active, deactivating runs
 * OnDisable and stops their coroutines, as Unity does.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        /// <summary>Part of the loaded world; prefab assets and trees being built are not.</summary>
        internal bool live;
        internal bool isAsset;
        internal bool dontDestroyOnLoad;
        private readonly Transform transformField;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false)
        {
            World.AddToWorld(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        /// <summary>
        /// Leaves live false and adds the object to no scene, so activeInHierarchy stays false and
        /// AddComponent wakes no script until the object is added to the world; Unity's public API
        /// has no such constructor.
        /// </summary>
        internal GameObject(string name, bool detached)
        {
            this.name = name;
            transformField = new Transform();
            transformField.gameObjectField = this;
            components.Add(transformField);
        }

        public Transform transform { get { return transformField; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfField; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!live || destroyed || !activeSelfField) return false;
                Transform p = transformField.parentField;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            bool now = activeInHierarchy;
            if (!was && now) World.Activate(this);
            else if (was && !now) World.Deactivate(this);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T t) found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>() { return (T)(object)transformField.FindInChildren(typeof(T), false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)transformField.FindInChildren(typeof(T), includeInactive); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = AttachComponent(type);
            if (activeInHierarchy && c is MonoBehaviour mb) World.Activate(mb);
            return c;
        }

        /// <summary>Adds a component without calling it, for trees being built or copied.</summary>
        internal Component AttachComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectField = this;
            components.Add(c);
            return c;
        }

        /// <summary>
        /// Only this three-argument form exists in the stub, while Unity also offers
        /// SendMessage(name) and SendMessage(name, value), which pass null and RequireReceiver
        /// where omitted.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour)) continue;
                MethodInfo m = World.FindMethod(c.GetType(), methodName);
                if (m == null) continue;
                received = true;
                object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
                World.Invoke(c, m, args);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
