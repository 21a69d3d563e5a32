using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder944
    {
        internal static List<DBText> Call() => new List<DBText>();
        internal static List<DBText> CreateTextList() => new List<DBText>();
    }
}
