// Stand-in for the Unity engine (UnityEngine): not rebuilt here; a headless scene of GameObjects and components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;
        public virtual string name { get => _name; set => _name = value; }

        static bool Alive(Object o) => (object)o != null && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) && Alive(b) ? ReferenceEquals(a, b) : Alive(a) == Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o) || (o == null && destroyed);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if ((object)obj != null && !obj.destroyed) Engine.destroys.Add((obj, Engine.now + t)); }

        /// <summary>
        /// The one-argument form places the clone at the origin in this stub, whereas Unity's
        /// one-argument Instantiate keeps the original's position and rotation.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, Vector3.zero, Quaternion.identity);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            if (original is GameObject g) return (T)(Object)Clone(g, position);
            if (original is Component c)
                return (T)(Object)Clone(c.gameObject, position).comps[c.gameObject.comps.IndexOf(c)];
            var o = (Object)original.MemberwiseClone(); o.destroyed = false; return (T)o;
        }

        // Serialized values (GUIContent, GUIStyle) are copied, as Unity's serialisation does.
        static object Copy(object v) => v is GUIContent c ? new GUIContent(c.text, c.image, c.tooltip) : v is GUIStyle s ? new GUIStyle(s) : v;

        // Copies a GameObject with copies of its components (fields copied, arrays copied one level;
        // references to the original object or its components point to the copies), into the scene at pos.
        static GameObject Clone(GameObject orig, Vector3 pos)
        {
            var g = new GameObject(orig.name + "(Clone)", true) { tag = orig.tag };
            g.SetActive(orig.activeSelf);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [orig] = g };
            g.comps.Clear();
            foreach (var c in orig.comps) { var k = (Component)c.MemberwiseClone(); map[c] = k; g.comps.Add(k); }
            foreach (var k in g.comps)
            {
                k.gameObject = g;
                if (k is MonoBehaviour b) { b.started = false; b.addedFrame = Engine.frame; }
                if (k is Camera cam) Camera.all.Add(cam);
                for (var t = k.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(k);
                        if (v is Array a) { var na = (Array)a.Clone(); if (na.Rank == 1) for (int i = 0; i < na.Length; i++) na.SetValue(Copy(na.GetValue(i)), i); f.SetValue(k, na); }
                        else if (v is GUIContent || v is GUIStyle) f.SetValue(k, Copy(v));
                        else if (v != null && map.TryGetValue(v, out var nv)) f.SetValue(k, nv);
                    }
            }
            g.transform = (Transform)g.comps[0];
            g.transform.position = pos;
            return g;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool inScene;
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && inScene && !destroyed;
        public Transform transform { get; internal set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool scene)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            comps.Add(transform);
            if (scene) { inScene = true; Engine.scene.Add(this); }
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            if (c is MonoBehaviour b) b.addedFrame = Engine.frame;
            comps.Add(c);
            return c;
        }
        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T t && !c.destroyed) return t;
            return default;
        }

        public static GameObject Find(string name) => Engine.scene.Find(g => g.activeSelf && g.name == name);
        /// <summary>
        /// A tag that no active object carries gives null here, and an empty array from
        /// FindGameObjectsWithTag. Unity instead throws a UnityException when the tag is not
        /// defined in its tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.Find(g => g.activeSelf && g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.FindAll(g => g.activeSelf && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => (object)gameObject != null ? gameObject.name : base.name; set { if ((object)gameObject != null) gameObject.name = value; else base.name = value; } }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal int addedFrame;

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Inv { b = this, m = methodName, due = Engine.now + time });
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Inv { b = this, m = methodName, due = Engine.now + time, rate = repeatRate });
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.b == (object)this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.b == (object)this && i.m == methodName);

        // Runs the routine up to its first yield now (as Unity does); the player loop resumes it.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, frame = Engine.frame };
            c.stack.Push(routine);
            if (!c.Resume()) Engine.coroutines.Add(c);
            return c;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double wait;
        internal Coroutine waitFor;
        internal int frame;
        internal bool done;

        // Advances to the next yield; returns true when finished. yield null: next frame; WaitForSeconds: that
        // much simulated time; a nested IEnumerator runs inside; a Coroutine: until that one is done.
        internal bool Resume()
        {
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.LogException(e); break; }
                if (!more) { stack.Pop(); continue; }
                switch (top.Current)
                {
                    case IEnumerator inner: stack.Push(inner); continue;
                    case WaitForSeconds w: wait = Engine.now + w.seconds; return false;
                    case Coroutine co: waitFor = co; return false;
                    default: return false;
                }
            }
            return done = true;
        }
    }
}
