using System.Text;

namespace Singletons
{
    internal static class EncodingByteConverter
    {
        internal static byte[] GetBytes(Encoding encoding, string text) => encoding.GetBytes(text);
    }
}
