/*
 * The engine stand-in's world: the loaded objects, Unity's call order (Awake and OnEnable on
 * activation, Start before the first Update, Update, coroutines, LateUpdate, end of frame), the
 * destroys that wait for the end of the frame, and scene loading by the build list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int pendingLevel = -1;

        internal static void Clear()
        {
            foreach (GameObject root in roots) MarkDestroyed(root);
            roots.Clear();
            startQueue.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            pendingLevel = -1;
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        internal static void AddToWorld(GameObject go)
        {
            SetLive(go);
            AddRoot(go);
            if (go.activeSelfField) Activate(go);
        }

        private static void SetLive(GameObject go)
        {
            go.live = true;
            go.isAsset = false;
            foreach (Transform child in go.transform.children) SetLive(child.gameObject);
        }

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            var stack = new Stack<GameObject>();
            for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i]);
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                if (go.destroyed || !go.activeSelfField) continue;
                yield return go;
                List<Transform> children = go.transform.children;
                for (int i = children.Count - 1; i >= 0; i--) stack.Push(children[i].gameObject);
            }
        }

        // ---- call order ----

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb) Activate(mb);
                if (!go.activeInHierarchy) return;
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.destroyed || !mb.gameObject.activeInHierarchy || !mb.enabledField) return;
            if (!mb.onEnableCalled)
            {
                mb.onEnableCalled = true;
                Call(mb, "OnEnable");
            }
            if (!mb.started && !mb.startQueued)
            {
                mb.startQueued = true;
                startQueue.Add(mb);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    Disable(mb);
                }
            foreach (Transform child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Call(mb, "OnDisable");
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = (type, name);
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
            methods[key] = found;
            return found;
        }

        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return null;
            return Invoke(mb, m, m.GetParameters().Length == 0 ? null : args);
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // ---- frames ----

        internal static void Frame()
        {
            // The step is fixed at one sixtieth of a second, so each Frame advances the clocks by
            // the same amount however long it really took, unlike Unity, where deltaTime follows
            // the real time between frames.
            const float step = 1f / 60f;
            Time.frame++;
            Time.unscaledDeltaField = step;
            Time.unscaledTimeField += step;
            Time.deltaField = step * Time.timeScaleField;
            Time.timeField += Time.deltaField;

            RunStarts();
            foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.enabledField && mb.gameObject.activeInHierarchy) Call(mb, "Update");
            RunCoroutines(false);
            foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.enabledField && mb.gameObject.activeInHierarchy) Call(mb, "LateUpdate");
            RunCoroutines(true);
            RunDestroys();
            if (pendingLevel >= 0) LoadLevel(pendingLevel);
            Input.keysDown.Clear();
            Input.touchDown = Input.touchUp = false;
        }

        private static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                MonoBehaviour[] batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    mb.startQueued = false;
                    if (mb.destroyed || mb.started || !mb.enabledField || !mb.gameObject.activeInHierarchy) continue;
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
                }
            }
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in ActiveObjects())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
            return list;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co)
        {
            if (co != null && co.owner == owner) co.done = true;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == owner) co.done = true;
        }

        private static void Step(Coroutine co)
        {
            co.lastFrame = Time.frame;
            while (!co.done)
            {
                if (co.stack.Count == 0) { co.done = true; return; }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    return;
                }
                if (!moved) { co.stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingOn = current;
                if (current is WaitForSeconds wait) co.resumeAt = Time.timeField + wait.seconds;
                return;
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                object wait = co.waitingOn;
                if ((wait is WaitForEndOfFrame) != endOfFrame) continue;
                if (!endOfFrame && co.lastFrame == Time.frame) continue;
                if (wait is WaitForSeconds && Time.timeField < co.resumeAt) continue;
                if (wait is Coroutine inner && !inner.done) continue;
                if (wait is WWW www) www.WaitUntilDone();
                Step(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        // ---- destroying and loading ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.timeField + delay));
        }

        private static void RunDestroys()
        {
            foreach (var entry in destroyQueue.ToArray())
            {
                if (entry.Value > Time.timeField) continue;
                destroyQueue.Remove(entry);
                if (entry.Key) DestroyNow(entry.Key);
            }
        }

        /// <summary>
        /// A Transform passed here falls to the last branch and is only marked destroyed, unlike
        /// Unity, which refuses to destroy a Transform and logs an error.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
                else roots.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    Disable(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.destroyed = true;
            }
            go.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
        }

        internal static void LoadLevel(int index)
        {
            pendingLevel = -1;
            foreach (GameObject root in roots.ToArray())
                if (!root.dontDestroyOnLoad && !root.destroyed) DestroyNow(root);
            string name = ViewLoader.SceneName(index);
            Application.levelName = name;
            List<GameObject> sceneRoots = ViewLoader.LoadScene(name);
            foreach (GameObject root in sceneRoots)
            {
                SetLive(root);
                AddRoot(root);
            }
            foreach (GameObject root in sceneRoots)
                if (root.activeSelfField && !root.destroyed) Activate(root);
        }
    }
}
