using System.Collections.Generic;

namespace Singletons
{
    internal static class SectionVolumeListAppender
    {
        internal static void AddVolume(List<SectionVolume> list, SectionVolume volume) => list.Add(volume);
    }
}
