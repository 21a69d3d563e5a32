using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder01613
    {
        internal static ObjectId cb2603c5fecef6b8f9effeb25ba4bab3c(string handle) => HostApplicationServices.WorkingDatabase.GetObjectId(false, new Handle(System.Convert.ToInt64(handle, 16)), 0);
    }
}
