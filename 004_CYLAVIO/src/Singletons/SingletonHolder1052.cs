using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class SingletonHolder1052
    {
        internal static Editor GetEditor(Document document) => document.Editor;
    }
}
