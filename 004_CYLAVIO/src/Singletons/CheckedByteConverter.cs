namespace Singletons
{
    internal static class CheckedByteConverter
    {
        internal static byte ToByte(int value) => System.Convert.ToByte(value);
    }
}
