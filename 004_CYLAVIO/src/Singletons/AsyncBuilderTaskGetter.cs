using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Singletons
{
    internal static class AsyncBuilderTaskGetter
    {
        internal static Task Invoke(ref AsyncTaskMethodBuilder builder) => builder.Task;
    }
}
