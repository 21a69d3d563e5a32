using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbTextContentReader
    {
        internal static string GetValue(DBText text) => text.TextString;
    }
}
