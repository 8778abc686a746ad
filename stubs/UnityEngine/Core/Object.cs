// Stand-in for Unity's Object, ScriptableObject and the script attributes: plain, enough for the game's code to run.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal string nm;
        internal bool dead;

        public string name
        {
            get { return this is Component c ? c.go?.nm : nm ?? ""; }
            set { if (this is Component c) c.go.nm = value; else nm = value; }
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.dead || (o is Component c && ReferenceEquals(c.go, null));
        }

        internal Object ShallowCopy()
        {
            return (Object)MemberwiseClone();
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null)) Host.Doomed.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!ReferenceEquals(obj, null)) Host.Kill(obj);
        }

        public static T Instantiate<T>(T original) where T : Object => Host.Clone(original, null, false, null, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Host.Clone(original, parent, false, null, default);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => Host.Clone(original, parent, worldPositionStays, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Host.Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Host.Clone(original, parent, true, position, rotation);

        public static T FindObjectOfType<T>()
        {
            var all = Host.Live<T>();
            return all.Count > 0 ? all[0] : default;
        }

        public static T[] FindObjectsOfType<T>() => Host.Live<T>().ToArray();

        internal static List<T> LiveComponents<T>() where T : Component => Host.Live<T>();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            // Null serialized fields are filled, but no Awake or OnEnable is sent, whereas Unity's
            // CreateInstance calls both on the new object before returning it.
            var s = (ScriptableObject)Activator.CreateInstance(type, true);
            Host.Defaults(s, 0);
            return s;
        }
    }

    public enum SendMessageOptions { DontRequireReceiver }

    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
        public RuntimeInitializeLoadType loadType { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public abstract class PropertyAttribute : Attribute { }
    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    public sealed class ExecuteInEditMode : Attribute { }

    public sealed class RangeAttribute : PropertyAttribute
    {
        /// <summary>
        /// Both bounds are dropped, whereas Unity's RangeAttribute keeps them in its min and max
        /// fields for the inspector slider.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    public class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute(float height) { }
    }

    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip) { }
    }
}
