using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SentinelHolder059
    {
        internal static ResultBuffer GetXData(DBObject dbObject) => dbObject.XData;
    }
}
