// Stand-in for the Unity player: frames of simulated game time, messages by name, coroutines,
// Invoke, scene loading, and the device's screen and touch as lines of text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal bool endOfFrame;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public class ResourceRequest : AsyncOperation { }

    public static class PlayerLoop
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float at; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Component> pending = new List<Component>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static int loading;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string sceneToLoad;
        static AsyncOperation asyncLoad;

        public static string scene { get; private set; }

        public static bool quit { get; internal set; }

        /// <summary>Destroys every object, kept ones too, and forgets scenes, prefabs and time.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); pending.Clear(); destroyQueue.Clear();
            coroutines.Clear(); invokes.Clear(); scenes.Clear(); Resources.prefabs.Clear();
            loading = 0; sceneToLoad = null; asyncLoad = null; scene = null; quit = false;
            Time.time = 0; Time.deltaTime = 0; Application.targetFrameRate = -1;
            Input.Clear();
        }

        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>Builds an asset: in no scene, never woken or updated, kept across loads.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            loading++;
            var go = build();
            loading--;
            foreach (var c in go.GetComponentsInChildren<Component>()) pending.Remove(c);
            go.asset = true;
            return go;
        }

        /// <summary>Loads the first scene and runs 2 s of game time.</summary>
        public static void Start(string firstScene)
        {
            Load(firstScene);
            Wait(2);
        }

        /// <summary>Starts, then plays one action a line until the input ends or the game quits.</summary>
        public static void Run(string firstScene, TextReader input)
        {
            Start(firstScene);
            string line;
            while (!quit && (line = input.ReadLine()) != null) Act(line);
        }

        /// <summary>Plays one action, then 2 s of game time. False, after saying so, if it can't.</summary>
        public static bool Act(string line)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            bool done = words.Length > 0 && Do(words);
            if (!done) Console.WriteLine("cannot do: " + line.Trim());
            else if (!quit) Wait(2);
            return done;
        }

        static bool Do(string[] w)
        {
            switch (w[0])
            {
                case "look" when w.Length == 1:
                    Console.Write(Look());
                    return true;
                case "wait" when w.Length == 2 && float.TryParse(w[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var s):
                    Wait(s);
                    return true;
                case "back" when w.Length == 1:
                    Input.keysDown.Add(KeyCode.Escape);
                    Frame();
                    return true;
                case "click" when w.Length == 2:
                    var target = Find(w[1]);
                    var button = target == null ? null : target.GetComponent<UI.Button>() ?? target.GetComponentInChildren<UI.Button>();
                    if (button == null) return false;
                    Input.mouseButtonUp = true;
                    Frame(() => button.onClick.Invoke());
                    return true;
                case "swipe" when w.Length == 3:
                    var dir = w[2] switch { "up" => Vector2.up, "down" => Vector2.down, "left" => Vector2.left, "right" => Vector2.right, _ => Vector2.zero };
                    var block = Find(w[1]);
                    if (block == null || dir == Vector2.zero) return false;
                    Input.mouseButtonUp = true;
                    Frame(() =>
                    {
                        Input.mousePosition = new Vector3(500, 500);
                        block.SendMessage("OnMouseDown");
                        Input.mousePosition += (Vector3)(dir * 100);
                        block.SendMessage("OnMouseUp");
                    });
                    return true;
                case "scroll" when w.Length == 3:
                    var view = Find(w[1])?.GetComponent<UI.ScrollRect>();
                    int way = w[2] == "up" ? 1 : w[2] == "down" ? -1 : 0;
                    if (view == null || way == 0) return false;
                    // One screen a drag, kept between the content's top and bottom as a scroll view keeps it.
                    float screen = ((RectTransform)view.transform).sizeDelta.y, bottom = Math.Max(0, view.content.sizeDelta.y - screen);
                    var at = view.content.anchoredPosition;
                    view.content.anchoredPosition = new Vector2(at.x, Math.Clamp(at.y + way * screen, 0, bottom));
                    return true;
                case "pause" when w.Length == 1:
                case "resume" when w.Length == 1:
                    foreach (var mb in Running().ToList()) Call(mb, "OnApplicationPause", w[0] == "pause");
                    return true;
            }
            return false;
        }

        static GameObject Find(string name) => Shown().FirstOrDefault(p => p.go.name == name).go;

        static IEnumerable<(GameObject go, int depth)> Shown()
        {
            IEnumerable<(GameObject, int)> Walk(GameObject go, int depth) =>
                new[] { (go, depth) }.Concat(go.transform.children.Where(t => t.gameObject.active).SelectMany(t => Walk(t.gameObject, depth + 1)));
            return objects.Where(o => o.transform.parent == null && o.activeInHierarchy && !o.destroyed).ToList().SelectMany(o => Walk(o, 0));
        }

        /// <summary>The screen: each active object that shows something, indented by hierarchy.</summary>
        public static string Look()
        {
            var text = new StringBuilder("scene: " + scene + "\n");
            foreach (var (go, depth) in Shown())
            {
                var parts = new List<string>();
                foreach (var c in go.components)
                {
                    if (c is UI.Text t && t.enabled) parts.Add("\"" + t.text + "\"");
                    if (c is UI.Image i && i.enabled && i.color.a > 0) parts.Add("image " + (i.sprite == null ? "-" : i.sprite.name));
                    if (c is UI.Slider s && s.enabled) parts.Add("slider " + s.value.ToString("0.00"));
                    if (c is SpriteRenderer r && r.sprite != null && r.color.a > 0) parts.Add("sprite " + r.sprite.name + " at " + go.transform.localPosition);
                }
                if (parts.Count > 0) text.Append(new string(' ', depth * 2) + go.name + ": " + string.Join(", ", parts) + "\n");
            }
            return text.ToString();
        }

        public static void Wait(float seconds)
        {
            for (float t = 0; t < seconds - 0.0001f && !quit; t += FrameTime) Frame();
        }

        static float FrameTime => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);

        /// <summary>One frame: Start, due Invokes, input, Update, coroutines, end of frame.</summary>
        public static void Frame(Action input = null)
        {
            // Every frame lasts exactly 1/targetFrameRate s, or 1/60 when unset, so Time.deltaTime
            // never varies as it does in Unity.
            Time.deltaTime = FrameTime;
            Time.time += Time.deltaTime;
            // Progress climbs 0.3 a frame, so the scene loads at the end of the third frame;
            // progress then stays at 0.9 with isDone set, where Unity reaches 1.
            if (asyncLoad != null && (asyncLoad.progress = Math.Min(0.9f, asyncLoad.progress + 0.3f)) >= 0.9f) sceneToLoad = asyncLoad.scene;
            foreach (var mb in Running().Where(b => !b.started).ToList())
                if (Runs(mb) && !mb.started) { mb.started = true; Call(mb, "Start"); }
            foreach (var inv in invokes.Where(i => i.at <= Time.time + 0.0001f).ToList())
            {
                invokes.Remove(inv);
                if (inv.owner != null) Call(inv.owner, inv.method);
            }
            if (input != null) Guard(input);
            foreach (var mb in Running().ToList())
                if (Runs(mb) && mb.started) Call(mb, "Update");
            foreach (var co in coroutines.Where(c => !c.endOfFrame && c.resumeAt <= Time.time + 0.0001f).ToList()) Step(co);
            foreach (var co in coroutines.Where(c => c.endOfFrame).ToList()) Step(co);
            foreach (var o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            if (sceneToLoad != null) Load(sceneToLoad);
            // On quit the player destroys every object, kept ones too.
            if (quit) foreach (var go in objects.ToList()) DestroyNow(go);
            Input.Clear();
        }

        static IEnumerable<MonoBehaviour> Running() => behaviours.Where(Runs);

        static bool Runs(MonoBehaviour mb) => mb.awoken && !mb.IsDead && mb.enabledSelf && mb.gameObject.activeInHierarchy;

        internal static void Load(string name)
        {
            sceneToLoad = null;
            foreach (var go in objects.Where(o => o.transform.parent == null && !o.kept && !o.asset).ToList()) DestroyNow(go);
            scene = name;
            loading++;
            scenes[name]();
            loading--;
            var woken = pending.ToList();
            pending.Clear();
            foreach (var c in woken)
                if (!c.IsDead && c.gameObject.activeInHierarchy) Wake(c);
            if (asyncLoad != null) { asyncLoad.isDone = true; asyncLoad = null; }
        }

        internal static void LoadLater(string name) => sceneToLoad = name;

        internal static AsyncOperation LoadAsync(string name) => asyncLoad = new AsyncOperation { scene = name };

        internal static IEnumerable<Component> LiveComponents() =>
            objects.Where(o => !o.destroyed && !o.asset).SelectMany(o => o.components).Where(c => !c.IsDead);

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || b.awoken) return;
            b.awoken = true;
            if (b is MonoBehaviour mb) Call(mb, "Awake");
        }

        internal static void WakeHierarchy(GameObject go)
        {
            if (loading > 0 || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToList())
                if (!c.IsDead) Wake(c);
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.active) WakeHierarchy(child.gameObject);
        }

        internal static void StopHierarchy(GameObject go)
        {
            coroutines.RemoveAll(c => c.owner.gameObject == go);
            foreach (var child in go.transform.children) StopHierarchy(child.gameObject);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                // Last added first, so an OnDestroy still finds the components added before its own.
                foreach (var c in go.components.AsEnumerable().Reverse().ToList()) DestroyNow(c);
                go.destroyed = true;
                go.transform.SetParent(null, false);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour mb)
                {
                    if (mb.awoken) Call(mb, "OnDestroy");
                    behaviours.Remove(mb);
                    coroutines.RemoveAll(r => r.owner == mb);
                    invokes.RemoveAll(i => i.owner == mb);
                }
            }
            else obj.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            if (!coroutines.Contains(co)) return;
            bool running = true;
            if (!Guard(() => running = co.routine.MoveNext()) || !running)
            {
                coroutines.Remove(co);
                return;
            }
            co.endOfFrame = co.routine.Current is WaitForEndOfFrame;
            // Any other yielded value, a nested coroutine or AsyncOperation included, resumes
            // after 0.001 s, the next frame at 60 frames a second; Unity waits for those to
            // finish.
            co.resumeAt = Time.time + (co.routine.Current is WaitForSeconds w ? w.seconds : 0.001f);
        }

        internal static void Call(MonoBehaviour target, string name, params object[] args)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = target.GetType(); method == null && t != null; t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.GetTypeArray(args), null);
                methods[key] = method;
            }
            if (method != null) Guard(() => method.Invoke(target, args));
        }

        // As in the player, an exception in the game's code is logged and the frame goes on.
        static bool Guard(Action action)
        {
            try { action(); return true; }
            catch (Exception e) { Debug.Log("Exception: " + (e is TargetInvocationException ? e.InnerException : e)); return false; }
        }
    }
}
