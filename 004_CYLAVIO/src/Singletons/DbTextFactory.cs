using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbTextFactory
    {
        internal static DBText Create2() => new DBText();
    }
}
