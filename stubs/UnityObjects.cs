// Engine stand-in (not Unity): object lifetime, GameObject, Component, Transform and
// MonoBehaviour with their callbacks and coroutines, so the game's scripts run headless.
// Engine (at the end) is the frame driver the host calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

    public class Object
    {
        [NonSerialized] string objectName = "";
        [NonSerialized] internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = (T)Cloner.Clone(original, null);
            Transform t = Cloner.TransformOf(copy);
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent); }

        public static void Destroy(Object obj) { if (!Dead(obj)) Engine.toDestroy.Add(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            Transform t = Cloner.TransformOf(obj);
            // Unity applies DontDestroyOnLoad only to root objects and warns for a child. This
            // stub instead marks the root above any object, so passing a child keeps its whole
            // tree across scene loads.
            if (t != null) t.root.gameObject.keptAcrossScenes = true;
        }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        [NonSerialized] internal bool keptAcrossScenes;
        [NonSerialized] internal bool isAsset;
        [NonSerialized] Transform myTransform;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            myTransform = new Transform();
            Attach(myTransform);
            Engine.objects.Add(this);
        }
        internal void Attach(Component c) { c.owner = this; components.Add(c); }

        public Transform transform { get { return myTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = myTransform; t != null; t = t.parent) if (!t.gameObject.active) return false;
                return true;
            }
        }
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // Only Awake runs on activation here. Unlike Unity, no OnEnable or OnDisable is ever
            // called, whether an object is activated, deactivated, or a behaviour's enabled flag
            // changes.
            if (value && activeInHierarchy) Engine.AwakeTree(myTransform);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is TextMesh && GetComponent(typeof(Renderer)) == null) Attach(new MeshRenderer());
            Engine.AwakeIfReady(c);
            return c;
        }
        public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public static GameObject Find(string name)
        {
            // Unlike Unity's GameObject.Find, a path with '/' is not followed here, so the whole
            // string is compared with each object's name.
            foreach (GameObject go in Engine.Live()) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws.
            return Engine.Live().Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }

        /// <summary>Calls the named method on every MonoBehaviour of this object that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in components.ToList())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == (value == null ? 0 : 1));
                if (m == null) continue;
                received = true;
                try { m.Invoke(c, value == null ? null : new[] { value }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner == null ? null : owner.transform; } }
        public override string name { get { return owner == null ? base.name : owner.name; } set { if (owner != null) owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
    }

    public class Behaviour : Component
    {
        [NonSerialized] bool isEnabled = true;
        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal float wait;
        internal Coroutine waitingOn;
        internal bool done;

        // Runs until the next yield; a nested IEnumerator runs at once inside it.
        internal void Step()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext()) { stack.Pop(); continue; }
                object current = top.Current;
                if (current is WaitForSeconds) { wait = ((WaitForSeconds)current).seconds; return; }
                if (current is IEnumerator) { stack.Push((IEnumerator)current); continue; }
                if (current is Coroutine) { waitingOn = (Coroutine)current; return; }
                return;
            }
            done = true;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this };
            c.stack.Push(routine);
            // Unity refuses to start a coroutine on an inactive object and logs an error, but this
            // stub runs the first step anyway; the coroutine is then stopped at the object's next
            // coroutine pass.
            try { c.Step(); }
            catch (Exception e) { Debug.LogException(e); c.done = true; }
            if (!c.done) coroutines.Add(c);
            return c;
        }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
        public void StopCoroutine(Coroutine c) { if (c != null) { c.done = true; coroutines.Remove(c); } }
        public void StopAllCoroutines() { foreach (Coroutine c in coroutines) c.done = true; coroutines.Clear(); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (p != null && owner.activeInHierarchy) Engine.AwakeTree(this);
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
        public Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 lossyScale
        {
            get { Vector3 s = localScale; return parentTransform == null ? s : Vector3.Scale(parentTransform.lossyScale, s); }
        }
        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }
        public void Rotate(Vector3 euler) { localRotation = localRotation * Quaternion.Euler(euler); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
    }

    // Copies an object with its children and components for Instantiate: serialized fields are
    // copied, [Serializable] classes and arrays deeply, and references into the copied tree are
    // pointed at the copy's parts.
    static class Cloner
    {
        internal static Transform TransformOf(Object o)
        {
            if (o is GameObject) return ((GameObject)o).transform;
            if (o is Component) return ((Component)o).transform;
            return null;
        }

        internal static Object Clone(Object original, Transform parent)
        {
            if (!(original is GameObject) && !(original is Component))
            {
                // Unity copies every serialized field of such an object and adds (Clone) to its
                // name. This stub only makes a fresh instance that carries the name.
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                copy.name = original.name;
                return copy;
            }
            GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            Engine.loading++;
            GameObject clone;
            try
            {
                clone = CopyTree(source, map);
                clone.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                if (parent != null) clone.transform.SetParent(parent, false);
            }
            finally { Engine.loading--; }
            Engine.FlushAwake();
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                if (c is Behaviour) ((Behaviour)n).enabled = ((Behaviour)c).enabled;
                map[c] = n;
                Engine.AwakeIfReady(n);
            }
            foreach (Transform child in source.transform.children)
            {
                if (child.destroyed) continue;
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            Transform st = source.transform, ct = copy.transform;
            ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
            return copy;
        }

        static bool IsStub(Type t) { return t.Assembly == typeof(Cloner).Assembly; }

        static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            for (; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    if (f.IsPublic || IsStub(t) || f.IsDefined(typeof(SerializeField), false)) yield return f;
                }
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                object value;
                if (TryCopy(f.GetValue(from), f.FieldType, map, out value)) f.SetValue(to, value);
            }
        }

        static bool Serializable(Type t)
        {
            // Any struct counts as serializable here, while Unity serializes a custom struct only
            // when it is marked [Serializable].
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)
                || t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool TryCopy(object value, Type declared, Dictionary<Object, Object> map, out object result)
        {
            result = value;
            if (!Serializable(declared)) return false;
            // Unity's serializer keeps no null for a [Serializable] class field and gives the copy
            // a new default instance, but here null stays null.
            if (value == null) return true;
            if (value is Object)
            {
                Object mapped;
                if (map.TryGetValue((Object)value, out mapped)) result = mapped;
                return true;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (t.IsArray)
            {
                Array a = (Array)value;
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { object e; TryCopy(a.GetValue(i), t.GetElementType(), map, out e); n.SetValue(e, i); }
                result = n;
                return true;
            }
            if (value is IList && t.IsGenericType)
            {
                IList l = (IList)Activator.CreateInstance(t);
                Type et = t.GetGenericArguments()[0];
                foreach (object e in (IList)value) { object c; TryCopy(e, et, map, out c); l.Add(c); }
                result = l;
                return true;
            }
            object copy = Activator.CreateInstance(t, true);
            CopyFields(value, copy, map);
            result = copy;
            return true;
        }
    }

    // The frame driver and scene bookkeeping that the host (example/) calls.
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static int loading;
        static List<Component> pendingAwake = new List<Component>();
        static string pendingScene;
        static Dictionary<Type, Dictionary<string, MethodInfo>> callbacks = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        /// <summary>Builds a scene by name; set by the host.</summary>
        public static Action<string> sceneBuilder;
        /// <summary>Every exception a callback or coroutine threw, as Unity would log it.</summary>
        public static List<Exception> errors = new List<Exception>();

        internal static IEnumerable<GameObject> Live() { return objects.Where(o => !o.destroyed && !o.isAsset).ToList(); }
        public static IEnumerable<GameObject> SceneObjects() { return Live(); }

        internal static void Walk(Transform t, Action<Transform> visit)
        {
            visit(t);
            foreach (Transform c in t.children.ToList()) Walk(c, visit);
        }

        /// <summary>While building a scene, Awake waits until EndLoad, as in Unity.</summary>
        public static void BeginLoad() { loading++; }
        public static void EndLoad() { loading--; FlushAwake(); }

        /// <summary>Marks a built object as a prefab: never updated, found or unloaded.</summary>
        public static void MakePrefab(GameObject go)
        {
            Walk(go.transform, t => { t.gameObject.isAsset = true; pendingAwake.RemoveAll(c => c.owner == t.gameObject); });
        }

        internal static void AwakeIfReady(Component c)
        {
            if (!(c is MonoBehaviour) || c.owner.isAsset) return;
            if (loading > 0) { pendingAwake.Add(c); return; }
            if (c.owner.activeInHierarchy) CallAwake((MonoBehaviour)c);
        }
        internal static void FlushAwake()
        {
            if (loading > 0) return;
            List<Component> list = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (Component c in list)
                if (!c.destroyed && !c.owner.isAsset && c.owner.activeInHierarchy) CallAwake((MonoBehaviour)c);
        }
        internal static void AwakeTree(Transform t)
        {
            if (loading > 0 || t.gameObject.isAsset) return;
            Walk(t, x =>
            {
                if (!x.gameObject.activeInHierarchy) return;
                foreach (Component c in x.gameObject.components.ToList())
                    if (c is MonoBehaviour && !((MonoBehaviour)c).awoken) CallAwake((MonoBehaviour)c);
            });
        }
        static void CallAwake(MonoBehaviour m)
        {
            if (m.awoken) return;
            m.awoken = true;
            Call(m, "Awake");
        }

        static MethodInfo Callback(Type t, string name)
        {
            Dictionary<string, MethodInfo> table;
            if (!callbacks.TryGetValue(t, out table)) callbacks[t] = table = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (!table.TryGetValue(name, out m))
                table[name] = m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return m;
        }
        static void Call(MonoBehaviour m, string name)
        {
            MethodInfo info = Callback(m.GetType(), name);
            if (info == null) return;
            try
            {
                object result = info.Invoke(m, null);
                if (result is IEnumerator) m.StartCoroutine((IEnumerator)result);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in Live())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToList())
                        if (c is MonoBehaviour && !c.destroyed && ((MonoBehaviour)c).enabled && ((MonoBehaviour)c).awoken) list.Add((MonoBehaviour)c);
            return list;
        }

        /// <summary>Runs one frame of the given real length in seconds.</summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour m in Running()) if (!m.started && !m.destroyed) { m.started = true; Call(m, "Start"); }
            foreach (MonoBehaviour m in Running()) if (m.started && !m.destroyed) Call(m, "Update");
            foreach (GameObject go in Live())
                foreach (Component c in go.components.ToList())
                    if (c is MonoBehaviour) RunCoroutines((MonoBehaviour)c);
            foreach (MonoBehaviour m in Running()) if (m.started && !m.destroyed) Call(m, "LateUpdate");
            // Unity calls OnGUI several times a frame, once per GUI event, but here it runs once.
            // FixedUpdate is never called in this stub.
            foreach (MonoBehaviour m in Running()) if (m.started && !m.destroyed) Call(m, "OnGUI");
            EndOfFrame();
        }

        static void RunCoroutines(MonoBehaviour m)
        {
            if (m.coroutines.Count == 0) return;
            // Unity stops an object's coroutines as soon as the object is deactivated, but here
            // they stop only when this pass reaches it in the next frame.
            if (m.destroyed || !m.owner.activeInHierarchy) { m.StopAllCoroutines(); return; }
            foreach (Coroutine c in m.coroutines.ToList())
            {
                if (c.done) continue;
                if (c.waitingOn != null && !c.waitingOn.done) continue;
                c.waitingOn = null;
                if (c.wait > 0) { c.wait -= Time.deltaTime; if (c.wait > 0) continue; }
                try { c.Step(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; }
            }
            m.coroutines.RemoveAll(c => c.done);
        }

        static void EndOfFrame()
        {
            Input.EndFrame();
            while (toDestroy.Count > 0)
            {
                List<Object> list = toDestroy.ToList();
                toDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                foreach (GameObject go in Live())
                    if (go.transform.parent == null && !go.keptAcrossScenes) DestroyNow(go);
                objects.RemoveAll(o => o.destroyed);
                SceneManagement.SceneManager.current = scene;
                if (sceneBuilder != null) sceneBuilder(scene);
            }
            objects.RemoveAll(o => o.destroyed);
        }

        /// <summary>
        /// Unlike Unity, no OnDestroy or OnDisable callback runs when an object or component is
        /// destroyed here.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject)
            {
                GameObject go = (GameObject)o;
                Walk(go.transform, t =>
                {
                    foreach (Component c in t.gameObject.components) { c.destroyed = true; if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines(); }
                    t.gameObject.destroyed = true;
                });
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
            }
            else if (o is Transform) DestroyNow(((Transform)o).gameObject);
            else
            {
                o.destroyed = true;
                if (o is Component) ((Component)o).owner.components.Remove((Component)o);
                if (o is MonoBehaviour) ((MonoBehaviour)o).StopAllCoroutines();
            }
        }

        internal static void RequestScene(string name) { pendingScene = name; }

        /// <summary>Forgets every object, for a fresh start (tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) DestroyNow(go);
            objects.Clear(); toDestroy.Clear(); pendingAwake.Clear(); errors.Clear();
            pendingScene = null; loading = 0;
            Time.timeScale = 1; Time.time = 0;
            Input.Clear();
        }
    }
}
