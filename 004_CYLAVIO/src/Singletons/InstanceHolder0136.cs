using System.Threading.Tasks;
using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class InstanceHolder0136
    {
        internal static Task<bool> ValidateKeyAsync(string key) => Bing_Helper.validateKey(key);
    }
}
