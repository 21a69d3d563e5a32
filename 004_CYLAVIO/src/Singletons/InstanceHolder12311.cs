using System.Threading.Tasks;

namespace Singletons
{
    internal static class InstanceHolder12311
    {
        internal static T GetResult<T>(Task<T> task) => task.Result;
    }
}
