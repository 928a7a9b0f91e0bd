// Stand-in for the Unity engine (UnityEngine): Object, Component, Behaviour, MonoBehaviour, GameObject, Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        int m_Id = ++s_NextId;
        string m_Name = "";
        internal bool m_Destroyed;   // gone: compares equal to null (fake null)
        internal bool m_Dying;       // OnDisable/OnDestroy are being sent

        public virtual string name { get { return m_Name; } set { m_Name = value; } }


        internal static bool IsNull(Object o) { return o is null || o.m_Destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other)
        {
            if (other is not null && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override int GetHashCode() { return m_Id; }
        /// <summary>
        /// This stub returns only the name, unlike Unity, which adds the type in parentheses, as in
        /// "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t);
        }


        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (target is Component c) go = c.gameObject;
            if (IsNull(go)) return;
            Transform t = go.transform;
            while (t.m_Parent is not null) t = t.m_Parent;
            t.gameObject.m_DontDestroy = true;
        }

        // A template (Resources.Load) is rebuilt by its registered builder, or becomes an empty object;
        // a live GameObject gives an empty object of the same name at the same position (no deep copy).
        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            Component comp = original as Component;
            GameObject go = comp is not null ? comp.gameObject : original as GameObject;
            if (go is null)
            {
                Object copy = (Object)original.MemberwiseClone();
                copy.m_Id = ++s_NextId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject clone;
            Func<GameObject> build;
            if (go.m_TemplatePath != null && Engine.s_Prefabs.TryGetValue(go.m_TemplatePath, out build))
            {
                clone = build();
                if (IsNull(clone))
                {
                    Debug.LogError("The prefab builder for '" + go.m_TemplatePath + "' returned null.");
                    return null;
                }
                clone.name = go.name + "(Clone)";
            }
            else
            {
                clone = new GameObject(go.name + "(Clone)");
                if (go.m_TemplatePath == null) clone.transform.position = go.transform.position;
            }
            if (comp is null) return clone;
            // For a component argument, this stub returns the clone's first component of that
            // type, or a newly added one with default fields. Unity instead copies the original
            // component's serialized values.
            return clone.GetComponent(comp.GetType()) ?? clone.AddComponent(comp.GetType());
        }
    }

    public class Component : Object
    {
        [ThreadStatic] internal static GameObject s_Constructing;
        internal GameObject m_GameObject;
        internal bool m_Awoken, m_Started, m_OnEnabled;

        public Component() { m_GameObject = s_Constructing; }

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject is null ? null : m_GameObject.m_Transform; } }

        public override string name
        {
            get { return m_GameObject is null ? base.name : m_GameObject.name; }
            set { if (m_GameObject is null) base.name = value; else m_GameObject.name = value; }
        }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInParent<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.EnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroy;
        internal string m_TemplatePath;   // set on Resources templates: never live, never sent messages

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = (Transform)Construct(typeof(Transform));
            m_Components.Add(m_Transform);
            Engine.s_Objects.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        GameObject(string name, string templatePath)
        {
            this.name = name;
            m_TemplatePath = templatePath;
            m_Transform = (Transform)Construct(typeof(Transform));
            m_Components.Add(m_Transform);
        }

        internal static GameObject CreateTemplate(string path)
        {
            int slash = path.LastIndexOf('/');
            return new GameObject(slash >= 0 ? path.Substring(slash + 1) : path, path);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// This stub stores any int. Unity's setter rejects layers outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || m_TemplatePath != null || !m_ActiveSelf) return false;
                Transform p = m_Transform.m_Parent;
                return p is null || p.m_GameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            Engine.ActiveChanged(this, was);
        }

        Component Construct(Type type)
        {
            GameObject previous = Component.s_Constructing;
            Component.s_Constructing = this;
            try
            {
                Component c = (Component)Activator.CreateInstance(type, true);
                c.m_GameObject = this;
                return c;
            }
            finally { Component.s_Constructing = previous; }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract
                || componentType == typeof(Transform))
            {
                Debug.LogError("AddComponent: cannot add '" + componentType + "' to '" + name + "'.");
                return null;
            }
            Component c = Construct(componentType);
            m_Components.Add(c);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            CollectInChildren(this, includeInactive, list);
            return list.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components)
                if (c is T t) list.Add(t);
            foreach (Transform child in go.m_Transform.m_Children)
                CollectInChildren(child.m_GameObject, includeInactive, list);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            for (Transform t = m_Transform; t is not null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                foreach (Component c in t.m_GameObject.m_Components)
                    if (c is T x) list.Add(x);
            }
            return list.ToArray();
        }

        /// <summary>
        /// This stub matches whole names only. Unity's GameObject.Find also reads a name containing
        /// '/' as a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.s_Objects)
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition;
        Vector3 m_LocalScale = Vector3.one;

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 lossyScale
        {
            get { return m_Parent is null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 position
        {
            // The parent's rotation plays no part here, since this stub keeps no rotation. Unity
            // also rotates the local offset by the parent's rotation.
            get { return m_Parent is null ? m_LocalPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, m_LocalPosition); }
            set { m_LocalPosition = m_Parent is null ? value : Divide(value - m_Parent.position, m_Parent.lossyScale); }
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x != 0f ? a.x / b.x : 0f, b.y != 0f ? a.y / b.y : 0f, b.z != 0f ? a.z / b.z : 0f);
        }


        /// <summary>
        /// This stub searches only direct children and needs an exact name. Unity's Transform.Find
        /// also follows a path such as "a/b" through descendants.
        /// </summary>
        public Transform Find(string name)
        {
            foreach (Transform c in m_Children)
                if (c.m_GameObject.name == name) return c;
            return null;
        }

        [Obsolete("FindChild has been deprecated. Use Transform.Find instead.")]
        public Transform FindChild(string name) { return Find(name); }

        public void Translate(Vector3 translation) { position = position + translation; }

        public void SetParent(Transform p) { SetParent(p, true); }

        // Keeps world position and world scale when worldPositionStays, like Unity.
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p is not null && p.m_Destroyed) p = null;
            for (Transform a = p; a is not null; a = a.m_Parent)
            {
                if (ReferenceEquals(a, this))
                {
                    Debug.LogError("SetParent: '" + name + "' cannot become a child of itself or of its descendants.");
                    return;
                }
            }
            if (ReferenceEquals(p, m_Parent)) return;
            bool wasActive = m_GameObject.activeInHierarchy;
            Vector3 worldPos = position, worldScale = lossyScale;
            if (m_Parent is not null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p is not null) p.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = worldPos;
                m_LocalScale = p is null ? worldScale : Divide(worldScale, p.lossyScale);
            }
            Engine.ActiveChanged(m_GameObject, wasActive);
        }
    }
}
