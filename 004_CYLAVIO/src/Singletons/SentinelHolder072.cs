using Teigha.DatabaseServices;
using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal static class SentinelHolder072
    {
        internal static Line ToLine(CutLine line) => line.toLine();
    }
}
