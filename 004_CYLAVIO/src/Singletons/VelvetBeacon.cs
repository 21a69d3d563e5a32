using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class VelvetBeacon
    {
        internal static void SetTextStyle(DBText text, ObjectId textStyleId) => text.TextStyleId = textStyleId;
        internal static void SetTextStyleId(DBText text, ObjectId textStyleId) => text.TextStyleId = textStyleId;
        internal static void c1a8c568b5b03345b26cc839fbae76844(DBText text, ObjectId textStyleId) => text.TextStyleId = textStyleId;
    }
}
