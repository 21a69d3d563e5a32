using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbTextListFactory
    {
        internal static List<DBText> Call() => new List<DBText>();
        internal static List<DBText> CreateTextList() => new List<DBText>();
    }
}
