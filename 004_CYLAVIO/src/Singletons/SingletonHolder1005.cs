using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder1005
    {
        internal static DBText Create2() => new DBText();
    }
}
