using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class StateHolder86
    {
        internal static IdMapping CreateIdMapping() => new IdMapping();
    }
}
