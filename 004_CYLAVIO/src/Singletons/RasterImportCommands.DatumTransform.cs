/*
 * Fits a two-dimensional Helmert transformation (shift, scale and rotation) between paired source
 * and target coordinates, and applies fitted parameters to the drawing. FitDatumTransform reads
 * paired points from one file, solves for Tx, Ty, scale and rotation, prints them with figures
 * drawn from the fit results, and saves the four numbers to a file. ApplyTransformMatrices reads
 * such a file back and turns it into scaling, rotation and displacement matrices for
 * BlockExporter.ExportModelSpace, so the saved file is the only link between the two and its value
 * order must agree. ApplyInverseTransformMatrices fits from two separate grid files and passes the
 * fresh parameters straight to the same export without saving them.
 */
using System.Collections.Generic;
using System.Linq;

using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.Runtime;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using bestfitlib;

namespace Singletons
{
    internal partial class RasterImportCommands {
 /// <summary>
 /// Command that fits the transform from one file of paired points, reports it, and optionally
 /// saves the four parameters; it changes nothing in the drawing.
 /// </summary>
 public static void FitDatumTransform() {
 Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
 Teigha.DatabaseServices.Database database = DocumentDatabaseGetter.GetDatabase(document);
 Editor editor = SingletonHolder1052.GetEditor(document);
 // The license test result, turned into 0 or 1, is compared with a stored constant; on a match
 // only a message is written and no file is touched.
 if ((SingletonHolder07814.IsLicenseInvalid(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(214816)) {
 Holder020.WriteMessage(editor, StringTable.Lookup(176315));
 } else {
 string pointsPath = OpenFileDialogPrompter.SelectFile(StringTable.Lookup(182922));
 // An empty path from the dialog ends the command with nothing read or written.
 if (TextEqualityTester.AreEqual(pointsPath, "")) return;
 List<CYLAVIO.Models.Geodetic.DatumPoint> datumPoints = DatumPointListFactory.CreateDatumPointList();
 bool readResult = BlockExporter.TryReadDatumPoints(pointsPath, ref datumPoints);
 // When the read result matches the stored constant, an error is reported and no fit is attempted.
 if ((readResult ? 1 : 0) == ResourceConstants.ReadInt32(214820)) {
 SlotHolder046.ReportError(StringTable.Lookup(182967));
 } else {
 // Each matrix has one row per datum point, so row i of the source and target matrices always
 // describe the same point.
 double[,] sourcePoints = DoubleMatrixFactory.CreateMatrix(DatumPointListCounter.GetCount(datumPoints), ResourceConstants.ReadInt32(214824));
 double[,] targetPoints = DoubleMatrixFactory.CreateMatrix(DatumPointListCounter.GetCount(datumPoints), ResourceConstants.ReadInt32(214828));
 for (int row = ResourceConstants.ReadInt32(214832); row < DatumPointListCounter.GetCount(datumPoints); row += ResourceConstants.ReadInt32(214876))
 {
 DoubleMatrixCellSetter.SetValue(sourcePoints, row, ResourceConstants.ReadInt32(214836), DatumPointSourceXReader.GetSourceX(DatumPointListItemGetter.GetItem(datumPoints, row)));
 DoubleMatrixCellSetter.SetValue(sourcePoints, row, ResourceConstants.ReadInt32(214840), DatumPointSourceYReader.GetSourceY(DatumPointListItemGetter.GetItem(datumPoints, row)));
 // The third column gets a fixed constant rather than a read value, so only X and Y from the file
 // enter the fit.
 DoubleMatrixCellSetter.SetValue(sourcePoints, row, ResourceConstants.ReadInt32(214844), ResourceConstants.ReadDouble(214848));
 DoubleMatrixCellSetter.SetValue(targetPoints, row, ResourceConstants.ReadInt32(214856), DatumTargetXReader.GetTargetX(DatumPointListItemGetter.GetItem(datumPoints, row)));
 DoubleMatrixCellSetter.SetValue(targetPoints, row, ResourceConstants.ReadInt32(214860), DatumPointTargetYReader.GetTargetY(DatumPointListItemGetter.GetItem(datumPoints, row)));
 DoubleMatrixCellSetter.SetValue(targetPoints, row, ResourceConstants.ReadInt32(214864), ResourceConstants.ReadDouble(214868));
 }
 helmert2D helmert = HelmertSolverFactory.CreateHelmert();
 helmert2D.helmertParam parameters;
 parameters = default(helmert2D.helmertParam);
 // The solver fills parameters through the ref argument and returns the fit, whose Results array
 // is read row by row below.
 helmert2D.helmert2DResutls fit = Helmert2DTransformSolver.Compute(helmert, sourcePoints, targetPoints, ref parameters);
 List<double> resultsX = DoubleValueListCreator.CreateDoubleList();
 List<double> resultsY = DoubleValueListCreator.CreateDoubleList();
 // Two columns of every row in fit.Results are split into separate X and Y lists so each axis can
 // be summarised on its own.
 for (int i = ResourceConstants.ReadInt32(214880); i < ArrayDimensionLengthGetter.GetLength(fit.Results, ResourceConstants.ReadInt32(214896)); i += ResourceConstants.ReadInt32(214892))
 {
 LabelExtentValueAppender.Add(resultsX, MatrixCellReader.GetValue(fit.Results, i, ResourceConstants.ReadInt32(214884)));
 LabelExtentValueAppender.Add(resultsY, MatrixCellReader.GetValue(fit.Results, i, ResourceConstants.ReadInt32(214888)));
 }
 // The four summary figures are rounded to stored digit counts before printing, so the printed
 // values can be coarser than the fitted data.
 double firstX = System.Math.Round(ListFirstValue.Compute(resultsX), ResourceConstants.ReadInt32(214900));
 double firstY = System.Math.Round(ListFirstValue.Compute(resultsY), ResourceConstants.ReadInt32(214904));
 double bulgeX = System.Math.Round(FirstBulgeCalculator.Compute(resultsX), ResourceConstants.ReadInt32(214908));
 double bulgeY = System.Math.Round(FirstBulgeCalculator.Compute(resultsY), ResourceConstants.ReadInt32(214912));
 Holder020.WriteMessage(editor, StringTable.Lookup(183008));
 Editor parameterEditor = editor;
 string parameterFormat = StringTable.Lookup(183065);
 // The array slots must line up with the placeholders of the looked-up format string; a slot index
 // beyond the array's length throws at run time.
 object[] parameterValues = new object[ResourceConstants.ReadInt32(214916)];
 parameterValues[ResourceConstants.ReadInt32(214920)] = parameters.Tx;
 parameterValues[ResourceConstants.ReadInt32(214924)] = parameters.Ty;
 parameterValues[ResourceConstants.ReadInt32(214928)] = parameters.scale;
 parameterValues[ResourceConstants.ReadInt32(214932)] = parameters.rotation;
 EditorMessageWriter.WriteMessage(parameterEditor, parameterFormat, parameterValues);
 Editor statisticsEditor = editor;
 string statisticsFormat = StringTable.Lookup(183158);
 object[] statisticsValues = new object[ResourceConstants.ReadInt32(214936)];
 statisticsValues[ResourceConstants.ReadInt32(214940)] = firstX;
 statisticsValues[ResourceConstants.ReadInt32(214944)] = firstY;
 statisticsValues[ResourceConstants.ReadInt32(214948)] = bulgeX;
 statisticsValues[ResourceConstants.ReadInt32(214952)] = bulgeY;
 EditorMessageWriter.WriteMessage(statisticsEditor, statisticsFormat, statisticsValues);
 // Cancelling the save dialog returns here after the results have already been printed, so the fit
 // is shown but not kept.
 string outputPath = FileSavePathAsker.SelectSaveFile(StringTable.Lookup(183328), StringTable.Lookup(183339), StringTable.Lookup(136326));
 if (TextEqualityTester.AreEqual(outputPath, "")) return;
 // Values are written as Tx, Ty, scale, rotation; ApplyTransformMatrices reads them back by
 // position, so changing this order silently swaps the parameters it applies. For example,
 // Tx=12.5, Ty=-3.0, scale=1.0001, rotation=0.002 are stored as four doubles in that sequence.
 List<double> values = DoubleValueListCreator.CreateDoubleList();
 LabelExtentValueAppender.Add(values, parameters.Tx);
 LabelExtentValueAppender.Add(values, parameters.Ty);
 LabelExtentValueAppender.Add(values, parameters.scale);
 LabelExtentValueAppender.Add(values, parameters.rotation);
 List<double> savedValues = values;
 BlockExporter.WriteDoubles(savedValues, outputPath);
 }
 }
 }

 /// <summary>
 /// Command that applies a saved parameter file to the drawing without refitting.
 /// </summary>
 public static void ApplyTransformMatrices() {
 Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
 Teigha.DatabaseServices.Database database = DocumentDatabaseGetter.GetDatabase(document);
 Editor editor = SingletonHolder1052.GetEditor(document);
 if ((SingletonHolder07814.IsLicenseInvalid(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(214956)) {
 Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.Lookup(23821), SlotHolder076.FormatValue(StringTable.Lookup(23907))));
 } else {
 long entityId = SlotHolder114.GetEntityId(database);
 // When the entity id read from the database matches the stored constant, an error is reported and
 // no file dialog is shown.
 if (entityId == ResourceConstants.ReadInt32(214960)) {
 SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.Lookup(159045)));
 } else {
 string parametersPath = SaveFileNamePrompter.SelectFile(StringTable.Lookup(183328), StringTable.Lookup(183388));
 if (TextEqualityTester.AreEqual(parametersPath, "")) return;
 List<double> values = BlockExporter.ReadDoubles(parametersPath);
 // The list indices read here must point at the positions FitDatumTransform writes: Tx first, Ty
 // second, scale third, rotation fourth.
 Teigha.Geometry.Matrix3d scaling = ScalingMatrixFactory.Scaling(DoubleListItemGetter.GetItem(values, ResourceConstants.ReadInt32(214964)), OriginMappingAndClockFactory.GetOrigin());
 // The saved rotation is applied with its sign reversed, about the Z axis through the same origin
 // used for scaling.
 Teigha.Geometry.Matrix3d rotation = RotationMatrixFactory.Rotation(-DoubleListItemGetter.GetItem(values, ResourceConstants.ReadInt32(214968)), ZAxisVectorGetter.GetZAxis(), OriginMappingAndClockFactory.GetOrigin());
 // The Z part of the displacement comes from a stored constant, not from the file, which holds
 // only planar values.
 Teigha.Geometry.Matrix3d displacement = DisplacementMatrixFactory.Displacement(new Vector3d(DoubleListItemGetter.GetItem(values, ResourceConstants.ReadInt32(214972)), DoubleListItemGetter.GetItem(values, ResourceConstants.ReadInt32(214976)), ResourceConstants.ReadDouble(214980)));
 // The three matrices are handed over separately along with a flag read from the stored constants;
 // how they are combined and in what order is left to ExportModelSpace.
 BlockExporter.ExportModelSpace(scaling, rotation, displacement, ResourceConstants.ReadInt32(214988) != 0);
 }
 }
 }

