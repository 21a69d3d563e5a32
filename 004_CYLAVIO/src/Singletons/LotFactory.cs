using Teigha.DatabaseServices;
using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal static class LotFactory
    {
        internal static Lot CreateLot(string lotId, ObjectId id) => new Lot(lotId, id);
    }
}
