using System;

namespace Singletons
{
    internal static class ConsoleMessageWriter
    {
        internal static void Invoke(string message) => Console.WriteLine(message);
        internal static void ShowMessage(string message) => Console.WriteLine(message);
        internal static void WriteLine(string message) => Console.WriteLine(message);
    }
}
