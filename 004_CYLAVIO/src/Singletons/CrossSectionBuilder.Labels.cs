using CYLAVIO.Views.Topography_Views;
using System;
using System.Collections.Generic;
using System.IO;

namespace Singletons;

internal partial class CrossSectionBuilder
{
	public static void ExportSectionLabels(XsecPresenter presenter)
	{
		int fileNumber = ResourceConstants.ReadInt32(138376);
		LanlaZa.ApplicationServices.Document document = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
		Teigha.DatabaseServices.Database database = document.Database;
		presenter.LayerIds.Add(ColoredLayerCreator.EnsureLayer(database, presenter.TitleLayer, ResourceConstants.ReadInt32(138380) != 0, presenter.TitleLayerColor));
		presenter.LayerIds.Add(ColoredLayerCreator.EnsureLayer(database, presenter.OffsetLayer, ResourceConstants.ReadInt32(138384) != 0, presenter.OffsetLayerColor));
		presenter.LayerIds.Add(ColoredLayerCreator.EnsureLayer(database, presenter.ElevationLayer, ResourceConstants.ReadInt32(138388) != 0, presenter.ElevationLayerColor));
		presenter.LayerIds.Add(ColoredLayerCreator.EnsureLayer(database, presenter.ProfileLayer, ResourceConstants.ReadInt32(138392) != 0, presenter.ProfileLayerColor));
		string progressMessage = SlotHolder076.FormatValue(StringTable.ReadInternedString(161489));
		int totalSteps = presenter.XSections.Count;
		int completedSteps = ResourceConstants.ReadInt32(138396);
		Teigha.Runtime.ProgressMeter progressMeter = new Teigha.Runtime.ProgressMeter();
		progressMeter.SetLimit(presenter.XSections.Count);
		progressMeter.Start(SlotHolder076.FormatValue(StringTable.ReadInternedString(161489)));
		List<CYLAVIO.Models.Topography.XSection>.Enumerator enumerator = presenter.XSections.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				CYLAVIO.Models.Topography.XSection current = enumerator.Current;
				string plotFileFullName = Path.Combine(presenter.OutputFolder, StringTable.ReadInternedString(161510) + fileNumber + StringTable.ReadInternedString(161519));
				using Teigha.DatabaseServices.Database sectionDatabase = new Teigha.DatabaseServices.Database(ResourceConstants.ReadInt32(138400) != 0, ResourceConstants.ReadInt32(138404) != 0);
				// Copies only the four label layers into a fresh per-section database, so each
				// file starts with those layers and their colours already defined before any text
				// is added.
				database.Wblock(sectionDatabase, presenter.LayerIds, Teigha.Geometry.Point3d.Origin, (Teigha.DatabaseServices.DuplicateRecordCloning)ResourceConstants.ReadInt32(138408));
				// The section database must be the working database while it is saved and filled;
				// it is set back to the drawing's database after the second save, so an exception
				// before that point leaves the section database as the working one.
				Teigha.DatabaseServices.HostApplicationServices.WorkingDatabase = sectionDatabase;
				// The file is written once here, right after the layers are copied, and written
				// again after the entities are committed, so the same path is overwritten with the
				// finished section.
				sectionDatabase.SaveAs(plotFileFullName, (Teigha.DatabaseServices.DwgVersion)ResourceConstants.ReadInt32(138412));
				Teigha.DatabaseServices.Transaction transaction = sectionDatabase.TransactionManager.StartTransaction();
				try
				{
					Teigha.DatabaseServices.BlockTable blockTable = (Teigha.DatabaseServices.BlockTable)transaction.GetObject(sectionDatabase.BlockTableId, (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(138416));
					Teigha.DatabaseServices.BlockTableRecord blockTableRecord = transaction.GetObject(blockTable[Teigha.DatabaseServices.BlockTableRecord.ModelSpace], (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(138420)) as Teigha.DatabaseServices.BlockTableRecord;
					Teigha.DatabaseServices.SymbolTable symbolTable = (Teigha.DatabaseServices.SymbolTable)transaction.GetObject(sectionDatabase.TextStyleTableId, (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(138424));
					Teigha.DatabaseServices.DBText titleText = new Teigha.DatabaseServices.DBText();
					titleText.Position = new Teigha.Geometry.Point3d(presenter.TitleX, presenter.TitleY, ResourceConstants.ReadDouble(138428));
					titleText.Height = presenter.TitleTextHeight;
					titleText.TextString = presenter.TitlePrefix + ChainageTextFormatter.FormatChainage((long)Math.Round(current.Chainage, ResourceConstants.ReadInt32(138436)), presenter.ChainagePadding) + presenter.TitleSuffix;
					// The indexer expects the style to already exist in the text style table
					// copied into this database; a name it lacks makes this lookup fail for the
					// current section.
					titleText.TextStyleId = symbolTable[presenter.TitleTextStyle];
					titleText.Layer = presenter.TitleLayer;
					blockTableRecord.AppendEntity(titleText);
					transaction.AddNewlyCreatedDBObject(titleText, ResourceConstants.ReadInt32(138440) != 0);
					Teigha.DatabaseServices.Polyline polyline = new Teigha.DatabaseServices.Polyline();
					int vertexIndex = ResourceConstants.ReadInt32(138444);
					// One offset label, one elevation label and one profile vertex are produced
					// for each point, all placed at the point's offset along X; a section with no
					// points gets a title and an empty polyline.
					foreach (CYLAVIO.Models.Topography.offElv item in current.Points)
					{
						Teigha.DatabaseServices.DBText offsetText = new Teigha.DatabaseServices.DBText();
						offsetText.Position = new Teigha.Geometry.Point3d(item.Offset, presenter.OffsetRowY, ResourceConstants.ReadDouble(138448));
						offsetText.Height = presenter.OffsetTextHeight;
						double roundedValue = Math.Round(item.Offset, ResourceConstants.ReadInt32(138456));
						offsetText.TextString = roundedValue.ToString();
						offsetText.TextStyleId = symbolTable[presenter.OffsetTextStyle];
						offsetText.Rotation = ResourceConstants.ReadDouble(138460);
						offsetText.Layer = presenter.OffsetLayer;
						blockTableRecord.AppendEntity(offsetText);
						transaction.AddNewlyCreatedDBObject(offsetText, ResourceConstants.ReadInt32(138468) != 0);
						Teigha.DatabaseServices.DBText elevationText = new Teigha.DatabaseServices.DBText();
						elevationText.Position = new Teigha.Geometry.Point3d(item.Offset, presenter.ElevationRowY, ResourceConstants.ReadDouble(138472));
						elevationText.Height = presenter.ElevationTextHeight;
						roundedValue = Math.Round(item.Elevation, ResourceConstants.ReadInt32(138480));
						elevationText.TextString = roundedValue.ToString();
						elevationText.Rotation = ResourceConstants.ReadDouble(138484);
						elevationText.Layer = presenter.ElevationLayer;
						blockTableRecord.AppendEntity(elevationText);
						transaction.AddNewlyCreatedDBObject(elevationText, ResourceConstants.ReadInt32(138492) != 0);
						// Every vertex is inserted at the same index, so the position of each new
						// vertex relative to the earlier ones comes from that fixed index, not
						// from the order of the points.
						polyline.AddVertexAt(vertexIndex, new Teigha.Geometry.Point2d(item.Offset, item.Elevation), ResourceConstants.ReadDouble(138496), ResourceConstants.ReadDouble(138504), ResourceConstants.ReadDouble(138512));
					}
					// The shift subtracts ProfileOriginY minus DatumElevation from Y; for example,
					// with ProfileOriginY 50 and DatumElevation 100, a ground level of 102 moves
					// to 52, so the datum lines up with the profile origin row.
					polyline.TransformBy(Teigha.Geometry.Matrix3d.Displacement(Teigha.Geometry.Point3d.Origin - new Teigha.Geometry.Point3d(ResourceConstants.ReadDouble(138520), presenter.ProfileOriginY - presenter.DatumElevation, ResourceConstants.ReadDouble(138528))));
					polyline.Layer = presenter.ProfileLayer;
					blockTableRecord.AppendEntity(polyline);
					transaction.AddNewlyCreatedDBObject(polyline, ResourceConstants.ReadInt32(138536) != 0);
					transaction.Commit();
				}
				finally
				{
					transaction?.Dispose();
				}
				sectionDatabase.SaveAs(plotFileFullName, (Teigha.DatabaseServices.DwgVersion)ResourceConstants.ReadInt32(138540));
				Teigha.DatabaseServices.HostApplicationServices.WorkingDatabase = database;
				progressMeter.MeterProgress();
				completedSteps += ResourceConstants.ReadInt32(138544);
				// Percent is completed over total; for example, 3 of 12 sections gives 0.25 times
				// the scale factor. An empty section list never reaches this line, so the division
				// by zero does not occur.
				double shadedPercentRate = (double)completedSteps / (double)totalSteps * ResourceConstants.ReadDouble(138548);
				StatusBarProgressReporter.ReportProgress(progressMessage, shadedPercentRate);
				PendingUiEventsProcessor.Refresh();
				WinFormsEventPump.Refresh();
				// File numbers advance once per section in list order, so each section has its own
				// name only while this step stays non-zero.
				fileNumber += ResourceConstants.ReadInt32(138556);
			}
		}
		finally
		{
			enumerator.Dispose();
		}
		progressMeter.Stop();
	}
}
