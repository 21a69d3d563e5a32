using System.Threading.Tasks;
using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class BingKeyValidator
    {
        internal static Task<bool> ValidateKeyAsync(string key) => Bing_Helper.validateKey(key);
    }
}
