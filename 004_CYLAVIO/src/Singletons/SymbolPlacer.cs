/*
 * Places point-symbol blocks in the drawing, either repeating a block at even spacing along a
 * picked line or open polyline, or inserting a symbol taken from the symbol library drawing.
 * InsertBlocksAlongEntity prompts for a curve and a spacing, builds a list of anchor points with
 * direction angles, then creates one block reference per anchor in model space inside a single
 * transaction, tagging each with xdata. ImportSymbolBlock calls GetOrImportBlock with the library
 * path before it hands the same database and symbol name to InsertBlock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal partial class SymbolPlacer
    {
        public static PointSymbol ActiveSymbol;

        public SymbolPlacer()
        {
        }

        /// <summary>
        /// Set once when the class is first used, by joining the configured executable block folder
        /// with a file name from the string table.
        /// </summary>
        public static string ExecutableBlockFullPath = Path.Combine(CYLAVIO.Settings.Paths.executableBlockPath, StringTable.ReadInternedString(75624));

        /// <summary>
        /// Inserts the given block at regular intervals along a picked line or polyline.
        /// </summary>
        public static void InsertBlocksAlongEntity(string blockName, double scale, bool alignToPath, double rotation)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database database = doc.Database;
            Editor editor = doc.Editor;

            PromptEntityOptions entityOptions = new PromptEntityOptions(StringTable.ReadInternedString(23821) + SlotHolder076.FormatValue(StringTable.ReadInternedString(128972)));
            entityOptions.SetRejectMessage(StringTable.ReadInternedString(23821) + SlotHolder076.FormatValue(StringTable.ReadInternedString(128989)));
            // Only Polyline and Line entities can be picked; any other pick shows the reject
            // message set above.
            entityOptions.AddAllowedClass(typeof(Polyline), ResourceConstants.ReadInt32(69624) != 0);
            entityOptions.AddAllowedClass(typeof(Line), ResourceConstants.ReadInt32(69624) != 0);
            entityOptions.AllowNone = ResourceConstants.ReadInt32(69628) != 0;
            PromptEntityResult entityResult = editor.GetEntity(entityOptions);
            // The pick status is compared with a configured status, and when that comparison
            // equals the configured flag the command stops before anything is opened.
            if (((int)entityResult.Status == ResourceConstants.ReadInt32(69632)) == (ResourceConstants.ReadInt32(69636) != 0))
                return;

            ObjectId entityId = entityResult.ObjectId;
            // The length is read before the transaction and is used here only to propose a default
            // spacing.
            double length = CurveLengthReader.GetCurveLength(entityId);

            PromptDoubleOptions spacingOptions = new PromptDoubleOptions(StringTable.ReadInternedString(129006));
            spacingOptions.AllowNegative = ResourceConstants.ReadInt32(69648) != 0;
            spacingOptions.AllowZero = ResourceConstants.ReadInt32(69652) != 0;
            // The default spacing splits the curve length by a configured divisor.
            spacingOptions.DefaultValue = length / ResourceConstants.ReadDouble(69656);
            PromptDoubleResult spacingResult = editor.GetDouble(spacingOptions);
            if (((int)spacingResult.Status == ResourceConstants.ReadInt32(69664)) == (ResourceConstants.ReadInt32(69668) != 0))
                return;

            double spacing = spacingResult.Value;

            // Every block reference is added inside this one transaction, and any return before
            // Commit leaves it uncommitted, so nothing is written.
            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = transaction.GetObject(database.BlockTableId, (OpenMode)ResourceConstants.ReadInt32(69672)) as BlockTable;
                BlockTableRecord modelSpace = transaction.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(database), (OpenMode)ResourceConstants.ReadInt32(69676)) as BlockTableRecord;
                // When the block table lookup for blockName matches the configured flag, the name
                // is reported and the command ends.
                if (blockTable.Has(blockName) == (ResourceConstants.ReadInt32(69680) != 0))
                {
                    editor.WriteMessage(StringTable.ReadInternedString(129059) + blockName);
                    return;
                }

                Entity entity = transaction.GetObject(entityId, (OpenMode)ResourceConstants.ReadInt32(69684)) as Entity;
                // Each anchor holds an insertion point and a direction angle. Line anchors get
                // their angle at once, while polyline anchors are collected first and get their
                // angles in a second pass.
                List<LabelAnchor> anchors = new List<LabelAnchor>();

                if (entity is Line)
                {
                    Line line = entity as Line;
                    // This is the number of whole spacings that fit on the line, e.g. length 10
                    // and spacing 3 give floor(3.33) = 3.
                    int count = Convert.ToInt32(Math.Floor(line.Length / spacing));
                    anchors.Add(new LabelAnchor(line.GetPointAtDist(ResourceConstants.ReadDouble(69688)), line.Angle));
                    // Each step puts an anchor at distance spacing * index, so with spacing 3,
                    // index 2 lands at distance 6. A straight line has one direction, so every
                    // anchor reuses line.Angle.
                    for (int index = ResourceConstants.ReadInt32(69696); (index > count) == (ResourceConstants.ReadInt32(69704) != 0); index += ResourceConstants.ReadInt32(69700))
                    {
                        Point3d point = line.GetPointAtDist(spacing * index);
                        anchors.Add(new LabelAnchor(point, line.Angle));
                    }
                }
                else if (entity is Polyline)
                {
                    Polyline polyline = entity as Polyline;
                    // This is the index of the final vertex, used below to recognise anchors at
                    // the polyline's end.
                    int lastIndex = polyline.NumberOfVertices - ResourceConstants.ReadInt32(69708);
                    // A closed polyline ends the command before any anchors are made.
                    if (polyline.Closed)
                        return;

                    int count = Convert.ToInt32(Math.Floor(polyline.Length / spacing));
                    // Polyline anchors start without an angle, and the loop below gives each one
                    // the direction of the segment it lies on.
                    anchors.Add(new LabelAnchor(polyline.GetPointAtDist(ResourceConstants.ReadDouble(69712))));
                    for (int index = ResourceConstants.ReadInt32(69720); (index > count) == (ResourceConstants.ReadInt32(69728) != 0); index += ResourceConstants.ReadInt32(69724))
                    {
                        Point3d point = polyline.GetPointAtDist(spacing * index);
                        anchors.Add(new LabelAnchor(point));
                    }

                    foreach (LabelAnchor anchor in anchors)
                    {
                        // An anchor on the configured start vertex takes its direction from that
                        // vertex toward the configured following vertex.
                        if (anchor.Point.IsEqualTo(polyline.GetPoint3dAt(ResourceConstants.ReadInt32(69732))))
                        {
                            using (Line segment = new Line(anchor.Point, polyline.GetPoint3dAt(ResourceConstants.ReadInt32(69736))))
                            {
                                anchor.angle = segment.Angle;
                                continue;
                            }
                        }

                        // An anchor on the last vertex has no vertex after it, so its direction
                        // runs from the vertex before it to the anchor.
                        if (anchor.Point.IsEqualTo(polyline.GetPoint3dAt(lastIndex)))
                        {
                            using (Line segment = new Line(polyline.GetPoint3dAt(lastIndex - ResourceConstants.ReadInt32(69740)), anchor.Point))
                            {
                                anchor.angle = segment.Angle;
                                continue;
                            }
                        }

                        // This flag marks whether an anchor still needs an angle, and the vertex
                        // scan below changes it when the anchor sits on a vertex it checks.
                        bool unresolved = ResourceConstants.ReadInt32(69744) != 0;
                        for (int vertex = ResourceConstants.ReadInt32(69748); vertex < lastIndex; vertex += ResourceConstants.ReadInt32(69760))
                        {
                            if (anchor.Point.IsEqualTo(polyline.GetPoint3dAt(vertex)))
                            {
                                // At a matched vertex, the segment leaving that vertex gives the
                                // direction.
                                using (Line segment = new Line(anchor.Point, polyline.GetPoint3dAt(vertex + ResourceConstants.ReadInt32(69752))))
                                {
                                    anchor.angle = segment.Angle;
                                    unresolved = ResourceConstants.ReadInt32(69756) != 0;
                                    break;
                                }
                            }
                        }

                        if (unresolved == (ResourceConstants.ReadInt32(69764) != 0))
                        {
                            // For anchors between vertices, the curve parameter's whole part names
                            // the segment's start vertex. E.g. parameter 2.4 floors to 2 and ceils
                            // to 3, so the angle runs from vertex 2 toward vertex 3.
                            double parameter = polyline.GetParameterAtPoint(anchor.Point);
                            Point3d startPoint = polyline.GetPoint3dAt(Convert.ToInt32(Math.Floor(parameter)));
                            Point3d endPoint = polyline.GetPoint3dAt(Convert.ToInt32(Math.Ceiling(parameter)));
                            // This temporary Line only supplies its Angle. It is disposed at once
                            // and never added to the database.
                            using (Line segment = new Line(startPoint, endPoint))
                            {
                                anchor.angle = segment.Angle;
                            }
                        }
                    }
                }

                foreach (LabelAnchor anchor in anchors)
                {
                    BlockReference reference = new BlockReference(anchor.Point, blockTable[blockName]);
                    // alignToPath uses each anchor's own path angle; otherwise every reference
                    // gets the same fixed rotation.
                    reference.Rotation = alignToPath ? anchor.angle : rotation;
                    reference.ScaleFactors = new Scale3d(scale);
                    modelSpace.AppendEntity(reference);
                    // The transaction must learn of the new reference so that it is saved on
                    // Commit.
                    transaction.AddNewlyCreatedDBObject(reference, ResourceConstants.ReadInt32(69768) != 0);

                    ResultBuffer xdata = new ResultBuffer();
                    // The first xdata entry names the registered application that the following
                    // string entry belongs to.
                    xdata.Add(new TypedValue(ResourceConstants.ReadInt32(69772), CYLAVIO.Settings.XdataApps.carto_SYM_XDataAppName));
                    // The second entry is one string holding the block name, the scale and the
                    // final rotation, each followed by the same separator from the string table.
                    // Scale and rotation use double.ToString, so their format follows the current
                    // culture.
                    string[] parts = new string[ResourceConstants.ReadInt32(69780)];
                    parts[ResourceConstants.ReadInt32(69784)] = blockName;
                    parts[ResourceConstants.ReadInt32(69788)] = StringTable.ReadInternedString(29128);
                    parts[ResourceConstants.ReadInt32(69792)] = scale.ToString();
                    parts[ResourceConstants.ReadInt32(69796)] = StringTable.ReadInternedString(29128);
                    // The rotation is read back from the reference, so the stored value is the one
                    // actually applied, whether path angle or fixed.
                    double referenceRotation = reference.Rotation;
                    parts[ResourceConstants.ReadInt32(69800)] = referenceRotation.ToString();
                    parts[ResourceConstants.ReadInt32(69804)] = StringTable.ReadInternedString(29128);
                    xdata.Add(new TypedValue(ResourceConstants.ReadInt32(69776), string.Concat(parts)));
                    reference.XData = xdata;
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Loads the named symbol from the symbol library drawing and inserts it.
        /// </summary>
        public static void ImportSymbolBlock(string symbolName, double scale, bool alignRotation, bool continuous, double rotation = 0d, bool quiet = false)
        {
            // This works on the working database, not on an editor-picked document.
            Database database = HostApplicationServices.WorkingDatabase;
            string importedName;
            // GetOrImportBlock gets the symbol library drawing path and the symbol name before any
            // insertion happens.
            GetOrImportBlock(database, CYLAVIO.Settings.Paths.symbolsDwgFilePath, symbolName, out importedName);
            // InsertBlock gets the requested symbol name, with scale, alignment flag, rotation and
            // continuous flag passed on unchanged.
            InsertBlock(database, symbolName, scale, alignRotation, rotation, continuous);
        }
    }
}
