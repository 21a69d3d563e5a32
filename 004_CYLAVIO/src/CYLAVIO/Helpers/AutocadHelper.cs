using CYLAVIO.Extensions;
using Singletons;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Helpers
{
    /// <summary>The drawing and prompt steps TinEditingService takes, under the names it calls them.</summary>
    public static class AutocadHelper
    {
        /// <summary>The number entered, the suggested one on Enter, cancelValue when cancelled.</summary>
        public static double PromptDouble(string message, double suggested, double cancelValue) => DoubleValuePrompter.PromptDouble(message, suggested, cancelValue);

        public static Entity OpenEntity(ObjectId id) => id.GetObject(OpenMode.ForRead) as Entity;

        public static Polyline LineToPolyline(Line line) => line.ConvertToPolyline();

        public static Point3dCollection GetPolyline3dPoints(ObjectId id) => ((Polyline3d)OpenEntity(id)).Points();

        public static Polyline ToPolyline(Point3dCollection points) => points.getPolyline();

        public static ResultBuffer GetXDataForApplication(ObjectId id, string appName) => id.getXdata(appName);

        public static Point3dCollection GetPoint3dCollection(Polyline polyline) => polyline.get3DPointCollection();
    }
}
