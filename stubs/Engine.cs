// Stand-in of the game engine's host loop: scenes, frames, messages, coroutines, destroys, level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<Action> Levels = new List<Action>();
        public static List<Touch> Touches = new List<Touch>();
        public static Vector3 MousePosition;
        public static bool MousePressed;
        public static string PrefsFile;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object target, double due, bool endOfFrame)> destroys = new List<(Object, double, bool)>();
        static readonly HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();
        internal static bool building;
        internal static int pendingLevel = -1;
        internal static double scaledTime;
        static long frame;
        static bool mouseWasPressed;
        static Collider mouseDownCollider;
        internal static bool mouseDown;
        internal static Touch[] frameTouches = new Touch[0];

        public static void Start(int level)
        {
            Clear();
            Touches.Clear();
            MousePressed = mouseWasPressed = mouseDown = false;
            frameTouches = new Touch[0];
            pendingLevel = -1;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            Load(level);
        }

        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        public static IEnumerable<GameObject> Roots() => objects.Where(o => o.InScene && o.transform.parent is null).ToList();

        public static void Quit()
        {
            foreach (var s in objects.Where(o => o.InScene).SelectMany(o => o.Scripts).ToList()) Call(s, "OnApplicationQuit");
            foreach (var o in Roots()) DestroyNow(o);
            Clear();
        }

        static void Clear()
        {
            foreach (var o in objects) o.destroyed = true;
            objects.Clear(); coroutines.Clear(); destroys.Clear(); overlapping.Clear();
        }

        public static void Frame(float seconds)
        {
            frame++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            scaledTime += Time.deltaTime;
            frameTouches = Touches.ToArray();

            foreach (var s in Scripts().Where(s => !s.started)) if (Running(s)) { s.started = true; Call(s, "Start"); }
            // FixedUpdate is sent once per Frame call whatever fixedDeltaTime is. Unity instead
            // calls it zero or more times a frame to keep a fixed step.
            Send("FixedUpdate");
            Triggers();

            mouseDown = MousePressed && !mouseWasPressed;
            if (mouseDown) mouseDownCollider = MouseCollider();
            else if (!MousePressed && mouseWasPressed)
            {
                var up = MouseCollider();
                // Only OnMouseUpAsButton is sent here. Unity also sends OnMouseDown, OnMouseUp,
                // OnMouseDrag and the hover messages.
                if (up != null && up == mouseDownCollider) up.gameObject.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
            }
            mouseWasPressed = MousePressed;

            Send("Update");
            foreach (var c in coroutines.ToList())
                if (coroutines.Contains(c) && c.frame < frame && scaledTime >= c.resumeAt) Step(c);
            Send("LateUpdate");

            foreach (var a in objects.Where(o => o.InScene).SelectMany(o => o.components.OfType<AudioSource>()).ToList()) a.Advance(seconds);

            foreach (var d in destroys.ToList())
                if (d.endOfFrame || scaledTime >= d.due) { destroys.Remove(d); DestroyNow(d.target); }

            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                Application.isLoadingLevel = true;
                foreach (var o in Roots().Where(o => !o.keptOnLoad)) DestroyNow(o);
                Load(level);
            }
            Touches.Clear();
            mouseDown = false;
        }

        static void Load(int level)
        {
            Application.isLoadingLevel = true;
            Application.loadedLevel = level;
            building = true;
            try { Levels[level](); }
            finally { building = false; }
            foreach (var o in Roots()) Wake(o);
            Application.isLoadingLevel = false;
        }

        static Collider MouseCollider()
        {
            var cam = Camera.main;
            bool onScreen = MousePosition.x >= 0 && MousePosition.y >= 0 && MousePosition.x <= Screen.width && MousePosition.y <= Screen.height;
            return onScreen && cam != null && Physics.Raycast(cam.ScreenPointToRay(MousePosition), out var hit, float.PositiveInfinity) ? hit.collider : null;
        }

        // Scripts of active scene objects, in the order the objects were made.
        static List<MonoBehaviour> Scripts() => objects.Where(o => o.InScene && o.activeInHierarchy).SelectMany(o => o.Scripts).ToList();
        static bool Running(MonoBehaviour s) => s.enabled && s.gameObject.InScene && s.gameObject.activeInHierarchy && s.Alive;
        static void Send(string message)
        {
            foreach (var s in Scripts().Where(s => s.started)) if (Running(s)) Call(s, message);
        }

        static void Triggers()
        {
            // Any two overlapping usable colliders on different objects get trigger messages here.
            // Unity sends them only when one of the colliders is a trigger and a Rigidbody is
            // involved.
            var colliders = objects.Where(o => o.InScene && o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.Usable).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].gameObject != colliders[j].gameObject && colliders[i].Overlaps(colliders[j]))
                        now.Add((colliders[i], colliders[j]));
            foreach (var pair in now)
                SendContact(pair, overlapping.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            // A pair that ends because a collider was disabled, deactivated or destroyed gets no exit.
            foreach (var pair in overlapping.Where(p => !now.Contains(p) && p.Item1.Usable && p.Item2.Usable).ToList())
                SendContact(pair, "OnTriggerExit");
            overlapping.Clear();
            overlapping.UnionWith(now);
        }

        static void SendContact((Collider a, Collider b) pair, string message)
        {
            if (!pair.a.Usable || !pair.b.Usable) return;
            foreach (var s in pair.a.gameObject.Scripts.ToList()) Call(s, message, pair.b);
            if (!pair.a.Usable || !pair.b.Usable) return;
            foreach (var s in pair.b.gameObject.Scripts.ToList()) Call(s, message, pair.a);
        }

        internal static void Step(Coroutine c)
        {
            if (!c.owner.Alive || !c.routine.MoveNext()) { coroutines.Remove(c); return; }
            c.frame = frame;
            // Anything yielded other than WaitForSeconds resumes on the next frame. Yielding
            // another coroutine therefore does not wait for it to finish, as it does in Unity.
            c.resumeAt = c.routine.Current is WaitForSeconds w ? scaledTime + w.seconds : 0;
        }

        // Awake on every script of an active scene object in this hierarchy that has not had it.
        internal static void Wake(GameObject root)
        {
            if (building || !root.InScene) return;
            foreach (var t in root.transform.SelfAndDescendants().ToList())
                if (t.gameObject.activeInHierarchy)
                    foreach (var s in t.gameObject.Scripts.ToList())
                        if (!s.awoken && s.Alive) { s.awoken = true; Call(s, "Awake"); }
        }

        internal static GameObject GameObjectOf(Object o) => o as GameObject ?? ((Component)o).gameObject;

        // A destroy with no delay is done at the end of this frame.
        internal static void DestroyLater(Object target, float t)
        {
            if (target is null) return;
            destroys.Add((target, scaledTime + t, t <= 0));
        }

        static void DestroyNow(Object target)
        {
            if (!target.Alive) return;
            if (target is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour m && m.awoken) Call(m, "OnDestroy");
                c.removed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            var go = GameObjectOf(target);
            var all = go.transform.SelfAndDescendants().ToList();
            foreach (var t in all)
                foreach (var s in t.gameObject.Scripts.Where(s => s.awoken).ToList()) Call(s, "OnDestroy");
            go.transform.parent = null;
            foreach (var t in all)
            {
                t.gameObject.destroyed = true;
                objects.Remove(t.gameObject);
                coroutines.RemoveAll(co => co.owner.gameObject == (object)t.gameObject);
            }
        }

        // Clones a hierarchy: names, tags, layers, active states, transforms and components, with
        // references inside the hierarchy pointed at their copies.
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject Copy(GameObject src, Transform parent)
            {
                var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelf_ = src.activeSelf_ };
                map[src] = dst;
                map[src.transform] = dst.transform;
                dst.transform.SetParent(parent, false);
                dst.transform.localPosition = src.transform.localPosition;
                dst.transform.localRotation = src.transform.localRotation;
                dst.transform.localScale = src.transform.localScale;
                foreach (var c in src.components.Skip(1))
                {
                    var d = (Component)Activator.CreateInstance(c.GetType());
                    d.gameObject = dst;
                    dst.components.Add(d);
                    map[c] = d;
                }
                foreach (var child in src.transform.children.ToList()) Copy(child.gameObject, dst.transform);
                return dst;
            }
            var clone = Copy(original, null);
            clone.name = original.name + "(Clone)";
            clone.transform.localPosition = position;
            clone.transform.localRotation = rotation;
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                var src = (Component)pair.Key;
                var dst = (Component)pair.Value;
                src.CopyTo(dst);
                if (src is Behaviour b) ((Behaviour)dst).enabled = b.enabled;
                foreach (var f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
            }
            Wake(clone);
            return clone;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            return value;
        }

        // Public and [SerializeField] fields of a script, down to the engine's own base classes.
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t.Namespace != "UnityEngine"; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        yield return f;
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // Calls a message method of that name, of any access, on a script; false when it has none.
        internal static bool Call(MonoBehaviour script, string name, params object[] args)
        {
            var key = (script.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = script.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            if (m == null) return false;
            m.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
            return true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None, Space, UpArrow, LeftArrow, RightArrow }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public int fingerId { get; set; }
    }

    // This host has no keyboard: no key is ever down and every axis is 0.
    public static class Input
    {
        public static bool multiTouchEnabled { get; set; }
        public static Touch[] touches => Engine.frameTouches;
        public static Vector3 mousePosition => Engine.MousePosition;
        /// <summary>
        /// Only the left button exists here; any other button number gives false, while Unity also
        /// reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.mouseDown;
        public static bool GetKeyDown(KeyCode key) => false;
        public static float GetAxis(string axisName) => 0f;
        public static float GetAxisRaw(string axisName) => 0f;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static bool isLoadingLevel { get; internal set; }
        public static void LoadLevel(int index) => Engine.pendingLevel = index;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values()
        {
            if (values != null) return values;
            values = new Dictionary<string, int>();
            if (Engine.PrefsFile != null && File.Exists(Engine.PrefsFile))
                foreach (var line in File.ReadAllLines(Engine.PrefsFile))
                {
                    int eq = line.LastIndexOf('=');
                    if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
                }
            return values;
        }

        static void Save()
        {
            if (Engine.PrefsFile != null) File.WriteAllLines(Engine.PrefsFile, values.Select(p => p.Key + "=" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0) => Values().TryGetValue(key, out int v) ? v : defaultValue;
        /// <summary>
        /// Every SetInt rewrites the whole file at once. Unity keeps changes in memory and writes
        /// them on quit or on PlayerPrefs.Save.
        /// </summary>
        public static void SetInt(string key, int value) { Values()[key] = value; Save(); }
        public static void DeleteAll() { Values().Clear(); Save(); }
    }
}
