using System.Collections.Generic;

namespace Singletons
{
    internal static class Holder0692
    {
        internal static List<SectionVolume> CreateVolumeList() => new List<SectionVolume>();
    }
}
