using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Teigha.GraphicsSystem;

/// <summary>
/// Holds a trace as parallel lists: trace[i] is a vertex and arccave[i] is the bulge of the segment
/// starting there, so both must grow together.
/// </summary>
public class TraceBuilder
{
    private readonly List<Point2d> trace = new List<Point2d>();
    private readonly List<double> arccave = new List<double>();

    public TraceBuilder()
    {
    }

    /// <summary>
    /// Очищает отображение трассы на графике
    /// </summary>
    public void ClearPreview()
    {
        // Erases every transient in the Main mode, including any not drawn by this class.
        TransientManager.CurrentTransientManager.EraseTransients(
            TransientDrawingMode.Main,
            0,
            new IntegerCollection());
    }

    /// <summary>
    /// Создает и возвращает Polyline из текущей трассы.
    /// Возвращает null, если собрано менее 2 точек.
    /// </summary>
    public Polyline BuildFinalPolyline()
    {
        if (trace.Count < 2)
            return null;

        Polyline result = new Polyline();
        for (int i = 0; i < trace.Count; i = i + 1)
        {
            // Throws if arccave has fewer entries than trace; the last bulge has no effect on an
            // open polyline.
            result.AddVertexAt(i, trace[i], arccave[i], 0.0, 0.0);
        }
        result.Closed = false;
        return result;
    }
}
