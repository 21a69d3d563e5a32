using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class SingletonHolder03914
    {
        internal static string GetBingKey() => Bing_Helper.getBingKey();
    }
}
