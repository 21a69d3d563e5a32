using OSGeo.OGR;

namespace CYLAVIO.Helpers
{
    public partial class GdalShapefileReader
    {
        /// <summary>The feature's value of the named field as text, or null when it has no such field.</summary>
        private static string GetFeatureField(Feature feature, string fieldName)
        {
            if (string.IsNullOrEmpty(fieldName))
                return null;
            int index = feature.GetFieldIndex(fieldName);
            return index < 0 ? null : feature.GetFieldAsString(index);
        }
    }
}
