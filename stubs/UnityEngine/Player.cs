// Stand-in for the Unity player: the program's Main. It loads MainMenu, then reads the player's
// commands from standard input, one a line, runs one frame of 0.02 s after each, and prints what
// the stand-ins log. It also holds the loaded scene's objects and runs their lifecycle, coroutines
// and invokes on scaled time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace UnityEngine
{
    public static class Player
    {
        const string Help = "commands: tap <Script> <Method> [argument] | key <KeyCode> | wait <seconds> | hit <object> <object> | link <name> | screen | quit";

        internal class Routine { public MonoBehaviour owner; public IEnumerator steps; public double wake; }
        internal class Repeat { public MonoBehaviour owner; public string method; public double next, rate; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Repeat> invokes = new List<Repeat>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly List<string> log = new List<string>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string pendingScene;
        internal static bool quit;
        static bool loading;

        static void Main()
        {
            Start();
            string line;
            while (!quit && (line = Console.ReadLine()) != null)
                Command(line);
            PlayerPrefs.Save();
        }

        /// <summary>Starts the game afresh on MainMenu, as the program does.</summary>
        internal static void Start()
        {
            log.Clear();
            keys.Clear();
            pendingScene = null;
            quit = false;
            Time.timeScale = 1;
            Time.time = 0;
            ConsoliAds.Instance = new ConsoliAds();
            Load("MainMenu");
        }

        internal static void Log(string message)
        {
            Console.WriteLine(message);
            log.Add(message);
        }

        internal static void Command(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A tap, a hit or a link comes during the frame, after the scripts that were due to
            // start have started, as the engine's input and physics do.
            Action input = null;
            switch (words.FirstOrDefault())
            {
                case "tap" when words.Length == 3 || words.Length == 4:
                    input = () => Tap(words[1], words[2], words.Length == 4 ? words[3] : null);
                    break;
                case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key):
                    keys.Add(key);
                    break;
                case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                    for (int i = 1; i < MathF.Round(seconds / 0.02f); i++)
                        Frame();
                    break;
                case "hit" when words.Length == 3:
                    input = () => Hit(words[1], words[2]);
                    break;
                case "link" when words.Length == 2:
                    input = () => Object.FindObjectOfType<TextPic>()?.onHrefClick.Invoke(words[1]);
                    break;
                case "screen" when words.Length == 1:
                    // Its frame runs first, so a scene that just loaded shows as its scripts start it.
                    Frame();
                    foreach (GameObject root in objects.Where(o => o.transform.parent == null && o.activeSelf))
                        Print(root.transform, "");
                    return;
                case "quit" when words.Length == 1:
                    quit = true;
                    return;
                default:
                    Log(Help);
                    return;
            }
            Frame(input);
        }

        static void Tap(string script, string method, string argument)
        {
            Behaviour target = Active<Behaviour>().FirstOrDefault(b => b.enabled && b.GetType().Name == script);
            MethodInfo m = target?.GetType().GetMethod(method);
            object[] args;
            try
            {
                args = m.GetParameters().Select(p =>
                    p.ParameterType == typeof(int) ? int.Parse(argument) :
                    p.ParameterType == typeof(Button) ? GameObject.Find(argument).GetComponent<Button>() : (object)argument).ToArray();
            }
            catch (Exception)
            {
                Log("no active " + script + " with " + method + " for " + (argument ?? "no argument") + "; " + Help);
                return;
            }
            Call(target, method, args);
        }

        static void Hit(string first, string second)
        {
            GameObject a = GameObject.Find(first), b = GameObject.Find(second);
            if (!a || !b)
            {
                Log("no active object " + (a ? second : first));
                return;
            }
            foreach ((GameObject self, GameObject other) in new[] { (a, b), (b, a) })
                foreach (Behaviour script in self.components.OfType<Behaviour>().Where(s => s.live).ToList())
                    Call(script, "OnCollisionEnter", new Collision { gameObject = other });
        }

        static void Print(Transform t, string indent)
        {
            string line = indent + t.name;
            Text text = t.GetComponent<Text>();
            if (text) line += " \"" + text.text.Replace("\n", " ") + "\"";
            if (t.localScale.x != 1) line += " x" + (MathF.Round(t.localScale.x, 2) + 0f).ToString(CultureInfo.InvariantCulture);
            if (t.GetComponent<SphereCollider>()) line += " at " + t.position;
            Log(line);
            foreach (Transform child in t.children.Where(c => c.gameObject.activeSelf))
                Print(child, indent + "  ");
        }

        /// <summary>
        /// Start for scripts not yet started, the player's input, FixedUpdate (not while the time
        /// scale is 0), Update, then due invokes and coroutines; a scene asked for is loaded at the end.
        /// </summary>
        internal static void Frame(Action input = null)
        {
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            // Scripts that another one's Start switches on are started in the same frame.
            for (List<Behaviour> fresh; (fresh = Live().Where(b => !b.started).ToList()).Count > 0;)
                foreach (Behaviour b in fresh)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            input?.Invoke();
            if (Time.timeScale > 0)
                foreach (Behaviour b in Live().Where(b => b.started))
                    if (b.live) Call(b, "FixedUpdate");
            foreach (Behaviour b in Live().Where(b => b.started))
                if (b.live) Call(b, "Update");
            foreach (Repeat r in invokes.ToList())
            {
                if (!r.owner.gameObject.activeInHierarchy) invokes.Remove(r);
                while (invokes.Contains(r) && Time.time >= r.next - 0.001f)
                {
                    r.next += r.rate;
                    Call(r.owner, r.method);
                }
            }
            foreach (Routine r in routines.ToList())
            {
                if (!r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (Time.time >= r.wake - 0.001f)
                {
                    routines.Remove(r);
                    Step(r);
                }
            }
            keys.Clear();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                Load(name);
            }
        }

        /// <summary>The components of type T on the scene's active objects.</summary>
        internal static IEnumerable<T> Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>();

        static List<Behaviour> Live() => objects.SelectMany(o => o.components).OfType<Behaviour>().Where(b => b.live).ToList();

        /// <summary>The old scene's active scripts get OnDisable, then Scenes builds the new one.</summary>
        static void Load(string name)
        {
            List<GameObject> old = objects;
            objects = new List<GameObject>();
            loading = true;
            bool built = Scenes.Build(name);
            loading = false;
            List<GameObject> scene = objects;
            objects = old;
            if (!built)
            {
                Log("scene " + name + " is not built yet; " + (old.Count > 0 ? "the current scene stays" : "nothing to show"));
                return;
            }
            foreach (Behaviour b in Live())
            {
                b.live = false;
                Call(b, "OnDisable");
            }
            objects = scene;
            routines.Clear();
            invokes.Clear();
            Log("scene " + name);
            foreach (GameObject root in scene.Where(o => o.transform.parent == null).ToList())
                Refresh(root);
        }

        internal static void Refresh(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
                Refresh(b);
            foreach (Transform child in go.transform.children.ToList())
                Refresh(child.gameObject);
        }

        /// <summary>Awake when first active, OnEnable and OnDisable as active and enabled change.</summary>
        internal static void Refresh(Behaviour b)
        {
            if (loading) return;
            bool active = b.gameObject.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            bool on = active && b.enabled;
            if (on != b.live)
            {
                b.live = on;
                Call(b, on ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>Runs a coroutine to its next yield and files it to wake on scaled time.</summary>
        internal static void Step(Routine r)
        {
            try
            {
                if (!r.steps.MoveNext()) return;
            }
            catch (Exception e)
            {
                Report(r.owner, "coroutine", e);
                return;
            }
            r.wake = Time.time + (r.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
            routines.Add(r);
        }

        /// <summary>Calls a script's method by name; an exception in it is printed and play goes on.</summary>
        static void Call(object target, string method, params object[] args)
        {
            if (!methods.TryGetValue((target.GetType(), method), out MethodInfo m))
                methods[(target.GetType(), method)] = m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(target, method, e.InnerException);
            }
        }

        static void Report(object target, string method, Exception e)
        {
            Log("exception in " + target.GetType().Name + "." + method + ": " + e.GetType().Name + ": " + e.Message);
        }
    }
}
