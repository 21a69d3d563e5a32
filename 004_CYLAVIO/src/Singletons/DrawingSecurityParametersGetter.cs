using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DrawingSecurityParametersGetter
    {
        internal static SecurityParameters GetSecurityParameters(Database database) => database.SecurityParameters;
    }
}
