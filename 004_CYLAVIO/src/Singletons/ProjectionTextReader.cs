namespace Singletons
{
    internal static class ProjectionTextReader
    {
        internal static string GetProjectionText(ShapeExportModel model) => model.ProjectionText;
    }
}
