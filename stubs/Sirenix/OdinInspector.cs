// Stand-in for Odin Inspector (Sirenix.OdinInspector attributes and SerializedMonoBehaviour, Sirenix.Serialization.OdinSerialize): plain, enough for the game's code to run.
using System;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class BoxGroupAttribute : Attribute
    {
        /// <summary>
        /// Every argument is dropped here, whereas Odin keeps the group name, label settings and
        /// order, and uses them to lay members out in its inspector.
        /// </summary>
        public BoxGroupAttribute(string group, bool showLabel = true, bool centerLabel = false, float order = 0) { }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class HorizontalGroupAttribute : Attribute
    {
        public HorizontalGroupAttribute(string group) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonGroupAttribute : Attribute
    {
        public ButtonGroupAttribute(string group) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute() { }
        public ButtonAttribute(string name) { }
    }

    public class HideLabelAttribute : Attribute { }

    public class ReadOnlyAttribute : Attribute { }

    public class TableListAttribute : Attribute { }

    public class ShowIfAttribute : Attribute
    {
        public ShowIfAttribute(string condition, bool animate = true) { }
    }

    public class MinMaxSliderAttribute : Attribute
    {
        public MinMaxSliderAttribute(float minValue, float maxValue, bool showFields = false) { }
    }

    // Odin serializes what Unity cannot (dictionaries); here a plain MonoBehaviour.
    public class SerializedMonoBehaviour : MonoBehaviour { }
}

namespace Sirenix.Serialization
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class OdinSerializeAttribute : Attribute { }
}
