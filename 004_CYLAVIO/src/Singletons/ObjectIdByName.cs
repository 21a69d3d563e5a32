using CYLAVIO.Extensions;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ObjectIdByName
    {
        // The TIN is picked by one of its faces; the prompt text is the message given.
        internal static ObjectId Find(string message) => UserInput.get3DFaceFromUser(message);
        internal static ObjectId Select(string message) => UserInput.get3DFaceFromUser(message);
        // The id of the named layer of the working drawing, or Null when it has no such layer.
        internal static ObjectId GetId(string layerName)
        {
            var layers = (LayerTable)HostApplicationServices.WorkingDatabase.LayerTableId.GetObject(OpenMode.ForRead);
            return layers.Has(layerName) ? layers[layerName] : ObjectId.Null;
        }
    }
}
