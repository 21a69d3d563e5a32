using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TypesetLocationGetter
    {
        internal static string GetStyleSource() => CYLAVIO.Session.Get_TYPESET_LOC();
        internal static string Invoke() => CYLAVIO.Session.Get_TYPESET_LOC();
    }
}
