using System.Collections.Generic;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.JIGS
{
    /// <summary>
    /// Draws an outline from its first point (PolylineCommands2): each point given is added with
    /// AddPoint, the polyline follows the cursor, and AddClosePoly tells whether the outline closes.
    /// </summary>
    public class PolylineDrawJig : EntityJig
    {
        private readonly List<Point3d> points = new List<Point3d>();
        private readonly bool closes;
        private Point3d cursor;

        public PolylineDrawJig(Point3d first) : this(first, true) { }

        protected PolylineDrawJig(Point3d first, bool closes) : base(new Polyline())
        {
            points.Add(first);
            cursor = first;
            this.closes = closes;
        }

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            var options = new JigPromptPointOptions("\nNext point: ")
            {
                BasePoint = points[points.Count - 1],
                UseBasePoint = true,
                UserInputControls = UserInputControls.NullResponseAccepted
            };
            PromptPointResult result = prompts.AcquirePoint(options);
            if (result.Status == PromptStatus.Cancel) return SamplerStatus.Cancel;
            if (result.Status != PromptStatus.OK || result.Value.IsEqualTo(cursor)) return SamplerStatus.NoChange;
            cursor = result.Value;
            return SamplerStatus.OK;
        }

        /// <summary>The polyline runs through the points given and the cursor.</summary>
        protected override bool Update()
        {
            var pline = (Polyline)Entity;
            while (pline.NumberOfVertices > 0) pline.RemoveVertexAt(pline.NumberOfVertices - 1);
            for (int i = 0; i < points.Count; i++) pline.AddVertexAt(i, new Point2d(points[i].X, points[i].Y), 0, 0, 0);
            pline.AddVertexAt(points.Count, new Point2d(cursor.X, cursor.Y), 0, 0, 0);
            return true;
        }

        public void AddPoint() => points.Add(cursor);

        /// <summary>True when the outline closes: a closing jig with at least three points.</summary>
        public bool AddClosePoly() => closes && points.Count > 2;

        public List<Point3d> WorldCoords() => points;
    }

    /// <summary>The same drawing, for an open polyline.</summary>
    public class PolylineDrawJigOpen : PolylineDrawJig
    {
        public PolylineDrawJigOpen(Point3d first) : base(first, false) { }
    }
}
