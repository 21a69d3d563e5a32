using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Singletons
{
    internal static class JTokenEnumeratorFactory
    {
        internal static IEnumerator<JToken> GetEnumerator(IEnumerable<JToken> tokens) => tokens.GetEnumerator();
    }
}
