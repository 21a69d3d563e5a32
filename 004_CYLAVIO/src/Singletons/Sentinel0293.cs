using System.Threading.Tasks;

namespace Singletons
{
    internal static class Sentinel0293
    {
        internal static void Wait(Task task) => task.Wait();
    }
}
