using CYLAVIO.Settings;
using Teigha.DatabaseServices;

namespace CYLAVIO.Extensions
{
    public static class ParcelExtensions
    {
        /// <summary>
        /// The parcel id, area and units stored in the entity's parcel xdata (the layout
        /// setXdataForParcel writes), or nulls when it has none.
        /// </summary>
        public static (string name, string area, string units) GetParcelNameAndPosition(this ObjectId id)
        {
            ResultBuffer rb = id.getXdata(XdataApps.LOT_SD_XDataAppName);
            if (rb == null)
                return (null, null, null);
            TypedValue[] values = rb.AsArray();
            if (values.Length < 4)
                return (null, null, null);
            return (values[1].Value.ToString(), values[2].Value.ToString(), values[3].Value.ToString());
        }
    }
}
