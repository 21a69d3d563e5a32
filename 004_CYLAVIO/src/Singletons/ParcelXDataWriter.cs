using CYLAVIO.Extensions;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ParcelXDataWriter
    {
        internal static void WriteXData(ObjectId id, string units, string plotId) => id.setXdataForParcel(units, plotId);
    }
}
