using CYLAVIO.Helpers;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LotDistFactory
    {
        internal static lotDist Create(double distance, ObjectId id) => new lotDist(distance, id);
    }
}
