using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbObjectXDataSetter
    {
        internal static void SetXData(DBObject obj, ResultBuffer xdata) => obj.XData = xdata;
    }
}
