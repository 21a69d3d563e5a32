using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class ShapeFileFactory
    {
        internal static ShapeFile CreateShapeFile() => new ShapeFile();
    }
}
