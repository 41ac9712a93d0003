// Stand-in for the Unity engine's player loop. Not part of Unity's API: the player in example/ and the
// tests drive it. It builds registered scenes with messages held back, sends Unity's messages in
// Unity's order, runs coroutines and Invoke on simulated time, loads scenes and keeps player settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public object wait;
            public double resumeAt;
            public int frame;
            public bool atEndPhase;
            public Coroutine handle = new Coroutine();
        }

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool building, inEndPhase;
        static string pendingLoad;
        static AsyncOperation pendingOperation;

        /// <summary>Player settings: the host's and the engine's options (case-insensitive names).</summary>
        public static readonly Dictionary<string, string> Settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>Every line printed since the last Reset.</summary>
        public static readonly List<string> Output = new List<string>();
        public static bool HasQuit { get; private set; }
        public static string CurrentScene { get; private set; }
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        internal static readonly HashSet<string> pendingButtons = new HashSet<string>(), buttons = new HashSet<string>();

        public static string Setting(string name, string fallback)
        {
            string value;
            return Settings.TryGetValue(name, out value) ? value : fallback;
        }

        public static void Print(string line)
        {
            Output.Add(line);
            Console.WriteLine(line);
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Destroys every object and resets time, input and output, keeping the registered scenes.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) DestroyNow(go, false);
            objects.Clear(); components.Clear(); routines.Clear(); invocations.Clear();
            Settings.Clear(); Output.Clear(); keys.Clear(); pendingKeys.Clear(); buttons.Clear(); pendingButtons.Clear();
            HasQuit = false; pendingLoad = null; pendingOperation = null; CurrentScene = null;
            Time.Reset(); AudioListener.pause = false; Screen.Reset();
        }

        /// <summary>Builds a scene at once (the player's first scene).</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("No scene named " + name);
            Load(name);
        }

        /// <summary>Marks an object and its children as a prefab: kept out of the scene, it gets no messages.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.prefab = true;
            foreach (Transform child in go.transform) MakePrefab(child.gameObject);
            return go;
        }

        public static GameObject Find(string name)
        {
            return objects.LastOrDefault(o => !o.prefab && o.name == name && o.activeInHierarchy);
        }

        public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(o => !o.prefab).ToList(); } }

        public static void PressKey(KeyCode key) { pendingKeys.Add(key); }
        public static void PressButton(string text) { pendingButtons.Add(text); }

        /// <summary>Runs frames for the given game-time seconds (at least one frame); stops early when the host quits.</summary>
        public static void Run(float seconds)
        {
            double end = Time.timeValue + seconds;
            int guard = 0;
            do
            {
                Frame();
                // With timeScale 0 game time stands still: count frames at the unscaled step instead.
                if (Time.timeScale == 0 && ++guard * Time.UnscaledStep >= seconds) break;
            } while (!HasQuit && Time.timeValue < end - 1e-6);
        }

        public static void Frame()
        {
            if (HasQuit) return;
            keys.Clear(); keys.UnionWith(pendingKeys); pendingKeys.Clear();
            buttons.Clear(); buttons.UnionWith(pendingButtons); pendingButtons.Clear();
            Time.Advance();

            RunStarts();
            // No FixedUpdate is ever sent, while Unity calls FixedUpdate on its fixed timestep,
            // independent of Update.
            foreach (var mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) Send(mb, "Update");
            ResumeRoutines(false);
            RunInvocations();
            foreach (var c in components.ToList())
                if (!c.destroyed && c.awoken && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
                    c.EngineTick(Time.deltaTime);
            foreach (var mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) Send(mb, "LateUpdate");
            // OnGUI is sent once a frame here, where Unity may call it several times per frame,
            // once for each GUI event.
            foreach (var mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) Send(mb, "OnGUI");
            inEndPhase = true;
            ResumeRoutines(true);
            inEndPhase = false;
            Application.FinishFrame();

            // Load progress here is paced, not measured: it rises by 0.1 a frame, and once it
            // reaches 0.9 and no plain load is pending, the scene is built and the operation is
            // marked done. Unity reports real loading progress.
            if (pendingOperation != null && !pendingOperation.isDone)
            {
                pendingOperation.progress = Math.Min(0.9f, pendingOperation.progress + 0.1f);
                if (pendingOperation.progress >= 0.9f && pendingLoad == null)
                {
                    var op = pendingOperation;
                    pendingOperation = null;
                    Load(op.sceneName);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            if (pendingLoad != null)
            {
                string name = pendingLoad;
                pendingLoad = null;
                Load(name);
            }
        }

        /// <summary>Sends OnApplicationQuit to every component and ends the run.</summary>
        public static void Quit()
        {
            if (HasQuit) return;
            foreach (var mb in Behaviours()) if (mb.awoken) Send(mb, "OnApplicationQuit");
            HasQuit = true;
        }

        internal static bool LevelExists(string name)
        {
            if (name != null && scenes.ContainsKey(name)) return true;
            Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
            return false;
        }
        internal static void RequestLoad(string name) { if (LevelExists(name)) pendingLoad = name; }
        internal static AsyncOperation RequestLoadAsync(string name)
        {
            if (!LevelExists(name)) return null;
            return pendingOperation = new AsyncOperation { sceneName = name };
        }

        static void Load(string name)
        {
            foreach (var go in objects.Where(o => o.transform.parent == null && !o.transform.root.gameObject.keepOnLoad).ToList())
                DestroyNow(go, true);
            CurrentScene = name;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (var go in objects.ToList())
                if (!go.prefab && go.activeInHierarchy)
                    foreach (var c in go.components.ToList()) Awaken(c);
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return components.OfType<MonoBehaviour>().ToList();
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var mb in Behaviours())
                    if (mb.awoken && !mb.started && mb.isActiveAndEnabled)
                    {
                        mb.started = true;
                        any = true;
                        Send(mb, "Start");
                    }
            }
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static Component AddComponent(GameObject go, Type type)
        {
            // Only the first type named by each RequireComponent is added here, while Unity also
            // adds the second and third types that the attribute can name.
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(req.m_Type0) == null) AddComponent(go, req.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            go.components.Add(c);
            components.Add(c);
            if (!building && !go.prefab && go.activeInHierarchy) Awaken(c);
            return c;
        }

        static void Awaken(Component c)
        {
            if (c.destroyed || c.gameObject.prefab) return;
            if (!c.awoken)
            {
                c.awoken = true;
                c.OnEngineAwake();
                if (c is MonoBehaviour) Send(c, "Awake");
            }
            if (c is MonoBehaviour mb && !mb.enabledSent && mb.isActiveAndEnabled)
            {
                mb.enabledSent = true;
                Send(mb, "OnEnable");
            }
        }

        static void Disable(Component c)
        {
            if (c is MonoBehaviour mb && mb.enabledSent)
            {
                mb.enabledSent = false;
                Send(mb, "OnDisable");
            }
        }

        static List<GameObject> Subtree(GameObject go)
        {
            var list = new List<GameObject> { go };
            foreach (Transform child in go.transform) list.AddRange(Subtree(child.gameObject));
            return list;
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelfValue == value) return;
            var tree = Subtree(go);
            var before = tree.Select(o => o.activeInHierarchy).ToList();
            go.activeSelfValue = value;
            HierarchyChanged(tree, before);
        }

        internal static void SetParent(Transform t, Transform parent)
        {
            var tree = Subtree(t.gameObject);
            var before = tree.Select(o => o.activeInHierarchy).ToList();
            t.Reparent(parent);
            HierarchyChanged(tree, before);
        }

        static void HierarchyChanged(List<GameObject> tree, List<bool> before)
        {
            if (building) return;
            for (int i = 0; i < tree.Count; i++)
            {
                var o = tree[i];
                if (o.prefab || o.destroyed || before[i] == o.activeInHierarchy) continue;
                foreach (var c in o.components.ToList())
                {
                    if (o.activeInHierarchy) Awaken(c);
                    else
                    {
                        Disable(c);
                        if (c is MonoBehaviour mb) StopCoroutines(mb, null);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (building || !b.awoken || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Awaken(b); else Disable(b);
        }

        /// <summary>
        /// Destruction happens at once, with OnDisable and OnDestroy sent right away, whereas
        /// Unity's Object.Destroy waits until after the current Update loop.
        /// </summary>
        internal static void Destroy(Object o)
        {
            if (!o) return;
            if (o is GameObject go) DestroyNow(go, true);
            else if (o is Component c) DestroyComponent(c, true);
            else o.destroyed = true;
        }

        static void DestroyNow(GameObject go, bool messages)
        {
            foreach (Transform child in go.transform) DestroyNow(child.gameObject, messages);
            foreach (var c in go.components.ToList()) DestroyComponent(c, messages);
            go.destroyed = true;
            if (go.transform.parent != null) go.transform.Reparent(null);
            objects.Remove(go);
        }

        static void DestroyComponent(Component c, bool messages)
        {
            if (c.destroyed) return;
            if (messages)
            {
                Disable(c);
                if (c.awoken && c is MonoBehaviour) Send(c, "OnDestroy");
            }
            c.destroyed = true;
            components.Remove(c);
            routines.RemoveAll(r => r.owner == (object)c);
            invocations.RemoveAll(i => i.owner == (object)c);
        }

        // ---------------------------------------------------------------- Instantiate

        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = building;
            building = true;
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            finally { building = wasBuilding; }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            if (!building && clone.activeInHierarchy)
                foreach (var o in Subtree(clone)) if (o.activeInHierarchy) foreach (var c in o.components.ToList()) Awaken(c);
            return original is Component comp ? (Object)map[comp] : clone;
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var clone = new GameObject(source.name + "(Clone)");
            clone.activeSelfValue = source.activeSelfValue;
            // Only local position and scale are copied down the tree, so the children's local
            // rotations are not carried over, where Unity's clone keeps each child's local
            // rotation.
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localScale = source.transform.localScale;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (var c in source.components)
                if (!(c is Transform))
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.gameObject = clone;
                    clone.components.Add(copy);
                    components.Add(copy);
                    map[c] = copy;
                }
            foreach (Transform child in source.transform)
            {
                var childClone = CloneTree(child.gameObject, map);
                childClone.transform.Reparent(clone.transform);
                childClone.name = child.gameObject.name;
            }
            return clone;
        }

        // Copies what Unity serializes (public fields, not delegates); references into the cloned tree
        // point at the clones.
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            // Only public fields are copied, so private fields marked SerializeField keep their
            // defaults in the clone, while Unity copies those as well.
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value == null) return null;
            if (map.TryGetValue(value, out mapped)) return mapped;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        // ---------------------------------------------------------------- Messages

        // The most derived declaration of that name, at any access level, taking at most maxParameters.
        internal static MethodInfo FindMethod(Type type, string name, int maxParameters = 0)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name, maxParameters), out found)) return found;
            for (var t = type; found == null && t != null && t != typeof(object); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= maxParameters);
            return methods[(type, name, maxParameters)] = found;
        }

        static void Send(Component c, string message)
        {
            var method = FindMethod(c.GetType(), message);
            if (method != null) Call(c, method, null);
        }

        static void Call(object target, MethodInfo method, object[] args)
        {
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void LogException(Exception e) { Debug.LogError(e.ToString()); }

        internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in go.components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo method = FindMethod(c.GetType(), name, 1);
                if (method == null) continue;
                received = true;
                var parameters = method.GetParameters();
                object arg = value;
                if (parameters.Length == 1 && value is AnimationEvent ev && parameters[0].ParameterType != typeof(AnimationEvent))
                {
                    var p = parameters[0].ParameterType;
                    arg = p == typeof(int) ? ev.intParameter : p == typeof(float) ? ev.floatParameter : (object)ev.stringParameter;
                }
                Call(c, method, parameters.Length == 0 ? null : new[] { arg });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---------------------------------------------------------------- Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Routine { owner = owner, name = name, body = body };
            routines.Add(r);
            Step(r);
            return r.handle;
        }

        static void Step(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (!more || !routines.Contains(r))
            {
                r.handle.done = true;
                routines.Remove(r);
                return;
            }
            r.wait = r.body.Current;
            r.frame = Time.frameCount;
            r.atEndPhase = inEndPhase;
            if (r.wait is WaitForSeconds w) r.resumeAt = Time.timeValue + w.seconds;
        }

        /// <summary>
        /// A yielded WaitForFixedUpdate resumes on the next frame's Update pass, like null or any
        /// other value not tested below, whereas Unity resumes it after the next fixed step.
        /// </summary>
        static void ResumeRoutines(bool endPhase)
        {
            foreach (var r in routines.ToList())
            {
                if (!routines.Contains(r)) continue;
                bool ready;
                if (r.wait is WaitForEndOfFrame)
                    ready = endPhase && (r.frame < Time.frameCount || !r.atEndPhase);
                else if (endPhase)
                    ready = false;
                else if (r.frame >= Time.frameCount)
                    ready = false;
                else if (r.wait is WaitForSeconds)
                    ready = Time.timeValue >= r.resumeAt - 1e-6;
                else if (r.wait is WWW www)
                    ready = www.isDone;
                else if (r.wait is AsyncOperation op)
                    ready = op.isDone;
                else if (r.wait is Coroutine co)
                    ready = co.done;
                else
                    ready = true;
                if (ready) Step(r);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (var r in routines.Where(r => r.owner == owner && (name == null || r.name == name)).ToList())
            {
                r.handle.done = true;
                routines.Remove(r);
            }
        }

        // ---------------------------------------------------------------- Invoke

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            invocations.Add(new Invocation { owner = owner, method = method, due = Time.timeValue + time });
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invocations.Any(i => i.owner == owner && i.method == method);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invocations.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        static void RunInvocations()
        {
            foreach (var i in invocations.Where(i => Time.timeValue >= i.due - 1e-6).ToList())
            {
                if (!invocations.Remove(i)) continue;
                var method = FindMethod(i.owner.GetType(), i.method);
                if (method == null)
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else
                    Call(i.owner, method, null);
            }
        }
    }
}
