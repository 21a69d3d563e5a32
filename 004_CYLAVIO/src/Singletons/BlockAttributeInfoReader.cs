using System.Collections.Generic;
using CYLAVIO.Extensions;
using CYLAVIO.Models;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class BlockAttributeInfoReader
    {
        internal static List<AttrInfo> GetAttributes(BlockReference block) => block.getAttrInfos();
    }
}
