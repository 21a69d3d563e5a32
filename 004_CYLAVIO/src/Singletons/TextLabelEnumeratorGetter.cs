using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TextLabelEnumeratorGetter
    {
        internal static List<DBText>.Enumerator GetEnumerator(List<DBText> labels) => labels.GetEnumerator();
    }
}
