// Stand-in for Polybrush's types (z_BrushMirror, z_Direction, z_AttributeLayout): plain, enough for the game's code to run.
using System;

namespace Polybrush
{
    [Flags]
    public enum z_BrushMirror
    {
        None = 0,
        X = 1,
        Y = 2,
        Z = 4
    }

    public enum z_Direction
    {
        Up,
        Right,
        Forward
    }

    // One shader property that a brush paints into a mesh channel.
    [Serializable]
    public class z_AttributeLayout { }
}
