/*
 * Exports a polyline's vertices to a CSV file as X,Y rows with no header, one row per vertex. When
 * the polyline is closed, it appends the first vertex again so the ring is written out explicitly.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Helpers
{
    public static class CSV_Helper
    {
        public static void WritePolylineToCsv(Polyline polyline, string csvPath)
        {
            // The StreamWriter creates the file or overwrites an existing one. Disposing it closes
            // the file even if reading a vertex throws.
            using (var writer = new System.IO.StreamWriter(csvPath))
            {
                int numberOfVertices = polyline.NumberOfVertices;

                // Write the vertices
                for (int i = 0; i < numberOfVertices; i++)
                {
                    Point2d pt = polyline.GetPoint2dAt(i);
                    // Invariant culture keeps '.' as the decimal separator, so the comma stays an
                    // unambiguous column separator in every locale.
                    writer.WriteLine($"{pt.X.ToString(System.Globalization.CultureInfo.InvariantCulture)}," +
                                     $"{pt.Y.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
                }

                // Close the loop by repeating the first vertex at the end
                if (polyline.Closed)
                {
                    Point2d firstPt = polyline.GetPoint2dAt(0);
                    Point2d lastPt = polyline.GetPoint2dAt(numberOfVertices - 1);

                    // A closed polyline whose last vertex already equals the first gets no
                    // duplicate row.
                    if (!firstPt.Equals(lastPt))
                    {
                        writer.WriteLine($"{firstPt.X.ToString(System.Globalization.CultureInfo.InvariantCulture)}," +
                                         $"{firstPt.Y.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
                    }
                }
            }
        }
       
    }
}
