using CYLAVIO.Extensions;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylinePickPrompter
    {
        // the picked polyline, or a null id
        internal static ObjectId SelectEntity(string message) => UserInput.getPolylineFromUser(message);
    }
}
