using System.Runtime.CompilerServices;

namespace Singletons
{
    internal static class AsyncBuilderFactoryVm
    {
        internal static AsyncTaskMethodBuilder Invoke() => AsyncTaskMethodBuilder.Create();
    }
}
