using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class VelvetBeacon
    {
        internal static void SetTextStyle(DBText text, ObjectId styleId) => text.TextStyleId = styleId;
        internal static void SetTextStyleId(DBText text, ObjectId styleId) => text.TextStyleId = styleId;
    }
}
