using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Singletons
{
    internal static class EnumeratorCurrent
    {
        internal static JToken GetCurrent(IEnumerator<JToken> enumerator) => enumerator.Current;
    }
}
