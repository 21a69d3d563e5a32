using LanlaZa.EditorInput;
using Teigha.Geometry;

namespace Singletons
{
    internal static class SingletonHolder664
    {
        internal static PromptCornerOptions CreateCornerOptions(string message, Point3d basePoint) => new PromptCornerOptions(message, basePoint);
    }
}
