using CYLAVIO.Helpers;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder013
    {
        internal static Arc CreateComplement(Arc arc) => CurveComplementHelper.GetComplementOfArc(arc);
    }
}
