using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbTextStringGetter
    {
        internal static string GetTextString(DBText text) => text.TextString;
    }
}
