// Stand-in for the Unity engine: Resources and the blank placeholders that stand in for the
// project's prefabs and art (none of which exist outside the editor).
// A placeholder prefab is named after the path's last part; a script class of that name becomes its
// root script. On a placeholder object a child that is looked up and missing, or a component asked
// for and missing, is made blank on demand; a script added to one gets its serialized fields of
// UnityEngine.Object types wired to blank children named after the fields, as the editor would have
// (an array of them gets one element for each child of that name, at least one). Where a script
// counts out a prefab's rows or reads its layout, the view ships as
// `<dataPath>/Resources/<path>.children.txt`: the child paths, one a line, made in order. A part
// NAME#N is the Nth child of that name (the ones before it made too); `.` is the root itself. After
// the path, a line may name engine components or scripts that the part holds (`. ToggleGroup`). A
// path that ends in '/' is a part that holds only what the layout gives it: nothing is made on demand.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, typeof(GameObject));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return Placeholders.Asset(path, systemTypeInstance);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }

    internal static class Placeholders
    {
        private static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> s_Scripts = new Dictionary<string, Type>();
        private static readonly List<Type> s_Filling = new List<Type>();

        internal static void Clear()
        {
            s_Assets.Clear();
        }

        internal static Object Asset(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object asset;
            if (s_Assets.TryGetValue(key, out asset))
            {
                return asset;
            }
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                GameObject go = new GameObject(name, true);
                go.m_Placeholder = true;
                string children = Path.Combine(Application.dataPath, "Resources", path + ".children.txt");
                if (File.Exists(children))
                {
                    foreach (string line in File.ReadAllLines(children))
                    {
                        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                        if (words.Length > 0 && !words[0].StartsWith("#"))
                        {
                            Transform part = Part(go.m_Transform, words[0]);
                            Assembly engine = typeof(Object).Assembly;
                            for (int i = 1; i < words.Length; i++)
                            {
                                part.gameObject.FindOrMake(engine.GetType("UnityEngine.UI." + words[i]) ?? engine.GetType("UnityEngine." + words[i]) ?? FindScript(words[i]));
                            }
                            part.gameObject.m_Placeholder = !words[0].EndsWith("/");
                        }
                    }
                }
                Type script = FindScript(name);
                if (script != null)
                {
                    Scene.AddComponent(go, script);
                }
                asset = go;
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = (GameObject)Asset(path, typeof(GameObject));
                asset = go.GetComponent(type);
            }
            else
            {
                asset = MakeAsset(type, name);
            }
            s_Assets[key] = asset;
            return asset;
        }

        private static Object MakeAsset(Type type, string name)
        {
            if (type.IsAbstract)
            {
                return null;
            }
            try
            {
                Object o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
                return o;
            }
            catch (MissingMethodException)
            {
                return null;
            }
        }

        private static Type FindScript(string name)
        {
            Type found;
            if (s_Scripts.TryGetValue(name, out found))
            {
                return found;
            }
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm == typeof(Object).Assembly || asm.IsDynamic)
                {
                    continue;
                }
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract
                        && !t.IsGenericTypeDefinition && (found == null || t.Namespace == null))
                    {
                        found = t;
                    }
                }
            }
            s_Scripts[name] = found;
            return found;
        }

        /// <summary>The part at a layout path, made if missing: NAME#N is the Nth child of that name.</summary>
        private static Transform Part(Transform root, string path)
        {
            Transform cur = root;
            foreach (string part in path.Split('/'))
            {
                int hash = part.LastIndexOf('#');
                int n;
                if (hash <= 0 || !int.TryParse(part.Substring(hash + 1), out n) || n < 1)
                {
                    hash = part.Length;
                    n = 1;
                }
                string name = part.Substring(0, hash);
                if (name.Length == 0 || name == ".")
                {
                    continue;
                }
                List<Transform> same = Named(cur, name);
                while (same.Count < n)
                {
                    same.Add(MakeChild(cur, name));
                }
                cur = same[n - 1];
            }
            return cur;
        }

        private static List<Transform> Named(Transform parent, string name)
        {
            return parent.m_Children.FindAll(t => t.m_GameObject.name == name && !t.m_Destroyed);
        }

        internal static bool CanMake(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface
                && !type.IsGenericTypeDefinition && !typeof(Transform).IsAssignableFrom(type)
                && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
        }

        internal static Transform MakeChild(Transform parent, string name)
        {
            GameObject go = Scene.NewChild(parent, name);
            go.m_Placeholder = true;
            return go.m_Transform;
        }

        /// <summary>Wires the serialized fields of a script just added to a placeholder object.</summary>
        internal static void Fill(Component c)
        {
            Type type = c.GetType();
            if (type.Assembly == typeof(Object).Assembly || s_Filling.Contains(type) || s_Filling.Count > 8)
            {
                return;
            }
            s_Filling.Add(type);
            try
            {
                foreach (FieldInfo f in Serialization.SerializedFields(type))
                {
                    if (f.DeclaringType.Assembly == typeof(Object).Assembly)
                    {
                        continue;
                    }
                    Type ft = f.FieldType;
                    if (ft.IsAssignableFrom(type))
                    {
                        continue; // a script of its own kind: a link to a parent view, set at run time
                    }
                    object cur = f.GetValue(c);
                    if (typeof(Object).IsAssignableFrom(ft))
                    {
                        if ((cur as Object) == null)
                        {
                            object v = Make(c.transform, f.Name, ft);
                            if (v != null)
                            {
                                f.SetValue(c, v);
                            }
                        }
                    }
                    else if (cur == null && ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                    {
                        // a list the editor filled: the children named after the field (one blank if none)
                        List<Transform> parts = Named(c.transform, f.Name);
                        Array all = Array.CreateInstance(ft.GetElementType(), Math.Max(1, parts.Count));
                        all.SetValue(Make(c.transform, f.Name, ft.GetElementType()), 0);
                        for (int i = 1; i < parts.Count; i++)
                        {
                            all.SetValue(Make(parts[i], "", ft.GetElementType()), i);
                        }
                        f.SetValue(c, all);
                    }
                    else if (cur == null)
                    {
                        f.SetValue(c, Blank(ft));
                    }
                }
            }
            finally
            {
                s_Filling.Remove(type);
            }
        }

        private static object Make(Transform parent, string name, Type ft)
        {
            if (ft == typeof(GameObject))
            {
                return parent.Find(name).gameObject;
            }
            if (typeof(Transform).IsAssignableFrom(ft))
            {
                return parent.Find(name);
            }
            if (typeof(Component).IsAssignableFrom(ft))
            {
                if (!CanMake(ft) || s_Filling.Contains(ft))
                {
                    return null;
                }
                return parent.Find(name).gameObject.FindOrMake(ft);
            }
            if (ft == typeof(Object))
            {
                return null;
            }
            return MakeAsset(ft, name);
        }

        /// <summary>What Unity's serializer leaves in a field that a prefab never set.</summary>
        private static object Blank(Type ft)
        {
            if (ft == typeof(string))
            {
                return "";
            }
            if (ft.IsArray)
            {
                return Array.CreateInstance(ft.GetElementType(), 0);
            }
            if (ft.IsValueType)
            {
                return Activator.CreateInstance(ft);
            }
            try
            {
                return Activator.CreateInstance(ft, true);
            }
            catch (MissingMethodException)
            {
                return null;
            }
        }
    }
}