 /// <summary>
 /// Command that fits from two grid files and applies the result at once, with no parameter file in
 /// between.
 /// </summary>
 public static void ApplyInverseTransformMatrices() {
 Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
 Teigha.DatabaseServices.Database database = DocumentDatabaseGetter.GetDatabase(document);
 Editor editor = SingletonHolder1052.GetEditor(document);
 if ((SingletonHolder07814.IsLicenseInvalid(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(214992)) {
 Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.Lookup(23821), SlotHolder076.FormatValue(StringTable.Lookup(23907))));
 } else {
 string sourcePath = OpenFileDialogPrompter.SelectFile(SlotHolder076.FormatValue(StringTable.Lookup(183443)));
 if (TextEqualityTester.AreEqual(sourcePath, "")) return;
 // Source and target come from two independent files, so row i of one is paired with row i of the
 // other purely by position.
 double[,] sourcePoints = BlockExporter.ReadNumericGrid(sourcePath);
 string targetPath = OpenFileDialogPrompter.SelectFile(SlotHolder076.FormatValue(StringTable.Lookup(183460)));
 if (TextEqualityTester.AreEqual(targetPath, "")) return;
 double[,] targetPoints = BlockExporter.ReadNumericGrid(targetPath);
 helmert2D helmert = HelmertSolverFactory.CreateHelmert();
 helmert2D.helmertParam parameters;
 parameters = default(helmert2D.helmertParam);
 helmert2D.helmert2DResutls fit = Helmert2DTransformSolver.Compute(helmert, sourcePoints, targetPoints, ref parameters);
 List<double> resultsX = DoubleValueListCreator.CreateDoubleList();
 List<double> resultsY = DoubleValueListCreator.CreateDoubleList();
 for (int i = ResourceConstants.ReadInt32(214996); i < ArrayDimensionLengthGetter.GetLength(fit.Results, ResourceConstants.ReadInt32(215012)); i += ResourceConstants.ReadInt32(215008))
 {
 LabelExtentValueAppender.Add(resultsX, MatrixCellReader.GetValue(fit.Results, i, ResourceConstants.ReadInt32(215000)));
 LabelExtentValueAppender.Add(resultsY, MatrixCellReader.GetValue(fit.Results, i, ResourceConstants.ReadInt32(215004)));
 }
 double firstX = System.Math.Round(ListFirstValue.Compute(resultsX), ResourceConstants.ReadInt32(215016));
 double firstY = System.Math.Round(ListFirstValue.Compute(resultsY), ResourceConstants.ReadInt32(215020));
 double bulgeX = System.Math.Round(FirstBulgeCalculator.Compute(resultsX), ResourceConstants.ReadInt32(215024));
 double bulgeY = System.Math.Round(FirstBulgeCalculator.Compute(resultsY), ResourceConstants.ReadInt32(215028));
 // The matrices are built the same way as in ApplyTransformMatrices, including the sign reversal
 // on rotation, but from the freshly fitted parameters.
 Teigha.Geometry.Matrix3d scaling = ScalingMatrixFactory.Scaling(parameters.scale, OriginMappingAndClockFactory.GetOrigin());
 Teigha.Geometry.Matrix3d rotation = RotationMatrixFactory.Rotation(-parameters.rotation, ZAxisVectorGetter.GetZAxis(), OriginMappingAndClockFactory.GetOrigin());
 Teigha.Geometry.Matrix3d displacement = DisplacementMatrixFactory.Displacement(new Vector3d(parameters.Tx, parameters.Ty, ResourceConstants.ReadDouble(215032)));
 BlockExporter.ExportModelSpace(scaling, rotation, displacement, ResourceConstants.ReadInt32(215040) != 0);
 }
 }
    }
}
