/*
 * The engine host's part, which no script calls: boot scene 0, run frames of 1/60 s, deliver a
 * tap, a swipe, a touch on the screen or a key, find an object by path, print what is on screen, and reset everything
 * between tests. The Player and the tests drive the game through it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<string> log = new List<string>();
        internal static readonly List<Exception> exceptions = new List<Exception>();

        /// <summary>Every Debug line so far, and the exceptions that scripts threw.</summary>
        public static IReadOnlyList<string> Log { get { return log; } }
        public static IReadOnlyList<Exception> Exceptions { get { return exceptions; } }
        public static IReadOnlyList<string> OpenedUrls { get { return Application.openedUrls; } }
        public static bool QuitRequested { get { return Application.quitRequested; } }

        /// <summary>Drops every object and puts the engine and the game's static state back to a fresh start.</summary>
        public static void Reset()
        {
            World.Clear();
            Time.timeField = Time.unscaledTimeField = Time.deltaField = Time.unscaledDeltaField = 0f;
            Time.timeScaleField = 1f;
            Time.frame = 0;
            Input.keysDown.Clear();
            pendingKeys.Clear();
            Application.levelName = "";
            Application.quitRequested = false;
            Application.openedUrls.Clear();
            Placeholders.cache.Clear();
            ViewLoader.prefabs.Clear();
            Random.generator = new System.Random(0);
            log.Clear();
            exceptions.Clear();
            ResetStatics();
        }

        /// <summary>
        /// Sets every static field of the game's classes and of NGUI and the plug-ins back to its
        /// start value, running each static constructor again as a fresh process would.
        /// </summary>
        private static void ResetStatics()
        {
            foreach (Assembly assembly in ViewLoader.Assemblies())
                foreach (Type type in assembly.GetTypes())
                {
                    if ((type.Namespace != null && assembly == typeof(Host).Assembly) || type.ContainsGenericParameters) continue;
                    FieldInfo[] fields = type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                    bool generated = type.Name.StartsWith("<");
                    if (!generated && Array.Exists(fields, f => f.IsInitOnly)) continue;
                    foreach (FieldInfo f in fields)
                        if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                    if (!generated && type.TypeInitializer != null) RunStaticConstructor(type.TypeInitializer);
                }
        }

        private static void RunStaticConstructor(ConstructorInfo cctor)
        {
            var method = new DynamicMethod("rerun", typeof(void), Type.EmptyTypes, cctor.DeclaringType.Module, true);
            ILGenerator il = method.GetILGenerator();
            il.Emit(OpCodes.Call, cctor);
            il.Emit(OpCodes.Ret);
            method.Invoke(null, null);
        }

        /// <summary>Loads scene 0 as a device does when the game starts.</summary>
        public static void Boot() { World.LoadLevel(0); }

        public static void Frame()
        {
            foreach (KeyCode key in pendingKeys) Input.keysDown.Add(key);
            pendingKeys.Clear();
            World.Frame();
        }

        public static void Wait(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60f);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        private static readonly List<KeyCode> pendingKeys = new List<KeyCode>();

        /// <summary>The key is down on the next frame (Escape is Android's back key).</summary>
        public static void Key(KeyCode key) { pendingKeys.Add(key); }

        public static GameObject Find(string path)
        {
            string[] parts = path.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject root in World.roots.ToArray())
            {
                if (root.destroyed || root.name != parts[0]) continue;
                Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        private static GameObject Touchable(string path)
        {
            GameObject go = Find(path);
            if (go == null || !go.activeInHierarchy) return null;
            Collider collider = go.GetComponent<Collider>();
            return collider != null && !collider.enabled ? null : go;
        }

        /// <summary>A tap as NGUI delivers it: OnPress(true), OnPress(false), OnClick. False when nothing there can be tapped.</summary>
        public static bool Tap(string path)
        {
            GameObject go = Touchable(path);
            if (go == null) return false;
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
            return true;
        }

        /// <summary>A horizontal swipe of dx over six frames: OnPress(true), OnDrag(delta) a frame, OnPress(false).</summary>
        public static bool Swipe(string path, float dx)
        {
            GameObject go = Touchable(path);
            if (go == null) return false;
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            for (int i = 0; i < 6; i++)
            {
                Frame();
                go.SendMessage("OnDrag", new Vector2(dx / 6f, 0f), SendMessageOptions.DontRequireReceiver);
            }
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            return true;
        }

        /// <summary>A touch on the screen at x that slides to toX over six frames (a tap where they are equal).</summary>
        public static void Touch(float x, float toX)
        {
            Input.touchDown = true;
            for (int i = 0; i <= 6; i++)
            {
                Input.mousePosition = new Vector3(x + (toX - x) * i / 6f, 360f, 0f);
                Input.touchUp = i == 6;
                Frame();
            }
        }

        public static void ApplicationFocus(bool focus) { Broadcast("OnApplicationFocus", focus); }
        public static void ApplicationPause(bool pause) { Broadcast("OnApplicationPause", pause); }

        private static void Broadcast(string message, bool value)
        {
            foreach (MonoBehaviour mb in World.Behaviours()) World.Call(mb, message, value);
        }

        /// <summary>The active objects under path (all scenes when null), with each widget's text, sprite and alpha, and where scripted 3D objects are.</summary>
        public static string Show(string path = null)
        {
            var sb = new StringBuilder();
            if (path == null)
            {
                foreach (GameObject root in World.roots.ToArray()) Show(root, 0, sb);
            }
            else
            {
                GameObject go = Find(path);
                if (go == null) return "nothing at " + path + "\n";
                Show(go, 0, sb);
            }
            return sb.ToString();
        }

        private static bool InGui(Transform t)
        {
            for (; t != null; t = t.parent)
                if (t.gameObject.components.Exists(c => c is UIRect)) return true;
            return false;
        }

        // The GUI's pixels are centred on the origin; a widget wholly beyond the 1280x720 screen is not seen.
        private static bool OffScreen(UIWidget widget)
        {
            Vector3 at = widget.transform.position;
            return Math.Abs(at.x) - widget.width / 2f >= 640f || Math.Abs(at.y) - widget.height / 2f >= 360f;
        }

        private static void Show(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeInHierarchy) return;
            sb.Append(' ', depth * 2).Append(go.name);
            foreach (Component c in go.components)
            {
                if (c is UILabel label) sb.Append(" \"").Append(label.text).Append('"');
                if (c is UISprite sprite && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append(" sprite=").Append(sprite.spriteName);
                if (c is UIWidget widget) sb.Append(" alpha=").Append(widget.alpha.ToString("0.##", CultureInfo.InvariantCulture)).Append(OffScreen(widget) ? " off-screen" : "");
                if (c is UIProgressBar bar) sb.Append(" value=").Append(bar.value.ToString("0.##", CultureInfo.InvariantCulture));
            }
            // A scripted object of the 3D world (a car, a milestone), outside the GUI, shows where it is.
            if (go.components.Exists(c => c is MonoBehaviour) && !InGui(go.transform)) sb.Append(" at=").Append(go.transform.position);
            sb.Append('\n');
            foreach (Transform child in go.transform.children.ToArray()) Show(child.gameObject, depth + 1, sb);
        }
    }
}
