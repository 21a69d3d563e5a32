using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LineParallelOffsetter
    {
        // The line moved sideways by the distance (the one offset curve of a line).
        internal static Line Offset(Line line, double distance) => (Line)line.GetOffsetCurves(distance)[0];
    }
}
