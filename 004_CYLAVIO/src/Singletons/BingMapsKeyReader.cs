using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class BingMapsKeyReader
    {
        internal static string GetBingKey() => Bing_Helper.getBingKey();
    }
}
