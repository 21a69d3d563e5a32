using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder923
    {
        internal static string GetTextString(DBText text) => text.TextString;
    }
}
