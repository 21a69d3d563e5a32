using CYLAVIO.Models;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LineAppender
    {
        internal static void Append(baseline line, Line segment) => line.Update(segment);
    }
}
