using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder02717
    {
        internal static SecurityParameters GetSecurityParameters(Database database) => database.SecurityParameters;
    }
}
