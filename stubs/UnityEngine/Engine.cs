// Stand-in for the Unity engine (UnityEngine): not rebuilt here; a headless player loop in simulated time,
// driven by the host (Engine.Step), with the input the host sets.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Inv { public MonoBehaviour b; public string m; public double due; public float rate; }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Inv> invokes = new List<Inv>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object o, double due)> destroys = new List<(Object, double)>();
        static List<Action> later = new List<Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static double now;
        internal static int frame;

        public static Action<string> Output = Console.WriteLine;

        // A GameObject kept out of the scene: Find and tags don't see it, the loop doesn't run it; Instantiate copies it in.
        public static GameObject CreatePrefab(string name) => new GameObject(name, false);

        public static void Later(Action a) => later.Add(a);

        // One frame: time, Later actions, Start, Update, due invokes, coroutines, the OnGUI pass, destroys, input edges.
        public static void Step()
        {
            frame++;
            Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 24);
            now += Time.deltaTime;
            var acts = later; later = new List<Action>();
            foreach (var a in acts) Guard(a);

            var bs = Behaviours();
            foreach (var b in bs)
                if (!b.started && b.addedFrame < frame && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
            foreach (var b in bs)
                if (b.started && b.isActiveAndEnabled) Call(b, "Update");

            RunInvokes();
            foreach (var c in coroutines.ToArray())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                if (c.frame == frame || now < c.wait || (c.waitFor != null && !c.waitFor.done)) continue;
                c.waitFor = null;
                if (c.Resume()) coroutines.Remove(c);
            }

            var gui = Behaviours().FindAll(b => b.started && b.isActiveAndEnabled && Find(b.GetType(), "OnGUI", 0) != null);
            GUI.RunPass(gui, b => Call(b, "OnGUI"));

            for (int i; (i = destroys.FindIndex(d => d.due <= now)) >= 0;)
            {
                var o = destroys[i].o; destroys.RemoveAt(i);
                Kill(o);
            }
            Input.EndFrame();
        }

        // Calls `method` (any visibility, matching argument count) on every behaviour of the active scene objects.
        public static void SendMessageAll(string method, params object[] args)
        {
            args ??= new object[0];
            foreach (var g in scene.ToArray())
                if (g.activeSelf && !g.destroyed)
                    foreach (var c in g.comps.ToArray())
                        if (c is MonoBehaviour b && !b.destroyed) Call(b, method, args);
        }

        static List<MonoBehaviour> Behaviours()
        {
            var l = new List<MonoBehaviour>();
            foreach (var g in scene.ToArray())
                if (g.activeSelf)
                    foreach (var c in g.comps) if (c is MonoBehaviour b && b.enabled && !b.destroyed) l.Add(b);
            return l;
        }

        static void RunInvokes()
        {
            var due = invokes.FindAll(i => i.due <= now);
            due.Sort((p, q) => p.due.CompareTo(q.due));
            foreach (var i in due)
            {
                if (!invokes.Contains(i)) continue;  // cancelled meanwhile
                if (i.rate > 0 && !i.b.destroyed) i.due += i.rate; else invokes.Remove(i);
                if (i.b.destroyed || !i.b.gameObject.activeInHierarchy) continue;
                if (Find(i.b.GetType(), i.m, 0) == null) Output("Trying to Invoke method: " + i.b.GetType().Name + "." + i.m + " couldn't be called.");
                else Call(i.b, i.m);
            }
        }

        // End of frame removal: a GameObject takes its components along; OnDestroy is called on scene behaviours.
        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var c in g.comps.ToArray()) Kill(c);
                g.destroyed = true;
                scene.Remove(g);
                g.inScene = false;
                return;
            }
            if (o is MonoBehaviour b)
            {
                if (b.gameObject.inScene) Call(b, "OnDestroy");
                invokes.RemoveAll(i => i.b == (object)b);
                coroutines.RemoveAll(c => c.owner == (object)b);
            }
            o.destroyed = true;
            if (o is Camera cam) Camera.all.Remove(cam);
            if (o is Component k && !(o is Transform) && !k.gameObject.destroyed) k.gameObject.comps.Remove(k);
        }

        // The method of that name declared in the type or a base type (private ones too), with argc parameters.
        internal static MethodInfo Find(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == argc) { m = mi; break; }
            return methods[(type, name, argc)] = m;
        }

        static void Call(MonoBehaviour b, string name, params object[] args)
        {
            var m = Find(b.GetType(), name, args.Length);
            if (m != null) Guard(() => m.Invoke(b, args.Length == 0 ? null : args));
        }

        // One faulty script does not stop the loop: the exception is logged as Unity logs it.
        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { LogException(e); }
        }

        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            var lines = (e.StackTrace ?? "").Split('\n');
            var s = e.GetType().Name + ": " + e.Message;
            int n = 0;
            foreach (var l in lines)
                if (n < 3 && l.Trim().Length > 0 && !l.Contains("System.Reflection") && !l.Contains("InvokeStub_")) { s += "\n" + l.TrimEnd(); n++; }
            Output(s);
        }
    }

    public static class Time
    {
        public static float time => (float)Engine.now;
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; }
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static void OpenURL(string url) => Engine.Output("OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Output(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Log(message);
        public static void LogError(object message) => Log(message);
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // Mouse button 0 and touches as the host sets them. As on a device, a press or release reaches the OnGUI
    // pass of the frame it comes in and Update (through Input) at the next frame: the GUI takes the edge between
    // the host's state and Input's, and Input takes the host's state at the frame's end. The first finger of a
    // touch also drives mouse button 0, as the engine does by default on a device.
    public static class Input
    {
        static bool held, wasHeld, next;
        static Vector3 nextPosition;
        static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];

        public static void SetMouse(Vector3 screenPos, bool held) { nextPosition = screenPos; next = held; }
        public static void SetTouches(params Touch[] touches)
        {
            Input.touches = touches ?? new Touch[0];
            SetMouse(Input.touches.Length > 0 ? Input.touches[0].position : nextPosition, Input.touches.Length > 0);
        }
        internal static bool GuiDown => next && !held;
        internal static bool GuiUp => !next && held;
        internal static Vector2 GuiPoint => new Vector2(nextPosition.x, Screen.height - nextPosition.y);
        internal static void EndFrame() { wasHeld = held; held = next; mousePosition = nextPosition; }
    }
}
