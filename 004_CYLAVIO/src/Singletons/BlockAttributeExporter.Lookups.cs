using System;
using System.Linq;
using CYLAVIO.Views.Export_Views;
using Teigha.DatabaseServices;
using Teigha.Runtime;

namespace Singletons
{
    /// <summary>
    /// Holds the request of the block export window; a block reference matches when it is an
    /// insert of the block chosen there.
    /// </summary>
    internal sealed class BlockNameFilter
    {
        public ExportBlocks_VM Target;

        internal bool MatchesBlockName(BlockReference block) => block != null && BlockReferenceNameReader.GetBlockName(block) == ExportSelectedBlockReader.GetSource(Target).name;
    }

    internal partial class BlockAttributeExporter
    {
        /// <summary>
        /// The transaction the block export opens its block references through.
        /// </summary>
        internal sealed class BlockLookup
        {
            public Transaction transaction;

            internal BlockReference GetBlockReference(ObjectId objectId) => BlockAttributeExporter.GetBlockReference(objectId, transaction);
        }

        /// <summary>
        /// The predicates and selectors the block and shape exports hand to their LINQ queries.
        /// </summary>
        internal sealed class DelegateCache
        {
            public static readonly DelegateCache Instance = new DelegateCache();
            public static Func<ObjectId, bool> BlockIdPredicate;

            internal bool IsNamedBlock(ObjectId objectId) => objectId.ObjectClass.IsDerivedFrom(RXObject.GetClass(typeof(BlockReference)));

            internal string GetBlockName(BlockReference reference) => BlockReferenceNameReader.GetBlockName(reference);

            internal BlockReference FirstBlock(IGrouping<string, BlockReference> group) => group.First();
        }
    }
}
