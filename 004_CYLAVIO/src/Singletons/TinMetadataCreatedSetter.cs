using System;
using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class TinMetadataCreatedSetter
    {
        internal static void SetCreated(TinMetadataHelper.TinMetadata metadata, DateTime time) => metadata.Created = time;
    }
}
