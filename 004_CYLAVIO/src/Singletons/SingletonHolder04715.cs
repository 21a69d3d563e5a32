using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder04715
    {
        internal static string GetValue(DBText text) => text.TextString;
    }
}
