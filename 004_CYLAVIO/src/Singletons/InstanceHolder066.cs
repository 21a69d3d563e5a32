using CYLAVIO.BRIVOBEX;

namespace Singletons
{
    internal static class InstanceHolder066
    {
        internal static void Invoke(SCLKEY key, UserStatus status) => key.AssignReflectionProperty(ErrorPrompt.CLNT14, status);
    }
}
