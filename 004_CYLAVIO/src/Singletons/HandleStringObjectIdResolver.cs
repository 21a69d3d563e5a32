using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class HandleStringObjectIdResolver
    {
        internal static ObjectId GetObjectIdByHandle(string handle) => HostApplicationServices.WorkingDatabase.GetObjectId(false, new Handle(System.Convert.ToInt64(handle, 16)), 0);
    }
}
