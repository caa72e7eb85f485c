// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject): a real hierarchy of objects and components, Unity's messages
// sent by name, coroutines and invokes. The frame loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objName = "";
        internal bool isDestroyed;

        public virtual string name { get { return objName; } set { objName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.isDestroyed; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            GameObject clone = Cloning.Clone(original, parent);
            clone.name = original.name + "(Clone)";
            return clone;
        }

        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            // Destruction happens at once here, whereas Unity defers it to the end of the frame,
            // so later code in the same frame sees the object as null sooner than in Unity; a
            // Transform is only flagged destroyed and its GameObject lives on, whereas Unity
            // refuses to destroy a Transform.
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c && !(c is Transform)) c.gameObject.RemoveComponent(c);
            else obj.isDestroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Host.objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) found.Add(g);
                foreach (Component c in go.components)
                    if (c is T t) found.Add(t);
            }
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Host.objects.Add(this);
            Transform tr = new Transform();
            tr.Attach(this);
            components.Add(tr);
            foreach (Type t in types) AddComponent(t);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !isDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
                if (GetComponent(req.type) == null) AddComponent(req.type);
            if (activeInHierarchy) c.Activate();
            return c;
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return transform.ChildComponent<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.ChildComponents<T>(includeInactive); }
        public T GetComponentInParent<T>() { return transform.ParentComponent<T>(); }

        public void SetActive(bool value)
        {
            if (value == active || isDestroyed) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Host.HierarchyChanged(this, was);
        }

        internal void SetActiveSilently(bool value) { active = value; }

        internal void RemoveComponent(Component c)
        {
            if (activeInHierarchy) c.Deactivate();
            components.Remove(c);
            c.isDestroyed = true;
        }

        internal void DestroyTree()
        {
            if (isDestroyed) return;
            if (activeInHierarchy) Host.HierarchyChanged(this, true);
            transform.SetParent(null, true, false);
            MarkDestroyed(this);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.isDestroyed = true;
            Host.objects.Remove(go);
            foreach (Component c in go.components) c.isDestroyed = true;
            foreach (Transform child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
        }
    }

    public class Component : Object
    {
        GameObject owner;

        internal void Attach(GameObject go) { owner = go; }
        internal virtual void Activate() { }
        internal virtual void Deactivate() { }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return transform.ChildComponent<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.ChildComponents<T>(includeInactive); }
        public T GetComponentInParent<T>() { return transform.ParentComponent<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                if (!gameObject.activeInHierarchy) return;
                if (value) OnBecameEnabled(); else OnBecameDisabled();
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && !isDestroyed && gameObject.activeInHierarchy; } }

        internal void SetEnabledSilently(bool value) { isEnabled = value; }
        internal virtual void OnBecameEnabled() { }
        internal virtual void OnBecameDisabled() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Finds a message the way Unity does: by name, public or private, most derived first.</summary>
        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                if (found != null) break;
            }
            messages[(type, name)] = found;
            return found;
        }

        internal void SendMessageSafe(string name, object arg = null)
        {
            MethodInfo m = FindMessage(GetType(), name);
            if (m == null) return;
            try
            {
                object result = m.Invoke(this, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine) StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal override void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                SendMessageSafe("Awake");
                if (isDestroyed || !gameObject.activeInHierarchy) return;
            }
            if (enabled) SendMessageSafe("OnEnable");
        }

        internal override void Deactivate()
        {
            if (awoken && enabled) SendMessageSafe("OnDisable");
            Host.StopCoroutines(this);
        }

        internal override void OnBecameEnabled() { SendMessageSafe("OnEnable"); }
        internal override void OnBecameDisabled() { SendMessageSafe("OnDisable"); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            Host.coroutines.Add(co);
            co.Step();
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = FindMessage(GetType(), methodName);
            // An unknown name leaves m null and throws NullReferenceException here, whereas Unity
            // logs an error and starts nothing.
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public void StopCoroutine(Coroutine routine) { routine.Stop(); }

        public void StopAllCoroutines() { Host.StopCoroutines(this); }

        public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.PendingInvoke { owner = this, method = methodName, at = Time.time + time }); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only runs the constructor, whereas Unity also sends Awake and OnEnable to a new
        /// ScriptableObject.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running coroutine and what it waits for: a frame, scaled seconds or a WWW.</summary>
    public class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool finished;
        float waitUntil;
        int yieldFrame;
        object waitingFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready()
        {
            if (Time.frameCount <= yieldFrame) return false;
            // A yielded Coroutine is not waited on as Unity does: any yield value other than
            // WaitForSeconds or WWW, a nested Coroutine included, resumes on the next frame.
            if (waitingFor is WWW w) return w.isDone;
            return Time.time >= waitUntil;
        }

        /// <summary>Runs the routine to its next yield.</summary>
        internal void Step()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); finished = true; return; }
            if (finished) return;
            if (!more) { finished = true; return; }
            waitingFor = routine.Current;
            waitUntil = waitingFor is WaitForSeconds ws ? Time.time + ws.seconds : float.MinValue;
            yieldFrame = Time.frameCount;
        }

        internal void Stop() { finished = true; }
    }

    /// <summary>Copies a hierarchy as Instantiate does, pointing references inside the copy at the copy.</summary>
    static class Cloning
    {
        internal static GameObject Clone(GameObject source, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, map, parent);
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            if (copy.activeInHierarchy) Host.HierarchyChanged(copy, false);
            return copy;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map, Transform parent)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag };
            go.SetActiveSilently(source.activeSelf);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Skip(1))
            {
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.Attach(go);
                go.components.Add(nc);
                map[c] = nc;
            }
            go.transform.SetParent(parent, false, false);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Transform child in source.transform.children) Copy(child.gameObject, map, go.transform);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Remap(f.GetValue(from), map));
            if (from is Behaviour b) ((Behaviour)to).SetEnabledSilently(b.enabled);
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++)
                    if (copy.GetValue(i) is Object) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }
}
