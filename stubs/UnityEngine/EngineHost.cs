// Stand-in for the Unity engine: the host's side, for the Player and the tests. It runs frames,
// shows the screen as text (the renderer's stand-in) and clicks or types into the UI (the input's
// stand-in). PATH: '/'-separated names of active objects from a root canvas down; a unique tail
// of such a path is enough.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Host-side driver with no Unity counterpart: Frame advances Time and runs scripts and
    /// coroutines, Dump writes the active canvases as indented text, and Find, Click and Type
    /// locate objects by name path instead of screen position, returning an error message where
    /// Unity's pointer would simply miss.
    /// </summary>
    public static class EngineHost
    {
        private static readonly object s_LogLock = new object();
        private static int s_MainThread = Thread.CurrentThread.ManagedThreadId;
        private static Exception s_LastException;

        static EngineHost()
        {
            // the game parses its tables with the current culture: run with the invariant one
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        }

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>Where Debug.Log* write (stdout by default; null: nowhere).</summary>
        public static TextWriter LogWriter { get; set; } = Console.Out;

        internal static bool OnMainThread
        {
            get { return Thread.CurrentThread.ManagedThreadId == s_MainThread; }
        }

        internal static void WriteLog(string line)
        {
            TextWriter w = LogWriter;
            if (w == null)
            {
                return;
            }
            lock (s_LogLock)
            {
                w.WriteLine(line);
                w.Flush();
            }
        }

        internal static void NoteException(Exception e)
        {
            s_LastException = e;
        }

        /// <summary>Application.dataPath, persistentDataPath and streamingAssetsPath (null: unchanged).</summary>
        public static void SetPaths(string dataPath, string persistentDataPath, string streamingAssetsPath = null)
        {
            if (dataPath != null)
            {
                Application.dataPath = Path.GetFullPath(dataPath);
            }
            if (persistentDataPath != null)
            {
                Application.persistentDataPath = Path.GetFullPath(persistentDataPath);
                PlayerPrefs.Forget();
            }
            if (streamingAssetsPath != null)
            {
                Application.streamingAssetsPath = Path.GetFullPath(streamingAssetsPath);
            }
        }

        public static void SetScreenSize(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        /// <summary>
        /// One frame: Start of new scripts, Update, coroutines, LateUpdate, destroys, end-of-frame
        /// coroutines. Time advances by dt (scaled by Time.timeScale for Time.time/deltaTime).
        /// </summary>
        public static void Frame(float dt)
        {
            s_MainThread = Thread.CurrentThread.ManagedThreadId;
            Time.Advance(dt);
            Scene.RunStarts();
            // No FixedUpdate step runs in this frame, unlike Unity's player loop.
            Scene.CallAll("Update");
            Coroutines.Tick();
            Scene.CallAll("LateUpdate");
            Scene.ProcessDestroys();
            Coroutines.EndOfFrame();
            Scene.ProcessDestroys();
        }

        /// <summary>Sends OnApplicationQuit to every script, as the player does on quitting.</summary>
        public static void Shutdown()
        {
            Scene.SendToAll("OnApplicationQuit");
        }

        /// <summary>Destroys the whole scene and forgets the loaded placeholders (between tests).</summary>
        public static void Reset()
        {
            s_MainThread = Thread.CurrentThread.ManagedThreadId;
            Scene.Clear();
            Placeholders.Clear();
            Time.Reset();
            PlayerPrefs.Forget();
            Application.ClearEvents();
            EventSystem.current = null;
            QuitRequested = false;
        }

        // ---- the screen ----

        private static bool Hidden(GameObject go)
        {
            CanvasGroup g = (CanvasGroup)go.FindComponent(typeof(CanvasGroup));
            return g != null && g.enabled && g.alpha <= 0f;
        }

        private static List<GameObject> RootCanvases()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in Scene.s_Roots.ToArray())
            {
                FindCanvases(root, list);
            }
            return list;
        }

        private static void FindCanvases(GameObject go, List<GameObject> list)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            if (go.FindComponent(typeof(Canvas)) != null)
            {
                list.Add(go);
                return;
            }
            foreach (Transform t in go.transform.m_Children.ToArray())
            {
                FindCanvases(t.gameObject, list);
            }
        }

        /// <summary>
        /// The visible UI as text: one line per active object under the root canvases, indented by
        /// depth, with its text, input value, toggle state, slider value, disabled controls, buttons
        /// that take no click (an image that is no raycast target) and the sprite an image shows.
        /// </summary>
        public static string Dump()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject canvas in RootCanvases())
            {
                StringBuilder one = new StringBuilder();
                DumpObject(canvas, 0, one);
                if (one.ToString().IndexOf('\n') < one.Length - 1)
                {
                    sb.Append(one); // a canvas with something on it
                }
            }
            return sb.ToString();
        }

        private static void DumpObject(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeInHierarchy || Hidden(go))
            {
                return;
            }
            sb.Append(' ', depth * 2).Append(go.name).Append(Describe(go)).Append('\n');
            foreach (Transform t in go.transform.m_Children.ToArray())
            {
                DumpObject(t.gameObject, depth + 1, sb);
            }
        }

        private static string Quote(string s)
        {
            return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "").Replace("\n", "\\n") + "\"";
        }

        private static string Describe(GameObject go)
        {
            StringBuilder sb = new StringBuilder();
            InputField input = (InputField)go.FindComponent(typeof(InputField));
            if (input != null)
            {
                sb.Append(" [input ").Append(Quote(input.text));
                if (!input.enabled || !input.IsInteractable())
                {
                    sb.Append(", disabled");
                }
                sb.Append(']');
            }
            Button button = (Button)go.FindComponent(typeof(Button));
            if (button != null)
            {
                sb.Append(!button.enabled || !button.IsInteractable() ? " [button, disabled]" : button.RaycastTarget ? " [button]" : " [button, no click]");
            }
            Toggle toggle = (Toggle)go.FindComponent(typeof(Toggle));
            if (toggle != null)
            {
                sb.Append(toggle.isOn ? " [x]" : " [ ]");
                if (!toggle.enabled || !toggle.IsInteractable())
                {
                    sb.Append(" (disabled)");
                }
            }
            Slider slider = (Slider)go.FindComponent(typeof(Slider));
            if (slider != null)
            {
                sb.Append(" [slider ").Append(slider.value.ToString(CultureInfo.InvariantCulture))
                    .Append('/').Append(slider.maxValue.ToString(CultureInfo.InvariantCulture)).Append(']');
            }
            Text text = (Text)go.FindComponent(typeof(Text));
            if (text != null && text.enabled && text.text.Length > 0)
            {
                sb.Append(' ').Append(Quote(text.text));
            }
            Image image = (Image)go.FindComponent(typeof(Image));
            if (image != null && image.enabled && image.sprite != null)
            {
                sb.Append(" [img ").Append(image.sprite.name).Append(']');
            }
            return sb.ToString();
        }

        // ---- input ----

        private static string FullPath(GameObject go, GameObject canvas)
        {
            string path = go.name;
            for (Transform t = go.transform; t.gameObject != canvas; )
            {
                t = t.parent;
                path = t.gameObject.name + "/" + path;
            }
            return path;
        }

        private static void Visible(GameObject go, GameObject canvas, string[] parts, List<KeyValuePair<GameObject, GameObject>> found)
        {
            if (!go.activeInHierarchy || Hidden(go))
            {
                return;
            }
            if (Matches(go, canvas, parts))
            {
                found.Add(new KeyValuePair<GameObject, GameObject>(go, canvas));
            }
            foreach (Transform t in go.transform.m_Children.ToArray())
            {
                Visible(t.gameObject, canvas, parts, found);
            }
        }

        private static bool Matches(GameObject go, GameObject canvas, string[] parts)
        {
            Transform t = go.transform;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.gameObject.name != parts[i])
                {
                    return false;
                }
                t = t.gameObject == canvas ? null : t.parent;
            }
            return true;
        }

        /// <summary>The visible active object at PATH, or null with the reason in error.</summary>
        public static GameObject Find(string path, out string error)
        {
            error = null;
            // a trailing #N picks the Nth of several matches, in screen order
            int nth = 0;
            int hash = (path ?? "").LastIndexOf('#');
            if (hash > 0 && int.TryParse(path.Substring(hash + 1), out nth) && nth > 0)
            {
                path = path.Substring(0, hash);
            }
            List<string> parts = new List<string>();
            foreach (string p in (path ?? "").Split('/'))
            {
                if (p.Trim().Length > 0)
                {
                    parts.Add(p.Trim());
                }
            }
            if (parts.Count == 0)
            {
                error = "no path given";
                return null;
            }
            List<KeyValuePair<GameObject, GameObject>> found = new List<KeyValuePair<GameObject, GameObject>>();
            foreach (GameObject canvas in RootCanvases())
            {
                Visible(canvas, canvas, parts.ToArray(), found);
            }
            if (found.Count == 0)
            {
                error = "no active object at '" + path + "'";
                return null;
            }
            if (nth > 0)
            {
                if (nth <= found.Count)
                {
                    return found[nth - 1].Key;
                }
                error = "only " + found.Count + " active objects at '" + path + "'";
                return null;
            }
            if (found.Count > 1)
            {
                StringBuilder sb = new StringBuilder("'" + path + "' is ambiguous:");
                for (int i = 0; i < found.Count && i < 10; i++)
                {
                    sb.Append("\n  ").Append(FullPath(found[i].Key, found[i].Value));
                }
                if (found.Count > 10)
                {
                    sb.Append("\n  ... ").Append(found.Count - 10).Append(" more");
                }
                error = sb.ToString();
                return null;
            }
            return found[0].Key;
        }

        private static bool BlocksRaycasts(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                CanvasGroup g = (CanvasGroup)t.gameObject.FindComponent(typeof(CanvasGroup));
                if (g != null && g.enabled && !g.blocksRaycasts)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Clicks the object at PATH as the pointer would: the click goes to its handlers (Button,
        /// Toggle, any IPointerClickHandler), or to those of the nearest parent that has one.
        /// Returns null when done, else what went wrong.
        /// </summary>
        public static string Click(string path)
        {
            string error;
            GameObject go = Find(path, out error);
            if (go == null)
            {
                return error;
            }
            if (!BlocksRaycasts(go))
            {
                return path + ": takes no clicks (CanvasGroup.blocksRaycasts is off)";
            }
            // Unity's event system finds the object under the pointer by raycast, but here the
            // target comes from the path, so objects drawn over it are not considered.
            GameObject target = PointerDispatch.GetEventHandler<IPointerClickHandler>(go);
            if (target == null)
            {
                return path + ": nothing there takes a click";
            }
            Selectable sel = (Selectable)target.FindComponent(typeof(Selectable));
            if (sel != null && (!sel.enabled || !sel.IsInteractable()))
            {
                return path + ": is disabled";
            }
            if (sel != null && !sel.RaycastTarget)
            {
                return path + ": takes no clicks (its image is no raycast target)";
            }
            s_LastException = null;
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.pointerPress = target;
            PointerDispatch.Execute<IPointerClickHandler>(target, h => h.OnPointerClick(data));
            return s_LastException != null ? path + ": " + s_LastException.GetType().Name + ": " + s_LastException.Message : null;
        }

        /// <summary>
        /// Types TEXT into the InputField at PATH: its text is set (onValueChanged) and editing
        /// ends (onEndEdit). Returns null when done, else what went wrong.
        /// </summary>
        public static string Type(string path, string text)
        {
            string error;
            GameObject go = Find(path, out error);
            if (go == null)
            {
                return error;
            }
            InputField input = (InputField)go.FindComponent(typeof(InputField));
            if (input == null)
            {
                return path + ": is not an input field";
            }
            if (!input.isActiveAndEnabled || !input.IsInteractable() || !BlocksRaycasts(go))
            {
                return path + ": is disabled";
            }
            try
            {
                input.text = text;
                input.onEndEdit.Invoke(input.text);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return path + ": " + e.GetType().Name + ": " + e.Message;
            }
            return null;
        }
    }
}
