// Stand-in for the Unity engine: the host side that Unity's player does, plain and working; see README.
// The Player (player/) registers levels and assets here, feeds input and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;

namespace UnityEngine
{
    /// <summary>One virtual button or axis of the input settings (Unity's InputManager asset).</summary>
    public sealed class InputSetting
    {
        public string name;
        public KeyCode positiveButton;
        public KeyCode negativeButton;
        public KeyCode altPositiveButton;
        public KeyCode altNegativeButton;

        public InputSetting(string name, KeyCode positiveButton, KeyCode altPositiveButton = KeyCode.None, KeyCode negativeButton = KeyCode.None, KeyCode altNegativeButton = KeyCode.None)
        {
            this.name = name;
            this.positiveButton = positiveButton;
            this.altPositiveButton = altPositiveButton;
            this.negativeButton = negativeButton;
            this.altNegativeButton = altNegativeButton;
        }
    }

    /// <summary>The engine's loop, scene, levels and assets, driven by the host.</summary>
    public static class Engine
    {
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Component> pendingAwake = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<int, string> levelNames = new Dictionary<int, string>();
        static readonly Dictionary<int, Action> levelSetups = new Dictionary<int, Action>();
        static readonly Dictionary<string, Func<Object>> resourceFactories = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        static readonly object noArgument = new object();

        internal static int creatingAssets;
        static int loading;
        static int frame;
        static int fixedSteps;
        static float fixedTime;
        static int pendingLevel = -1;
        static AsyncOperation pendingOperation;

        /// <summary>Exceptions the game's code threw; Unity logs them and goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Every line Debug wrote.</summary>
        public static readonly List<string> Log = new List<string>();

        /// <summary>Raised after a level has loaded, with its index and name.</summary>
        public static event Action<int, string> LevelLoaded;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        public static int FrameCount
        {
            get { return frame; }
        }

        /// <summary>Sets the data folder (Application.persistentDataPath) and starts playing.</summary>
        public static void Initialize(string dataPath)
        {
            Application.persistentDataPathValue = System.IO.Path.GetFullPath(dataPath);
            System.IO.Directory.CreateDirectory(Application.persistentDataPathValue);
            Application.playing = true;
        }

        /// <summary>Registers a level of the build: its index, name and the setup that creates its objects.</summary>
        public static void RegisterLevel(int index, string name, Action setup)
        {
            levelNames[index] = name;
            levelSetups[index] = setup;
        }

        /// <summary>Registers what Resources.Load returns for the path; made on first load, then kept.</summary>
        public static void RegisterResource(string path, Func<Object> factory)
        {
            resourceFactories[path] = factory;
            resources.Remove(path);
        }

        public static void SetInputSettings(IEnumerable<InputSetting> settings)
        {
            Input.SetSettings(settings);
        }

        /// <summary>Lets a test play as in the Unity editor (Application.isEditor).</summary>
        public static void SetEditor(bool isEditor)
        {
            Application.editor = isEditor;
        }

        /// <summary>Creates objects as assets (prefabs): they are not in the scene and never wake.</summary>
        public static T CreateAsset<T>(Func<T> create)
        {
            creatingAssets++;
            try
            {
                return create();
            }
            finally
            {
                creatingAssets--;
            }
        }

        /// <summary>Loads the first level at once, as the player does at start.</summary>
        public static void Start(int levelIndex)
        {
            Application.playing = true;
            pendingLevel = levelIndex;
            ProcessLevelLoad();
        }

        public static int LevelIndex(string name)
        {
            foreach (KeyValuePair<int, string> level in levelNames)
            {
                if (string.Equals(level.Value, name, StringComparison.Ordinal))
                {
                    return level.Key;
                }
            }
            return -1;
        }

        public static string LevelName(int index)
        {
            string name;
            return levelNames.TryGetValue(index, out name) ? name : null;
        }

        // ---- input from the host

        /// <summary>Presses the key over the next frame and releases it the frame after.</summary>
        public static void Press(KeyCode key) { Input.Press(key); }
        public static void Hold(KeyCode key) { Input.Hold(key); }
        public static void Release(KeyCode key) { Input.Release(key); }

        /// <summary>A left click next frame at a GUI point (origin top-left).</summary>
        public static void Click(Vector2 guiPoint) { Input.Click(guiPoint); }

