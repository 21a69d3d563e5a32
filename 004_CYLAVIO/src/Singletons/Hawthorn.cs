using CYLAVIO.Models;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Hawthorn
    {
        internal static ObjectId GetId(TextStyleData style) => CYLAVIO.Drawing.createTextStyle(style);
        internal static ObjectId GetObjectId(TextStyleData style) => CYLAVIO.Drawing.createTextStyle(style);
        internal static ObjectId GetStyleId(TextStyleData style) => CYLAVIO.Drawing.createTextStyle(style);
        internal static ObjectId GetTextStyleId(TextStyleData style) => CYLAVIO.Drawing.createTextStyle(style);
        // A handle written as hexadecimal text, looked up in the working drawing.
        internal static ObjectId GetObjectId(string handle) => HostApplicationServices.WorkingDatabase.GetObjectId(false, new Handle(System.Convert.ToInt64(handle, 16)), 0);
    }
}
