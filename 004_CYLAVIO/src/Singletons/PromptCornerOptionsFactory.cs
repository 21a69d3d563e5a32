using LanlaZa.EditorInput;
using Teigha.Geometry;

namespace Singletons
{
    internal static class PromptCornerOptionsFactory
    {
        internal static PromptCornerOptions CreateCornerOptions(string message, Point3d basePoint) => new PromptCornerOptions(message, basePoint);
    }
}
