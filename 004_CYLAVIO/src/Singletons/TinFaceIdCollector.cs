using CYLAVIO.Helpers;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TinFaceIdCollector
    {
        internal static ObjectIdCollection Collect(string tinName) => Tin_Helper.getTriangleIds(tinName);
        internal static ObjectIdCollection CollectIds(string tinName) => Tin_Helper.getTriangleIds(tinName);
        internal static ObjectIdCollection GetFaceIds(string tinName) => Tin_Helper.getTriangleIds(tinName);
        internal static ObjectIdCollection GetObjectIds(string tinName) => Tin_Helper.getTriangleIds(tinName);
        internal static ObjectIdCollection GetSurfaceFaceIds(string tinName) => Tin_Helper.getTriangleIds(tinName);
        internal static ObjectIdCollection GetTinFaceIds(string tinName) => Tin_Helper.getTriangleIds(tinName);
    }
}
