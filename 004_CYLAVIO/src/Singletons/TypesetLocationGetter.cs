using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TypesetLocationGetter
    {
        internal static string GetStyleSource() => CYLAVIO.Session.Get_TYPESET_LOC();
        internal static string Invoke() => CYLAVIO.Session.Get_TYPESET_LOC();
        internal static string cb2603c5fecef6b8f9effeb25ba4bab3c() => CYLAVIO.Session.Get_TYPESET_LOC();
    }
}
