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
            return objects.Where(o => !o.destroyed && !IsPrefabTree(o)).ToArray();
        }

        static bool IsPrefabTree(GameObject go) { return go.transform.root.gameObject.isPrefab; }

        public static IEnumerable<GameObject> Roots()
        {
            return objects.Where(o => !o.destroyed && o.transform.parentField == null && !o.isPrefab).ToArray();
        }

        internal static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (var c in root.transform.children.ToArray())
                foreach (var g in Subtree(c.go)) yield return g;
        }

        /// <summary>Clears the whole world and the engine's caches, as a new process would.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parentField == null) DestroyNow(go);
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
            Random.InitState(Settings.Int("GAME_SEED", 1));
        }

        // ---------------------------------------------------------------- lifecycle

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            string key = type.FullName + ":" + name + ":" + parameters;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                if (found != null) break;
            }
            methodCache[key] = found;
            return found;
        }

        internal static object CallMethod(object target, string name, params object[] args)
        {
            var m = FindMethod(target.GetType(), name, args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
                return null;
            }
        }

        internal static void Report(Exception e)
        {
            ExceptionCount++;
            Console.WriteLine("[exception] " + e);
        }

        internal static Component CreateComponent(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            InitSerializedFields(c);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(req.m_Type0) == null && !req.m_Type0.IsAbstract) CreateComponent(go, req.m_Type0);
            return c;
        }

        /// <summary>As Unity's serializer does, a new script's serialized class, array and list fields are never null.</summary>
        static void InitSerializedFields(Component c)
        {
            for (var t = c.GetType(); t != null && t.Assembly != typeof(EngineHost).Assembly; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(c) != null || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    var type = f.FieldType;
                    if (type.IsArray && type.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(type.GetElementType(), 0));
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(type));
                    else if (type.IsClass && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false)
                        && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(c, Activator.CreateInstance(type));
                }
            }
        }

        /// <summary>Brings a component's Awake/OnEnable/OnDisable state in line with its object.</summary>
        internal static void Refresh(Component c)
        {
            if (c.destroyed || c.go == null) return;
            bool active = c.go.activeInHierarchy;
            if (active && !c.awoken)
            {
                c.awoken = true;
                CallMethod(c, "Awake");
                if (c.destroyed) return;
            }
            var b = c as Behaviour;
            if (b == null) return;
            bool want = c.go.activeInHierarchy && b.enabledField;
            if (want && !b.live)
            {
                b.live = true;
                CallMethod(b, "OnEnable");
            }
            else if (!want && b.live)
            {
                b.live = false;
                CallMethod(b, "OnDisable");
                var mb = b as MonoBehaviour;
                if (mb != null && !c.go.activeInHierarchy) mb.StopAllCoroutines();
            }
        }

        internal static void RefreshTree(GameObject root)
        {
            foreach (var go in Subtree(root).ToArray())
                foreach (var c in go.components.ToArray()) Refresh(c);
        }

        // ---------------------------------------------------------------- coroutines

        /// <summary>Runs a coroutine until its next yield; false once it has ended.</summary>
        internal static bool Advance(Coroutine co)
        {
            co.waitingOn = null;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    more = false;
                    co.stack.Clear();
                }
                if (!more)
                {
                    if (co.stack.Count > 0) co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.done = true;
                        co.owner.coroutines.Remove(co);
                        return false;
                    }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator)
                {
                    co.stack.Push((IEnumerator)y);
                    continue;
                }
                co.yieldFrame = Time.frameCount;
                co.waitingOn = y;
                var wait = y as WaitForSeconds;
                if (wait != null) co.resumeTime = Time.time + wait.seconds;
                return true;
            }
            return false;
        }

        static bool Ready(Coroutine co)
        {
            var other = co.waitingOn as Coroutine;
            if (other != null) return other.done;
            if (co.waitingOn is WaitForSeconds) return Time.frameCount > co.yieldFrame && Time.time >= co.resumeTime - 1e-4f;
            return Time.frameCount > co.yieldFrame;
        }

        // ---------------------------------------------------------------- frame loop

        /// <summary>Runs one frame of 1/30 s (times Time.timeScale).</summary>
        public static void Step()
        {
            Time.Advance();
            var behaviours = LiveBehaviours();
            foreach (var mb in behaviours)
            {
                if (mb.started || !mb.live || mb.destroyed) continue;
                mb.started = true;
                var result = CallMethod(mb, "Start") as IEnumerator;
                if (result != null && !mb.destroyed) mb.StartCoroutine(result);
            }
            foreach (var mb in behaviours)
                if (mb.live && mb.started && !mb.destroyed) CallMethod(mb, "Update");
            foreach (var mb in behaviours)
                foreach (var co in mb.coroutines.ToArray())
                    if (!co.done && mb.live && Ready(co)) Advance(co);
            foreach (var mb in behaviours)
                if (mb.live && mb.started && !mb.destroyed) CallMethod(mb, "LateUpdate");
            var frame = OnFrame;
            if (frame != null)
            {
                try { frame(); } catch (Exception e) { Report(e); }
            }
            foreach (var mb in behaviours)
                if (mb.live && !mb.destroyed) CallMethod(mb, "OnGUI");
            EndOfFrame();
        }

        public static void RunFrames(int frames)
        {
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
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
                if (go.destroyed) continue;
                foreach (var c in go.components)
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null && mb.live) list.Add(mb);
                }
            }
            return list;
        }

        static void EndOfFrame()
        {
            var due = destroyQueue.Where(p => p.Value <= Time.time + 1e-4f).ToList();
            foreach (var p in due)
            {
                destroyQueue.Remove(p);
                if (!p.Key.destroyed) DestroyNow(p.Key);
            }
            objects.RemoveAll(o => o.destroyed);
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
                if (!root.dontDestroyOnLoad) DestroyNow(root);
            objects.RemoveAll(o => o.destroyed);
            LoadedScene = name;
            if (SceneBuilder != null) SceneBuilder(name);
        }

        internal static void RequestScene(string name) { pendingScene = name; }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            var go = obj as GameObject;
            if (go == null && !(obj is Component))
            {
                obj.destroyed = true;
                return;
            }
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            var go = obj as GameObject;
            if (go != null)
            {
                if (go.destroyed) return;
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.go);
                bool wasActive = go.activeInHierarchy;
                foreach (var c in go.components.ToArray()) DestroyComponent(c, wasActive);
                go.destroyed = true;
                if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
                return;
            }
            var comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform) { DestroyNow(comp.go); return; }
                DestroyComponent(comp, comp.go.activeInHierarchy);
                comp.go.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool wasActive)
        {
            if (c.destroyed) return;
            var b = c as Behaviour;
            if (b != null && b.live)
            {
                b.live = false;
                CallMethod(b, "OnDisable");
            }
            var mb = c as MonoBehaviour;
            if (mb != null) mb.StopAllCoroutines();
            if (c.awoken) CallMethod(c, "OnDestroy");
            c.destroyed = true;
        }

        /// <summary>Tells every live behaviour that the application was paused or resumed.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (var mb in LiveBehaviours()) CallMethod(mb, "OnApplicationPause", paused);
        }

        // ---------------------------------------------------------------- Instantiate

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            var rootCopy = CloneTree(srcGo, map);
            rootCopy.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToArray())
            {
                var src = pair.Key as Component;
                if (src != null) CopyFields(src, pair.Value, map);
            }
            rootCopy.isPrefab = false;
            if (parent != null)
            {
                rootCopy.transform.parentField = parent;
                parent.children.Add(rootCopy.transform);
                if (worldPositionStays) rootCopy.transform.position = srcGo.transform.position;
            }
            RefreshTree(rootCopy);
            return original is GameObject ? (Object)rootCopy : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var copy = new GameObject(src.name, true);
            copy.activeField = src.activeField;
            copy.layer = src.layer;
            copy.tag = src.tag;
            map[src] = copy;
            map[src.transform] = copy.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.go = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            var t = src.transform;
            copy.transform.localPosition = t.localPosition;
            copy.transform.localRotation = t.localRotation;
            copy.transform.localScale = t.localScale;
            foreach (var child in t.children)
            {
                if (child.go.destroyed) continue;
                var cc = CloneTree(child.go, map);
                cc.isPrefab = false;
                cc.transform.parentField = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        static readonly HashSet<string> skipFields = new HashSet<string>
        {
            "go", "awoken", "live", "started", "coroutines", "destroyed", "instanceId", "objectName",
            "parentField", "children",
        };

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            bool engineType = src.GetType().Assembly == typeof(EngineHost).Assembly;
            for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (skipFields.Contains(f.Name) && (f.DeclaringType.Assembly == typeof(EngineHost).Assembly)) continue;
                    if (f.IsInitOnly && f.DeclaringType.Assembly == typeof(EngineHost).Assembly && f.FieldType.IsGenericType) continue;
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false) || engineType;
                    if (!serialized || f.IsNotSerialized) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (f.FieldType == typeof(UnityEngine.Events.UnityEvent) || f.FieldType.IsSubclassOf(typeof(UnityEngine.Events.UnityEventBase)))
                        continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            object mapped;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || v is string || type.IsValueType) return v;
            if (type.IsArray)
            {
                var a = (Array)v;
                var copy = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) copy.Add(CopyValue(e, map));
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(v is IDictionary))
            {
                var copy = Activator.CreateInstance(type, true);
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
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
                if (root.name != first) continue;
                if (slash < 0) return root;
                var t = root.transform.Find(path.Substring(slash + 1));
                if (t != null) return t.go;
            }
            return null;
        }

        public static string PathOf(GameObject go)
        {
            var parts = new List<string>();
            for (var t = go.transform; t != null; t = t.parentField) parts.Insert(0, t.go.name);
            return string.Join("/", parts.ToArray());
        }

        static PointerEventData Pointer(GameObject target)
        {
            var e = new PointerEventData(EventSystem.current);
            e.pointerCurrentRaycast = new RaycastResult { gameObject = target };
            if (target != null) e.position = target.transform.position;
            return e;
        }

        /// <summary>Sends the event to the first object from target upwards that handles it.</summary>
        static GameObject Execute<T>(GameObject target, Action<T> call) where T : class
        {
            for (var t = target == null ? null : target.transform; t != null; t = t.parentField)
            {
                var handlers = t.go.components.OfType<T>().Where(h => !(h is Behaviour) || ((Behaviour)(object)h).live).ToArray();
                if (handlers.Length == 0) continue;
                foreach (var h in handlers)
                {
                    try { call(h); } catch (Exception e) { Report(e); }
                }
                return t.go;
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
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(target);
            var e = Pointer(target);
            Execute<IPointerDownHandler>(target, h => h.OnPointerDown(e));
        }

        static void PointerUp()
        {
            var target = held;
            held = null;
            Input.Release();
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(null);
            if (target == null) return;
            var e = Pointer(target);
            Execute<IPointerUpHandler>(target, h => h.OnPointerUp(e));
            if (target.activeInHierarchy) Execute<IPointerClickHandler>(target, h => h.OnPointerClick(e));
            Execute<IPointerExitHandler>(target, h => h.OnPointerExit(e));
        }

        public static void Drag(GameObject from, GameObject to)
        {
            held = from;
            Input.Press();
            var e = Pointer(from);
            Execute<IPointerDownHandler>(from, h => h.OnPointerDown(e));
            Execute<IBeginDragHandler>(from, h => h.OnBeginDrag(e));
            var drop = Pointer(to);
            Execute<IDragHandler>(from, h => h.OnDrag(drop));
            Step();
            if (to != null) Execute<IDropHandler>(to, h => h.OnDrop(drop));
            held = null;
            Input.Release();
            Execute<IPointerUpHandler>(from, h => h.OnPointerUp(drop));
            Execute<IEndDragHandler>(from, h => h.OnEndDrag(drop));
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
            var sb = new StringBuilder();
            foreach (var go in Subtree(root))
            {
                if (!go.activeInHierarchy) continue;
                sb.Append(PathOf(go));
                foreach (var c in go.components)
                {
                    var text = c as Text;
                    var image = c as Image;
                    if (text != null) sb.Append(" text=\"").Append(text.text).Append('"');
                    if (image != null)
                        sb.Append(" image=").Append(image.sprite == null ? "none" : image.sprite.name).Append(image.enabled ? "" : "(off)");
                    if (c is Button) sb.Append(" [button]");
                }
                sb.Append('\n');
            }
            return sb.ToString();
        }
    }

    /// <summary>Settings read from environment variables, with defaults.</summary>
    public static class Settings
    {
        public static string Get(string name, string fallback)
        {
            var v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? fallback : v;
        }

        public static int Int(string name, int fallback)
        {
            int v;
            return int.TryParse(Get(name, ""), out v) ? v : fallback;
        }
    }
}
