// Stand-in for the engine's player loop. Not part of the engine's API: the program that plays the
// scene (the example, a test) calls Engine.Step with the time that passed, and Engine.Dump for a text
// picture of what is on the screen (there is no renderer). Order in one Step, as the engine runs a
// frame: Start for new behaviours, FixedUpdate at the fixed step (moving rigidbodies), Update,
// coroutines waiting on a frame, seconds or a download, LateUpdate, OnGUI, end-of-frame coroutines,
// then the objects destroyed in the frame go.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal float until;
        internal bool done;
    }

    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static float fixedTime;
        internal static bool inFrame;
        internal static readonly List<string> guiLabels = new List<string>();
        static List<string> shownGui = new List<string>();
        /// <summary>Every error the engine logged (Debug.LogError, exceptions thrown in scripts).</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>Forgets every object, coroutine and the clock: a new, empty scene.</summary>
        public static void Reset()
        {
            objects.Clear(); roots.Clear(); coroutines.Clear(); timers.Clear(); toDestroy.Clear();
            guiLabels.Clear(); shownGui.Clear(); Errors.Clear();
            Time.time = 0; Time.deltaTime = 0; Time.frameCount = 0; fixedTime = 0;
        }

        internal static void Register(GameObject go) { objects.Add(go); roots.Add(go); }
        internal static void Unroot(GameObject go) { roots.Remove(go); }
        internal static void Root(GameObject go) { roots.Add(go); }
        public static IEnumerable<GameObject> AllObjects() { return objects.ToArray(); }
        public static IEnumerable<GameObject> Roots() { return roots.ToArray(); }

        internal static MethodInfo FindMethod(Type t, string name)
        {
            (Type, string) key = (t, name);
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type b = t; b != null && m == null; b = b.BaseType)
                foreach (MethodInfo mi in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) { m = mi; break; }
            methods[key] = m;
            return m;
        }

        internal static void Invoke(object target, MethodInfo m, object arg)
        {
            try
            {
                object[] args = m.GetParameters().Length == 1 ? new object[] { arg } : null;
                object ret = m.Invoke(target, args);
                if (ret is IEnumerator && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine((IEnumerator)ret);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Call(Component c, string name)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m != null && m.GetParameters().Length == 0) Invoke(c, m, null);
        }

        internal static void Wake(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || b.awoken || c.destroyed) return;
            b.awoken = true;
            Call(c, "Awake");
            if (b.enabled && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
        }

        /// <summary>The object became active in the hierarchy: Awake (first time) and OnEnable, depth first.</summary>
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null) continue;
                if (!b.awoken) Wake(b);
                else if (b.enabled) Call(b, "OnEnable");
            }
            foreach (Transform ch in go.transform.children.ToArray())
                if (ch.gameObject.activeSelf) Activate(ch.gameObject);
        }

        /// <summary>The object left the hierarchy's active part: OnDisable, and its coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null) continue;
                if (b.awoken && b.enabled) Call(b, "OnDisable");
                if (b is MonoBehaviour) StopCoroutines((MonoBehaviour)b);
            }
            foreach (Transform ch in go.transform.children.ToArray())
                if (ch.gameObject.activeSelf) Deactivate(ch.gameObject);
        }

        // ---- Instantiate ----
        internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(src.name);
            copy.selfActive = src.selfActive;
            copy.tag = src.tag;
            map[src] = copy;
            map[src.transform] = copy.transform;
            copy.transform.localPosition = src.transform.localPosition;
            copy.transform.localRotation = src.transform.localRotation;
            copy.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform ch in src.transform.children)
            {
                GameObject cc = CloneTree(ch.gameObject, map);
                roots.Remove(cc);
                cc.transform.SetParentRaw(copy.transform);
            }
            return copy;
        }

        static bool Serialized(FieldInfo f)
        {
            // Unity also skips fields whose type it cannot serialize, such as dictionaries. This
            // stub copies every instance field that is public or marked SerializeField, whatever
            // its type, and leaves out only static, readonly and NonSerialized fields.
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
            return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
        }

        internal static void CopyFields(Dictionary<Object, Object> map)
        {
            foreach (KeyValuePair<Object, Object> kv in map)
            {
                Component src = kv.Key as Component;
                if (src == null || src is Transform) continue;
                for (Type t = src.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (Serialized(f)) f.SetValue(kv.Value, Remap(f.GetValue(src), map));
                if (src is Behaviour) ((Behaviour)kv.Value).enabled = ((Behaviour)src).enabled;
            }
        }

        /// <summary>
        /// Only engine objects, arrays of them and generic lists are rebuilt. Any other value comes
        /// back as the same reference, so a clone shares nested class instances and arrays of plain
        /// values with its source. Unity's Instantiate gives the clone its own copy of serialized
        /// nested data.
        /// </summary>
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            if (o != null) { Object r; return map.TryGetValue(o, out r) ? r : o; }
            Array arr = v as Array;
            if (arr != null && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
            {
                Array a = (Array)arr.Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            IList list = v as IList;
            if (list != null && v.GetType().IsGenericType)
            {
                IList l = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) l.Add(Remap(e, map));
                return l;
            }
            return v;
        }

        // ---- Destroy ----
        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            // Outside Step, the object is destroyed at once, callbacks included. Unity always
            // delays destruction until after the current Update loop.
            if (inFrame) { if (!toDestroy.Contains(obj)) toDestroy.Add(obj); }
            else DestroyNow(obj);
        }
        internal static void DestroyLater(Object obj, float t) { timers.Add(new KeyValuePair<float, Action>(Time.time + t, () => Destroy(obj))); }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) Deactivate(go);
                foreach (Transform ch in go.transform.children.ToArray()) DestroyNow(ch.gameObject);
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Behaviour && ((Behaviour)c).awoken) Call(c, "OnDestroy");
                    if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
                    c.destroyed = true;
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
                objects.Remove(go);
                go.destroyed = true;
                return;
            }
            Component comp = (Component)obj;
            if (comp is Transform) { DestroyNow(comp.gameObject); return; }
            if (comp is Behaviour && ((Behaviour)comp).awoken)
            {
                if (((Behaviour)comp).enabled && comp.gameObject.activeInHierarchy) Call(comp, "OnDisable");
                Call(comp, "OnDestroy");
            }
            if (comp is MonoBehaviour) StopCoroutines((MonoBehaviour)comp);
            comp.gameObject.components.Remove(comp);
            comp.destroyed = true;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCoroutine(Coroutine co) { if (co != null) { co.done = true; coroutines.Remove(co); } }
        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == (object)owner) { co.done = true; coroutines.Remove(co); }
        }

        static void Advance(Coroutine co)
        {
            while (true)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); StopCoroutine(co); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                co.wait = y;
                co.frame = Time.frameCount;
                if (y is WaitForSeconds) co.until = Time.time + ((WaitForSeconds)y).seconds;
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.wait;
            if (w is WaitForEndOfFrame) return endOfFrame && (inFrame ? co.frame <= Time.frameCount : true);
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= co.until && co.frame < Time.frameCount;
            if (w is WWW) return ((WWW)w).isDone;
            if (w is Coroutine) return ((Coroutine)w).done;
            return co.frame < Time.frameCount;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !Ready(co, endOfFrame)) continue;
                if (co.owner.destroyed) { StopCoroutine(co); continue; }
                Advance(co);
            }
        }

        internal static void InvokeLater(MonoBehaviour mb, string method, float t)
        {
            timers.Add(new KeyValuePair<float, Action>(Time.time + t, () => { if (!mb.destroyed) Call(mb, method); }));
        }

        // ---- the frame ----
        static List<Behaviour> Running()
        {
            List<Behaviour> ret = new List<Behaviour>();
            foreach (GameObject go in objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                    {
                        Behaviour b = c as Behaviour;
                        if (b != null && b.enabled && b.awoken && !b.destroyed) ret.Add(b);
                    }
            return ret;
        }

        static void CallAll(List<Behaviour> running, string name)
        {
            foreach (Behaviour b in running)
                if (b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Call(b, name);
        }

        /// <summary>Runs one frame after <paramref name="deltaTime"/> seconds of game time.</summary>
        public static void Step(float deltaTime)
        {
            inFrame = true;
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (Behaviour b in Running())
                if (!b.started && b.enabled && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
            // inside FixedUpdate, deltaTime is the fixed step, as in the engine
            Time.deltaTime = Time.fixedDeltaTime;
            List<Behaviour> running = null;
            List<Rigidbody> bodies = null;
            while (fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                fixedTime += Time.fixedDeltaTime;
                if (running == null)
                {
                    running = Running();
                    bodies = new List<Rigidbody>();
                    foreach (GameObject go in objects)
                        if (go.activeInHierarchy && go.GetComponent<Rigidbody>() != null) bodies.Add(go.GetComponent<Rigidbody>());
                }
                CallAll(running, "FixedUpdate");
                // Bodies only move by their velocity times the fixed step. There is no gravity,
                // drag, force or collision, all of which Unity's physics step applies.
                foreach (Rigidbody rb in bodies)
                    if (!rb.destroyed && rb.gameObject.activeInHierarchy && !rb.isKinematic)
                        rb.transform.position = rb.transform.position + rb.velocity * Time.fixedDeltaTime;
            }
            Time.deltaTime = deltaTime;
            CallAll(Running(), "Update");
            foreach (KeyValuePair<float, Action> t in timers.ToArray())
                if (t.Key <= Time.time) { timers.Remove(t); t.Value(); }
            RunCoroutines(false);
            CallAll(Running(), "LateUpdate");
            guiLabels.Clear();
            CallAll(Running(), "OnGUI");
            shownGui = new List<string>(guiLabels);
            RunCoroutines(true);
            foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
            inFrame = false;
        }

        // ---- the screen dump ----
        public static string PathOf(GameObject go)
        {
            string p = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
            return p;
        }

        /// <summary>What is on the screen: every active object under the prefix, with its local
        /// position and what its components show (labels, sprites, textures); then the GUI labels.</summary>
        public static string Dump(string prefix = null)
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject go in roots.ToArray()) DumpTree(go, 0, prefix, sb);
            if (prefix == null)
                foreach (string s in shownGui) sb.Append("GUI ").Append(s).Append('\n');
            return sb.ToString();
        }

        static void DumpTree(GameObject go, int depth, string prefix, StringBuilder sb)
        {
            if (!go.activeInHierarchy) return;
            string path = PathOf(go);
            bool inside = prefix == null || path.StartsWith(prefix.TrimStart('/'));
            if (inside)
            {
                sb.Append(' ', depth * 2).Append(path).Append(' ').Append(go.transform.localPosition);
                foreach (Component c in go.components)
                {
                    string info = c.DumpInfo();
                    if (info != null) sb.Append("  ").Append(info);
                }
                sb.Append('\n');
            }
            foreach (Transform ch in go.transform.children.ToArray()) DumpTree(ch.gameObject, depth + 1, prefix, sb);
        }
    }
}
