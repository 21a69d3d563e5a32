/*
 * Lets the user pick lines whose start and end points form matching source and target coordinates,
 * and shows each pick as numbered temporary graphics. The collected point sets are then passed to
 * helmert2D.Calculate, and the user is asked whether to apply the outcome. PlotDatumPoints fills
 * the shared entities field while picking. ClearTransients must then run to erase those graphics
 * and dispose the objects. A yes answer runs a drawing command and prints a message.
 */
namespace Singletons
{
    using System.Collections.Generic;
    using System.Linq;
    using LanlaZa.ApplicationServices;
    using LanlaZa.EditorInput;
    using CYLAVIO.Models.Geodetic;
    using Teigha.DatabaseServices;
    using Teigha.Geometry;
    using Teigha.GraphicsInterface;

    internal partial class RasterImportCommands
    {
        // ==================== DATUM POINT PICKING ====================

        public void PlotDatumPoints()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            // Maps an empty or missing licence key to 1 and any other key to 0. When that value
            // matches the configured constant, it prints a message and stops before any picking or
            // graphics happen.
            if ((string.IsNullOrEmpty(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(214604))
            {
                ed.WriteMessage(StringTable.ReadInternedString(176315));
                return;
            }

            List<DatumPoint> points = new List<DatumPoint>();
            // Replaced on each run. ClearTransients later walks this field, so every object drawn
            // below must be added here or it stays on screen and is never disposed.
            entities = new DBObjectCollection();
            TransientManager manager = TransientManager.CurTransientManager;
            IntegerCollection ints = new IntegerCollection();
            bool keepPicking = ResourceConstants.ReadInt32(214608) != 0;
            int number = ResourceConstants.ReadInt32(214612);

            // Each pass turns one picked line into a numbered datum point. A null pick always
            // breaks out; otherwise the loop repeats while keepPicking holds.
            do
            {
                Line line = PickLine();
                if (line == null)
                {
                    keepPicking = ResourceConstants.ReadInt32(214616) != 0;
                    break;
                }

                // Markers, line and label are all registered with the same empty ints collection,
                // which ClearTransients matches with its own empty collection when erasing.
                Circle startCircle = new Circle(line.StartPoint, Vector3d.ZAxis, ResourceConstants.ReadDouble(214620));
                startCircle.Color = Teigha.Colors.Color.FromRgb((byte)ResourceConstants.ReadInt32(214628), (byte)ResourceConstants.ReadInt32(214632), (byte)ResourceConstants.ReadInt32(214636));
                entities.Add(startCircle);

                Circle endCircle = new Circle(line.EndPoint, Vector3d.ZAxis, ResourceConstants.ReadDouble(214640));
                endCircle.Color = Teigha.Colors.Color.FromRgb((byte)ResourceConstants.ReadInt32(214648), (byte)ResourceConstants.ReadInt32(214652), (byte)ResourceConstants.ReadInt32(214656));
                entities.Add(endCircle);

                line.ColorIndex = ResourceConstants.ReadInt32(214660);
                entities.Add(line);

                DBText label = new DBText();
                label.Position = line.StartPoint;
                label.Height = ResourceConstants.ReadDouble(214664);
                // The label shows the running number, which is also stored in the DatumPoint so
                // the on-screen tag matches the pair passed to the fit.
                label.TextString = number.ToString();
                label.ColorIndex = ResourceConstants.ReadInt32(214672);
                entities.Add(label);

                manager.AddTransient(startCircle, (TransientDrawingMode)ResourceConstants.ReadInt32(214676), ResourceConstants.ReadInt32(214680), ints);
                manager.AddTransient(endCircle, (TransientDrawingMode)ResourceConstants.ReadInt32(214684), ResourceConstants.ReadInt32(214688), ints);
                manager.AddTransient(line, (TransientDrawingMode)ResourceConstants.ReadInt32(214692), ResourceConstants.ReadInt32(214696), ints);
                manager.AddTransient(label, (TransientDrawingMode)ResourceConstants.ReadInt32(214700), ResourceConstants.ReadInt32(214704), ints);

                // The line's start becomes the source coordinate and its end the target; Z values
                // are dropped.
                points.Add(new DatumPoint(number, line.StartPoint.X, line.StartPoint.Y, line.EndPoint.X, line.EndPoint.Y));
                number += ResourceConstants.ReadInt32(214708);
            }
            while (keepPicking);

            // Transients are removed before the count check, so an early return below leaves
            // nothing drawn.
            ClearTransients();

            // With too few pairs the command ends quietly, without a prompt or message.
            if (points.Count < ResourceConstants.ReadInt32(214712))
            {
                return;
            }

            // One row per picked pair, so three picked lines give two three-row arrays, each row
            // holding X, Y and a configured third value.
            double[,] source = new double[points.Count, ResourceConstants.ReadInt32(214716)];
            double[,] target = new double[points.Count, ResourceConstants.ReadInt32(214720)];
            for (int index = ResourceConstants.ReadInt32(214724); index < points.Count; index += ResourceConstants.ReadInt32(214768))
            {
                source[index, ResourceConstants.ReadInt32(214728)] = points[index].SourceX;
                source[index, ResourceConstants.ReadInt32(214732)] = points[index].SourceY;
                source[index, ResourceConstants.ReadInt32(214736)] = ResourceConstants.ReadDouble(214740);
                target[index, ResourceConstants.ReadInt32(214748)] = points[index].TargetX;
                target[index, ResourceConstants.ReadInt32(214752)] = points[index].TargetY;
                target[index, ResourceConstants.ReadInt32(214756)] = ResourceConstants.ReadDouble(214760);
            }

            bestfitlib.helmert2D helmert = new bestfitlib.helmert2D();
            bestfitlib.helmert2D.helmertParam parameters = default(bestfitlib.helmert2D.helmertParam);
            // parameters is passed by ref so Calculate can fill it, while result carries the
            // per-row output read below.
            bestfitlib.helmert2D.helmert2DResutls result = helmert.Calculate(source, target, ref parameters);

            List<double> residualsX = new List<double>();
            List<double> residualsY = new List<double>();
            // Reads two columns from each row of result.Results, so both lists get as many entries
            // as that array has rows. Max and Min below throw InvalidOperationException if it has
            // none.
            for (int row = ResourceConstants.ReadInt32(214772); row < result.Results.GetLength(ResourceConstants.ReadInt32(214788)); row += ResourceConstants.ReadInt32(214784))
            {
                residualsX.Add(result.Results[row, ResourceConstants.ReadInt32(214776)]);
                residualsY.Add(result.Results[row, ResourceConstants.ReadInt32(214780)]);
            }

            double maxX = System.Math.Round(residualsX.Max(), ResourceConstants.ReadInt32(214792));
            double maxY = System.Math.Round(residualsY.Max(), ResourceConstants.ReadInt32(214796));
            double minX = System.Math.Round(residualsX.Min(), ResourceConstants.ReadInt32(214800));
            double minY = System.Math.Round(residualsY.Min(), ResourceConstants.ReadInt32(214804));

            bool apply = ResourceConstants.ReadInt32(214808) != 0;
            List<string> options = new List<string>();
            options.Add(SlotHolder076.FormatValue(StringTable.ReadInternedString(159937)));
            options.Add(SlotHolder076.FormatValue(StringTable.ReadInternedString(159950)));

            string prompt = StringTable.ReadInternedString(23821) + SlotHolder076.FormatValue(StringTable.ReadInternedString(182577));
            string answer = PromptKeyword(ed, prompt, options, ResourceConstants.ReadInt32(214812));
            // A null answer ends the command without applying anything.
            if (answer == null) return;

            // Only an answer equal to the first formatted option applies; any other keyword leaves
            // the drawing unchanged.
            apply = answer == SlotHolder076.FormatValue(StringTable.ReadInternedString(159937));
            if (apply)
            {
                RunCommand(doc, StringTable.ReadInternedString(23940), StringTable.ReadInternedString(23959));
                ed.WriteMessage(StringTable.ReadInternedString(23821) + SlotHolder076.FormatValue(StringTable.ReadInternedString(182600)));
            }
        }

        /// <summary>
        /// Erases every object in entities from the transient manager and then disposes it. A null
        /// field is skipped.
        /// </summary>
        private void ClearTransients()
        {
            var manager = Teigha.GraphicsInterface.TransientManager.CurTransientManager;
            var intCollection = new Teigha.Geometry.IntegerCollection();

            if (entities != null)
            {
                var enumerator = entities.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        // Each item must be a DBObject, or this cast throws.
                        var obj = (DBObject)enumerator.Current;
                        manager.EraseTransient(obj, intCollection);
                        obj.Dispose();
                    }
                }
                finally
                {
                    // Disposed in finally so the enumerator is released even when erasing or
                    // disposing an object throws.
                    var disposable = enumerator as System.IDisposable;
                    if (disposable != null) disposable.Dispose();
                }
            }
        }
    }
}
