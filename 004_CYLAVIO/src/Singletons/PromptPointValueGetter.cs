using LanlaZa.EditorInput;
using Teigha.Geometry;

namespace Singletons
{
    internal static class PromptPointValueGetter
    {
        internal static Point3d GetPointValue(PromptPointResult result) => result.Value;
        internal static Point3d GetResultValue(PromptPointResult result) => result.Value;
        internal static Point3d GetValue(PromptPointResult result) => result.Value;
    }
}
