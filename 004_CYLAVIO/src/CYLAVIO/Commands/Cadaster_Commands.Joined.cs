// Members the cadaster export commands call on their own class, which no file of the project
// holds; written from their calls.
using CYLAVIO.Models;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using CYLAVIO.Extensions;

namespace CYLAVIO.Commands
{
    public partial class Cadaster_Commands
    {
        /// <summary>The map unit of the name and factor the selection carries.</summary>
        private static void ConverterScaleLANNODEX(out UnitLANNODEX lannodex, string name, double factor) => lannodex = new UnitLANNODEX(name, factor);

        /// <summary>The map unit the user chose for the cadaster commands.</summary>
        private static void ConverterScaleLANNODEX(out UnitLANNODEX lannodex) => lannodex = Settings.Cadaster_Settings.lannodex;

        /// <summary>The drawing's projection and map unit.</summary>
        private static (Projection, UnitLANNODEX) ConverterScaleLANNODEX(Document doc)
        {
            var (projection, lannodex, _) = doc.getCurrentCRSFullData();
            return (projection, lannodex);
        }

        /// <summary>A copy of the closed outline without a last vertex that repeats the first.</summary>
        private static Polyline ExtractEnt(Polyline outline)
        {
            var ring = (Polyline)outline.Clone();
            int last = ring.NumberOfVertices - 1;
            if (last > 0 && ring.GetPoint2dAt(last).IsEqualTo(ring.GetPoint2dAt(0))) ring.RemoveVertexAt(last);
            return ring;
        }
    }
}
