namespace Singletons
{
    internal static class BingKeyViewFactory
    {
        internal static CYLAVIO.Views.Bing_Views.BingKey_View CreateKeyView(string key) => new CYLAVIO.Views.Bing_Views.BingKey_View(key);
    }
}
