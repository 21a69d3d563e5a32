using System.Threading.Tasks;

namespace Singletons
{
    internal static class BlockingTaskWaiter
    {
        internal static void Wait(Task task) => task.Wait();
    }
}
