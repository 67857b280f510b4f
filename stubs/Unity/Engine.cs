// Stand-in for the Unity engine (UnityEngine): the engine itself, that is the registry of live
// objects, the life cycle (Awake, OnEnable, Start, Update, OnDisable, OnDestroy, ...), the frame loop,
// scenes and the host-facing API. Plain replacement that lets the game's scripts run without Unity;
// it renders nothing.
//
// Host-facing API (static class UnityEngine.Engine):
//   Engine.Reset()                                 forget every object, scene, resource, input, time,
//                                                  prefs in memory, device clock, recorded urls/sounds;
//                                                  FrameStep back to 0.1, timeScale 1 (Output is kept)
//   Engine.SetDataFolder(string path)              creates the folder, sets Application.persistentDataPath,
//                                                  loads <path>/playerprefs.txt and <path>/device_clock.txt
//   Engine.RegisterScene(int index, Action build)  the code that builds scene index (SceneManager.LoadScene)
//   Engine.RegisterResource(string path, Object o) what Resources.Load(path) answers first
//   Engine.MakePrefab(GameObject go)               marks go and its descendants as a prefab; returns go
//   Engine.Step()                                  runs one frame
//   Engine.Run(float seconds)                      runs frames until that much game time has passed
//   Engine.Pause(double seconds)                   the app goes to the background for seconds
//   Engine.Quit()                                  as Application.Quit()
//   Engine.Click(Button b) -> bool                 a tap on b as the EventSystem does it: onClick runs
//                                                  when b is active, enabled and interactable
//   Engine.SceneObjects()                          the live non-prefab GameObjects, in creation order
//   Engine.FrameStep (float, 0.1)                  game seconds per frame (before timeScale)
//   Engine.DeviceClock (double seconds, 1000)      android.os.SystemClock.elapsedRealtime / 1000
//   Engine.Output (TextWriter, Console.Out)        where everything of the stand-in prints
//   Input.SetTouches(params Touch[]), Input.PressKey(KeyCode), Input.mousePosition (settable)
//   Application.systemLanguage (settable), Application.openedUrls, Application.quitRequested
//   AudioSource.playedClips, Animator.showByActivation / showChildrenByActivation / triggers /
//   lastTrigger, GL.verticesLastFrame, GUI.labelsLastFrame, AndroidJavaObject.shareIntents
//   UnityEvent.AddPersistentListener(Object target, string methodName) (a listener Instantiate remaps)
//
// Decisions:
//   - Scenes: SceneManager.LoadScene(n) called during a frame takes effect at the end of that frame;
//     called between frames (by the host) it takes effect at once. Every root object that is not
//     DontDestroyOnLoad and not a prefab is destroyed (OnDisable, OnDestroy), then the builder runs.
//     While a builder runs, Awake/OnEnable are deferred; when it returns, each component added meanwhile
//     gets Awake then OnEnable, in the order the components were added.
//   - Every GameObject has a Transform; new GameObject(name, typeof(RectTransform)), AddComponent of
//     RectTransform or of a UI component (Graphic, Selectable, Canvas) gives it a RectTransform.
//   - Frame order in Step(): time advances; Start; Update; coroutines waiting on null, WaitForSeconds
//     or another coroutine; due Invokes; OnPostRender (objects with a Camera); OnGUI; coroutines waiting
//     on WaitForEndOfFrame; due Destroy requests; a pending LoadScene.
//   - Exceptions thrown by game code are printed ("TypeName: message" and the first stack line) and
//     the frame goes on; a coroutine that throws is ended.
//   - Physics2D.OverlapPointAll answers the most recently made collider first.
//   - Camera: world = camera position + (screen - screen centre) * 2 * orthographicSize / Screen.height;
//     ScreenToWorldPoint gives z = camera z + input z. Screen is 1080 x 1920.
//   - PlayerPrefs file <data>/playerprefs.txt: one entry a line, "type<TAB>key<TAB>value" with type
//     int, float or string and \\ \t \r \n escaped; written by PlayerPrefs.Save, on pause and on quit,
//     with the device clock (<data>/device_clock.txt). Without a data folder prefs stay in memory and
//     persistentDataPath is <temp>/unity-standin-data.
//   - Random starts from a fixed seed after Reset (Random.InitState changes it).
//   - No LateUpdate, StopCoroutine or DeleteKey: the game calls none of them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const double Epsilon = 1e-5;

        internal sealed class PendingInvoke
        {
            internal readonly MonoBehaviour target;
            internal readonly string method;
            internal readonly double due;

            internal PendingInvoke(MonoBehaviour target, string method, double due)
            {
                this.target = target;
                this.method = method;
                this.due = due;
            }
        }

        // A component's per-frame message (Update, OnPostRender, OnGUI), bound once to a delegate.
        private sealed class Listener
        {
            internal readonly Component target;
            internal readonly Action call;

            internal Listener(Component target, MethodInfo method)
            {
                this.target = target;
                call = (Action)Delegate.CreateDelegate(typeof(Action), target, method, false) ?? (() => Call(target, method));
            }
        }

        private sealed class PendingDestroy
        {
            internal Object target;
            internal double due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        private static readonly List<PendingDestroy> destroyQueue = new List<PendingDestroy>();
        private static readonly List<Component> deferred = new List<Component>();
        // Per-message lists in creation order: MonoBehaviours that have been live but not started yet,
        // and the components whose type has Update / OnPostRender / OnGUI. During a frame nothing
        // leaves them (Compact removes the destroyed at its end), so each phase walks them by index.
        private static int serials;
        private static readonly List<Component> starting = new List<Component>();
        private static readonly List<Listener> updaters = new List<Listener>();
        private static readonly List<Listener> postRenderers = new List<Listener>();
        private static readonly List<Listener> guiListeners = new List<Listener>();
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();

        private static bool building;
        private static bool loadingScene;
        private static bool inFrame;
        private static int suspended;
        private static int pendingScene = -1;

        internal static double gameTime;
        internal static double realTime;
        internal static float deltaTime = 0.1f;
        internal static int frameCount;
        internal static string dataFolder;

        public static float FrameStep = 0.1f;
        public static double DeviceClock = 1000;
        public static TextWriter Output = Console.Out;

        public static void Reset()
        {
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            deferred.Clear();
            serials = 0;
            starting.Clear();
            updaters.Clear();
            postRenderers.Clear();
            guiListeners.Clear();
            scenes.Clear();
            resources.Clear();
            building = false;
            loadingScene = false;
            inFrame = false;
            suspended = 0;
            pendingScene = -1;
            FrameStep = 0.1f;
            gameTime = 0;
            realTime = 0;
            frameCount = 0;
            Time.timeScale = 1f;
            deltaTime = FrameStep;
            dataFolder = null;
            DeviceClock = 1000;
            PlayerPrefs.ResetState();
            Input.ResetState();
            Application.ResetState();
            Random.InitState(0);
            Camera.all.Clear();
            Collider2D.all.Clear();
            UnityEngine.EventSystems.EventSystem.current = null;
            AudioSource.playedClips.Clear();
            Resources.ResetState();
            GL.ResetState();
            GUI.ResetState();
            AndroidJavaObject.shareIntents.Clear();
        }

        public static void SetDataFolder(string path)
        {
            Directory.CreateDirectory(path);
            dataFolder = Path.GetFullPath(path);
            PlayerPrefs.Load();
            string clock = Path.Combine(dataFolder, "device_clock.txt");
            if (File.Exists(clock))
            {
                DeviceClock = double.Parse(File.ReadAllText(clock).Trim(), System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        internal static void SaveDeviceClock()
        {
            if (dataFolder != null)
            {
                File.WriteAllText(Path.Combine(dataFolder, "device_clock.txt"), DeviceClock.ToString("R", System.Globalization.CultureInfo.InvariantCulture) + "\n");
            }
        }

        public static void RegisterScene(int index, Action build)
        {
            scenes[index] = build;
        }

        public static void RegisterResource(string path, Object obj)
        {
            resources[path] = obj;
        }

        public static GameObject MakePrefab(GameObject go)
        {
            foreach (GameObject g in Subtree(go))
            {
                g.isPrefab = true;
            }
            return go;
        }

        public static List<GameObject> SceneObjects()
        {
            return objects.FindAll(g => !g.destroyed && !g.isPrefab);
        }

        // ---------------------------------------------------------------- frame loop

        public static void Step()
        {
            inFrame = true;
            frameCount++;
            deltaTime = FrameStep * Time.timeScale;
            gameTime += deltaTime;
            realTime += FrameStep;
            DeviceClock += FrameStep;

            // Components made from here on (they are added at the end) and those that become live
            // before their place in the list is reached (inserted after it) are seen as in a loop
            // over a snapshot of all components.
            int made = serials;
            for (int i = 0; i < starting.Count; i++)
            {
                Component c = starting[i];
                if (c.serial <= made && c.live && !c.started && !c.destroyed)
                {
                    c.started = true;
                    object result = Call(c, Messages.Of(c).start);
                    if (result is IEnumerator && !c.destroyed)
                    {
                        ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
                    }
                }
            }
            starting.RemoveAll(c => c.started);
            int count = updaters.Count;
            for (int i = 0; i < count; i++)
            {
                Component c = updaters[i].target;
                if (c.live && c.started && !c.destroyed)
                {
                    Run(updaters[i].call);
                }
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && IsReady(co))
                {
                    co.Advance();
                }
            }
            foreach (PendingInvoke pi in invokes.ToArray())
            {
                if (pi.due <= gameTime + Epsilon && invokes.Remove(pi) && !pi.target.destroyed)
                {
                    MethodInfo m = Messages.Find(pi.target.GetType(), pi.method, 0);
                    if (m == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + pi.target.GetType().Name + "." + pi.method + " couldn't be called.");
                    }
                    Call(pi.target, m);
                }
            }
            count = postRenderers.Count;
            for (int i = 0; i < count; i++)
            {
                Component c = postRenderers[i].target;
                if (c.live && c.gameObject.GetComponent(typeof(Camera)) != null)
                {
                    Run(postRenderers[i].call);
                }
            }
            count = guiListeners.Count;
            for (int i = 0; i < count; i++)
            {
                if (guiListeners[i].target.live)
                {
                    Run(guiListeners[i].call);
                }
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && co.wait == Coroutine.Wait.EndOfFrame)
                {
                    co.Advance();
                }
            }
            coroutines.RemoveAll(co => co.done);
            ProcessDestroys();
            inFrame = false;
            Input.EndFrame();
            GL.EndFrame();
            GUI.EndFrame();
            RunPendingScene();
        }

        public static void Run(float seconds)
        {
            double endGame = gameTime + seconds;
            double endReal = realTime + seconds;
            while (!Application.quitRequested)
            {
                bool done = Time.timeScale > 0f ? gameTime + Epsilon >= endGame : realTime + Epsilon >= endReal;
                if (done)
                {
                    break;
                }
                Step();
            }
        }

        public static void Pause(double seconds)
        {
            Broadcast("OnApplicationPause", true);
            PlayerPrefs.Save();
            DeviceClock += seconds;
            realTime += seconds;
            SaveDeviceClock();
            Broadcast("OnApplicationPause", false);
        }

        // What the EventSystem does on a tap of a button: when the button's object is active and the
        // button enabled and interactable, its onClick runs (an exception is printed, not thrown).
        // Answers whether it ran.
        public static bool Click(UnityEngine.UI.Button button)
        {
            if (button == null || button.gameObject.isPrefab || !button.gameObject.activeInHierarchy || !button.enabled || !button.interactable)
            {
                return false;
            }
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                PrintException(e);
            }
            return true;
        }

        public static void Quit()
        {
            if (Application.quitRequested)
            {
                return;
            }
            Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
            Application.quitRequested = true;
        }

        private static bool IsReady(Coroutine co)
        {
            switch (co.wait)
            {
                case Coroutine.Wait.NextFrame:
                    return frameCount > co.yieldFrame;
                case Coroutine.Wait.Seconds:
                    return frameCount > co.yieldFrame && gameTime + Epsilon >= co.resumeAt;
                case Coroutine.Wait.Routine:
                    return co.waitFor == null || co.waitFor.done;
                default:
                    return false;
            }
        }

        // Sends OnApplicationPause(arg) / OnApplicationQuit() to the behaviours of active objects.
        private static void Broadcast(string message, object arg)
        {
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed || !c.awoken || c.gameObject.isPrefab || !c.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Messages m = Messages.Of(c);
                if (arg == null)
                {
                    Call(c, m.onApplicationQuit);
                }
                else
                {
                    Call(c, m.onApplicationPause, arg);
                }
            }
        }

        // ---------------------------------------------------------------- scenes

        internal static void LoadScene(int index)
        {
            pendingScene = index;
            if (!inFrame)
            {
                RunPendingScene();
            }
        }

        private static void RunPendingScene()
        {
            if (loadingScene)
            {
                return;
            }
            while (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                loadingScene = true;
                try
                {
                    foreach (GameObject go in objects.ToArray())
                    {
                        if (!go.destroyed && go.transformComponent.parentTransform == null && !go.isPrefab && !go.dontDestroyOnLoad)
                        {
                            DestroyNow(go);
                        }
                    }
                    Compact();
                    Action build;
                    if (!scenes.TryGetValue(index, out build))
                    {
                        Debug.LogError("Scene with build index " + index + " couldn't be loaded: no builder registered");
                        continue;
                    }
                    building = true;
                    try
                    {
                        build();
                    }
                    catch (Exception e)
                    {
                        PrintException(e);
                    }
                    building = false;
                    List<Component> list = new List<Component>(deferred);
                    deferred.Clear();
                    foreach (Component c in list)
                    {
                        Sync(c);
                    }
                }
                finally
                {
                    building = false;
                    loadingScene = false;
                }
            }
        }

        // ---------------------------------------------------------------- objects and life cycle

        internal static void RegisterObject(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.owner = go;
            go.componentList.Add(c);
            components.Add(c);
            c.serial = ++serials;
            Messages m = Messages.Of(c);
            if (m.update != null && c is MonoBehaviour)
            {
                updaters.Add(new Listener(c, m.update));
            }
            if (m.onPostRender != null)
            {
                postRenderers.Add(new Listener(c, m.onPostRender));
            }
            if (m.onGUI != null)
            {
                guiListeners.Add(new Listener(c, m.onGUI));
            }
            c.Attached();
            if (building)
            {
                deferred.Add(c);
            }
        }

        // Replaces the object's Transform by a RectTransform with the same place in the hierarchy.
        internal static RectTransform MakeRectTransform(GameObject go)
        {
            Transform old = go.transformComponent;
            if (old is RectTransform)
            {
                return (RectTransform)old;
            }
            RectTransform rt = new RectTransform();
            rt.owner = go;
            rt.localPosition = old.localPosition;
            rt.localScale = old.localScale;
            rt.parentTransform = old.parentTransform;
            if (old.parentTransform != null)
            {
                List<Transform> siblings = old.parentTransform.children;
                siblings[siblings.IndexOf(old)] = rt;
            }
            foreach (Transform child in old.children)
            {
                child.parentTransform = rt;
                rt.children.Add(child);
            }
            go.componentList[go.componentList.IndexOf(old)] = rt;
            components[components.IndexOf(old)] = rt;
            go.transformComponent = rt;
            old.destroyed = true;
            return rt;
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(root.transformComponent, list);
            return list;
        }

        private static void AddSubtree(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform child in t.children.ToArray())
            {
                AddSubtree(child, list);
            }
        }

        // Brings a component's life cycle in line with its object's state: Awake the first time the
        // object is active, OnEnable/OnDisable when it becomes (in)active and enabled; deactivation
        // stops its coroutines. Prefabs, and everything while a scene is being built, get no calls.
        internal static void Sync(Component c)
        {
            if (c.destroyed || building || suspended > 0 || c.owner.isPrefab)
            {
                return;
            }
            bool active = c.owner.activeInHierarchy;
            if (active && !c.awoken)
            {
                c.awoken = true;
                Call(c, Messages.Of(c).awake);
                if (c.destroyed)
                {
                    return;
                }
                active = c.owner.activeInHierarchy;
            }
            bool wanted = active && c.IsEnabled && c.awoken;
            if (wanted && !c.live)
            {
                c.live = true;
                if (!c.started && c is MonoBehaviour)
                {
                    QueueStart(c);
                }
                Call(c, Messages.Of(c).onEnable);
            }
            else if (!wanted && c.live)
            {
                c.live = false;
                Call(c, Messages.Of(c).onDisable);
            }
            if (!c.owner.activeInHierarchy && c is MonoBehaviour)
            {
                StopCoroutines(c);
            }
        }

        // Puts a behaviour that became live before its first Start into its place (creation order)
        // in the Start list, once.
        private static void QueueStart(Component c)
        {
            int i = starting.Count;
            while (i > 0 && starting[i - 1].serial > c.serial)
            {
                i--;
            }
            if (i == 0 || !ReferenceEquals(starting[i - 1], c))
            {
                starting.Insert(i, c);
            }
        }

        internal static void SyncTree(GameObject root)
        {
            if (building || suspended > 0 || root.isPrefab)
            {
                return;
            }
            foreach (GameObject go in Subtree(root))
            {
                foreach (Component c in go.componentList.ToArray())
                {
                    Sync(c);
                }
            }
        }

        private static void StopCoroutines(Component owner)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == owner)
                {
                    co.Stop();
                }
            }
        }

        internal static void RequestDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new PendingDestroy { target = obj, due = gameTime + Math.Max(0f, delay) });
        }

        private static void ProcessDestroys()
        {
            for (int round = 0; round < 100; round++)
            {
                List<PendingDestroy> due = destroyQueue.FindAll(d => d.due <= gameTime + Epsilon);
                if (due.Count == 0)
                {
                    break;
                }
                destroyQueue.RemoveAll(d => due.Contains(d));
                foreach (PendingDestroy d in due)
                {
                    DestroyNow(d.target);
                }
                Compact();
            }
        }

        // Destroys at once: OnDisable (if it was active and enabled) then OnDestroy (if it had
        // awoken). A GameObject takes its children and components with it. Call Compact() after.
        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject)
            {
                GameObject root = (GameObject)obj;
                List<GameObject> tree = Subtree(root);
                foreach (GameObject go in tree)
                {
                    foreach (Component c in go.componentList.ToArray())
                    {
                        if (c.live && !c.destroyed)
                        {
                            c.live = false;
                            Call(c, Messages.Of(c).onDisable);
                        }
                    }
                }
                foreach (GameObject go in tree)
                {
                    foreach (Component c in go.componentList.ToArray())
                    {
                        if (c.awoken && !c.destroyed)
                        {
                            Call(c, Messages.Of(c).onDestroy);
                        }
                    }
                }
                foreach (GameObject go in tree)
                {
                    foreach (Component c in go.componentList)
                    {
                        Forget(c);
                    }
                    go.destroyed = true;
                }
                Transform parent = root.transformComponent.parentTransform;
                if (parent != null)
                {
                    parent.children.Remove(root.transformComponent);
                }
            }
            else if (obj is Component)
            {
                Component c = (Component)obj;
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                if (c.live)
                {
                    c.live = false;
                    Call(c, Messages.Of(c).onDisable);
                }
                if (c.awoken)
                {
                    Call(c, Messages.Of(c).onDestroy);
                }
                c.owner.componentList.Remove(c);
                Forget(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void Forget(Component c)
        {
            c.destroyed = true;
            c.live = false;
            c.Detached();
            if (c is MonoBehaviour)
            {
                StopCoroutines(c);
            }
        }

        private static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
            starting.RemoveAll(c => c.destroyed);
            updaters.RemoveAll(l => l.target.destroyed);
            postRenderers.RemoveAll(l => l.target.destroyed);
            guiListeners.RemoveAll(l => l.target.destroyed);
            coroutines.RemoveAll(co => co.done);
            invokes.RemoveAll(i => i.target.destroyed);
        }

        // ---------------------------------------------------------------- Instantiate

        // Clones a GameObject hierarchy (or the hierarchy of a Component, answering the matching
        // component of the clone). Serialized fields are copied, references inside the hierarchy
        // remapped. An active clone gets Awake/OnEnable before this returns (deferred while a scene is
        // being built); Start comes with the next frame.
        internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject rootOriginal = original as GameObject;
            if (original is Component)
            {
                rootOriginal = ((Component)original).gameObject;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            if (rootOriginal == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Serialization.CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            suspended++;
            GameObject root;
            try
            {
                List<Component> pairs = new List<Component>();
                foreach (GameObject og in Subtree(rootOriginal))
                {
                    Type[] transformType = og.transformComponent is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes;
                    GameObject ng = new GameObject(og == rootOriginal ? og.name + "(Clone)" : og.name, transformType);
                    ng.tag = og.tag;
                    ng.activeSelfFlag = og.activeSelfFlag;
                    map[og] = ng;
                    map[og.transformComponent] = ng.transformComponent;
                    ng.transformComponent.localPosition = og.transformComponent.localPosition;
                    ng.transformComponent.localScale = og.transformComponent.localScale;
                    if (og.transformComponent is RectTransform)
                    {
                        ((RectTransform)ng.transformComponent).sizeDelta = ((RectTransform)og.transformComponent).sizeDelta;
                    }
                    if (og != rootOriginal)
                    {
                        Transform parent = (Transform)map[og.transformComponent.parentTransform];
                        ng.transformComponent.parentTransform = parent;
                        parent.children.Add(ng.transformComponent);
                    }
                    foreach (Component oc in og.componentList)
                    {
                        if (oc is Transform || oc.destroyed)
                        {
                            continue;
                        }
                        Component nc = (Component)Activator.CreateInstance(oc.GetType(), true);
                        if (oc is Behaviour)
                        {
                            ((Behaviour)nc).SetEnabledSilently(((Behaviour)oc).enabled);
                        }
                        map[oc] = nc;
                        pairs.Add(oc);
                        Attach(ng, nc);
                    }
                }
                foreach (Component oc in pairs)
                {
                    Serialization.CopyFields(oc, map[oc], map);
                }
                root = (GameObject)map[rootOriginal];
                root.transformComponent.localPosition = place ? position : rootOriginal.transformComponent.position;
            }
            finally
            {
                suspended--;
            }
            SyncTree(root);
            return map[original];
        }

        // ---------------------------------------------------------------- calls

        internal static object Call(Component c, MethodInfo m, params object[] args)
        {
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                PrintException(e.InnerException ?? e);
            }
            return null;
        }

        // Calls a bound message; what it throws is printed.
        private static void Run(Action call)
        {
            try
            {
                call();
            }
            catch (Exception e)
            {
                PrintException(e);
            }
        }

        internal static void PrintException(Exception e)
        {
            string line = e.GetType().Name + ": " + e.Message;
            if (e.StackTrace != null)
            {
                line += Environment.NewLine + "  " + e.StackTrace.Split('\n')[0].Trim();
            }
            Output.WriteLine(line);
        }

        internal static void Print(string line)
        {
            Output.WriteLine(line);
        }
    }

    // The messages Unity sends to a component type, found by reflection (public or private, declared
    // on the type or a base type) and cached per type.
    internal sealed class Messages
    {
        private static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();

        internal MethodInfo awake;
        internal MethodInfo onEnable;
        internal MethodInfo onDisable;
        internal MethodInfo start;
        internal MethodInfo update;
        internal MethodInfo onDestroy;
        internal MethodInfo onApplicationPause;
        internal MethodInfo onApplicationQuit;
        internal MethodInfo onPostRender;
        internal MethodInfo onGUI;

        internal static Messages Of(Component c)
        {
            Type type = c.GetType();
            Messages m;
            if (!cache.TryGetValue(type, out m))
            {
                m = new Messages();
                m.awake = Find(type, "Awake", 0);
                m.onEnable = Find(type, "OnEnable", 0);
                m.onDisable = Find(type, "OnDisable", 0);
                m.start = Find(type, "Start", 0);
                m.update = Find(type, "Update", 0);
                m.onDestroy = Find(type, "OnDestroy", 0);
                m.onApplicationPause = Find(type, "OnApplicationPause", 1);
                m.onApplicationQuit = Find(type, "OnApplicationQuit", 0);
                m.onPostRender = Find(type, "OnPostRender", 0);
                m.onGUI = Find(type, "OnGUI", 0);
                cache[type] = m;
            }
            return m;
        }

        internal static MethodInfo Find(Type type, string name, int parameterCount)
        {
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == parameterCount)
                    {
                        return mi;
                    }
                }
            }
            return null;
        }
    }
}
