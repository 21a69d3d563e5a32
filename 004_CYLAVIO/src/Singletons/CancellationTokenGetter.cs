using System.Threading;

namespace Singletons
{
    internal static class CancellationTokenGetter
    {
        internal static CancellationToken GetToken(CancellationTokenSource source) => source.Token;
    }
}
