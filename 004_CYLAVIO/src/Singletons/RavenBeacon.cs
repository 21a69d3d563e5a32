using System.Collections.Generic;
using System;

namespace Singletons
{
    internal static class RavenBeacon
    {
        internal static List<string> FindAll(List<string> list, Predicate<string> match) => list.FindAll(match);
    }
}
