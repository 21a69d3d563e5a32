/*
 * Shows temporary on-screen polyline previews through the Teigha transient manager, keeping a
 * segment preview in output and a trace preview in transientOutput, each erased before it is
 * replaced. Callers update them through the two UpdatePolylineSegment overloads and
 * UpdateTransientPolyline, remove them with the clear methods or DrawingManager, and end with
 * Dispose, which erases and frees every held entity. Colors, widths and drawing modes are read
 * from ResourceConstants.
 */
using System;
using Singletons;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;

namespace CYLAVIO.Commands
{
    public class TransientGraphics : IDisposable
    {
        /// <summary>
        /// Starts as an empty polyline, so it is non-null before the first update.
        /// </summary>
        Teigha.DatabaseServices.Polyline output = new Teigha.DatabaseServices.Polyline();
        Teigha.DatabaseServices.Polyline transientOutput;
        Line transientDegenerate;
        Line transientDegenerate2;

        readonly TransientManager transManager = Teigha.GraphicsInterface.TransientManager.CurrentTransientManager;

        public TransientGraphics()
        {

        }
        /// <summary>
        /// Clones the input, appends sp and ep, then rewrites vertices 0 to 3 as sp, ep and the two
        /// other corners of the axis-aligned box they span; for example, sp (0,0) and ep (4,3) give
        /// (0,3) at index 2 and (4,0) at index 3.
        /// </summary>
        public void UpdatePolylineSegment(Teigha.DatabaseServices.Polyline output, Point3d sp, Point3d ep)
        {
            // The old clone is erased from the screen before it is disposed on the next line.
            ClearTransientGraphics();
            if (this.output != null) this.output.Dispose();
            this.output = (Polyline)output.Clone();
            this.output.AddVertexAt(this.output.NumberOfVertices, new Point2d(sp.X, sp.Y), 0, 0, 0);
            this.output.AddVertexAt(this.output.NumberOfVertices, new Point2d(ep.X, ep.Y), 0, 0, 0);
            int numVerts = this.output.NumberOfVertices;
            // numVerts - 2 and numVerts - 1 are the two points just appended.
            this.output.SetVertexAt(0, this.output.GetPoint2dAt(numVerts - 2), 0, 0, 0);
            this.output.SetVertexAt(1, this.output.GetPoint2dAt(numVerts - 1), 0, 0, 0);
            // The input needs at least two vertices, so that indexes 2 and 3 exist after the two
            // appends.
            this.output.SetVertexAt(2, new Point2d(this.output.GetPoint2dAt(0).X, this.output.GetPoint2dAt(1).Y), 0, 0, 0);
            this.output.SetVertexAt(3, new Point2d(this.output.GetPoint2dAt(1).X, this.output.GetPoint2dAt(0).Y), 0, 0, 0);
            this.output.Closed = false;
            this.output.Color = Color.FromColorIndex((ColorMethod)ResourceConstants.ReadInt32(210972), (short)ResourceConstants.ReadInt32(210976));
            this.output.ConstantWidth = ResourceConstants.ReadDouble(210980);

            transManager.AddTransient(this.output, (TransientDrawingMode)ResourceConstants.ReadInt32(210988), ResourceConstants.ReadInt32(210992), new IntegerCollection());
        }

        public void UpdateTransientPolyline(Teigha.DatabaseServices.Polyline output)
        {
            // Erasing before disposing keeps the manager from drawing a freed entity.
            ClearTransientGraphicsTracePoly();
            if (transientOutput != null) transientOutput.Dispose();
            // Set the color and line weight for transient polyline
            this.transientOutput = output.Clone() as Teigha.DatabaseServices.Polyline;
            this.transientOutput.Color = Color.FromColorIndex((ColorMethod)ResourceConstants.ReadInt32(210996), (short)ResourceConstants.ReadInt32(211000));
            this.transientOutput.ConstantWidth = output.ConstantWidth;

            transManager.AddTransient(transientOutput, (TransientDrawingMode)ResourceConstants.ReadInt32(211004), ResourceConstants.ReadInt32(211008), new IntegerCollection());
        }

        /// <summary>
        /// Stores and recolors the caller's polyline itself without cloning, and the previous
        /// output is not disposed here. Dispose will later dispose the caller's object.
        /// </summary>
        public void UpdatePolylineSegment(Teigha.DatabaseServices.Polyline output)
        {
            ClearTransientGraphics();
            this.output = output;
            this.output.Color = Color.FromColorIndex((ColorMethod)ResourceConstants.ReadInt32(211012), (short)ResourceConstants.ReadInt32(211016));
            this.output.ConstantWidth = ResourceConstants.ReadDouble(211020);

            transManager.AddTransient(this.output, (TransientDrawingMode)ResourceConstants.ReadInt32(211028), ResourceConstants.ReadInt32(211032), new IntegerCollection());
        }

            /// <summary>
            /// Only erases, so the entities remain for later updates or Dispose.
            /// </summary>
            public void ClearTransientGraphics()
        {
            if (output != null)
            {
                transManager.EraseTransient(output, new IntegerCollection());
            }
            if (transientDegenerate != null)
            {
                transManager.EraseTransient(transientDegenerate, new IntegerCollection());
            }

            if (transientDegenerate2 != null)
                transManager.EraseTransient(transientDegenerate2, new IntegerCollection());
        }

        /// <summary>
        /// Affects only the trace preview that UpdateTransientPolyline set.
        /// </summary>
        public void ClearTransientGraphicsTracePoly()
        {
            if (transientOutput != null)
            {
                transManager.EraseTransient(transientOutput, new IntegerCollection());
            }
        }
        /// <summary>Takes every preview this object shows off the screen.</summary>
        public void DrawingManager()
        {
            ClearTransientGraphics();
            ClearTransientGraphicsTracePoly();
        }

        public void Dispose()
        {
            // Previews are erased first so that no freed entity stays registered for drawing.
            ClearTransientGraphics();
            ClearTransientGraphicsTracePoly();
            if (output != null) output.Dispose();
            if (transientOutput != null) transientOutput.Dispose();
            if (transientDegenerate != null) transientDegenerate.Dispose();
            if (transientDegenerate2 != null) transientDegenerate2.Dispose();
        }
    }
}
