using System;
using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class SingletonHolder0623
    {
        internal static void SetCreated(TinMetadataHelper.TinMetadata metadata, DateTime time) => metadata.Created = time;
    }
}
