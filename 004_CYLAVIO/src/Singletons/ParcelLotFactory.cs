using Teigha.DatabaseServices;
using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal static class ParcelLotFactory
    {
        internal static Lot CreateLot(ResultBuffer xdata, ObjectId id) => new Lot(xdata, id);
    }
}
