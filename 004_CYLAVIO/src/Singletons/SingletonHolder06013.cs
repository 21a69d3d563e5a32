using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder06013
    {
        internal static void AddVolume(List<SectionVolume> list, SectionVolume volume) => list.Add(volume);
    }
}
