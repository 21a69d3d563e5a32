namespace Singletons
{
    internal static class SingletonHolder0467
    {
        internal static string GetResult(System.Threading.Tasks.Task<string> task) => task.Result;
    }
}
