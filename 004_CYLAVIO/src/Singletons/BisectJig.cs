using System;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    /// <summary>
    /// Drags a line from the base point along the bisector angle; its length is how far the cursor
    /// lies along that direction.
    /// </summary>
    internal class BisectJig : EntityJig
    {
        private readonly Point3d basePoint;
        private readonly Vector3d direction;
        private Point3d cursor;

        public BisectJig(Point3d basePoint, double angle) : base(new Line(basePoint, basePoint))
        {
            this.basePoint = basePoint;
            direction = new Vector3d(Math.Cos(angle), Math.Sin(angle), 0);
            cursor = basePoint;
        }

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            JigPromptPointOptions options = new JigPromptPointOptions("\nSpecify the bisector's end point:");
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
            ((Line)Entity).EndPoint = basePoint + direction * direction.DotProduct(cursor - basePoint);
            return true;
        }

        public Line getSally() => (Line)Entity;
    }
}
