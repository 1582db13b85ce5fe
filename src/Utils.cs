/// <summary>
/// Small helpers shared by the board code.
/// </summary>
public static class Utils
{
    /// <summary>
    /// Modulo that is never negative: mod(-2, 9) is 7.
    /// </summary>
    public static int mod(int value, int modulus)
    {
        return ((value % modulus) + modulus) % modulus;
    }
}
