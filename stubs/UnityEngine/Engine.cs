// Stand-in for the game engine's player loop (UnityEngine): messages found by name on each script
// and sent as the engine sends them, coroutines, Invoke, cloning, destruction and scene loading,
// plus Host, the host-side handle that builds scenes, makes prefabs and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// This is the player loop behind the stubs. Engine keeps every object, component, coroutine,
    /// pending Invoke and pending destroy in shared static lists, and it finds message methods by
    /// reflection and caches them. Frame runs one frame in a fixed order: due destroys, Start,
    /// fixed steps, Update, Invokes, coroutines, tweens, particles, LateUpdate, end-of-frame
    /// destroys, and then any scene load requested during the frame. Host is the handle tests use
    /// over it: it registers scene builders, resets state, marks prefabs, runs frames and sends
    /// input or physics messages.
    /// </summary>
    internal static class Engine
    {
        internal sealed class PendingInvoke
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal float remaining;
            internal int frame;
        }

        private sealed class PendingDestroy
        {
            internal Object target;
            internal float remaining;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        private static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
        private static readonly HashSet<Component> awoken = new HashSet<Component>();
        private static readonly HashSet<Component> started = new HashSet<Component>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static int frameCount;
        internal static bool loading;
        private static bool inFrame;
        private static string pendingScene;
        private static float fixedTime;

        internal static void Register(Component c) => components.Add(c);

        internal static bool IsAwake(Component c) => awoken.Contains(c);

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (!methods.TryGetValue((type, name, parameters), out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                }

                methods[(type, name, parameters)] = found;
            }

            return found;
        }

        /// <summary>
        /// Calls a message on one script; an exception is printed and the loop goes on, as the
        /// engine logs it.
        /// </summary>
        internal static void Call(Component c, MethodInfo m, object arg, bool withArg)
        {
            try
            {
                m.Invoke(c, withArg ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Host.Errors.Add(e.InnerException);
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static void Send(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message, 0);
            if (m != null)
            {
                Call(c, m, null, false);
            }
        }

        internal static void SendMessage(GameObject go, string message, object arg, bool withArg)
        {
            foreach (Component c in go.components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = withArg ? FindMethod(c.GetType(), message, 1) ?? FindMethod(c.GetType(), message, 0) : FindMethod(c.GetType(), message, 0);
                if (m != null && !c.destroyed)
                {
                    Call(c, m, arg, m.GetParameters().Length == 1);
                }
            }
        }

        internal static void SendAwakeEnable(Component c)
        {
            if (loading || !c.owner.live || c.destroyed)
            {
                return;
            }

            if (awoken.Add(c))
            {
                Send(c, "Awake");
            }

            if (c is Behaviour b && b.enabled && c.owner.live && !c.destroyed)
            {
                Send(c, "OnEnable");
            }
        }

        private static IEnumerable<GameObject> ActiveTree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    foreach (GameObject g in ActiveTree(child.gameObject))
                    {
                        yield return g;
                    }
                }
            }
        }

        internal static void SendEnable(GameObject go)
        {
            foreach (GameObject g in ActiveTree(go).ToList())
            {
                foreach (Component c in g.components.ToList())
                {
                    SendAwakeEnable(c);
                }
            }
        }

        internal static void SendDisable(GameObject go)
        {
            if (loading)
            {
                return;
            }

            foreach (GameObject g in ActiveTree(go).ToList())
            {
                foreach (Component c in g.components.ToList())
                {
                    if (c is Behaviour b && b.enabled && awoken.Contains(c))
                    {
                        Send(c, "OnDisable");
                    }
                }

                coroutines.RemoveAll(r => r.owner.owner == g);
            }
        }

        internal static void ActivationChanged(GameObject go, bool wasLive)
        {
            if (wasLive && !go.live)
            {
                SendDisable(go);
            }
            else if (!wasLive && go.live)
            {
                SendEnable(go);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.owner.live)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }

            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        /// <summary>
        /// Runs a coroutine to its next yield: null waits a frame, WaitForSeconds scaled time.
        /// </summary>
        private static void Step(Coroutine c)
        {
            c.frame = frameCount;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Host.Errors.Add(e);
                Console.Error.WriteLine(e);
                more = false;
            }

            if (!more)
            {
                coroutines.Remove(c);
                return;
            }

            // Any other yielded value, including another coroutine, resumes after one frame. The
            // engine would wait for a nested coroutine to finish.
            c.wait = c.routine.Current is WaitForSeconds w ? w.seconds : 0f;
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add(new PendingDestroy { target = obj, remaining = t });
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }

            if (obj is GameObject go)
            {
                if (go.live)
                {
                    SendDisable(go);
                }

                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }

                DestroyTree(go);
            }
            else if (obj is Component comp)
            {
                if (comp is Behaviour b && b.enabled && comp.owner.live && awoken.Contains(comp))
                {
                    Send(comp, "OnDisable");
                }

                comp.owner.components.Remove(comp);
                Forget(comp);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList())
            {
                DestroyTree(child.gameObject);
            }

            foreach (Component c in go.components.ToList())
            {
                if (awoken.Contains(c))
                {
                    Send(c, "OnDestroy");
                }

                Forget(c);
            }

            go.destroyed = true;
            objects.Remove(go);
        }

        private static void Forget(Component c)
        {
            c.destroyed = true;
            components.Remove(c);
            awoken.Remove(c);
            started.Remove(c);
            coroutines.RemoveAll(r => r.owner == c);
            invokes.RemoveAll(i => i.owner == c);
        }

        /// <summary>
        /// Copies a game object's whole hierarchy (or a component's object, or an asset). Fields
        /// are copied one by one and references into the copied hierarchy point at the copy's own
        /// parts.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original is GameObject || original is Component)
            {
                GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
                Dictionary<Object, Object> map = new Dictionary<Object, Object>();
                bool wasLoading = loading;
                loading = true;
                GameObject copy = CloneTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                {
                    if (pair.Key is Component from && !(from is Transform))
                    {
                        CopyFields(from, pair.Value, map);
                    }
                }

                if (position.HasValue)
                {
                    copy.transform.position = position.Value;
                    copy.transform.rotation = rotation.Value;
                }

                loading = wasLoading;
                SendEnable(copy);
                return map[original];
            }

            Object asset = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, asset, new Dictionary<Object, Object>());
            asset.name = original.name + "(Clone)";
            return asset;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(map.Count == 0 ? source.name + "(Clone)" : source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            if (source.transform is RectTransform)
            {
                copy.AddComponent<RectTransform>();
            }

            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                Register(cc);
                map[c] = cc;
            }

            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            }

            return copy;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object) && t != typeof(Component); t = t.BaseType)
            {
                // This copies every instance field, including private fields without
                // SerializeField. The engine's Instantiate copies only serialized fields and
                // leaves the others at their initial values in the clone.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array a:
                    Array copy = (Array)a.Clone();
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(Remap(a.GetValue(i), map), i);
                    }

                    return copy;
                case Events.UnityEvent _:
                    // Listeners added at run time are not part of a copy.
                    return new Events.UnityEvent();
                case IList list when value.GetType().IsGenericType:
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        newList.Add(Remap(item, map));
                    }

                    return newList;
                default:
                    return value;
            }
        }

        private static List<Behaviour> Live(string message)
        {
            return components.OfType<Behaviour>()
                .Where(b => started.Contains(b) && b.enabled && b.owner.live && FindMethod(b.GetType(), message, 0) != null)
                .ToList();
        }

        private static void Run(string message)
        {
            foreach (Behaviour b in Live(message))
            {
                if (!b.destroyed && b.enabled && b.owner.live)
                {
                    Send(b, message);
                }
            }
        }

        private static void RunStarts()
        {
            List<Behaviour> waiting;
            while ((waiting = components.OfType<Behaviour>()
                       .Where(b => !started.Contains(b) && awoken.Contains(b) && b.enabled && b.owner.live).ToList()).Count > 0)
            {
                foreach (Behaviour b in waiting)
                {
                    if (started.Add(b) && b.enabled && b.owner.live)
                    {
                        Send(b, "Start");
                    }
                }
            }
        }

        internal static void Frame(float dt)
        {
            inFrame = true;
            frameCount++;
            Time.unscaledDeltaTime = dt;
            // A handler the host called between frames ran, as in the engine, in the frame that
            // ended: what it destroyed is gone before this frame starts.
            DestroyDue(0f);

            RunStarts();
            fixedTime += dt * Time.timeScale;
            // This runs as many fixed steps as the frame time needs, with no cap. The engine
            // limits them through Time.maximumDeltaTime.
            while (Time.timeScale > 0f && fixedTime >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Run("FixedUpdate");
                Time.inFixedStep = false;
            }

            Run("Update");
            foreach (PendingInvoke i in invokes.Where(i => i.frame != frameCount).ToList())
            {
                i.remaining -= Time.deltaTime;
                if (i.remaining <= 1e-5f && invokes.Remove(i))
                {
                    MethodInfo m = FindMethod(i.owner.GetType(), i.methodName, 0);
                    if (m != null)
                    {
                        Call(i.owner, m, null, false);
                    }
                }
            }

            foreach (Coroutine c in coroutines.Where(c => c.frame != frameCount).ToList())
            {
                c.wait -= Time.deltaTime;
                if (c.wait <= 1e-5f && coroutines.Contains(c))
                {
                    Step(c);
                }
            }

            DG.Tweening.DOTween.Update(Time.deltaTime);
            foreach (ParticleSystem ps in components.OfType<ParticleSystem>().ToList())
            {
                ps.Tick(Time.deltaTime);
            }

            Run("LateUpdate");
            DestroyDue(Time.deltaTime);

            Input.pressed.Clear();
            inFrame = false;
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
        }

        private static void DestroyDue(float elapsed)
        {
            foreach (PendingDestroy d in destroys.ToList())
            {
                d.remaining -= elapsed;
                if (d.remaining <= 1e-5f)
                {
                    destroys.Remove(d);
                    DestroyNow(d.target);
                }
            }
        }

        internal static void LoadScene(string name)
        {
            if (inFrame)
            {
                pendingScene = name;
                return;
            }

            Clear();
            loading = true;
            // An unregistered name throws KeyNotFoundException here, after the old scene has
            // already been cleared. The engine logs an error for a scene that is not in the build
            // and keeps the current scene.
            scenes[name]();
            loading = false;
            foreach (GameObject go in objects.ToList())
            {
                if (go.transform.parent == null && go.live)
                {
                    SendEnable(go);
                }
            }
        }

        /// <summary>
        /// Ends every object, as leaving a scene does.
        /// </summary>
        internal static void Clear()
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList())
            {
                DestroyNow(go);
            }

            objects.Clear();
            components.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            awoken.Clear();
            started.Clear();
        }
    }

    /// <summary>
    /// The host's side of the engine: what the engine itself would do when it loads a scene and
    /// plays it.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Exceptions the scripts threw; the engine prints them and carries on.
        /// </summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;

        /// <summary>
        /// Empties the engine, points PlayerPrefs at a file and makes ads ready again.
        /// </summary>
        public static void Reset(string prefsFile)
        {
            Engine.Clear();
            DG.Tweening.DOTween.Clear();
            Errors.Clear();
            Time.timeScale = 1f;
            Input.pressed.Clear();
            PlayerPrefs.Open(prefsFile);
            Yodo1U3dAds.Reset();
        }

        /// <summary>
        /// Keeps an object and its children out of the scene until it is instantiated.
        /// </summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.isPrefab = true;
            return go;
        }

        public static void Frame(float deltaTime = 0.02f) => Engine.Frame(deltaTime);

        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            for (float t = 0f; t < seconds - 1e-4f; t += deltaTime)
            {
                Engine.Frame(deltaTime);
            }
        }

        public static void Press(KeyCode key) => Input.pressed.Add(key);

        /// <summary>
        /// Sends a physics message such as OnCollisionEnter or OnTriggerEnter to an object's scripts.
        /// </summary>
        public static void Send(GameObject go, string message, object arg) => Engine.SendMessage(go, message, arg, true);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Ends the current scene and builds the named one from the builder the host registered;
        /// called during a frame, it happens when the frame ends.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}
