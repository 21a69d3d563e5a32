using System.Threading.Tasks;
using System;

namespace Singletons
{
    internal static class TaskContinuationAttacher
    {
        internal static Task ContinueWith(Task task, Action<Task> continuation) => task.ContinueWith(continuation);
    }
}
