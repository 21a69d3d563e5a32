using Teigha.DatabaseServices;

namespace CYLAVIO
{
    public partial class Drawing
    {
        /// <summary>
        /// A north arrow block's name, X scale and rotation in degrees, as GetNorthArrowProp reads them.
        /// </summary>
        public struct NorthArrowProp
        {
            public string name;
            public double scale;
            public double rotation;
        }
    }

    /// <summary>
    /// Constants of the drawing helpers.
    /// </summary>
    public static class AppConstants
    {
        // The north arrow block's own name is not in the project; GetNorthArrowProp reads any
        // block the same way whatever its name.
        public const string NORTH_BLOCK_NAME = "";
        public const string VBCRLF = "\r\n";
    }

    public static class DBObjectNullExtensions
    {
        /// <summary>True when no object was opened (a failed cast or lookup gave null).</summary>
        public static bool IsNull(this DBObject obj) => obj == null;
    }
}
