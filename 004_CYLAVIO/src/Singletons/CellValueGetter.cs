namespace Singletons
{
    internal static class CellValueGetter
    {
        internal static double Get(SectionVolume volume) => volume.elevation;
        internal static double GetValue(SectionVolume volume) => volume.elevation;
    }
}
