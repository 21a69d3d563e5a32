using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ZirconToken
    {
        internal static int GetNormal(DBObject obj) => ((Entity)obj).ColorIndex;
    }
}
