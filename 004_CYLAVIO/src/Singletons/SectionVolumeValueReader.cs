namespace Singletons
{
    internal static class SectionVolumeValueReader
    {
        internal static double Get(SectionVolume volume) => volume.Volume;
        internal static double GetValue(SectionVolume volume) => volume.Volume;
    }
}
