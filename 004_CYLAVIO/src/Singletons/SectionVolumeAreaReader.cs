namespace Singletons
{
    internal static class SectionVolumeAreaReader
    {
        internal static double Get(SectionVolume volume) => volume.Area2d;
        internal static double GetValue(SectionVolume volume) => volume.Area2d;
    }
}
