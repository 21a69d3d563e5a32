using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ResultBufferIdentityComparer
    {
        internal static bool AreSame(ResultBuffer a, ResultBuffer b) => a == b;
    }
}
