// Stand-in for the Unity engine: the host's part, not Unity API. It keeps the loaded scene, sends the
// engine's messages to scripts and runs the frame loop that Unity's player would run. No part of the game.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<string> sounds = new List<string>();
        internal static int? pendingLevel;
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int building;
        static float fixedTime;
        static bool pendingClick;
        static string pendingTyped = "";

        /// <summary>When set, an exception thrown by a script is rethrown instead of logged as Unity logs it.</summary>
        public static bool rethrow;
        /// <summary>Exceptions that scripts threw, as Unity's console would list them.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        // ---- scenes ----

        public static void RegisterScene(int index, Action build) { scenes[index] = build; }

        /// <summary>Loads a registered scene at once: every object not kept on load goes first.</summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.transform.root.gameObject.keptOnLoad) DestroyNow(go);
            Application.loadedLevel = index;
            Build(scenes[index]);
        }

        /// <summary>Builds objects as a scene: Awake runs once all of them exist.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            foreach (GameObject go in objects.ToArray()) Awaken(go, true);
        }

        /// <summary>Marks an object as a prefab asset: out of the scene, never updated, only instantiated.</summary>
        public static void MakePrefab(GameObject go)
        {
            go.isPrefab = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
        }

        /// <summary>Destroys every object and clears the engine's state.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            pendingDestroys.Clear();
            coroutines.Clear();
            sounds.Clear();
            errors.Clear();
            AudioSource.delayed.Clear();
            Physics2D.Clear();
            GUI.calls.Clear();
            pendingLevel = null;
            Application.loadedLevel = 0;
            Time.time = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            fixedTime = 0;
            Input.held.Clear();
            Input.previous = new HashSet<string>();
            Input.current = new HashSet<string>();
            Input.mouseDown = pendingClick = false;
            Input.inputString = pendingTyped = "";
        }

        internal static void Join(GameObject go, bool awaken)
        {
            if (!objects.Contains(go)) objects.Add(go);
            foreach (Transform child in go.transform.children) Join(child.gameObject, false);
            if (awaken) Awaken(go, false);
        }

        // Awake for every script on active objects of the hierarchy that has not had it.
        internal static void Awaken(GameObject go, bool alone)
        {
            if (building > 0 || go.isPrefab || go.destroyed || !objects.Contains(go) || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour m && !m.awoken && !m.destroyed)
                {
                    m.awoken = true;
                    Invoke(m, "Awake", new object[0]);
                }
            if (!alone)
                foreach (Transform child in go.transform.children.ToArray()) Awaken(child.gameObject, false);
        }

        // ---- messages ----

        /// <summary>Runs the named method of a script, looked up on its class and then its bases, whatever its access.</summary>
        internal static void Invoke(MonoBehaviour target, string name, object[] args)
        {
            MethodInfo method = Find(target.GetType(), name, args.Length);
            if (method == null && args.Length == 1)
            {
                method = Find(target.GetType(), name, 0);
                args = new object[0];
            }
            if (method == null) return;
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                if (rethrow) ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                errors.Add(e.InnerException);
                Console.Error.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + target.GetType().Name + "." + name + ")");
            }
        }

        static MethodInfo Find(Type type, string name, int count)
        {
            if (methods.TryGetValue((type, name, count), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == count && !m.IsGenericMethod);
            return methods[(type, name, count)] = found;
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour m && m.enabled && m.awoken && !m.destroyed) yield return m;
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour m in Running())
                if (m.started && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) Invoke(m, message, new object[0]);
        }

        // ---- the frame loop ----

        /// <summary>Runs one rendered frame of 1/50 s.</summary>
        public static void Step()
        {
            Time.frameCount++;
            // Every frame lasts exactly 1/50 s of game time, scaled by timeScale, whereas a Unity
            // frame lasts as long as the real frame took, so here Time.time does not depend on how
            // fast the machine runs.
            Time.time += Time.step * Time.timeScale;
            Input.previous = Input.current;
            Input.current = new HashSet<string>(Input.held);
            Input.mouseDown = pendingClick;
            pendingClick = false;
            Input.inputString = pendingTyped;
            pendingTyped = "";
            GUI.calls.Clear();
            sounds.Clear();

            foreach (MonoBehaviour m in Running().ToArray())
                // An earlier Start may have switched this script's object off (TileData.Start).
                if (!m.started && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy)
                {
                    m.started = true;
                    Invoke(m, "Start", new object[0]);
                }

            fixedTime += Time.step * Time.timeScale;
            // At timeScale 1 this runs FixedUpdate exactly once per frame; in Unity the count per
            // frame follows the real frame length and can be none or several.
            while (fixedTime >= Time.step - 1e-6f)
            {
                fixedTime -= Time.step;
                Time.inFixedUpdate = true;
                Broadcast("FixedUpdate");
                Time.inFixedUpdate = false;
                Physics2D.SendTriggers();
            }

            Broadcast("Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                if (Time.frameCount >= co.resumeFrame && Time.time >= co.resumeAt - 1e-5f) co.Step();
                if (co.done) coroutines.Remove(co);
            }
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Animator a && a.enabled) a.playTime += Time.deltaTime;
            Broadcast("LateUpdate");
            Broadcast("OnGUI");
            AudioSource.StartDelayed();

            foreach (Object o in pendingDestroys.ToArray()) DestroyNow(o);
            pendingDestroys.Clear();
            if (pendingLevel.HasValue)
            {
                int level = pendingLevel.Value;
                pendingLevel = null;
                LoadScene(level);
            }
        }

        public static void Step(int frames) { for (int i = 0; i < frames; i++) Step(); }

        static void DestroyNow(Object o)
        {
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
                objects.Remove(go);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else if (o != null) o.destroyed = true;
        }

        // ---- input ----

        public static void Hold(string key) { Input.held.Add(key); }
        public static void Release(string key) { Input.held.Remove(key); }
        public static void Type(string text) { pendingTyped += text; }

        /// <summary>The mouse goes down at GUI pixel (x, y), y down, during the next frame.</summary>
        public static void Click(float x, float y)
        {
            Input.mousePosition = new Vector3(x, Screen.height - y, 0);
            pendingClick = true;
        }

        // ---- what the last frame showed ----

        public static IList<GUICall> GuiCalls { get { return GUI.calls; } }
        public static IList<string> Sounds { get { return sounds; } }

        public static IEnumerable<GUIText> ShownTexts()
        {
            foreach (GameObject go in objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is GUIText t && t.enabled) yield return t;
        }

        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed); } }
    }
}
