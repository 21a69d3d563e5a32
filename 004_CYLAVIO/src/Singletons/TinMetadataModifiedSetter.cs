using System;
using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class TinMetadataModifiedSetter
    {
        internal static void SetModified(TinMetadataHelper.TinMetadata metadata, DateTime time) => metadata.Modified = time;
    }
}
