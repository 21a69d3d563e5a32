using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbTextStringSetter
    {
        internal static void Invoke(DBText text, string value) => text.TextString = value;
        internal static void SetText(DBText text, string value) => text.TextString = value;
        internal static void SetTextString(DBText text, string value) => text.TextString = value;
    }
}
