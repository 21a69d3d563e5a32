using Teigha.DatabaseServices;
using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class TinInfoReader
    {
        internal static (string, double, double) GetTinInfo(ObjectId tinId) => Tin_Helper.getTinInfo(tinId);
        internal static (string, double, double) ReadTinInfo(ObjectId tinId) => Tin_Helper.getTinInfo(tinId);
        internal static (string, double, double) ReadTinXData(ObjectId tinId) => Tin_Helper.getTinInfo(tinId);
    }
}
