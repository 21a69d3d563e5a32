using LanlaZa.EditorInput;
using Teigha.Geometry;

namespace Singletons
{
    internal static class PromptUseDefaultSetter
    {
        internal static void SetBasePoint(PromptPointOptions options, Point3d basePoint) => options.BasePoint = basePoint;
    }
}
