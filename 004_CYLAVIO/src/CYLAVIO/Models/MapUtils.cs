using CYLAVIO.Extensions;
using LanlaZa.ApplicationServices;

namespace CYLAVIO.Models
{
    public static class MapUtils
    {
        /// <summary>The drawing's coordinate system and its unit, as the drawing stores them.</summary>
        public static (Projection, UnitLANNODEX) GetProjectionWithUnit(Document doc)
        {
            var (projection, unit, _) = doc.getCurrentCRSFullData();
            return (projection, unit);
        }
    }
}
