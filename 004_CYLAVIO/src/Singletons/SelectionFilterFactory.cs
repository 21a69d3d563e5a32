using LanlaZa.EditorInput;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SelectionFilterFactory
    {
        internal static SelectionFilter CreateSelectionFilter(TypedValue[] values) => new SelectionFilter(values);
    }
}
