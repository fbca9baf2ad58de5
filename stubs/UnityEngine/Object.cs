// Stand-in for the Unity engine (UnityEngine.dll): Object, GameObject, Component, Behaviour and the
// serialization attributes. Only what the project uses; behaviour as Unity's where the code relies
// on it (destroyed objects compare equal to null, Instantiate copies serialized fields).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextId;

        internal string m_Name = "";
        internal bool m_Destroyed;
        private readonly int m_InstanceId = System.Threading.Interlocked.Increment(ref s_NextId);

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value ?? ""; }
        }

        public int GetInstanceID()
        {
            return m_InstanceId;
        }

        public override int GetHashCode()
        {
            return m_InstanceId;
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && o == null)
            {
                return false;
            }
            return this == o;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        /// <summary>Copy for assets that are not part of a hierarchy (textures and the like).</summary>
        internal virtual Object CloneAsset()
        {
            return (Object)MemberwiseClone();
        }

        public static Object Instantiate(Object original)
        {
            return Scene.Instantiate(original, null, false);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Scene.Instantiate(original, parent, false);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Scene.Instantiate(original, parent, instantiateInWorldSpace);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Scene.Instantiate(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Scene.Instantiate(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Scene.Instantiate(original, parent, worldPositionStays);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            Scene.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            Scene.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // One scene only: nothing is unloaded, so there is nothing to keep.
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        /// <summary>A blank prefab part: missing children and components are made when asked for.</summary>
        internal bool m_Placeholder;
        /// <summary>A prefab asset (root): not in the scene, no life cycle.</summary>
        internal bool m_IsAsset;
        private string m_Tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            m_Name = name ?? "";
            m_IsAsset = asset;
            // Every object gets a RectTransform in this stub, unlike Unity, where a new GameObject
            // gets a plain Transform.
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset)
            {
                Scene.AddRoot(this);
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is accepted here, unlike Unity, which throws when the tag is not defined
            // in the project's tag list.
            set { m_Tag = value; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf)
                {
                    return false;
                }
                Transform p = m_Transform.m_Parent;
                return p != null ? p.m_GameObject.activeInHierarchy : !m_IsAsset;
            }
        }

        public void SetActive(bool value)
        {
            // A destroyed object is ignored without error here, whereas Unity throws a
            // MissingReferenceException when a destroyed object is used.
            if (m_ActiveSelf == value || m_Destroyed)
            {
                return;
            }
            m_ActiveSelf = value;
            Scene.Refresh(this);
        }

        // ---- components ----

        internal Component FindComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        internal Component FindOrMake(Type type)
        {
            Component c = FindComponent(type);
            if (c == null && m_Placeholder && Placeholders.CanMake(type))
            {
                c = AddComponent(type);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)FindOrMake(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return FindOrMake(type);
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        private Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component found = FindInChildren(this, type, includeInactive);
            if (found == null && m_Placeholder && Placeholders.CanMake(type))
            {
                // A blank prefab part: the component is made on a child named after its type,
                // where an editor-built prefab would have it (a button's label, ...).
                found = m_Transform.Find(type.Name).gameObject.FindOrMake(type);
            }
            return found;
        }

        private static Component FindInChildren(GameObject go, Type type, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy && !go.ActiveInAsset)
            {
                return null;
            }
            Component c = go.FindComponent(type);
            if (c != null)
            {
                return c;
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                c = FindInChildren(child.m_GameObject, type, includeInactive);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>Inside a prefab asset, "active" means activeSelf along the path.</summary>
        internal bool ActiveInAsset
        {
            get
            {
                Transform t = m_Transform;
                while (t.m_Parent != null)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                    t = t.m_Parent;
                }
                return t.m_GameObject.m_IsAsset && t.m_GameObject.m_ActiveSelf;
            }
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(this, includeInactive, list);
            return list.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy && !go.ActiveInAsset)
            {
                return;
            }
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                CollectInChildren(child.m_GameObject, includeInactive, list);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (t.m_GameObject.activeInHierarchy || t.m_GameObject.ActiveInAsset)
                {
                    Component c = t.m_GameObject.FindComponent(typeof(T));
                    if (c != null)
                    {
                        return (T)(object)c;
                    }
                }
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>()
        {
            List<T> list = new List<T>();
            // Every ancestor's components are gathered whether active or not, unlike Unity, whose
            // parameterless GetComponentsInParent skips inactive objects.
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                list.AddRange(t.m_GameObject.GetComponents<T>());
            }
            return list.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Scene.AddComponent(this, componentType);
        }

        public static GameObject Find(string name)
        {
            return Scene.FindActive(name);
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject != null ? m_GameObject.m_Transform : null; }
        }

        public override string name
        {
            get { return m_GameObject != null ? m_GameObject.name : base.name; }
            set
            {
                if (m_GameObject != null)
                {
                    m_GameObject.name = value;
                }
            }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return m_GameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return m_GameObject.GetComponentInParent<T>();
        }

        public T[] GetComponentsInParent<T>()
        {
            return m_GameObject.GetComponentsInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (m_GameObject != null)
                {
                    Scene.RefreshOne(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy && !m_Destroyed; }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
            m_Type2 = requiredComponent3;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
