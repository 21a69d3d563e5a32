/*
 * Decides a match by comparing the entity's ObjectId with TargetEntity's ObjectId, so object
 * identity is the only test.
 */
using Teigha.DatabaseServices;

namespace CYLAVIO.Commands
{
    public partial class Analysis_Commands
    {
        private sealed partial class EntityIdMatcher
        {
            internal bool MatchesTarget(Entity entity) => entity.ObjectId == TargetEntity.ObjectId;
        }
    }
}
