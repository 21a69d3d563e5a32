using CYLAVIO.Extensions;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DocumentXrecordReader
    {
        internal static ResultBuffer ReadData(Document document, string dictName, string key) => document.GetXrecord(dictName, key);
        internal static ResultBuffer ReadDictionaryData(Document document, string dictName, string key) => document.GetXrecord(dictName, key);
        internal static ResultBuffer ReadRecord(Document document, string dictName, string key) => document.GetXrecord(dictName, key);
        internal static ResultBuffer ReadXRecord(Document document, string dictName, string key) => document.GetXrecord(dictName, key);
    }
}
