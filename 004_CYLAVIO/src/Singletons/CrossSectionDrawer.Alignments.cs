using System.Collections.Generic;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal partial class CrossSectionDrawer
    {
        /// <summary>
        /// The alignments of the drawing: the model-space polylines tagged with the alignment
        /// xdata, named by its first value (as SetAlignmentXdata writes it).
        /// </summary>
        public static List<Alignment> GetAlignments()
        {
            List<Alignment> alignments = new List<Alignment>();
            Database db = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord ms = (BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead);
                foreach (ObjectId id in ms)
                {
                    Polyline pl = tr.GetObject(id, OpenMode.ForRead) as Polyline;
                    ResultBuffer rb = pl?.GetXDataForApplication(XdataApps.xdataAlignApp);
                    if (rb == null) continue;
                    TypedValue[] values = rb.AsArray();
                    string name = values.Length > 1 ? System.Convert.ToString(values[1].Value) : "";
                    alignments.Add(new Alignment(name, pl.Length, id) { clr = pl.Color });
                }
                tr.Commit();
            }
            return alignments;
        }

        /// <summary>The polyline of the named alignment (null when there is none).</summary>
        public static ObjectId GetPolylineId(string alignmentName)
        {
            foreach (Alignment alignment in GetAlignments())
                if (alignment.Name == alignmentName) return alignment.oid;
            return ObjectId.Null;
        }

        /// <summary>
        /// Erases the section lines and labels drawn earlier for the alignment under the tag: the
        /// entities whose section xdata starts with that tag and alignment name (as
        /// DrawSectionLines writes them).
        /// </summary>
        public static void RemoveExistingSections(ObjectId polylineId, string tag, string alignmentName)
        {
            Database db = polylineId.Database ?? LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord ms = (BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead);
                foreach (ObjectId id in ms)
                {
                    Entity ent = (Entity)tr.GetObject(id, OpenMode.ForRead);
                    TypedValue[] values = ent.GetXDataForApplication(XdataApps.xdataXLNapp)?.AsArray();
                    if (values == null || values.Length < 3) continue;
                    if ((tag == null || System.Convert.ToString(values[1].Value) == tag) && System.Convert.ToString(values[2].Value) == alignmentName)
                    {
                        ent.UpgradeOpen();
                        ent.Erase();
                    }
                }
                tr.Commit();
            }
        }

        /// <summary>Erases every section line and label drawn for the alignment, whatever its tag (the alignment window's remove button).</summary>
        public static void Remove_Alignment_Drawings(ObjectId polylineId, string alignmentName) => RemoveExistingSections(polylineId, null, alignmentName);

        /// <summary>Registers each alignment's polyline as an alignment (the alignment xdata GetAlignments reads: name, handle, length).</summary>
        public static void AddLineStrings(IEnumerable<Alignment> alignments)
        {
            foreach (Alignment alignment in alignments) SetAlignmentXdata(alignment.oid.Handle, alignment.oid, alignment.Name, alignment.length);
        }

        public static List<string> GetAlignmentNames()
        {
            List<string> names = new List<string>();
            foreach (Alignment alignment in GetAlignments()) names.Add(alignment.Name);
            return names;
        }

        /// <summary>
        /// The names the align-atlas dialog lays its sheets along: the alignments of the drawing
        /// (with none, its caller sends the user to define one).
        /// </summary>
        public static List<string> GetSectionNames() => GetAlignmentNames();
    }
}
