namespace Singletons
{
    internal static class SingletonHolder07011
    {
        internal static CYLAVIO.Views.Bing_Views.BingKey_View CreateKeyView(string key) => new CYLAVIO.Views.Bing_Views.BingKey_View(key);
    }
}
