// Stand-in for the Unity player itself (namespace UnityHost, not Unity API): the object registry, the messages found
// by name, destruction, scene loading, the player loop, and the host's input (keys, pointer, button clicks).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityHost
{
    public static class Engine
    {
        public static string DataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "save");
        public static Action<int> SceneLoader { get; set; }
        public static bool QuitRequested { get; private set; }
        public static void RequestQuit() => QuitRequested = true;

        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string name;
            internal double due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<UnityEngine.Object> doomed = new List<UnityEngine.Object>();
        static readonly List<(UnityEngine.Object obj, double due)> timed = new List<(UnityEngine.Object, double)>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        static int frame, tick;
        static double fixedNow;
        static GameObject pressed;
        static PointerEventData pointer;

        public static IEnumerable<GameObject> Objects => objects.FindAll(o => !o.destroyed);

        internal static void Register(Component c)
        {
            if (c is Behaviour b) behaviours.Add(b);
            if (c is Rigidbody2D r) bodies.Add(r);
            if (c is Collider2D col) colliders.Add(col);
        }

        internal static void Log(object message) => Console.Error.WriteLine(message);

        static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Log(e);
        }

        // ---- messages, found by name on public or private methods, cached per type ----

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null; t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition)
                    {
                        m = mi;
                        break;
                    }
                }
            }
            return methods[(type, name)] = m;
        }

        internal static object Send(Behaviour b, string name, object arg = null) => Call(b, Method(b.GetType(), name), arg);

        static object Call(Behaviour b, MethodInfo m, object arg = null)
        {
            if (m == null) return null;
            try
            {
                return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
        }

        // Physics messages reach every behaviour of the object, enabled or not, as in Unity.
        internal static void SendAll(GameObject go, string name, object arg)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b && !b.destroyed) Send(b, name, arg);
            }
        }

        // ---- Awake / OnEnable / OnDisable as objects and behaviours change state ----

        internal static void Refresh(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b) RefreshBehaviour(b);
            }
            foreach (Transform t in go.transform.children.ToArray()) Refresh(t.gameObject);
        }

        internal static void RefreshBehaviour(Behaviour b)
        {
            if (b.destroyed) return;
            GameObject go = b.gameObject;
            if (!b.awoken && go.activeInHierarchy)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            bool on = b.isEnabled && go.activeInHierarchy && !b.destroyed;
            if (on && !b.isOn)
            {
                b.isOn = true;
                Send(b, "OnEnable");
            }
            else if (!on && b.isOn)
            {
                b.isOn = false;
                Send(b, "OnDisable");
            }
            if (b is MonoBehaviour m && m.coroutines.Count > 0 && !go.activeInHierarchy) m.StopAllCoroutines();
        }

        // ---- destruction ----

        internal static void DestroyLater(UnityEngine.Object obj, float t)
        {
            if (!obj) return;
            if (t > 0) timed.Add((obj, Time.now + t));
            else doomed.Add(obj);
        }

        static void DestroyNow(UnityEngine.Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                if (go.dying) return;
                var tree = new List<GameObject>();
                go.Tree(tree, true);
                foreach (GameObject g in tree) g.dying = true;
                Refresh(go);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is Behaviour b && b.awoken) Send(b, "OnDestroy");
                    }
                }
                go.transform.parentT?.children.Remove(go.transform);
                go.transform.parentT = null;
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                }
            }
            else if (obj is Component c)
            {
                if (c is Transform) return; // Unity refuses to destroy a Transform
                if (c is Behaviour b)
                {
                    if (b.isOn)
                    {
                        b.isOn = false;
                        Send(b, "OnDisable");
                    }
                    (b as MonoBehaviour)?.StopAllCoroutines();
                    if (b.awoken) Send(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // Destroys the scene's objects (not the DontDestroyOnLoad roots), then lets the host build scene i.
        internal static void LoadScene(int i)
        {
            // The old scene is destroyed and the new one is built within this call, while a load
            // asked of Unity's SceneManager.LoadScene completes only in the next frame.
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentT == null && !go.dontDestroy) DestroyNow(go);
            }
            SceneLoader?.Invoke(i);
        }

        // ---- coroutines and Invoke ----

        internal static void Step(Coroutine co)
        {
            if (co.done) return;
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception ex)
            {
                LogException(ex);
                co.Stop();
                return;
            }
            if (co.done) return;
            if (!more)
            {
                co.Stop();
                return;
            }
            object y = co.routine.Current;
            co.wait = y;
            co.frame = frame;
            co.tick = tick;
            if (y is WaitForSeconds w) co.due = Time.now + w.seconds;
            else if (y is WaitForSecondsRealtime r) co.due = Time.unscaledNow + r.seconds;
        }

        // Resumes the coroutines whose wait is over: after each fixed step those on WaitForFixedUpdate, after Update
        // the others (never in the frame they yielded in).
        static void Resume(bool fixedStep)
        {
            coroutines.RemoveAll(c => c.done);
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed)
                {
                    co.Stop();
                    continue;
                }
                bool ready;
                if (co.wait is WaitForFixedUpdate) ready = fixedStep && co.tick < tick;
                else if (fixedStep || co.frame >= frame) ready = false;
                else if (co.wait is WaitForSeconds) ready = Time.now + 1e-6 >= co.due;
                else if (co.wait is WaitForSecondsRealtime) ready = Time.unscaledNow + 1e-6 >= co.due;
                else if (co.wait is WaitUntil u)
                {
                    try
                    {
                        ready = u.predicate();
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                        co.Stop();
                        continue;
                    }
                }
                else ready = true;
                if (ready) Step(co);
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.owner.destroyed || Time.now + 1e-6 >= inv.due)
                {
                    if (!invokes.Remove(inv) || inv.owner.destroyed) continue; // cancelled meanwhile, or gone
                    MethodInfo m = Method(inv.owner.GetType(), inv.name);
                    if (m == null || m.GetParameters().Length != 0)
                    {
                        Log("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.name + " couldn't be called.");
                        continue;
                    }
                    try
                    {
                        m.Invoke(inv.owner, null);
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                    }
                }
            }
        }

        // ---- the player loop ----

        static void Starts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (Behaviour b in behaviours.ToArray())
                {
                    if (!b.isOn || b.started) continue;
                    b.started = any = true;
                    if (Send(b, "Start") is IEnumerator e && b.isOn) ((MonoBehaviour)b).StartCoroutine(e);
                }
            }
        }

        static readonly string[] loopMessages = { "FixedUpdate", "Update", "LateUpdate" };
        static readonly Dictionary<Type, MethodInfo[]> loopMethods = new Dictionary<Type, MethodInfo[]>();

        static void SendToStarted(int message)
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (!b.isOn || !b.started) continue;
                if (b.loop == null && !loopMethods.TryGetValue(b.GetType(), out b.loop))
                {
                    loopMethods[b.GetType()] = b.loop = Array.ConvertAll(loopMessages, n => Method(b.GetType(), n));
                }
                Call(b, b.loop[message]);
            }
        }

        /// <summary>One frame of 1/60 s real time, scaled by Time.timeScale.</summary>
        public static void Frame()
        {
            frame++;
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            bodies.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            keysDown = keysNext;
            keysNext = new HashSet<KeyCode>();

            // Every frame here lasts exactly 1/60 s of real time; in Unity, unscaledDeltaTime is
            // the measured time of the previous frame.
            Time.unscaledDeltaTime = 1f / 60;
            Time.unscaledNow += 1.0 / 60;
            double delta = Time.timeScale / 60.0, end = Time.now + delta;
            Starts();
            float step = Time.fixedDeltaTime;
            // This stub puts no cap on the number of fixed steps per frame, whereas Unity limits
            // the catch-up with Time.maximumDeltaTime.
            while (step > 0 && fixedNow + step <= end + 1e-9)
            {
                fixedNow += step;
                Time.now = fixedNow;
                Time.delta = step;
                SendToStarted(0);
                Physics2D.Step(step);
                tick++;
                Resume(true);
            }
            Time.now = end;
            Time.delta = (float)delta;
            Starts();
            SendToStarted(1);
            Resume(false);
            RunInvokes();
            SendToStarted(2);

            for (int i = timed.Count - 1; i >= 0; i--)
            {
                if (timed[i].due <= Time.now + 1e-6)
                {
                    doomed.Add(timed[i].obj);
                    timed.RemoveAt(i);
                }
            }
            while (doomed.Count > 0)
            {
                var now = doomed.ToArray();
                doomed.Clear();
                foreach (UnityEngine.Object o in now) DestroyNow(o);
            }
            keysDown.Clear();
        }

        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds * 60); i < n; i++) Frame();
        }

        // ---- host input ----

        public static void PressKey(KeyCode key) => keysNext.Add(key);

        // The nearest object from go upwards with an enabled handler of type T.
        static GameObject Handler<T>(GameObject go)
        {
            for (Transform t = go ? go.transform : null; t != null; t = t.parentT)
            {
                foreach (Component c in t.gameObject.components)
                {
                    if (c is T && (!(c is Behaviour b) || b.isOn)) return t.gameObject;
                }
            }
            return null;
        }

        static void Deliver<T>(GameObject go, Action<T> call)
        {
            GameObject h = Handler<T>(go);
            if (h == null) return;
            foreach (Component c in h.components.ToArray())
            {
                if (!(c is T t) || c is Behaviour b && !b.isOn) continue;
                try
                {
                    call(t);
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }
        }

        /// <summary>
        /// The caller chooses the target and no raycast is done, unlike Unity's EventSystem, which
        /// finds the object under the pointer position.
        /// </summary>
        public static void PointerDown(GameObject target, Vector2 screenPos, int pointerId = 0)
        {
            pointer = new PointerEventData { pointerId = pointerId, position = screenPos };
            pressed = Handler<IPointerDownHandler>(target) ?? target;
            Deliver<IPointerDownHandler>(pressed, h => h.OnPointerDown(pointer));
        }

        /// <summary>
        /// OnDrag is sent on every call, with no drag threshold, and its handler is searched
        /// upwards from the pressed object; Unity's EventSystem waits for the drag threshold and
        /// searches from the object first hit.
        /// </summary>
        public static void PointerDrag(Vector2 screenPos)
        {
            if (!pressed) return;
            pointer.position = screenPos;
            Deliver<IDragHandler>(pressed, h => h.OnDrag(pointer));
        }

        public static void PointerUp(Vector2 screenPos)
        {
            GameObject p = pressed;
            pressed = null;
            if (!p) return;
            pointer.position = screenPos;
            Deliver<IPointerUpHandler>(p, h => h.OnPointerUp(pointer));
        }

        public static bool Click(Button button)
        {
            // Only the active state and the enabled flag are checked here; a click in Unity also
            // needs the button to be interactable.
            if (!button || !button.gameObject.activeInHierarchy || !button.enabled) return false;
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                LogException(e);
            }
            return true;
        }

        /// <summary>Ends the running app (OnApplicationQuit to the enabled behaviours), destroys everything without further
        /// messages and clears all engine state (DataPath and SceneLoader stay).</summary>
        public static void Reset()
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b.isOn) Send(b, "OnApplicationQuit");
            }
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            foreach (Coroutine co in coroutines) co.done = true;
            objects.Clear();
            behaviours.Clear();
            bodies.Clear();
            colliders.Clear();
            coroutines.Clear();
            invokes.Clear();
            doomed.Clear();
            timed.Clear();
            keysDown.Clear();
            keysNext.Clear();
            pressed = null;
            pointer = null;
            Physics2D.Clear();
            Time.now = Time.unscaledNow = fixedNow = 0;
            Time.delta = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            frame = tick = 0;
            QuitRequested = false;
        }
    }
}
