using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Holder1322
    {
        internal static List<XSection> cb2603c5fecef6b8f9effeb25ba4bab3c() => new List<XSection>();
    }
}
