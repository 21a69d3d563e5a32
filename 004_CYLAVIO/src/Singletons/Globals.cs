using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Globals
    {
        /// <summary>The height for new labels, in drawing units: the drawing's default text size.</summary>
        internal static double calcTextHeightToUnits() => HostApplicationServices.WorkingDatabase.Textsize;

        /// <summary>The margin kept around drawn extents: one label height.</summary>
        internal static double reservedExtent => calcTextHeightToUnits();
    }
}
