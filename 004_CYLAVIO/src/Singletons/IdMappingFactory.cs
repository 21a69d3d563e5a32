using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class IdMappingFactory
    {
        internal static IdMapping CreateIdMapping() => new IdMapping();
    }
}
