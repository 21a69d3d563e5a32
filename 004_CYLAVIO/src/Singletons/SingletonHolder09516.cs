using System.Reflection;

namespace Singletons
{
    internal static class SingletonHolder09516
    {
        internal static Assembly GetAssembly() => Assembly.GetExecutingAssembly();
        internal static Assembly GetExecutingAssembly() => Assembly.GetExecutingAssembly();
        internal static Assembly Invoke() => Assembly.GetExecutingAssembly();
    }
}
