using System.Text;

namespace Singletons
{
    internal static class SingletonHolder13017
    {
        internal static byte[] GetBytes(Encoding encoding, string text) => encoding.GetBytes(text);
    }
}
