using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class SelfHolder065
    {
        internal static double GetSize(CartoAlignSheet sheet) => sheet.height;
    }
}
