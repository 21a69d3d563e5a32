namespace Singletons
{
    internal static class Sentinel1053
    {
        internal static byte ToByte(int value) => System.Convert.ToByte(value);
    }
}
