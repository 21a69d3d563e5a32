using System.Threading;

namespace Singletons
{
    internal static class SingletonHolder03118
    {
        internal static CancellationToken GetToken(CancellationTokenSource source) => source.Token;
    }
}
