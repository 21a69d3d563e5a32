using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.JIGS
{
    /// <summary>
    /// Draws a polyline point by point in the user coordinate system given. The polyline holds the
    /// picked points (m_pts) and one more vertex that follows the cursor; the "Undo" keyword takes
    /// back the last picked point. Closed gives a closed outline.
    /// </summary>
    public class PlineJig : EntityJig
    {
        public Point3dCollection m_pts = new Point3dCollection();
        private Point3d m_tempPoint;
        private readonly Matrix3d m_ucs;

        public PlineJig(Matrix3d ucs, bool closed = true) : base(new Polyline())
        {
            m_ucs = ucs;
            Polyline pline = (Polyline)Entity;
            pline.Closed = closed;
            pline.AddVertexAt(0, Point2d.Origin, 0, 0, 0);
        }

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            JigPromptPointOptions opts = new JigPromptPointOptions("\nSelect next vertex: ");
            opts.UserInputControls = UserInputControls.Accept3dCoordinates | UserInputControls.NullResponseAccepted | UserInputControls.NoNegativeResponseAccepted;
            opts.Keywords.Add("Undo");
            if (m_pts.Count > 0)
            {
                opts.BasePoint = m_pts[m_pts.Count - 1];
                opts.UseBasePoint = true;
            }
            PromptPointResult res = prompts.AcquirePoint(opts);
            if (res.Status == PromptStatus.Cancel) return SamplerStatus.Cancel;
            if (res.Status != PromptStatus.OK) return SamplerStatus.OK;
            if (res.Value.IsEqualTo(m_tempPoint)) return SamplerStatus.NoChange;
            m_tempPoint = res.Value;
            return SamplerStatus.OK;
        }

        /// <summary>The following vertex goes to the sampled point.</summary>
        protected override bool Update()
        {
            Polyline pline = (Polyline)Entity;
            if (pline.NumberOfVertices > 0) pline.SetPointAt(pline.NumberOfVertices - 1, ToPlane(m_tempPoint));
            return true;
        }

        private Point2d ToPlane(Point3d p)
        {
            Point3d inUcs = p.TransformBy(m_ucs.Inverse());
            return new Point2d(inUcs.X, inUcs.Y);
        }

        /// <summary>The sampled point becomes a picked point and a new vertex follows the cursor.</summary>
        public void AddLatestVertex()
        {
            m_pts.Add(m_tempPoint);
            Polyline pline = (Polyline)Entity;
            pline.AddVertexAt(pline.NumberOfVertices, ToPlane(m_tempPoint), 0, 0, 0);
        }

        /// <summary>Drops the polyline's last vertex (the one following the cursor).</summary>
        public void RemoveLastVertex()
        {
            Polyline pline = (Polyline)Entity;
            if (pline.NumberOfVertices > 0) pline.RemoveVertexAt(pline.NumberOfVertices - 1);
        }

        public void Undo() => RemoveLastVertex();

        /// <summary>The "Undo" keyword: the last picked point is taken back.</summary>
        public void KeyWord()
        {
            if (m_pts.Count == 0) return;
            m_pts.RemoveAt(m_pts.Count - 1);
            Polyline pline = (Polyline)Entity;
            pline.RemoveVertexAt(pline.NumberOfVertices - 2);
        }

        /// <summary>The polyline drawn, in world coordinates.</summary>
        public Entity GetEntity()
        {
            Polyline pline = (Polyline)Entity.Clone();
            pline.TransformBy(m_ucs);
            return pline;
        }

        /// <summary>
        /// Runs the drag until Enter: each point given is added; "Undo" takes one back. Returns the
        /// polyline of the picked points (closed when asked), or null when cancelled.
        /// </summary>
        public Entity StartJig(bool closed)
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            while (true)
            {
                PromptResult res = ed.Drag(this);
                if (res.Status == PromptStatus.Cancel) return null;
                if (res.Status == PromptStatus.Keyword) KeyWord();
                else if (res.Status == PromptStatus.OK) AddLatestVertex();
                else break;
            }
            RemoveLastVertex();
            ((Polyline)Entity).Closed = closed;
            return GetEntity();
        }
    }
}