        /// <summary>Text typed next frame into the focused text field.</summary>
        public static void Type(string text) { Input.Type(text); }

        /// <summary>Sends an engine message (OnTriggerEnter, OnCollisionEnter, OnMouseDown, ...) to a named object.</summary>
        public static bool Send(string objectName, string message, string otherName)
        {
            GameObject target = FindAny(objectName);
            if (target == null)
            {
                throw new ArgumentException("No object named '" + objectName + "'");
            }
            object argument = noArgument;
            if (otherName != null)
            {
                GameObject other = FindAny(otherName);
                if (other == null)
                {
                    throw new ArgumentException("No object named '" + otherName + "'");
                }
                if (message.StartsWith("OnCollision", StringComparison.Ordinal))
                {
                    argument = new Collision(other);
                }
                else if (message.StartsWith("OnTrigger", StringComparison.Ordinal))
                {
                    argument = other.collider ?? (Collider)other.GetComponentInChildren(typeof(Collider));
                }
                else
                {
                    argument = other;
                }
            }
            bool received = false;
            foreach (Component c in target.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && FindMethod(mb.GetType(), message) != null)
                {
                    Call(mb, message, argument);
                    received = true;
                }
            }
            return received;
        }

        /// <summary>A scene object by name or path, active ones first; "X" also finds a clone "X(Clone)".</summary>
        public static GameObject FindAny(string name)
        {
            GameObject found = GameObject.Find(name);
            if (found != null)
            {
                return found;
            }
            foreach (GameObject go in SceneObjects())
            {
                if (go.name == name)
                {
                    return go;
                }
            }
            return name.EndsWith("(Clone)", StringComparison.Ordinal) ? null : FindAny(name + "(Clone)");
        }

        // ---- the frame

        /// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, LateUpdate, OnGUI, end of frame.</summary>
        public static void RunFrame()
        {
            frame++;
            Time.BeginFrame();
            Input.BeginFrame();

            RunStarts();

            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0.0f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                CallAll("FixedUpdate");
                fixedSteps++;
                ResumeCoroutines(Phase.Fixed);
                Time.inFixedStep = false;
            }

            CallAll("Update");
            ResumeCoroutines(Phase.Update);
            CallAll("LateUpdate");

            List<KeyValuePair<MonoBehaviour, Action>> guiCalls = new List<KeyValuePair<MonoBehaviour, Action>>();
            foreach (MonoBehaviour mb in Live(false))
            {
                if (FindMethod(mb.GetType(), "OnGUI") != null)
                {
                    MonoBehaviour target = mb;
                    guiCalls.Add(new KeyValuePair<MonoBehaviour, Action>(target, () => { if (Alive(target)) Call(target, "OnGUI"); }));
                }
            }
            GUIHost.RunFrame(guiCalls, Input.clickPoint, Input.typedText);

