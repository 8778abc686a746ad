// Stand-in for the Unity player and editor: runs frames, typed commands and the inspector; plain, enough for the game's code to run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static bool Quit;
        static bool initialized;
        internal static string DefaultPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "hillgame");
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static void Reset()
        {
            Host.Clear();
            SceneManager.Clear();
            Time.Reset();
            Input.Reset();
            Axes.Clear();
            Quit = false;
        }

        /// <summary>
        /// Every load type other than AfterSceneLoad runs in this single pass before the first
        /// scene, and only methods in this stub's own assembly are found, whereas Unity runs each
        /// load type at its own stage and searches every loaded runtime assembly.
        /// </summary>
        static void RunInitializers(bool afterLoad)
        {
            foreach (var t in typeof(Player).Assembly.GetTypes())
                foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() is RuntimeInitializeOnLoadMethodAttribute a
                        && (a.loadType == RuntimeInitializeLoadType.AfterSceneLoad) == afterLoad)
                        m.Invoke(null, null);
        }

        public static void Start(string sceneNameOrNull, string persistentDataPath)
        {
            CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = Inv;
            bool first = !initialized;
            initialized = true;
            if (first) RunInitializers(false);
            Application.persistentDataPath = persistentDataPath ?? DefaultPath;
            Directory.CreateDirectory(Application.persistentDataPath);
            int index = sceneNameOrNull == null ? 0 : SceneManager.BuildList.FindIndex(s => s.name == sceneNameOrNull);
            if (index < 0) throw new ArgumentException("no scene " + sceneNameOrNull + " in the build list");
            SceneManager.Load(index, true);
            if (first) RunInitializers(true);
        }

        /// <summary>
        /// Each frame only advances time by a fixed step (see Time.Tick) and runs scene operations
        /// and behaviours, with no rendering or physics; a key added to Input.pressed before the
        /// call reads as GetKeyDown during this frame only, since down is cleared at its end.
        /// </summary>
        public static void Frame()
        {
            Input.down = Input.pressed;
            Input.pressed = new HashSet<KeyCode>();
            Time.Tick();
            SceneManager.RunOps();
            Host.Frame();
            Input.down.Clear();
        }

        public static void Wait(float seconds)
        {
            // Frames are counted at fixedDeltaTime whatever timeScale is, so "wait 1" runs 50
            // frames, and the loop stops early once Quit is set.
            for (int i = (int)Math.Round(seconds / Time.fixedDeltaTime); i > 0 && !Quit; i--) Frame();
        }

        public static GameObject Find(string name) => Host.Objects.FirstOrDefault(g => Host.InScene(g) && g.nm == name);

        static GameObject FindAny(string name)
        {
            return Find(name) ?? Host.Objects.FirstOrDefault(g => !g.dead && g.sd != null && g.sd.loaded && g.nm == name);
        }

        public static string Command(string line)
        {
            var prev = Console.Out;
            var sw = new StringWriter();
            Console.SetOut(sw);
            try
            {
                Run(line.Trim());
            }
            catch (Exception e)
            {
                e = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
            }
            finally
            {
                Console.SetOut(prev);
            }
            return sw.ToString();
        }

        static float F(string s) => float.Parse(s, Inv);

        static void Run(string line)
        {
            string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) return;
            string rest = line.Substring(a[0].Length).Trim();
            GameObject g;
            switch (a[0])
            {
                case "wait":
                    Wait(F(a[1]));
                    break;
                case "click":
                    var button = Host.Objects.Where(o => Host.InScene(o) && o.nm == rest).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
                    if (button == null) Console.WriteLine("no active object " + rest);
                    else if (!button.interactable) Console.WriteLine(rest + " not clicked: not interactable");
                    else
                    {
                        button.onClick.Invoke();
                        Console.WriteLine("clicked " + rest);
                    }
                    break;
                case "tap":
                    if ((g = Need(rest, Find(rest))) == null) break;
                    g.SendMessage("OnMouseUpAsButton", null, SendMessageOptions.DontRequireReceiver);
                    Console.WriteLine("tapped " + rest);
                    break;
                case "axis":
                    Axes[a[1]] = F(a[2]);
                    Console.WriteLine("axis " + a[1] + " " + a[2]);
                    break;
                case "key":
                    Input.pressed.Add((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
                    Console.WriteLine("key " + a[1]);
                    Frame();
                    break;
                case "gyro":
                    Input.gyro.rotationRate = new Vector3(F(a[1]), F(a[2]), F(a[3]));
                    Console.WriteLine("gyro " + Input.gyro.rotationRate);
                    break;
                case "pause":
                case "resume":
                    foreach (var b in Host.Behaviours.ToArray())
                        if (b.awoken && !b.dead && b.go.sd != null && b.go.sd.loaded) Host.Call(b, "OnApplicationPause", a[0] == "pause");
                    Console.WriteLine(a[0] == "pause" ? "paused" : "resumed");
                    break;
                case "show":
                    Show();
                    break;
                case "inspect":
                    if ((g = Need(rest, FindAny(rest))) == null) break;
                    foreach (var c in g.comps.Where(c => !c.dead))
                        Console.Write(c.GetType().Name + "\n" + Inspector.Dump(c));
                    break;
                case "invoke":
                    if ((g = Need(a[1], FindAny(a[1]))) != null) Call(g, a[2], a.Length > 3 ? string.Join(" ", a.Skip(3)) : null);
                    break;
                case "active":
                    string name = string.Join(" ", a.Skip(1).Take(a.Length - 2));
                    if ((g = Need(name, FindAny(name))) == null) break;
                    g.SetActive(bool.Parse(a[a.Length - 1]));
                    Console.WriteLine(name + " active " + g.activeSelf.ToString().ToLower());
                    break;
                case "quit":
                    Quit = true;
                    break;
                default:
                    Console.WriteLine("unknown command " + a[0]);
                    break;
            }
        }

        static GameObject Need(string name, GameObject g)
        {
            if (g == null) Console.WriteLine("no active object " + name);
            return g;
        }

        static void Call(GameObject g, string method, string arg)
        {
            int n = arg == null ? 0 : 1;
            foreach (var c in g.comps.ToArray())
                for (var t = c.GetType(); t != null; t = t.BaseType)
                {
                    var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == n);
                    if (m == null) continue;
                    var pt = n == 0 ? null : m.GetParameters()[0].ParameterType;
                    object v = pt == null ? null : pt == typeof(string) ? arg : pt.IsEnum ? Enum.Parse(pt, arg, true) : Convert.ChangeType(arg, pt, Inv);
                    var r = m.Invoke(c, n == 0 ? null : new[] { v });
                    if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
                    Console.WriteLine("invoked " + g.nm + "." + method + (r == null || r is IEnumerator ? "" : " -> " + Inspector.Format(r, 0)));
                    return;
                }
            Console.WriteLine("no method " + method + " on " + g.nm);
        }

        static void Show()
        {
            foreach (var g in Host.Objects.ToArray())
            {
                if (!Host.InScene(g)) continue;
                foreach (var c in g.comps)
                {
                    if (c.dead || c is Behaviour bh && !bh.en) continue;
                    if (c is Text t) Console.WriteLine("text " + g.nm + ": " + Flat(t.text));
                    else if (c is TMPro.TextMeshProUGUI tm) Console.WriteLine("text " + g.nm + ": " + Flat(tm.text));
                    else if (c is Button b) Console.WriteLine("button " + g.nm + ": " + (b.interactable ? "interactable" : "not interactable"));
                    else if (c is Image i) Console.WriteLine("image " + g.nm + ": colour " + Inspector.Format(i.color, 0) + " scale " + Inspector.Format(g.transform.localScale, 0));
                }
            }
        }

        static string Flat(string s) => (s ?? "").Replace("\r", "").Replace("\n", "\\n");
    }

    public static class Inspector
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static void Set(object target, string fieldName, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(fieldName, All);
                if (f == null) continue;
                var ft = f.FieldType;
                if (value != null && !ft.IsInstanceOfType(value))
                    value = ft.IsEnum ? Enum.ToObject(ft, value) : Convert.ChangeType(value, ft, CultureInfo.InvariantCulture);
                f.SetValue(target, value);
                return;
            }
            throw new MissingFieldException(target.GetType().Name, fieldName);
        }

        public static string Dump(Component c)
        {
            var sb = new StringBuilder();
            if (c is Transform tr)
                sb.Append("  position = " + Format(tr.position, 0) + "\n  rotation = " + Format(tr.eulerAngles, 0) + "\n  scale = " + Format(tr.localScale, 0) + "\n");
            if (c is Behaviour b) sb.Append("  enabled = " + Format(b.en, 0) + "\n");
            var types = new Stack<Type>();
            for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                types.Push(t);
            foreach (var t in types)
                foreach (var f in t.GetFields(All))
                    if (Host.Serialized(f) && !f.IsDefined(typeof(HideInInspector)))
                        sb.Append("  " + f.Name + " = " + Format(f.GetValue(c), 0) + "\n");
            return sb.ToString();
        }

        internal static string Format(object v, int depth)
        {
            switch (v)
            {
                case null: return "None";
                case Object o: return o == null ? "None" : o.name != "" ? o.name : o.GetType().Name;
                case string s: return "\"" + s + "\"";
                case float f: return f.ToString("0.###", CultureInfo.InvariantCulture);
                case bool b: return b ? "true" : "false";
                case IEnumerable e:
                    var items = e.Cast<object>().ToList();
                    return "[" + string.Join(", ", items.Take(10).Select(x => Format(x, depth + 1))) + (items.Count > 10 ? ", ... " + items.Count : "") + "]";
            }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum) return Convert.ToString(v, CultureInfo.InvariantCulture);
            var fields = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
            if (depth > 1) return t.Name;
            return "(" + string.Join(", ", fields.Select(f => (t.IsValueType && fields.All(x => x.FieldType == typeof(float)) ? "" : f.Name + "=") + Format(f.GetValue(v), depth + 1))) + ")";
        }
    }

    internal static class Program
    {
        static void Main(string[] args)
        {
            Player.Start(args.Length > 0 ? args[0] : null, Player.DefaultPath);
            string line;
            while (!Player.Quit && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0) continue;
                if (Console.IsInputRedirected) Console.WriteLine("> " + line.Trim());
                Console.Write(Player.Command(line));
            }
        }
    }
}
