using System.Threading.Tasks;
using System;

namespace Singletons
{
    internal static class Xenon
    {
        internal static Task Run(Func<Task> function) => Task.Run(function);
    }
}
