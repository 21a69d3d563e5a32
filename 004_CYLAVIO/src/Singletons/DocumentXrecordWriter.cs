using CYLAVIO.Extensions;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DocumentXrecordWriter
    {
        internal static void Invoke(Document document, string dictName, string xrecName, ResultBuffer data) => document.addXrecordData(dictName, xrecName, data);
    }
}
