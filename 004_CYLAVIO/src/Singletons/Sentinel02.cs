using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal static class Sentinel02
    {
        internal static SP_Line SelectLine(string tinName) => CYLAVIO.Helpers.TinMetadataHelper.SelectEdgeFromFaceUsingPickedPoint(tinName);
    }
}
