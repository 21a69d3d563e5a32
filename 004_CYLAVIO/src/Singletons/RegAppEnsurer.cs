namespace Singletons
{
    internal static class RegAppEnsurer
    {
        // Makes sure the drawing has the registered application named.
        internal static void Invoke(string appName) => CYLAVIO.Utils.AssureRegApp(appName);
        internal static void Register(string appName) => CYLAVIO.Utils.AssureRegApp(appName);
        internal static void RegisterApp(string appName) => CYLAVIO.Utils.AssureRegApp(appName);
        internal static void RegisterApplication(string appName) => CYLAVIO.Utils.AssureRegApp(appName);
    }
}
