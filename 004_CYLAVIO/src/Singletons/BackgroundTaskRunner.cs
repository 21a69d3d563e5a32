using System.Threading.Tasks;
using System;

namespace Singletons
{
    internal static class BackgroundTaskRunner
    {
        internal static Task Run(Func<Task> function) => Task.Run(function);
    }
}
