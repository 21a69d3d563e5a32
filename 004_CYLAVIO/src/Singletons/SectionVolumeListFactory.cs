using System.Collections.Generic;

namespace Singletons
{
    internal static class SectionVolumeListFactory
    {
        internal static List<SectionVolume> CreateVolumeList() => new List<SectionVolume>();
    }
}
