/*
 * Reads a two-column text file into a Profile and draws a Profile as a new, uniquely named block
 * inserted into model space. ReadProfile turns file lines into profilePoint values. DrawProfile
 * works out the vertical elevation range and builds the profile entities. It then calls
 * ApplyTextStyles, which stores its four text style ids in shared settings fields. Inside one
 * transaction it moves the entities into a new block definition, inserts a reference at the
 * insertion point and attaches extended data describing the profile.
 */
#pragma warning disable
using System; using System.Collections.Generic; using System.Linq;
using System.IO;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using AcApp=LanlaZa.ApplicationServices.Application;
using CYLAVIO.Models.Topography;
namespace Singletons{
internal partial class CrossSectionBuilder2
{
        /// <summary>
        /// Any exception, such as a missing file, a short line or a number that will not parse, is
        /// caught. The points read so far are then dropped and an empty Profile is returned, so
        /// callers never see the exception.
        /// </summary>
        public static CYLAVIO.Models.Topography.Profile ReadProfile(string filePath)
        {
        	List<profilePoint> profilePoints = new List<profilePoint>();
        	try
        	{
        		using (System.IO.StreamReader reader = new System.IO.StreamReader(filePath))
				{
					// The first line is skipped as a header; a file with only that line, or an
					// empty file, yields a Profile with no points.
					reader.ReadLine();
					while (!reader.EndOfStream) 
					{
						string strline = reader.ReadLine(); 

						string line = strline;
						//! split into an array based on some value
						List<string> ptStrings = line.Split(new char[] { (char)ResourceConstants.ReadInt32(109356) }).ToList();
						
						// Both column indices come from resource constants; a line with too few
						// fields throws an index error, which the catch below handles.
						// double.Parse uses the current culture's number format.
						double yForX = double.Parse(ptStrings[ResourceConstants.ReadInt32(109360)]);
						double y = double.Parse(ptStrings[ResourceConstants.ReadInt32(109364)]);
						
						profilePoint pt = new profilePoint(yForX,y);
						profilePoints.Add(pt);
					};
				}

				return new CYLAVIO.Models.Topography.Profile(profilePoints);

        	}
        	catch(System.Exception e)
        	{
        		// The error is reported here instead of being rethrown.
        		SlotHolder046.ReportError("Error pulling File Content."); 
        	
        		return new CYLAVIO.Models.Topography.Profile();
        	}
        	
        }

