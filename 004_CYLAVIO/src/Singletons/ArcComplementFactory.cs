using CYLAVIO.Helpers;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ArcComplementFactory
    {
        internal static Arc CreateComplement(Arc arc) => CurveComplementHelper.GetComplementOfArc(arc);
    }
}
