using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    /// <summary>
    /// Drags the given arc from the start point to the end point through the cursor; the prompt's
    /// rubber band runs from the end point.
    /// </summary>
    internal class ArcPointJig : EntityJig
    {
        private readonly Point3d basePoint;
        private readonly Point3d startPoint;
        private readonly Point3d endPoint;
        private Point3d cursor;

        public ArcPointJig(Arc arc, Point3d startPoint, Point3d endPoint) : base(arc)
        {
            basePoint = endPoint;
            this.startPoint = startPoint;
            this.endPoint = endPoint;
            cursor = basePoint;
        }

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            JigPromptPointOptions options = new JigPromptPointOptions("\nSpecify a point on the arc:");
            options.BasePoint = basePoint;
            options.UseBasePoint = true;
            PromptPointResult result = prompts.AcquirePoint(options);
            if (result.Status != PromptStatus.OK)
                return SamplerStatus.Cancel;
            if (result.Value.Equals(cursor))
                return SamplerStatus.NoChange;
            cursor = result.Value;
            return SamplerStatus.OK;
        }

        protected override bool Update()
        {
            CircularArc3d geArc = new CircularArc3d(startPoint, cursor, endPoint);
            Arc arc = (Arc)Entity;
            arc.Center = geArc.Center;
            arc.Normal = geArc.Normal;
            arc.Radius = geArc.Radius;
            arc.StartAngle = geArc.StartAngle;
            arc.EndAngle = geArc.EndAngle;
            return true;
        }
    }
}
