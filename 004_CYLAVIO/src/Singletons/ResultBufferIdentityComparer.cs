using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ResultBufferIdentityComparer
    {
        internal static bool IsNull(ResultBuffer a, ResultBuffer b) => a == b;
    }
}
