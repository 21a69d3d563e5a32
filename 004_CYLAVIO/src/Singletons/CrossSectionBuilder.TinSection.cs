/*
 * Turns terrain data into cross-section records in two ways. CreateCrossSectionFromTin cuts a TIN
 * dataset along the line between two points and samples it into offset/elevation pairs. It then
 * names and styles the section, asks the user for an insertion point and hands the result to
 * DrawCrossSection. BuildCrossSectionFromPolyline works the other way: it explodes an existing
 * section block reference, picks its profile polyline and converts the polyline's vertices back
 * into offset/elevation pairs. It uses the caller's base point, vertical scale, base elevation and
 * start offset for this. Both methods release their temporary geometry or transaction in finally
 * blocks, so every exit path cleans up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Runtime;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Colors;
using CYLAVIO.Commands;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using LanlaZa.Interop;
using LanlaZa.DatabaseServices;
using IEntity = LanlaZa.Interface.IEntity;
using IExtEntityCollection = LanlaZa.Interface.IExtEntityCollection;
using IExtensionDictionary = LanlaZa.Interface.IExtensionDictionary;
using IEntityCollection = LanlaZa.Interface.IEntityCollection;
using IObjectId = LanlaZa.Interface.IObjectId;
using IPolyline2d = LanlaZa.Interface.IPolyline2d;

namespace Singletons
{
    internal partial class CrossSectionBuilder
    {
		public static void CreateCrossSectionFromTin(Point3d p1, Point3d p2, CYLAVIO.Models.Topography.TinDataset tinDataset)
		{
			Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database db = DocumentDatabaseGetter.GetDatabase(doc);
			Editor ed = SingletonHolder1052.GetEditor(doc);
			CrossSectionBuilder2.ApplyTextStyles();
			List<CYLAVIO.Models.Topography.ProfileStyle> styles = ProfileStyleLoader.GetProfileStyles(TypesetLocationGetter.GetStyleSource());
			var matches = from s in styles
					where s.Name == CYLAVIO.Models.Topography.SPH_Profile.XSECProfileType.SurfaceProfile
					select s;

			// FirstOrDefault gives null when no loaded style is named SurfaceProfile, and that
			// null is passed on to the style calls below.
			CYLAVIO.Models.Topography.ProfileStyle profileStyle = matches.FirstOrDefault();
			ProfileChainageFormatSetter.ApplyStyleSetting(profileStyle, StringTable.ReadInternedString(24620));
			CYLAVIO.Models.Topography.XSECLINE xsecLine = XSecLineFactory.CalculateXsecLine(p1, p2);
			// The section line is an in-memory polyline used only to find intersecting triangles;
			// the finally block disposes it.
			Polyline sectionLine = LineToPolylineConverter.EntityToPolyline(Point3dLineFactory.CreateLine(p1, p2));
			try
			{
				ObjectIdCollection triangleIds = TinTriangleIdLookup.GetFaceIds(TinDatasetGuidReader.GetGuid(tinDataset));
				List<CYLAVIO.Models.Topography.TriFace> triangles = TriFaceListBuilder.ToTriFaces(triangleIds, ResourceConstants.ReadDouble(142668));
				// Narrows the whole TIN to the triangles the section line has in common with it,
				// so sampling only visits those faces.
				List<CYLAVIO.Models.Topography.TriFace> sectionTriangles = PolylineTinFaceFinder.GetCommonTriangles(sectionLine, triangles);
				// Below this count nothing is sampled or drawn, and CommandFinisher.Finish is
				// skipped too.
				if (TriangleListCounter.Count(sectionTriangles) > ResourceConstants.ReadInt32(142676))
				{
					CYLAVIO.Models.Topography.XSection section = XSectionFromLineFactory.InitializeXsecData(xsecLine);
					CrossSectionTinSampler.CalculateSection(section, sectionTriangles);
					ProfileAssigner.SetLabelPairsParallel(section, ResourceConstants.ReadDouble(142680), ResourceConstants.ReadInt32(142688));
					SectionVerticalScaleSetter.SetVerticalScale(section, ResourceConstants.ReadDouble(142692));
					// A second threshold, this time on the sampled pairs, decides whether a
					// section is drawn at all.
					if (OffElvListCounter.GetCount(SectionOffsetElevationReader.GetOffElvData(section)) > ResourceConstants.ReadInt32(142700))
					{
						// ToList builds a new list ordered by elev ascending, and that list
						// replaces the section's stored pairs.
						SectionOffElvSetter.SetOffElvData(section, System.Linq.Enumerable.ToList<CYLAVIO.Models.Topography.offElv>(from p in SectionOffsetElevationReader.GetOffElvData(section)
																																		orderby p.elev
																																		select p));
						// The name is a string-table prefix, the TIN dataset's name and a
						// string-table suffix, joined in that order.
						SectionNameSetter.SetSectionName(section, string.Concat(StringTable.ReadInternedString(161582), TinDatasetNameGetter.GetName(tinDataset), StringTable.ReadInternedString(30767)));
						PromptPointOptions pointOptions = PromptPointOptionsFactory.CreatePromptPointOptions(SlotHolder076.FormatValue(StringTable.ReadInternedString(161615)));
						PromptPointResult pointResult = EditorPointPrompter.GetPoint(ed, pointOptions);
						// The prompt status is reduced to 1 or 0 and compared with a constant; on
						// a match the method returns before styling and drawing, and without
						// calling Finish.
						if (((int)PromptResultStatusReader.GetDoubleStatus(pointResult) == ResourceConstants.ReadInt32(142704) ? 1 : 0) == ResourceConstants.ReadInt32(142708))
						{
							return;
						}
						Point3d insertPoint = PromptPointValueGetter.GetValue(pointResult);
						// The style is assigned only after the user has given a point, right
						// before drawing.
						SectionStyleAssigner.SetStyle(section, profileStyle);
						DrawCrossSection(section, insertPoint, ResourceConstants.ReadDouble(142712));
					}
					// Finish runs whenever the triangle threshold passed, even when the pair
					// threshold stopped the drawing.
					CommandFinisher.Finish();
				}
			}
			finally
			{
				// Runs on every exit, including the early return and exceptions.
				if (sectionLine != null)
				{
					ResourceDisposeInvoker.Dispose2(sectionLine);
				}
			}
		}
		/// <summary>
		/// Returns the section built inside the transaction; an exception propagates after the
		/// transaction is disposed, without a commit.
		/// </summary>
		public static CYLAVIO.Models.Topography.XSection BuildCrossSectionFromPolyline(ObjectId profileId, Point3d basePoint, string sectionName, double verticalScale, double baseElevation, double startOffset, string tag = "", double koefencr = -1)
		{
			CYLAVIO.Models.Topography.XSection xSection = EmptyXSectionFactory.CreateXSection();
			Database db = WorkingDatabaseGetter.GetDatabase();
			Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(db));
			try
			{
				BlockTable blockTable = TransactionObjectOpener.GetObject(transaction, BlockTableIdGetter.GetBlockTableId(db), (OpenMode)ResourceConstants.ReadInt32(142720)) as BlockTable;
				BlockTableRecord currentSpace = TransactionObjectOpener.GetObject(transaction, SymbolTableRecordIdGetter.GetBlockRecordId(blockTable, BlockTableRecord.ModelSpace), (OpenMode)ResourceConstants.ReadInt32(142724)) as BlockTableRecord;
				BlockReference blockRef = (BlockReference)TransactionObjectOpener.GetObject(transaction, profileId, (OpenMode)ResourceConstants.ReadInt32(142728));
				ResultBuffer resultBuffer = ApplicationXDataReader.ReadXData(blockRef, CYLAVIO.Settings.XdataApps.xdataXLSECapp);
				TypedValue[] typedValues = ResultBufferArrayConverter.GetTypedValues(resultBuffer);
				// This value is later stored as the section's source scale.
				double sourceScale = ResourceConstants.ReadDouble(142732);
				DBObjectCollection exploded = DbObjectCollectionFactory.CreateObjectCollection();
				// Explode fills the collection with new entity objects taken from the block's
				// contents.
				EntityExploder.Explode(blockRef, exploded);
				Polyline profileLine = EmptyPolylineFactory.CreatePolyline();
				System.Collections.IEnumerator enumerator = DbObjectCollectionEnumeratorGetter.GetEnumerator(exploded);
				try
				{
					while (EnumeratorMoveNextCaller.MoveNext2(enumerator))
					{
						DBObject dbObject = (DBObject)EnumeratorCurrentObjectReader.GetCurrentSelectedObject(enumerator);
						if (dbObject is Polyline)
						{
							// Every polyline becomes the candidate. If none lies on the profile
							// layer, the last polyline seen stays in use, and if there are no
							// polylines the empty one does.
							profileLine = dbObject as Polyline;
							if (TextEqualityTester.AreEqual(EntityLayerNameGetter.GetLayer(profileLine), CYLAVIO.Settings.Layers.xSec_Profile_Layer))
							{
								// The match is cloned, so it stays a separate object when the
								// exploded collection is disposed below.
								profileLine = DbObjectCloner.Clone(dbObject) as Polyline;
								break;
							}
						}
					}
				}
				finally
				{
					// Disposes the enumerator the same way a foreach loop would.
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						ResourceDisposeInvoker.Dispose2(disposable);
					}
				}
				DisposableReleaser.DisposeObject(exploded);
				List<CYLAVIO.Models.Topography.offElv> vertices = OffsetElevationListFactory.CreateOffElvList();
				Point2d vertex = PolylinePoint2dAtIndexGetter.GetPoint2dAt(profileLine, PolylineVertexCounter.GetNumberOfVertices(profileLine) - ResourceConstants.ReadInt32(142740));
				double endX = Point2dCoordinateReader.GetX(ref vertex);
				vertex = PolylinePoint2dAtIndexGetter.GetPoint2dAt(profileLine, ResourceConstants.ReadInt32(142744));
				double length = endX - Point2dCoordinateReader.GetX(ref vertex);
				for (int index = ResourceConstants.ReadInt32(142748); index < PolylineVertexCounter.GetNumberOfVertices(profileLine); index += ResourceConstants.ReadInt32(142752))
				{
					vertex = PolylinePoint2dAtIndexGetter.GetPoint2dAt(profileLine, index);
					// Example: vertex Y 120, base Y 100, vertical scale 10, base elevation 50
					// gives (120-100)/10+50 = 52.
					double elevation = (Point2dXYAccessor.GetY(ref vertex) - Point3dYReader.GetY(ref basePoint)) / verticalScale + baseElevation;
					vertex = PolylinePoint2dAtIndexGetter.GetPoint2dAt(profileLine, index);
					// Example: vertex X 130, base X 100, start offset 5 gives an offset of 35.
					double offset = Point2dCoordinateReader.GetX(ref vertex) - Point3dPlanarCoordinateReader.GetX(ref basePoint) + startOffset;
					OffElvListAdder.Add(vertices, OffsetElevationPairFactory.CreateOffElv(offset, elevation));
				}
				DisposableReleaser.DisposeObject(profileLine);
				xSection = CrossSectionDataFactory.NewXsecData(vertices, startOffset);
				// Height of the top point above the datum in drawing units; with max elevation 58,
				// base 50 and scale 10 this is 80.
				double heightRange = (SectionMaxElevationReader.GetMaxElevation(xSection) - baseElevation) * verticalScale;
				double minElevation = SectionMinElevationReader.GetMinElevation(xSection);
				double maxCoverage = heightRange * CYLAVIO.Settings.defaultConstants.maxZ_CoverageRatio;
				double lowest = minElevation;
				double datum = baseElevation;
				SectionNameSetter.SetSectionName(xSection, sectionName);
				XSectionHorizontalScaleSetter.SetSourceScale(xSection, sourceScale);
				SectionVerticalScaleSetter.SetVerticalScale(xSection, verticalScale);
				SectionDesignElevationSetter.SetDesignElevation(xSection, ResourceConstants.ReadDouble(142756));
				// The commit comes last, after every value has been set on the returned section.
				TransactionCommitter.Commit(transaction);
			}
			finally
			{
				if (transaction != null)
				{
					ResourceDisposeInvoker.Dispose2(transaction);
				}
			}
			return xSection;
		}

	}
}
