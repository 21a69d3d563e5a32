using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbObjectXDataReader
    {
        internal static ResultBuffer GetXData(DBObject dbObject) => dbObject.XData;
    }
}