            ResumeCoroutines(Phase.EndOfFrame);
            ProcessDestroyQueue();
            ProcessLevelLoad();
        }

        enum Phase { Fixed, Update, EndOfFrame }

        static bool Alive(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.owner != null && !mb.owner.destroyed && mb.owner.active && mb.enabled && mb.awoken;
        }

        static List<MonoBehaviour> Live(bool startedOnly)
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in behaviours)
            {
                if (Alive(mb) && (!startedOnly || mb.started))
                {
                    live.Add(mb);
                }
            }
            return live;
        }

        static void RunStarts()
        {
            for (int round = 0; round < 100; round++)
            {
                List<MonoBehaviour> toStart = Live(false).FindAll(mb => !mb.started);
                if (toStart.Count == 0)
                {
                    return;
                }
                foreach (MonoBehaviour mb in toStart)
                {
                    if (Alive(mb) && !mb.started)
                    {
                        mb.started = true;
                        Call(mb, "Start");
                    }
                }
            }
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in Live(true))
            {
                if (Alive(mb) && FindMethod(mb.GetType(), message) != null)
                {
                    Call(mb, message);
                }
            }
        }

        // ---- messages

        internal static MethodInfo FindMethod(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo method;
            if (methods.TryGetValue(key, out method))
            {
                return method;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    {
                        method = m;
                        break;
                    }
                }
            }
            methods[key] = method;
            return method;
        }

        internal static bool Call(Component target, string name)
        {
            return Call(target, name, noArgument);
        }

        /// <summary>Calls a message by name; an IEnumerator result runs as a coroutine.</summary>
        internal static bool Call(Component target, string name, object argument)
        {
            MethodInfo method = FindMethod(target.GetType(), name);
            if (method == null)
            {
                return false;
            }
            object[] args = method.GetParameters().Length == 0 ? null : new[] { argument == noArgument ? null : argument };
            try
            {
                object result = method.Invoke(target, args);
                IEnumerator routine = result as IEnumerator;
                MonoBehaviour mb = target as MonoBehaviour;
                if (routine != null && mb != null)
                {
                    StartCoroutine(mb, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Report(e);
            }
            return true;
        }

        internal static bool SendMessage(GameObject go, string name, object value)
        {
            if (!go.active)
            {
                return false;
            }
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed && FindMethod(c.GetType(), name) != null)
                {
                    Call(c, name, value);
                    received = true;
                }
            }
            return received;
        }

        /// <summary>Logs an exception of the game's code and keeps it for the host, as Unity does.</summary>
        public static void Report(Exception e)
        {
            Exceptions.Add(e);
            Console.Error.WriteLine("Exception: " + e);
        }

        internal static void WriteLog(string kind, object message)
        {
            string text = kind + ": " + (message == null ? "Null" : message.ToString()).Replace("\r", "").Replace("\n", "\\n");
            Log.Add(text);
            Console.Error.WriteLine(text);
        }

        // ---- objects

        internal static void Register(GameObject go)
        {
            if (!go.isAsset)
            {
                scene.Add(go);
            }
        }

        internal static GameObject[] SceneObjects()
        {
            return scene.Where(go => !go.destroyed && !go.isAsset).ToArray();
        }

        internal static Type FindType(string className)
        {
            AssemblyLoadContext context = AssemblyLoadContext.GetLoadContext(typeof(Engine).Assembly) ?? AssemblyLoadContext.Default;
            foreach (Assembly assembly in context.Assemblies)
            {
                Type type = assembly.GetType(className, false);
                if (type != null && typeof(Component).IsAssignableFrom(type))
                {
                    return type;
                }
            }
            return null;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (required.m_Type0 != null && go.GetComponent(required.m_Type0) == null)
                {
                    AddComponent(go, required.m_Type0);
                }
            }
            Component c = Attach(go, type);
            Wake(c);
            return c;
        }

        static Component Attach(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !go.isAsset)
            {
                behaviours.Add(mb);
            }
            return c;
        }

        static void Wake(Component c)
        {
            if (c.owner.isAsset || c.awoken)
            {
                return;
            }
            if (loading > 0)
            {
                pendingAwake.Add(c);
            }
            else if (c.owner.active)
            {
                AwakeComponent(c);
            }
        }

        static void AwakeComponent(Component c)
        {
            if (c.awoken || c.destroyed)
            {
                return;
            }
            c.awoken = true;
            c.EngineAwake();
            Behaviour b = c as MonoBehaviour;
            if (b != null)
            {
                Call(c, "Awake");
                if (!c.destroyed && b.enabled && c.owner.active)
                {
                    Call(c, "OnEnable");
                }
            }
        }

        internal static void Activated(GameObject go)
        {
            if (go.isAsset || loading > 0)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (!c.awoken)
                {
                    AwakeComponent(c);
                }
                else if (c is MonoBehaviour && ((Behaviour)c).enabled)
                {
                    Call(c, "OnEnable");
                }
            }
        }

        internal static void Deactivated(GameObject go)
        {
            if (go.isAsset)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c.awoken && c is MonoBehaviour && ((Behaviour)c).enabled)
                {
                    Call(c, "OnDisable");
                }
            }
            coroutines.RemoveAll(co => co.owner.owner == go);
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void ProcessDestroyQueue()
        {
            foreach (KeyValuePair<Object, float> entry in destroyQueue.ToArray())
            {
                if (entry.Value <= Time.time + 1e-5f)
                {
                    destroyQueue.Remove(entry);
                    if (!entry.Key.destroyed)
                    {
                        DestroyNow(entry.Key);
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is Transform))
                    {
                        DestroyNow(c);
                    }
                }
                Transform t = go.transform;
                if (t.parent != null)
                {
                    t.parent.children.Remove(t);
                }
                t.destroyed = true;
                go.destroyed = true;
                scene.Remove(go);
            }
            else if (component is Transform)
            {
                DestroyNow(component.gameObject);
            }
            else if (component != null)
            {
                MonoBehaviour mb = component as MonoBehaviour;
                if (mb != null && mb.awoken && mb.enabled && mb.owner.active)
                {
                    Call(mb, "OnDisable");
                }
                if (mb != null && mb.awoken)
                {
                    Call(mb, "OnDestroy");
                }
                component.destroyed = true;
                component.owner.components.Remove(component);
                if (mb != null)
                {
                    behaviours.Remove(mb);
                    coroutines.RemoveAll(co => co.owner == mb);
                }
            }
            else
            {
                obj.destroyed = true;
            }
        }

        // ---- Instantiate

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The thing you want to instantiate is null.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject sourceRoot = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (sourceRoot == null)
            {
                Object data = (Object)CloneData(original, map, true);
                data.name = original.name + "(Clone)";
                return data;
            }
            GameObject clone = CloneHierarchy(sourceRoot, null, map);
            clone.name = sourceRoot.name + "(Clone)";
            clone.transform.localPosition = position ?? sourceRoot.transform.position;
            clone.transform.localRotation = rotation ?? sourceRoot.transform.rotation;
            foreach (KeyValuePair<object, object> pair in map.ToArray())
            {
                Component source = pair.Key as Component;
                if (source != null && !(source is Transform))
                {
                    CopyFields(source, pair.Value, map, source.GetType(), typeof(Component));
                }
            }
            foreach (GameObject go in clone.HierarchyList())
            {
                foreach (Component c in go.components.ToArray())
                {
                    Wake(c);
                }
            }
            return (Object)map[original];
        }

        static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name);
            map[source] = go;
            map[source.transform] = go.transform;
            go.tag = source.tag;
            go.layer = source.layer;
            go.hideFlags = source.hideFlags;
            go.SetActiveWithoutMessages(source.activeSelfValue);
            Transform t = go.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            if (parent != null)
            {
                t.SetParentRaw(parent);
            }
            foreach (Component c in source.components)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    map[c] = Attach(go, c.GetType());
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CloneHierarchy(child.gameObject, t, map);
            }
            return go;
        }

        static bool IsBuiltIn(Type type)
        {
            return type.Assembly == typeof(Engine).Assembly;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map, Type type, Type stopAt)
        {
            for (Type t = type; t != null && t != stopAt && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool builtIn = IsBuiltIn(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if (!builtIn && !((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType)))
                    {
                        continue;
                    }
                    f.SetValue(target, MapValue(f.GetValue(source), map));
                }
            }
        }

        static bool Serializable(Type type)
        {
            // Every value type passes this check, while Unity serializes a custom struct only when
            // it is marked [Serializable], so Instantiate here copies public struct fields that
            // Unity would not copy.
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            // Element types are checked recursively, so an array of arrays or a List of Lists is
            // accepted and copied here, unlike Unity, whose serializer skips such nested
            // collections.
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && Serializable(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                return type.GetGenericTypeDefinition() == typeof(List<>) && Serializable(type.GetGenericArguments()[0]);
            }
            return type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false);
        }

        static object MapValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            object mapped;
            // The map keeps shared references shared in the clone and can follow cycles, and null
            // stays null; Unity's serializer copies a plain [Serializable] object separately for
            // each field that points to it and fills a null field with a new instance.
            if (map.TryGetValue(value, out mapped))
            {
                return mapped;
            }
            if (value is Object)
            {
                return value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(MapValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                map[value] = list;
                foreach (object item in (IList)value)
                {
                    list.Add(MapValue(item, map));
                }
                return list;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false))
            {
                return CloneData(value, map, IsBuiltIn(type));
            }
            return value;
        }

        static object CloneData(object source, Dictionary<object, object> map, bool allFields)
        {
            Type type = source.GetType();
            object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
            map[source] = copy;
            Object obj = copy as Object;
            if (obj != null)
            {
                obj.NewInstance();
            }
            CopyFields(source, copy, map, type, typeof(Object));
            return copy;
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.routine = routine;
            if (owner.owner == null || !owner.owner.active || owner.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return co;
            }
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            coroutines.RemoveAll(co => co.owner == owner);
        }

        static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more)
            {
                co.done = true;
                coroutines.Remove(co);
                return;
            }
            object wait = co.routine.Current;
            co.waitingOn = wait;
            co.resumeFrame = wait is WaitForEndOfFrame ? frame : frame + 1;
            co.resumeFixedStep = fixedSteps + 1;
            WaitForSeconds seconds = wait as WaitForSeconds;
            co.resumeTime = seconds != null ? Time.time + seconds.seconds : 0.0f;
        }

        static bool Ready(Coroutine co, Phase phase)
        {
            object wait = co.waitingOn;
            Coroutine nested = wait as Coroutine;
            if (nested != null)
            {
                return nested.done;
            }
            if (wait is WaitForFixedUpdate)
            {
                return phase == Phase.Fixed && fixedSteps >= co.resumeFixedStep;
            }
            if (wait is WaitForEndOfFrame)
            {
                return phase == Phase.EndOfFrame && frame >= co.resumeFrame;
            }
            if (phase != Phase.Update || frame < co.resumeFrame)
            {
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return Time.time >= co.resumeTime - 1e-5f;
            }
            IEngineWait engineWait = wait as IEngineWait;
            return engineWait == null || engineWait.IsDone;
        }

        static void ResumeCoroutines(Phase phase)
        {
            bool progress = true;
            for (int round = 0; progress && round < 1000; round++)
            {
                progress = false;
                foreach (Coroutine co in coroutines.ToArray())
                {
                    if (co.done || !coroutines.Contains(co))
                    {
                        continue;
                    }
                    if (co.owner.destroyed || co.owner.owner == null || co.owner.owner.destroyed || !co.owner.owner.active)
                    {
                        coroutines.Remove(co);
                        continue;
                    }
                    if (Ready(co, phase))
                    {
                        Step(co);
                        progress = true;
                    }
                }
            }
        }

        // ---- levels and resources

        internal static AsyncOperation RequestLevel(int index)
        {
            AsyncOperation operation = new AsyncOperation();
            if (!levelNames.ContainsKey(index))
            {
                Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
                return operation;
            }
            pendingLevel = index;
            pendingOperation = operation;
            return operation;
        }

        static void ProcessLevelLoad()
        {
            if (pendingLevel < 0)
            {
                return;
            }
            int index = pendingLevel;
            AsyncOperation operation = pendingOperation;
            pendingLevel = -1;
            pendingOperation = null;

            foreach (GameObject go in SceneObjects())
            {
                if (go.transform.parent == null && !go.keepOnLoad && !go.destroyed)
                {
                    DestroyNow(go);
                }
            }
            destroyQueue.RemoveAll(entry => entry.Key.destroyed);
            Application.loadedLevelValue = index;
            Application.loadedLevelNameValue = levelNames[index];

            loading++;
            try
            {
                Action setup = levelSetups[index];
                if (setup != null)
                {
                    setup();
                }
            }
            finally
            {
                loading--;
            }
            Component[] toWake = pendingAwake.ToArray();
            pendingAwake.Clear();
            foreach (Component c in toWake)
            {
                if (!c.destroyed && c.owner.active)
                {
                    AwakeComponent(c);
                }
            }
            if (operation != null)
            {
                operation.finished = true;
            }
            if (LevelLoaded != null)
            {
                LevelLoaded(index, levelNames[index]);
            }
        }

        internal static Object LoadResource(string path)
        {
            Object asset;
            if (resources.TryGetValue(path, out asset))
            {
                return asset;
            }
            Func<Object> factory;
            if (!resourceFactories.TryGetValue(path, out factory))
            {
                return null;
            }
            asset = CreateAsset(factory);
            if (asset != null && string.IsNullOrEmpty(asset.name))
            {
                asset.name = path.Substring(path.LastIndexOf('/') + 1);
            }
            resources[path] = asset;
            return asset;
        }

        internal static IEnumerable<string> ResourcePaths()
        {
            return resourceFactories.Keys.OrderBy(p => p, StringComparer.Ordinal).ToArray();
        }
    }
}
