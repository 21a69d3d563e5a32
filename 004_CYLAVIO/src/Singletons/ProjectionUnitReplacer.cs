namespace Singletons
{
    internal static class ProjectionUnitReplacer
    {
        // The unit entry of the projection text is replaced by the unit definition built for the export.
        internal static string BuildProjection(string projectionText, string unitLabel, string unitDefinition) => projectionText.Replace(unitLabel, unitDefinition);
    }
}
