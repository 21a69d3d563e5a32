namespace Singletons
{
    internal static class SharedHolder0312
    {
        internal static double Get(SectionVolume volume) => volume.Volume;
        internal static double GetValue(SectionVolume volume) => volume.Volume;
    }
}
