using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EntityColorIndexReader
    {
        internal static int GetNormal(DBObject obj) => ((Entity)obj).ColorIndex;
    }
}
