using System.Collections.Generic;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal partial class CrossSectionBuilder
    {
        /// <summary>
        /// The section lines of an alignment: model-space lines whose section xdata names the
        /// alignment first (as WriteXsecLinesXdata writes it).
        /// </summary>
        public static List<XSECLINE> GetSectionLines(string alignmentName)
        {
            List<XSECLINE> lines = new List<XSECLINE>();
            foreach (var (line, values) in SectionLineEntities())
            {
                if (values.Length > 1 && System.Convert.ToString(values[1].Value) == alignmentName)
                    lines.Add(new XSECLINE(line.StartPoint, line.EndPoint) { oid = line.ObjectId, groupName = alignmentName });
            }
            return lines;
        }

        /// <summary>True when the drawing holds section lines to work on.</summary>
        public static bool Validate() => SectionLineEntities().Count > 0;

        /// <summary>Whether the alignment window's OK has section lines to tag with their alignment: true when the drawing holds any.</summary>
        public static bool boolOnCode => Validate();

        static List<(Line, TypedValue[])> SectionLineEntities()
        {
            var found = new List<(Line, TypedValue[])>();
            Database db = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord ms = (BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead);
                foreach (ObjectId id in ms)
                {
                    Line line = tr.GetObject(id, OpenMode.ForRead) as Line;
                    ResultBuffer rb = line?.GetXDataForApplication(XdataApps.xdataXLNapp);
                    if (rb != null) found.Add((line, rb.AsArray()));
                }
                tr.Commit();
            }
            return found;
        }
    }
}
