using System;

public static class MathUtils
{
    /// <summary>
    /// a·(x+z)^pow + b·(x+z) + c, as an int.
    /// </summary>
    public static int QuadFunc(int a, int b, int c, int x, int z, int pow)
    {
        return (int)(a * Math.Pow(x + z, pow) + b * (x + z) + c);
    }
}
