// Stand-in for the Unity engine's player loop: lifecycle calls found by reflection, coroutines,
// deferred destruction, Instantiate, scene loading handed to the host, and the input that the
// host's typed commands drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Every frame lasts exactly this long (scaled by Time.timeScale), whereas Unity's frame
        /// time follows the real frame rate and varies from frame to frame.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static string pendingScene;

        /// <summary>Builds the roots of the named scene; set by the host.</summary>
        public static Action<string> SceneBuilder;

        /// <summary>Runs once a frame after LateUpdate (tweens, skeleton animations).</summary>
        public static event Action OnFrame;

        public static string LoadedScene { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static int ExceptionCount { get; private set; }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(go => !go.destroyed && !IsPrefabTree(go)).ToArray();
        }

        static bool IsPrefabTree(GameObject go) { return go.transform.root.gameObject.isPrefab; }

        public static IEnumerable<GameObject> Roots()
        {
            return objects.Where(go => !go.destroyed && go.transform.parentField == null && !go.isPrefab).ToArray();
        }

        internal static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.children.ToArray())
            {
                foreach (var descendant in Subtree(child.go))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>Clears the whole world and the engine's caches, as a new process would.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentField == null)
                {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            LoadedScene = null;
            QuitRequested = false;
            ExceptionCount = 0;
            OnFrame = null;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
            Resources.ClearCache();
            // The generator starts from a fixed seed, GAME_SEED or 1 by default, so runs repeat;
            // Unity seeds its Random differently on each launch.
            Random.InitState(Settings.Int("GAME_SEED", 1));
        }

        // ---------------------------------------------------------------- lifecycle

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            string key = type.FullName + ":" + name + ":" + parameters;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found))
            {
                return found;
            }
            for (var current = type; current != null && current != typeof(MonoBehaviour) && current != typeof(object); current = current.BaseType)
            {
                found = current.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(method => method.Name == name && method.GetParameters().Length == parameters);
                if (found != null)
                {
                    break;
                }
            }
            methodCache[key] = found;
            return found;
        }

        internal static object CallMethod(object target, string name, params object[] arguments)
        {
            var method = FindMethod(target.GetType(), name, arguments.Length);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, arguments);
            }
            catch (TargetInvocationException exception)
            {
                Report(exception.InnerException ?? exception);
                return null;
            }
        }

        internal static void Report(Exception exception)
        {
            ExceptionCount++;
            Console.WriteLine("[exception] " + exception);
        }

        internal static Component CreateComponent(GameObject go, Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.go = go;
            go.components.Add(component);
            InitSerializedFields(component);
            foreach (RequireComponent requirement in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (go.GetComponent(requirement.m_Type0) == null && !requirement.m_Type0.IsAbstract)
                {
                    CreateComponent(go, requirement.m_Type0);
                }
            }
            return component;
        }

        /// <summary>As Unity's serializer does, a new script's serialized class, array and list fields are never null.</summary>
        static void InitSerializedFields(Component component)
        {
            for (var current = component.GetType(); current != null && current.Assembly != typeof(EngineHost).Assembly; current = current.BaseType)
            {
                foreach (var field in current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(component) != null || field.IsNotSerialized || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    var type = field.FieldType;
                    if (type.IsArray && type.GetArrayRank() == 1)
                    {
                        field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
                    }
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        field.SetValue(component, Activator.CreateInstance(type));
                    }
                    else if (type.IsClass && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false)
                        && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                    {
                        field.SetValue(component, Activator.CreateInstance(type));
                    }
                }
            }
        }

        /// <summary>Brings a component's Awake/OnEnable/OnDisable state in line with its object.</summary>
        internal static void Refresh(Component component)
        {
            if (component.destroyed || component.go == null)
            {
                return;
            }
            bool active = component.go.activeInHierarchy;
            if (active && !component.awoken)
            {
                component.awoken = true;
                CallMethod(component, "Awake");
                if (component.destroyed)
                {
                    return;
                }
            }
            var behaviour = component as Behaviour;
            if (behaviour == null)
            {
                return;
            }
            bool want = component.go.activeInHierarchy && behaviour.enabledField;
            if (want && !behaviour.live)
            {
                behaviour.live = true;
                CallMethod(behaviour, "OnEnable");
            }
            else if (!want && behaviour.live)
            {
                behaviour.live = false;
                CallMethod(behaviour, "OnDisable");
                var monoBehaviour = behaviour as MonoBehaviour;
                if (monoBehaviour != null && !component.go.activeInHierarchy)
                {
                    monoBehaviour.StopAllCoroutines();
                }
            }
        }

        internal static void RefreshTree(GameObject root)
        {
            foreach (var go in Subtree(root).ToArray())
            {
                foreach (var component in go.components.ToArray())
                {
                    Refresh(component);
                }
            }
        }

        // ---------------------------------------------------------------- coroutines

        /// <summary>Runs a coroutine until its next yield; false once it has ended.</summary>
        internal static bool Advance(Coroutine coroutine)
        {
            coroutine.waitingOn = null;
            while (!coroutine.done)
            {
                var top = coroutine.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception exception)
                {
                    Report(exception);
                    more = false;
                    coroutine.stack.Clear();
                }
                if (!more)
                {
                    if (coroutine.stack.Count > 0)
                    {
                        coroutine.stack.Pop();
                    }
                    if (coroutine.stack.Count == 0)
                    {
                        coroutine.done = true;
                        coroutine.owner.coroutines.Remove(coroutine);
                        return false;
                    }
                    continue;
                }
                var yielded = top.Current;
                if (yielded is IEnumerator)
                {
                    coroutine.stack.Push((IEnumerator)yielded);
                    continue;
                }
                coroutine.yieldFrame = Time.frameCount;
                coroutine.waitingOn = yielded;
                var wait = yielded as WaitForSeconds;
                if (wait != null)
                {
                    coroutine.resumeTime = Time.time + wait.seconds;
                }
                return true;
            }
            return false;
        }

        static bool Ready(Coroutine coroutine)
        {
            var other = coroutine.waitingOn as Coroutine;
            if (other != null)
            {
                return other.done;
            }
            if (coroutine.waitingOn is WaitForSeconds)
            {
                return Time.frameCount > coroutine.yieldFrame && Time.time >= coroutine.resumeTime - 1e-4f;
            }
            return Time.frameCount > coroutine.yieldFrame;
        }

        // ---------------------------------------------------------------- frame loop

        /// <summary>Runs one frame of 1/30 s (times Time.timeScale).</summary>
        public static void Step()
        {
            Time.Advance();
            var behaviours = LiveBehaviours();
            foreach (var behaviour in behaviours)
            {
                if (behaviour.started || !behaviour.live || behaviour.destroyed)
                {
                    continue;
                }
                behaviour.started = true;
                var result = CallMethod(behaviour, "Start") as IEnumerator;
                if (result != null && !behaviour.destroyed)
                {
                    behaviour.StartCoroutine(result);
                }
            }
            foreach (var behaviour in behaviours)
            {
                if (behaviour.live && behaviour.started && !behaviour.destroyed)
                {
                    CallMethod(behaviour, "Update");
                }
            }
            foreach (var behaviour in behaviours)
            {
                foreach (var coroutine in behaviour.coroutines.ToArray())
                {
                    // Coroutines advance here only while their behaviour is live, so setting
                    // enabled to false on a behaviour whose object stays active pauses them. In
                    // Unity, a disabled MonoBehaviour's coroutines keep running; only deactivating
                    // the object or destroying it stops them.
                    if (!coroutine.done && behaviour.live && Ready(coroutine))
                    {
                        Advance(coroutine);
                    }
                }
            }
            foreach (var behaviour in behaviours)
            {
                if (behaviour.live && behaviour.started && !behaviour.destroyed)
                {
                    CallMethod(behaviour, "LateUpdate");
                }
            }
            var frame = OnFrame;
            if (frame != null)
            {
                try
                {
                    frame();
                }
                catch (Exception exception)
                {
                    Report(exception);
                }
            }
            foreach (var behaviour in behaviours)
            {
                if (behaviour.live && !behaviour.destroyed)
                {
                    // OnGUI is called once a frame here. Unity calls it once for each GUI event,
                    // which is often several times in one frame.
                    CallMethod(behaviour, "OnGUI");
                }
            }
            EndOfFrame();
        }

        public static void RunFrames(int frames)
        {
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Step();
            }
        }

        public static void RunSeconds(float seconds)
        {
            RunFrames((int)Math.Ceiling(seconds / FrameTime - 1e-4));
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in objects.ToArray())
            {
                if (go.destroyed)
                {
                    continue;
                }
                foreach (var component in go.components)
                {
                    var behaviour = component as MonoBehaviour;
                    if (behaviour != null && behaviour.live)
                    {
                        list.Add(behaviour);
                    }
                }
            }
            return list;
        }

        static void EndOfFrame()
        {
            var due = destroyQueue.Where(entry => entry.Value <= Time.time + 1e-4f).ToList();
            foreach (var entry in due)
            {
                destroyQueue.Remove(entry);
                if (!entry.Key.destroyed)
                {
                    DestroyNow(entry.Key);
                }
            }
            objects.RemoveAll(go => go.destroyed);
            if (pendingScene != null)
            {
                var scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
        }

        /// <summary>Destroys the roots not kept across scenes and has the host build the scene.</summary>
        public static void LoadScene(string name)
        {
            foreach (var root in Roots())
            {
                if (!root.dontDestroyOnLoad)
                {
                    DestroyNow(root);
                }
            }
            objects.RemoveAll(go => go.destroyed);
            LoadedScene = name;
            if (SceneBuilder != null)
            {
                SceneBuilder(name);
            }
        }

        internal static void RequestScene(string name) { pendingScene = name; }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            var go = obj as GameObject;
            if (go == null && !(obj is Component))
            {
                obj.destroyed = true;
                return;
            }
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            var go = obj as GameObject;
            if (go != null)
            {
                if (go.destroyed)
                {
                    return;
                }
                foreach (var child in go.transform.children.ToArray())
                {
                    DestroyNow(child.go);
                }
                bool wasActive = go.activeInHierarchy;
                foreach (var attached in go.components.ToArray())
                {
                    DestroyComponent(attached, wasActive);
                }
                go.destroyed = true;
                if (go.transform.parentField != null)
                {
                    go.transform.parentField.children.Remove(go.transform);
                }
                return;
            }
            var component = obj as Component;
            if (component != null)
            {
                // Destroying a Transform here destroys its whole object. Unity refuses to destroy
                // a Transform component, logs an error and leaves the object in place.
                if (component is Transform)
                {
                    DestroyNow(component.go);
                    return;
                }
                DestroyComponent(component, component.go.activeInHierarchy);
                component.go.components.Remove(component);
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyComponent(Component component, bool wasActive)
        {
            if (component.destroyed)
            {
                return;
            }
            var behaviour = component as Behaviour;
            if (behaviour != null && behaviour.live)
            {
                behaviour.live = false;
                CallMethod(behaviour, "OnDisable");
            }
            var monoBehaviour = component as MonoBehaviour;
            if (monoBehaviour != null)
            {
                monoBehaviour.StopAllCoroutines();
            }
            if (component.awoken)
            {
                CallMethod(component, "OnDestroy");
            }
            component.destroyed = true;
        }

        /// <summary>Tells every live behaviour that the application was paused or resumed.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (var behaviour in LiveBehaviours())
            {
                CallMethod(behaviour, "OnApplicationPause", paused);
            }
        }

        // ---------------------------------------------------------------- Instantiate

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            var sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            var rootCopy = CloneTree(sourceGo, map);
            rootCopy.name = sourceGo.name + "(Clone)";
            foreach (var pair in map.ToArray())
            {
                var source = pair.Key as Component;
                if (source != null)
                {
                    CopyFields(source, pair.Value, map);
                }
            }
            rootCopy.isPrefab = false;
            if (parent != null)
            {
                rootCopy.transform.parentField = parent;
                parent.children.Add(rootCopy.transform);
                if (worldPositionStays)
                {
                    rootCopy.transform.position = sourceGo.transform.position;
                }
            }
            RefreshTree(rootCopy);
            return original is GameObject ? (Object)rootCopy : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, true);
            copy.activeField = source.activeField;
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components)
            {
                if (component is Transform || component.destroyed)
                {
                    continue;
                }
                var componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
                componentCopy.go = copy;
                copy.components.Add(componentCopy);
                map[component] = componentCopy;
            }
            var sourceTransform = source.transform;
            copy.transform.localPosition = sourceTransform.localPosition;
            copy.transform.localRotation = sourceTransform.localRotation;
            copy.transform.localScale = sourceTransform.localScale;
            foreach (var child in sourceTransform.children)
            {
                if (child.go.destroyed)
                {
                    continue;
                }
                var childCopy = CloneTree(child.go, map);
                childCopy.isPrefab = false;
                childCopy.transform.parentField = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static readonly HashSet<string> skipFields = new HashSet<string>
        {
            "go", "awoken", "live", "started", "coroutines", "destroyed", "instanceId", "objectName",
            "parentField", "children",
        };

        internal static void CopyFields(object source, object destination, Dictionary<object, object> map)
        {
            bool engineType = source.GetType().Assembly == typeof(EngineHost).Assembly;
            for (var current = source.GetType(); current != null && current != typeof(object); current = current.BaseType)
            {
                foreach (var field in current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (skipFields.Contains(field.Name) && (field.DeclaringType.Assembly == typeof(EngineHost).Assembly))
                    {
                        continue;
                    }
                    if (field.IsInitOnly && field.DeclaringType.Assembly == typeof(EngineHost).Assembly && field.FieldType.IsGenericType)
                    {
                        continue;
                    }
                    bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false) || engineType;
                    if (!serialized || field.IsNotSerialized)
                    {
                        continue;
                    }
                    if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        continue;
                    }
                    // UnityEvent fields are not copied, so a clone keeps whatever its new instance
                    // was constructed with. Unity's Instantiate copies these serialized fields,
                    // persistent listeners included.
                    if (field.FieldType == typeof(UnityEngine.Events.UnityEvent) || field.FieldType.IsSubclassOf(typeof(UnityEngine.Events.UnityEventBase)))
                    {
                        continue;
                    }
                    field.SetValue(destination, CopyValue(field.GetValue(source), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            object mapped;
            if (value is Object)
            {
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType)
            {
                return value;
            }
            if (type.IsArray)
            {
                var array = (Array)value;
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var element in (IList)value)
                {
                    copy.Add(CopyValue(element, map));
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is IDictionary))
            {
                var copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return copy;
            }
            // Any other reference, such as a dictionary or a public field of a class not marked
            // Serializable, is shared between the original and the clone. Unity does not serialize
            // such fields, so its clone would get the value its constructor gives instead.
            return value;
        }

        // ---------------------------------------------------------------- host commands

        /// <summary>The object at a hierarchy path such as "Canvas/CompoundView/return".</summary>
        public static GameObject Find(string path)
        {
            path = path.Trim('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (var root in Roots())
            {
                if (root.name != first)
                {
                    continue;
                }
                if (slash < 0)
                {
                    return root;
                }
                var found = root.transform.Find(path.Substring(slash + 1));
                if (found != null)
                {
                    return found.go;
                }
            }
            return null;
        }

        public static string PathOf(GameObject go)
        {
            var parts = new List<string>();
            for (var current = go.transform; current != null; current = current.parentField)
            {
                parts.Insert(0, current.go.name);
            }
            return string.Join("/", parts.ToArray());
        }

        static PointerEventData Pointer(GameObject target)
        {
            var eventData = new PointerEventData(EventSystem.current);
            eventData.pointerCurrentRaycast = new RaycastResult { gameObject = target };
            if (target != null)
            {
                eventData.position = target.transform.position;
            }
            return eventData;
        }

        /// <summary>Sends the event to the first object from target upwards that handles it.</summary>
        static GameObject Execute<T>(GameObject target, Action<T> call) where T : class
        {
            for (var current = target == null ? null : target.transform; current != null; current = current.parentField)
            {
                var handlers = current.go.components.OfType<T>().Where(handler => !(handler is Behaviour) || ((Behaviour)(object)handler).live).ToArray();
                if (handlers.Length == 0)
                {
                    continue;
                }
                foreach (var handler in handlers)
                {
                    try
                    {
                        call(handler);
                    }
                    catch (Exception exception)
                    {
                        Report(exception);
                    }
                }
                return current.go;
            }
            return null;
        }

        static GameObject held;

        // Each input is handled within a frame, as the engine's event system does: the events are
        // sent, then that frame runs to its end.

        public static void Press(GameObject target)
        {
            PointerDown(target);
            Step();
        }

        public static void Release()
        {
            PointerUp();
            Step();
        }

        public static void Click(GameObject target)
        {
            PointerDown(target);
            PointerUp();
            Step();
        }

        static void PointerDown(GameObject target)
        {
            held = target;
            Input.Press();
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(target);
            }
            var eventData = Pointer(target);
            Execute<IPointerDownHandler>(target, handler => handler.OnPointerDown(eventData));
        }

        static void PointerUp()
        {
            var target = held;
            held = null;
            Input.Release();
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(null);
            }
            if (target == null)
            {
                return;
            }
            var eventData = Pointer(target);
            Execute<IPointerUpHandler>(target, handler => handler.OnPointerUp(eventData));
            if (target.activeInHierarchy)
            {
                Execute<IPointerClickHandler>(target, handler => handler.OnPointerClick(eventData));
            }
            Execute<IPointerExitHandler>(target, handler => handler.OnPointerExit(eventData));
        }

        public static void Drag(GameObject from, GameObject to)
        {
            held = from;
            Input.Press();
            var eventData = Pointer(from);
            Execute<IPointerDownHandler>(from, handler => handler.OnPointerDown(eventData));
            Execute<IBeginDragHandler>(from, handler => handler.OnBeginDrag(eventData));
            var drop = Pointer(to);
            Execute<IDragHandler>(from, handler => handler.OnDrag(drop));
            Step();
            if (to != null)
            {
                Execute<IDropHandler>(to, handler => handler.OnDrop(drop));
            }
            held = null;
            Input.Release();
            Execute<IPointerUpHandler>(from, handler => handler.OnPointerUp(drop));
            Execute<IEndDragHandler>(from, handler => handler.OnEndDrag(drop));
            Step();
        }

        public static void Key(KeyCode key)
        {
            Input.KeyDown(key);
            Step();
        }

        /// <summary>The active objects under root, one a line, with their texts, images and buttons.</summary>
        public static string Describe(GameObject root)
        {
            var builder = new StringBuilder();
            foreach (var go in Subtree(root))
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                builder.Append(PathOf(go));
                foreach (var component in go.components)
                {
                    var text = component as Text;
                    var image = component as Image;
                    if (text != null)
                    {
                        builder.Append(" text=\"").Append(text.text).Append('"');
                    }
                    if (image != null)
                    {
                        builder.Append(" image=").Append(image.sprite == null ? "none" : image.sprite.name).Append(image.enabled ? "" : "(off)");
                    }
                    if (component is Button)
                    {
                        builder.Append(" [button]");
                    }
                }
                builder.Append('\n');
            }
            return builder.ToString();
        }
    }

    /// <summary>Settings read from environment variables, with defaults.</summary>
    public static class Settings
    {
        public static string Get(string name, string fallback)
        {
            var value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        public static int Int(string name, int fallback)
        {
            int value;
            return int.TryParse(Get(name, ""), out value) ? value : fallback;
        }
    }
}
