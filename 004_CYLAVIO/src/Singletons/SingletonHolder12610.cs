using LanlaZa.EditorInput;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder12610
    {
        internal static ObjectId GetObjectId(PromptEntityResult result) => result.ObjectId;
    }
}
