// Stand-in for Unity.Collections' ReadOnly attribute: plain, enough for the game's code to run.
using System;

namespace Unity.Collections
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ReadOnlyAttribute : Attribute
    {
    }
}
