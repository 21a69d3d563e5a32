using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Yoke
    {
        internal static void SetXData(DBObject obj, ResultBuffer xdata) => obj.XData = xdata;
        internal static void c1a8c568b5b03345b26cc839fbae76844(DBObject obj, ResultBuffer xdata) => obj.XData = xdata;
    }
}
