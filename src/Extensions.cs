using UnityEngine;

/// <summary>
/// Static class with helper methods
/// </summary>
public static class Extensions
{
    /// <summary>
    /// Returns a modulo result with the sign of the divisor
    /// </summary>
    public static int Mod(this int a, int n)
    {
        if (n == 0) throw new System.ArgumentOutOfRangeException("n", "(a mod 0) is undefined.");

        int r = a % n;
        // Example: Mod(-1, 4) has a remainder of -1 and returns 3. Mod(1, -4) returns -3.
        return ((n > 0 && r < 0) || (n < 0 && r > 0)) ? r + n : r;
    }

    /// <summary>
    /// Returns in negative values for angles between 180-360 degress
    /// </summary>
    public static float GetNegativeEulerAngles(float eulerAngle)
    {
        // Example: 270 becomes -90. Exactly 180 stays 180.
        return eulerAngle > 180 ? eulerAngle - 360 : eulerAngle;
    }
}
