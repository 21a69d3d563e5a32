using System.Collections.Generic;
using System;

namespace Singletons
{
    internal static class StringListMatchFinder
    {
        internal static List<string> FindAll(List<string> list, Predicate<string> match) => list.FindAll(match);
    }
}
