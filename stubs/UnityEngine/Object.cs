// Stand-in for the Unity engine (UnityEngine): objects, components and transforms, with only the
// members that src/ and play/ call. Written for this project from those callers; Loop.cs drives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }

    public class Object
    {
        static int s_Count;
        internal int m_Id = ++s_Count;
        internal bool m_Destroyed;
        public string name;

        // As in Unity, a destroyed object compares equal to null.
        static bool Dead(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Loop.s_Destroyed.Add((GameObject)obj);

        public static void DontDestroyOnLoad(Object target) => (target is Component c ? c.gameObject : (GameObject)target).m_Keep = true;

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject g in GameObject.s_All)
            {
                Component c = g.activeInHierarchy ? g.GetComponent(type) : null;
                if (c != null) return c;
            }
            return null;
        }

        public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, original.transform.rotation);

        // Copies the object, its children and its components' fields; a field that points into the
        // copied tree points into the copy. The copy wakes once it is placed.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject g = original.Copy(null, map);
            foreach (var pair in map)
            {
                if (!(pair.Key is Component from) || from is Transform) continue;
                for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(from);
                        if (value is Object o && map.TryGetValue(o, out Object copy)) value = copy;
                        f.SetValue(pair.Value, value);
                    }
                }
            }
            g.transform.position = position;
            g.transform.rotation = rotation;
            g.SetActive(original.activeSelf);
            return g;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> s_All = new List<GameObject>();
        internal List<Component> m_Components = new List<Component>();
        // A prefab that the host builds is not live: no calls and no physics until it is copied.
        internal bool m_IsPrefab;
        internal bool m_Keep;
        public Transform transform;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this, name = name };
            s_All.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !m_IsPrefab && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy) Wake();
        }

        // Awake (the first time) and OnEnable for every component here and below.
        void Wake()
        {
            foreach (Component c in m_Components.ToArray()) Wake(c);
            foreach (Transform t in transform.m_Children.ToArray())
            {
                if (t.gameObject.activeSelf) t.gameObject.Wake();
            }
        }

        void Wake(Component c)
        {
            if (!activeInHierarchy || !(c is Behaviour b)) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Loop.Send(b, "Awake");
            }
            if (b.enabled) Loop.Send(b, "OnEnable");
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this, name = name };
            m_Components.Add(c);
            Wake(c);
            return c;
        }

        public Component GetComponent(Type type) => m_Components.Find(type.IsInstanceOfType);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(name) { tag = tag, layer = layer, activeSelf = parent != null && activeSelf };
            map[this] = g;
            map[transform] = g.transform;
            g.transform.m_Parent = parent;
            parent?.m_Children.Add(g.transform);
            g.transform.localPosition = transform.localPosition;
            g.transform.localRotation = transform.localRotation;
            g.transform.localScale = transform.localScale;
            foreach (Component c in m_Components)
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = g;
                copy.name = name;
                g.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform t in transform.m_Children) t.gameObject.Copy(g.transform, map);
            return g;
        }
    }

    public class Component : Object
    {
        internal bool m_Awoken, m_Started;
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Loop.StartCoroutine(this, routine);

        // Scaled time, as in Unity.
        public void Invoke(string methodName, float time) => Loop.s_Invokes.Add((this, methodName, Time.time + time));

        public void CancelInvoke() => Loop.s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // Keeps the world position and rotation, as SetParent does by default.
        public Transform parent
        {
            get => m_Parent;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                m_Parent?.m_Children.Remove(this);
                m_Parent = value;
                value?.m_Children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get => m_Parent == null ? localPosition : m_Parent.position + m_Parent.rotation * localPosition;
            set => localPosition = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position);
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? localRotation : m_Parent.rotation * localRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Transform GetChild(int index) => m_Children[index];

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

        public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
    }
}
