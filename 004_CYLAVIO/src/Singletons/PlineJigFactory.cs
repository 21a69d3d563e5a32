using CYLAVIO.JIGS;
using Teigha.Geometry;

namespace Singletons
{
    internal static class PlineJigFactory
    {
        internal static PlineJig CreateJig(Matrix3d ucs) => new PlineJig(ucs);
    }
}
