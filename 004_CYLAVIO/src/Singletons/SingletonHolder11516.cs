using CYLAVIO.Extensions;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder11516
    {
        // the picked polyline, or a null id
        internal static ObjectId SelectEntity(string message) => UserInput.getPolylineFromUser(message);
    }
}
