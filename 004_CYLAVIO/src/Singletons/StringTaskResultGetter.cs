namespace Singletons
{
    internal static class StringTaskResultGetter
    {
        internal static string GetResult(System.Threading.Tasks.Task<string> task) => task.Result;
    }
}
