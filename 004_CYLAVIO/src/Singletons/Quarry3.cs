using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class Quarry3
    {
        internal static ShapeFile CreateShapeFile() => new ShapeFile();
    }
}
