using Teigha.DatabaseServices;
using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal static class Sentinel1343
    {
        internal static Lot CreateLot(ResultBuffer xdata, ObjectId id) => new Lot(xdata, id);
    }
}
