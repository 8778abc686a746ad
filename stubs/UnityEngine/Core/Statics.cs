// Stand-in for Unity's Time, Application, Debug, Input, Gyroscope, SystemInfo and JsonUtility: plain, enough for the game's code to run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, real;
        internal static int frames;
        /// <summary>
        /// This step is fixed at 0.02 and cannot be set, and deltaTime is this step times
        /// timeScale, unlike Unity, where deltaTime is the measured frame time.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime => fixedDeltaTime * timeScale;
        /// <summary>
        /// Advances by 0.02 per frame rather than following the wall clock.
        /// </summary>
        public static float realtimeSinceStartup => (float)real;

        internal static void Tick()
        {
            frames++;
            now += deltaTime;
            real += fixedDeltaTime;
        }

        internal static void Reset()
        {
            now = real = frames = 0;
            timeScale = 1f;
        }
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = Player.DefaultPath;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying => true;
        public static void Quit() => Player.Quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public enum KeyCode { Escape = 27 }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Vector3 rotationRate { get; set; }
        public Vector3 rotationRateUnbiased => rotationRate;
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope => true;
    }

    public static class Input
    {
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static Gyroscope gyro { get; private set; } = new Gyroscope();
        /// <summary>
        /// An axis that was never set gives 0 here, whereas Unity throws an ArgumentException for
        /// an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => Player.Axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void Reset()
        {
            pressed.Clear();
            down.Clear();
            gyro = new Gyroscope();
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => obj == null ? "" : Write(obj).ToJsonString();
        public static T FromJson<T>(string json) => (T)Read(JsonNode.Parse(json), typeof(T));

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var types = new Stack<Type>();
            for (; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) types.Push(t);
            foreach (var x in types)
                foreach (var f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Host.Serialized(f)) yield return f;
        }

        static JsonNode Write(object v)
        {
            switch (v)
            {
                case null:
                // A Unity object field is written as null and read back as null, where Unity's
                // JsonUtility writes the object's instance ID.
                case Object _:
                    return null;
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case float f: return JsonValue.Create(f);
                case double d: return JsonValue.Create(d);
                case Enum _:
                case IConvertible _ when v.GetType().IsPrimitive:
                    return JsonValue.Create(Convert.ToInt64(v));
                case IList l:
                    var a = new JsonArray();
                    foreach (var e in l) a.Add(Write(e));
                    return a;
            }
            var o = new JsonObject();
            foreach (var f in Fields(v.GetType())) o[f.Name] = Write(f.GetValue(v));
            return o;
        }

        static object Read(JsonNode n, Type t)
        {
            if (n == null || typeof(Object).IsAssignableFrom(t)) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return n.GetValue<string>();
            if (t == typeof(bool)) return n.GetValue<bool>();
            if (t.IsEnum) return Enum.ToObject(t, (long)n.GetValue<double>());
            if (t.IsPrimitive) return Convert.ChangeType(n.GetValue<double>(), t);
            if (t.IsArray)
            {
                var ja = n.AsArray();
                var arr = Array.CreateInstance(t.GetElementType(), ja.Count);
                for (int i = 0; i < ja.Count; i++) arr.SetValue(Read(ja[i], t.GetElementType()), i);
                return arr;
            }
            if (typeof(IList).IsAssignableFrom(t))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var e in n.AsArray()) list.Add(Read(e, t.GetGenericArguments()[0]));
                return list;
            }
            var obj = Activator.CreateInstance(t, true);
            var jo = n.AsObject();
            foreach (var f in Fields(t))
                if (jo.TryGetPropertyValue(f.Name, out var c)) f.SetValue(obj, Read(c, f.FieldType));
            return obj;
        }
    }
}
