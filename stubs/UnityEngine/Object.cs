// Plain stand-in for the engine's object model: objects, game objects, components, the transform
// hierarchy and script behaviours with their coroutines and timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored in this stub; Unity adds the required component automatically when
        /// this one is added to an object.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public class Object
    {
        string m_name = "";
        internal bool destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>Takes effect at the end of the frame; a null object is ignored.</summary>
        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (obj != null)
                Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            go.persistent = true;
        }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be copied here; Unity also accepts a component, copies its
            // whole object and returns the copy's matching component.
            GameObject go = original as GameObject;
            return Engine.Clone(go, go.transform.position);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone((GameObject)original, position);
        }

        /// <summary>Only objects that are active in the scene are seen.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            // Only components are gathered, so asking for GameObject gives an empty array, unlike
            // Unity, which returns the active game objects.
            foreach (GameObject go in Engine.objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T)
                            found.Add((T)(object)c);
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool persistent, asset;
        bool m_active = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_active; } }

        public bool activeInHierarchy
        {
            get { return m_active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only behaviours that were never woken get Awake and OnEnable here; Unity sends
            // OnDisable on deactivation and OnEnable again on each reactivation.
            m_active = value;
            if (value)
                Engine.WakeAll();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour)
                Engine.Register((MonoBehaviour)(object)c);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
                if (c is T && !c.destroyed)
                    return (T)c;
            return null;
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }

        public static GameObject Find(string name)
        {
            // The name must match whole in this stub; Unity also accepts a path such as
            // parent/child.
            foreach (GameObject go in Engine.objects)
                if (go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined simply matches nothing in this stub; Unity throws an
            // exception for it.
            return Engine.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

        public Renderer renderer { get { return gameObject.renderer; } }
        public Animation animation { get { return gameObject.animation; } }
        public AudioSource audio { get { return gameObject.audio; } }
        public Collider collider { get { return gameObject.collider; } }
        public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
        public GUIText guiText { get { return gameObject.guiText; } }

        internal Component CloneShallow() { return (Component)MemberwiseClone(); }
    }

    /// <summary>
    /// Position and scale in a parent chain; rotation stays the identity, so the axes never turn.
    /// </summary>
    public sealed class Transform : Component, IEnumerable
    {
        Transform m_parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 lossyScale
        {
            get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + Vector3.Scale(m_parent.lossyScale, localPosition); }
            set { localPosition = m_parent == null ? value : Divide(value - m_parent.position, m_parent.lossyScale); }
        }

        public Quaternion rotation { get { return Quaternion.identity; } set { } }
        public Vector3 eulerAngles { get { return Vector3.zero; } }
        public Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public Vector3 up { get { return new Vector3(0, 1, 0); } }
        public Vector3 right { get { return new Vector3(1, 0, 0); } }

        /// <summary>The setter keeps the world position and scale, as the engine does.</summary>
        public Transform parent
        {
            get { return m_parent; }
            set
            {
                Vector3 pos = position, scale = lossyScale;
                SetParentKeepLocal(value);
                localScale = m_parent == null ? scale : Divide(scale, m_parent.lossyScale);
                position = pos;
            }
        }

        internal void SetParentKeepLocal(Transform value)
        {
            if (m_parent != null)
                m_parent.children.Remove(this);
            m_parent = value;
            if (value != null)
                value.children.Add(this);
        }

        static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>Direct children only, inactive ones included.</summary>
        public Transform FindChild(string name)
        {
            // Matches the exact name only; Unity also follows a path such as child/grandchild.
            return children.Find(c => c.name == name);
        }

        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field in this stub, so toggling it sends neither OnEnable nor OnDisable, unlike
        /// Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal object wait;
        internal int resumeFrame;
        internal bool done;
    }

    /// <summary>
    /// Base of the game's scripts. Message methods (Awake, Start, Update ...) are found by name on
    /// the class and its bases, as the engine does; the most derived one wins.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMessage(GetType(), methodName);
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        /// <summary>Stops only coroutines that were started by that name.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.coroutines)
                if (c.owner == this && c.name == methodName)
                    c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines)
                if (c.owner == this)
                    c.done = true;
        }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.name == methodName); }
    }
}
