using Teigha.DatabaseServices;
using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal static class CutLineToLineConverter
    {
        internal static Line ToLine(CutLine line) => line.toLine();
    }
}
