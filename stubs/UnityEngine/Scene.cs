// Stand-in for the Unity engine: the scene and the life cycle (internal; EngineHost drives it).
// Awake runs when a script's object is (or becomes) active, OnEnable/OnDisable follow the active
// and enabled state, Start runs before the script's first Update, Destroy takes effect at the end
// of the frame, OnDestroy only for scripts that were awoken.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scene
    {
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static readonly List<KeyValuePair<float, Object>> s_TimedDestroy = new List<KeyValuePair<float, Object>>();
        private static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        internal static void AddRoot(GameObject go)
        {
            s_Roots.Add(go);
        }

        internal static void Reparent(Transform t, Transform p)
        {
            GameObject go = t.m_GameObject;
            if (t.m_Parent != null)
            {
                t.m_Parent.m_Children.Remove(t);
            }
            else
            {
                s_Roots.Remove(go);
            }
            t.m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(t);
            }
            else if (!go.m_IsAsset)
            {
                s_Roots.Add(go);
            }
            Refresh(go);
        }

        /// <summary>A new blank child (not a scene root), active.</summary>
        internal static GameObject NewChild(Transform parent, string name)
        {
            GameObject go = new GameObject(name, true);
            go.m_IsAsset = false;
            go.m_Transform.m_Parent = parent;
            parent.m_Children.Add(go.m_Transform);
            return go;
        }

        // ---- components and the life cycle ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return go.m_Transform;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && go.FindComponent(t) == null)
                    {
                        AddComponent(go, t);
                    }
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                s_Behaviours.Add(mb);
            }
            if (go.m_Placeholder)
            {
                Placeholders.Fill(c);
            }
            if (mb != null)
            {
                RefreshOne(mb);
            }
            return c;
        }

        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    RefreshOne(mb);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_Parent == go.m_Transform)
                {
                    Refresh(child.m_GameObject);
                }
            }
        }

        internal static void RefreshOne(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.m_Destroyed)
            {
                return;
            }
            GameObject go = mb.m_GameObject;
            if (go.activeInHierarchy && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Send(mb, "Awake");
            }
            bool on = mb.m_Awoken && mb.enabled && go.activeInHierarchy && !mb.m_Destroyed;
            if (on && !mb.m_OnEnabled)
            {
                mb.m_OnEnabled = true;
                if (!mb.m_Started && !mb.m_StartQueued)
                {
                    mb.m_StartQueued = true;
                    s_PendingStart.Add(mb);
                }
                Send(mb, "OnEnable");
            }
            else if (!on && mb.m_OnEnabled)
            {
                mb.m_OnEnabled = false;
                Send(mb, "OnDisable");
            }
            if (!go.activeInHierarchy)
            {
                Coroutines.StopAll(mb);
            }
        }

        private static MethodInfo Find(Type type, string message)
        {
            string key = type.AssemblyQualifiedName + ":" + message;
            MethodInfo mi;
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue(key, out mi))
                {
                    return mi;
                }
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                mi = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
                if (mi != null)
                {
                    break;
                }
            }
            lock (s_Methods)
            {
                s_Methods[key] = mi;
            }
            return mi;
        }

        /// <summary>Calls a message method if the script has one; an exception is logged, as Unity does.</summary>
        internal static object Send(MonoBehaviour mb, string message)
        {
            MethodInfo mi = Find(mb.GetType(), message);
            if (mi == null)
            {
                return null;
            }
            try
            {
                return mi.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        internal static void RunStarts()
        {
            MonoBehaviour[] pending = s_PendingStart.ToArray();
            s_PendingStart.Clear();
            foreach (MonoBehaviour mb in pending)
            {
                if (mb.m_Destroyed)
                {
                    continue;
                }
                if (!mb.isActiveAndEnabled)
                {
                    mb.m_StartQueued = false; // queued again on the next OnEnable
                    continue;
                }
                mb.m_Started = true;
                object r = Send(mb, "Start");
                IEnumerator routine = r as IEnumerator;
                if (routine != null && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
                {
                    mb.StartCoroutine(routine);
                }
            }
        }

        internal static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled)
                {
                    Send(mb, message);
                }
            }
        }

        internal static void SendToAll(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_Awoken)
                {
                    Send(mb, message);
                }
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
            {
                return;
            }
            if (t > 0f)
            {
                s_TimedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
            }
            else if (!s_PendingDestroy.Contains(obj))
            {
                s_PendingDestroy.Add(obj);
            }
        }

        internal static void ProcessDestroys()
        {
            for (int i = s_TimedDestroy.Count - 1; i >= 0; i--)
            {
                if (s_TimedDestroy[i].Key <= Time.time)
                {
                    s_PendingDestroy.Add(s_TimedDestroy[i].Value);
                    s_TimedDestroy.RemoveAt(i);
                }
            }
            while (s_PendingDestroy.Count > 0)
            {
                Object[] list = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object o in list)
                {
                    DestroyNow(o);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                // There is no check for other components whose RequireComponent names this one:
                // Unity refuses to remove a component that another component on the same
                // GameObject requires and logs an error, while this stub removes it anyway.
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Goodbye(mb);
                }
                c.m_Destroyed = true;
                c.m_GameObject.m_Components.Remove(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        private static void Goodbye(MonoBehaviour mb)
        {
            if (mb.m_OnEnabled)
            {
                mb.m_OnEnabled = false;
                Send(mb, "OnDisable");
            }
            Coroutines.StopAll(mb);
            if (mb.m_Awoken)
            {
                Send(mb, "OnDestroy");
            }
            s_Behaviours.Remove(mb);
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            Collect(go, all);
            // OnDisable for the whole tree, then OnDestroy
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_OnEnabled)
                    {
                        mb.m_OnEnabled = false;
                        Send(mb, "OnDisable");
                    }
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.m_Destroyed)
                    {
                        Goodbye(mb);
                    }
                }
            }
            if (go.m_Transform.m_Parent != null)
            {
                go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
            }
            else
            {
                s_Roots.Remove(go);
            }
            foreach (GameObject g in all)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components)
                {
                    c.m_Destroyed = true;
                }
            }
        }

        private static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform t in go.m_Transform.m_Children)
            {
                Collect(t.m_GameObject, all);
            }
        }

        /// <summary>Destroys every scene object at once (host reset).</summary>
        internal static void Clear()
        {
            foreach (GameObject go in s_Roots.ToArray())
            {
                DestroyNow(go);
            }
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_PendingStart.Clear();
            s_PendingDestroy.Clear();
            s_TimedDestroy.Clear();
            Coroutines.Clear();
        }

        // ---- find ----

        internal static GameObject FindActive(string name)
        {
            // Trim drops a leading '/', and the search below checks only the tail of each object's
            // path, so "/A" can return a nested object named A, whereas in Unity a leading '/'
            // limits the search to root objects.
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject root in s_Roots.ToArray())
            {
                GameObject found = FindActive(root, parts);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static GameObject FindActive(GameObject go, string[] parts)
        {
            if (!go.activeInHierarchy)
            {
                return null;
            }
            if (PathEndsWith(go.m_Transform, parts))
            {
                return go;
            }
            foreach (Transform t in go.m_Transform.m_Children.ToArray())
            {
                GameObject found = FindActive(t.m_GameObject, parts);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal static bool PathEndsWith(Transform t, string[] parts)
        {
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.m_GameObject.name != parts[i])
                {
                    return false;
                }
                t = t.m_Parent;
            }
            return true;
        }

        // ---- instantiate ----

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (srcGo == null && srcComp == null)
            {
                Object copy = original.CloneAsset();
                copy.m_Name = original.name + "(Clone)";
                return copy;
            }
            if (srcGo == null)
            {
                srcGo = srcComp.m_GameObject;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyShape(srcGo, map, pairs);
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                Serialization.CopyFields(pair.Key, pair.Value, map);
            }
            root.m_Name = srcGo.name + "(Clone)";
            Vector3 world = srcGo.m_Transform.position;
            List<GameObject> all = new List<GameObject>();
            Collect(root, all);
            foreach (GameObject g in all)
            {
                g.m_IsAsset = false;
            }
            root.m_Transform.m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(root.m_Transform);
            }
            else
            {
                s_Roots.Add(root);
            }
            if (worldPositionStays)
            {
                root.m_Transform.position = world;
            }
            Refresh(root);
            object result;
            map.TryGetValue(original, out result);
            return (Object)result;
        }

        private static GameObject CopyShape(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject g = new GameObject(src.name, true);
            g.m_ActiveSelf = src.m_ActiveSelf;
            g.tag = src.tag;
            g.m_Placeholder = src.m_Placeholder;
            map[src] = g;
            map[src.m_Transform] = g.m_Transform;
            pairs.Add(new KeyValuePair<Component, Component>(src.m_Transform, g.m_Transform));
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = g;
                g.m_Components.Add(copy);
                MonoBehaviour mb = copy as MonoBehaviour;
                if (mb != null)
                {
                    s_Behaviours.Add(mb);
                }
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                if (child.m_Destroyed)
                {
                    continue;
                }
                GameObject cg = CopyShape(child.m_GameObject, map, pairs);
                cg.m_Transform.m_Parent = g.m_Transform;
                g.m_Transform.m_Children.Add(cg.m_Transform);
            }
            return g;
        }
    }

    /// <summary>Unity's rules for which fields are serialized, and copying them for Instantiate.</summary>
    internal static class Serialization
    {
        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
            {
                return false;
            }
            return IsSerializableType(f.FieldType, 0);
        }

        private static bool IsSerializableType(Type t, int depth)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (typeof(Events.UnityEventBase).IsAssignableFrom(t))
            {
                return true;
            }
            if (depth > 0)
            {
                return false; // no arrays of arrays
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), depth + 1);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(t.GetGenericArguments()[0], depth + 1);
            }
            return IsPlainSerializable(t);
        }

        private static bool IsPlainSerializable(Type t)
        {
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly)
            {
                return true; // Vector3, Color, ...
            }
            return t.Assembly != typeof(object).Assembly && !t.IsAbstract && !t.IsInterface && !t.IsGenericType
                && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f))
                    {
                        yield return f;
                    }
                }
            }
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            CopyFields(src, dst, map, 0);
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                object v = f.GetValue(src);
                if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType))
                {
                    // listeners added at run time are not serialized: the copy keeps its own event
                    if (f.GetValue(dst) == null && v != null)
                    {
                        // The clone gets a new, empty event of the same type, or keeps the one it
                        // already holds, so nothing held in the original's event is carried over;
                        // Unity copies the event's serialized persistent listeners to the clone.
                        f.SetValue(dst, Activator.CreateInstance(v.GetType(), true));
                    }
                    continue;
                }
                f.SetValue(dst, CopyValue(v, map, depth));
            }
        }

        private static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null)
            {
                return null;
            }
            Object o = v as Object;
            if (o != null)
            {
                object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = v.GetType();
            // Any struct is returned as it is, so a List or array field inside a serializable user
            // struct is shared between original and clone, and Object references inside it are not
            // remapped; Unity deep-copies serialized struct contents and remaps references within
            // the cloned hierarchy.
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType)
            {
                return v;
            }
            Array arr = v as Array;
            if (arr != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    copy.SetValue(CopyValue(arr.GetValue(i), map, depth), i);
                }
                return copy;
            }
            IList list = v as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map, depth));
                }
                return copy;
            }
            if (depth >= 7)
            {
                return null;
            }
            object obj = Activator.CreateInstance(t, true);
            CopyFields(v, obj, map, depth + 1);
            return obj;
        }
    }
}
