using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class HandleListFactory
    {
        internal static List<Handle> CreateHandleList() => new List<Handle>();
    }
}
