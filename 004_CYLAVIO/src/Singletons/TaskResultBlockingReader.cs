using System.Threading.Tasks;

namespace Singletons
{
    internal static class TaskResultBlockingReader
    {
        internal static T GetResult<T>(Task<T> task) => task.Result;
    }
}
