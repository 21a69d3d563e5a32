using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal partial class SymbolPlacer
    {
        /// <summary>
        /// The selectors DrawLegend sizes the legend with: an entry counts when it is ticked, and
        /// its label code is the length of the label drawn for it (block name, line layer name,
        /// hatch pattern name).
        /// </summary>
        private sealed class GroupSelectors
        {
            public static readonly GroupSelectors Default = new GroupSelectors();

            public bool BlockEntryIsValid(BlockEntry entry) => entry.IsSelected;
            public bool LineEntryIsValid(lineEntry entry) => entry.IsSelected;
            public bool HatchEntryIsValid(HatchEntry entry) => entry.IsSelected;
            public int BlockEntryCode(BlockEntry entry) => (entry.name ?? "").Length;
            public int LineEntryCode(lineEntry entry) => (entry.LayerName ?? "").Length;
            public int HatchEntryCode(HatchEntry entry) => (entry.HatchName ?? "").Length;
        }
    }
}
