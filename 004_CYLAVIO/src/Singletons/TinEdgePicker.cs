using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal static class TinEdgePicker
    {
        internal static SP_Line SelectLine(string tinName) => CYLAVIO.Helpers.TinMetadataHelper.SelectEdgeFromFaceUsingPickedPoint(tinName);
    }
}