        /// <summary>
        /// Each style's bold and italic flags are resource integers turned into booleans by
        /// comparing with zero, so any nonzero value means true.
        /// </summary>
        public static void ApplyTextStyles()
        {
        	// profile title text
			CYLAVIO.Settings.TextStyleIds.Profile_TS_TITLE_id = ObjectIdResolver.GetId(TextStyleDataFactory.CreateTextStyle(CYLAVIO.Settings.TextStyles.tsTitleHeader,"Calibri",ResourceConstants.ReadInt32(109372) != 0,ResourceConstants.ReadInt32(109376) != 0, ResourceConstants.ReadDouble(109380), ResourceConstants.ReadDouble(109388)));
			// vertical axis labels text
			CYLAVIO.Settings.TextStyleIds.Profile_TS_VLABEL_id = ObjectIdResolver.GetId(TextStyleDataFactory.CreateTextStyle(CYLAVIO.Settings.TextStyles.tsVerticalLabels, "Calibri", ResourceConstants.ReadInt32(109396) != 0, ResourceConstants.ReadInt32(109400) != 0, ResourceConstants.ReadDouble(109404), ResourceConstants.ReadDouble(109412)));
			// horizontal axis labels text
			CYLAVIO.Settings.TextStyleIds.Profile_TS_HLABEL_id = ObjectIdResolver.GetId(TextStyleDataFactory.CreateTextStyle(CYLAVIO.Settings.TextStyles.tsHorizLabels,"Calibri", ResourceConstants.ReadInt32(109420) != 0, ResourceConstants.ReadInt32(109424) != 0, ResourceConstants.ReadDouble(109428), ResourceConstants.ReadDouble(109436)));
// table columns text
			CYLAVIO.Settings.TextStyleIds.Profile_TS_HEADER_id = ObjectIdResolver.GetId(TextStyleDataFactory.CreateTextStyle(CYLAVIO.Settings.TextStyles.tsHeader,"Calibri", ResourceConstants.ReadInt32(109444) != 0,ResourceConstants.ReadInt32(109448) != 0, ResourceConstants.ReadDouble(109452), ResourceConstants.ReadDouble(109460)));
        }
        /// <summary>
        /// draws the given profile into a new block, inserts it
        /// at the given point and tags it with the profile's extended data
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="insPoint"></param>
        public static void DrawProfile(CYLAVIO.Models.Topography.Profile profile,Point3d insPoint, bool isSymbolicLegend, int reductionLevel, double drawingScale=1)
        {
			//get AcApp Document and database instance
			var acDoc = AcApp.DocumentManager.MdiActiveDocument;
			var acdb = acDoc.Database;

			//calculate elevations to insert for vertical axis
			double totalElvDif = ProfileMaxElevationReader.GetMaxElevation(profile)-ProfileMinElevationGetter.GetMinElevation(profile);

			double vertival_Label_Interval = ProfileLengthReader.GetLabelInterval(profile);
			// Scales the span by the coverage ratio, so with a ratio of 1.5 the 20 above becomes
			// 30.
			double coveredElvDif = totalElvDif*CYLAVIO.Settings.defaultConstants.maxZ_CoverageRatio;
			double startElv = vertival_Label_Interval;
			// Takes a share of the extra span (covered minus actual, 10 in the example) below the
			// data minimum, set by the resource divisor. The result is rounded to a whole value
			// and used as the axis baseline; it is also stored in the extended data.
			double eachStepElv = Math.Round(ProfileMinElevationGetter.GetMinElevation(profile) - (coveredElvDif-totalElvDif)/ResourceConstants.ReadDouble(109468));
			List<Entity> entsToLegend = BuildCrossSectionEntities(profile, coveredElvDif, startElv, insPoint, eachStepElv, isSymbolicLegend, reductionLevel, false, ResourceConstants.ReadDouble(109480));
			
			ApplyTextStyles();
			using (var tr = acdb.TransactionManager.StartTransaction())
			{
				var bt = tr.GetObject(acdb.BlockTableId, OpenMode.ForRead) as BlockTable;
				var ms = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

				BlockTableRecord xLegendSymBtr = new BlockTableRecord();

				string blockNamePrefix = StringTable.ReadInternedString(150997);
				string profileTitle = ProfileNameGetter.GetTitle(profile);
				string blockNameSeparator = StringTable.ReadInternedString(29131);
				DateTime time1 = DateTime.Now;
				int timein64 = DateTimeMillisecondReader.GetTimePart(ref time1);
				string defSymBlockName = blockNamePrefix + profileTitle + blockNameSeparator + timein64.ToString();
				xLegendSymBtr.Name = defSymBlockName;

				// The block table was opened for read and must be upgraded before a record can be
				// added.
				bt.UpgradeOpen();
				ObjectId defSymBlockId = bt.Add(xLegendSymBtr);
				tr.AddNewlyCreatedDBObject(xLegendSymBtr, true);
				
				foreach (Entity ent in entsToLegend)
				{
					// Shifting each entity by the negative insertion point places it relative to
					// the block origin. The reference created at insPoint below moves the drawing
					// back to where it was built.
					ent.TransformBy(Matrix3d.Displacement(Point3d.Origin - insPoint));
					xLegendSymBtr.AppendEntity(ent);
					tr.AddNewlyCreatedDBObject(ent, true);
				}

				BlockReference xBRef = new BlockReference(insPoint, defSymBlockId);
				
				// Values go into the extended data in a fixed order, after the application name.
				// Numbers are stored as strings.
				ResultBuffer xSPCADreb = new ResultBuffer();

				xSPCADreb.Add(new TypedValue(ResourceConstants.ReadInt32(109512), CYLAVIO.Settings.XdataApps.xdataXLSECapp));
				xSPCADreb.Add(new TypedValue(ResourceConstants.ReadInt32(109524), ProfileNameGetter.GetTitle(profile)));
				xSPCADreb.Add(new TypedValue(ResourceConstants.ReadInt32(109528), StringTable.ReadInternedString(29082)));
				xSPCADreb.Add(new TypedValue(ResourceConstants.ReadInt32(109532), eachStepElv.ToString()));
				xSPCADreb.Add(new TypedValue(ResourceConstants.ReadInt32(109536), reductionLevel.ToString()));
				xSPCADreb.Add(new TypedValue(ResourceConstants.ReadInt32(109540), StringTable.ReadInternedString(29082)));
				xSPCADreb.Add(new TypedValue(ResourceConstants.ReadInt32(109544), StringTable.ReadInternedString(29082)));
				double profileLength = ProfileStartChainageReader.GetLength(profile);
				xSPCADreb.Add(new TypedValue(ResourceConstants.ReadInt32(109548), profileLength.ToString()));

				// The reference is in model space before its XData is set and before it is
				// registered. Nothing is kept unless Commit is reached.
				ms.AppendEntity(xBRef);

				xBRef.XData = xSPCADreb;

				tr.AddNewlyCreatedDBObject(xBRef, true);

				tr.Commit();
			}
			
		}

    }
}
#pragma warning restore
