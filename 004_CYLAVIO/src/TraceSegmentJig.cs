using System;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;

/// <summary>
/// A utillity jig to return a segment of a polyline, measured from a start (basepoint) to a point picked by the user.
/// This jig is used to determine the start and end points of boundary segments that traverse along boundaries
/// between input geometries, while the traced boundary of a TraceBuilder is shown as a transient.
/// </summary>
public class TraceSegmentJig : EntityJig
{
    private Polyline polylin;
    private Point3d startPoint;
    private Point3d endPoint;
    private TraceBuilder tracer;
    private Polyline tracePolyline;

    /// <summary>
    /// Initializes a new instance of the <see cref="TraceSegmentJig"/> class.
    /// </summary>
    /// <param name="source">The source Polyline. Jigged Polyline will be a segment of this Polyline.</param>
    /// <param name="basePoint">The basepoint.</param>
    /// <param name="builder">The trace builder.</param>
    public TraceSegmentJig(Polyline source, Point3d basePoint, TraceBuilder builder)
        : base(new Polyline())
    {
        polylin = source;
        startPoint = basePoint;
        endPoint = basePoint;
        tracer = builder ?? throw new ArgumentNullException(nameof(builder));
        if (Entity is Polyline jigged)
        {
            jigged.Closed = false;
            jigged.ColorIndex = 1;
        }
        tracePolyline = new Polyline();
        tracePolyline.SetDatabaseDefaults();
        tracePolyline.ColorIndex = 143;
    }

    /// <summary>
    /// Sampler for the EntityJig.
    /// </summary>
    /// <param name="prompts">The prompts.</param>
    /// <returns>An LanlaZa.EditorInput.SamplerStatus.</returns>
    protected override SamplerStatus Sampler(JigPrompts prompts)
    {
        JigPromptPointOptions jigOpts = new JigPromptPointOptions("\nSelect endpoint:");
        jigOpts.BasePoint = startPoint;
        jigOpts.UseBasePoint = true;
        PromptPointResult pointRes = prompts.AcquirePoint(jigOpts);

        if (pointRes.Status == PromptStatus.OK)
        {
            Point3d nextPoint = pointRes.Value;
            // A point within 1e-6 of the last endpoint returns NoChange, so Update does not
            // rebuild the segment for a repeated sample.
            if (nextPoint.IsEqualTo(endPoint, new Tolerance(1e-6, 1e-6)))
            {
                return SamplerStatus.NoChange;
            }
            endPoint = pointRes.Value;
            JigSegment();
            return SamplerStatus.OK;
        }
        else
        {
            // Any status other than OK, including a cancelled prompt, ends the jig as cancelled.
            return SamplerStatus.Cancel;
        }
    }

    /// <summary>
    /// Jigs the segment.
    /// </summary>
    private void JigSegment()
    {
        // Transients are erased before the trace boundary is added again, so only one copy is
        // drawn, using the same mode and 128 as AddTransient and Cleanup.
        TransientManager.CurrentTransientManager.EraseTransients(TransientDrawingMode.DirectShortTerm, 128, new IntegerCollection());
        tracePolyline = tracer.BuildFinalPolyline() ?? new Polyline();
        tracePolyline.ColorIndex = 143;
        tracePolyline.SetDatabaseDefaults();
        TransientManager.CurrentTransientManager.AddTransient(tracePolyline, TransientDrawingMode.DirectShortTerm, 128, new IntegerCollection());
    }

    /// <summary>
    /// Updates the segment during/after drag
    /// </summary>
    /// <returns>True if the segment is updated, false otherwise.</returns>
    protected override bool Update()
    {
        // The jig entity is rebuilt from a fresh slice of the source on every drag update, so it
        // always runs from the base point to the latest picked point.
        Polyline leaf = SplitPolyline.TracePolylineHelper.getPartOfPolyline(polylin, startPoint, endPoint);

        Polyline jigged = Entity as Polyline;
        jigged.SetDatabaseDefaults();
        jigged.Closed = false;
        // Vertices are cleared first so a shorter slice never keeps stale vertices from a longer
        // earlier one.
        jigged.Reset(false, 0);
        for (int i = 0; i < leaf.NumberOfVertices; i += 1)
        {
            jigged.AddVertexAt(i, leaf.GetPoint2dAt(i), leaf.GetBulgeAt(i), 0.1, 0.1);
        }
        // The slice is only a vertex source; its points and bulges have been copied into the jig
        // entity, so it is disposed here.
        leaf.Dispose();
        JigSegment();
        return true;
    }

    /// <summary>
    /// Returns the Polyline segment on which this TraceSegmentJig is based.
    /// </summary>
    /// <returns>The traced segment.</returns>
    public Polyline GetTracedSegment()
    {
        // A clone is returned so the caller gets its own copy, separate from the jig's entity.
        return (Entity as Polyline)?.Clone() as Polyline;
    }

    /// <summary>
    /// Cleanup this instance.
    /// </summary>
    public void Cleanup()
    {
        // Call after the drag ends so the trace boundary transient does not stay on screen.
        TransientManager.CurrentTransientManager.EraseTransients(TransientDrawingMode.DirectShortTerm, 128, new IntegerCollection());
    }
}
