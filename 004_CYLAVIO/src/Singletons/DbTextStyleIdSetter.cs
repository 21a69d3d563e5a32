using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbTextStyleIdSetter
    {
        internal static void SetTextStyle(DBText text, ObjectId textStyleId) => text.TextStyleId = textStyleId;
        internal static void SetTextStyleId(DBText text, ObjectId textStyleId) => text.TextStyleId = textStyleId;
    }
}
