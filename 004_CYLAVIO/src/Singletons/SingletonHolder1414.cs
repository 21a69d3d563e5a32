using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder1414
    {
        internal static Database GetDatabase(ref ObjectId id) => id.Database;
    }
}
