using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EntityColorIndexReader
    {
        internal static int GetColorIndex(DBObject obj) => ((Entity)obj).ColorIndex;
    }
}
