using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class Ivory2
    {
        internal static double GetSize(CartoAlignSheet sheet) => sheet.height;
    }
}
