using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class TblrBoundsInitializer
    {
        internal static void Initialize(ref TBLR value, double top, double bottom, double left, double right) => value = new TBLR(top, bottom, left, right);
    }
}
