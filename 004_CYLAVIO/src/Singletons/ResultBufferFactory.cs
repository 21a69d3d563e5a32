using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ResultBufferFactory
    {
        internal static ResultBuffer Create() => new ResultBuffer();
        internal static ResultBuffer CreateBuffer() => new ResultBuffer();
        internal static ResultBuffer CreateResultBuffer() => new ResultBuffer();
        internal static ResultBuffer Invoke() => new ResultBuffer();
    }
}
