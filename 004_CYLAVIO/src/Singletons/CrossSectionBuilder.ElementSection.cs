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
		public static void CreateCrossSection(Point3d p1, Point3d p2, string surfaceName)
		{
			Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database db = DocumentDatabaseGetter.GetDatabase(doc);
			Editor ed = SingletonHolder1052.GetEditor(doc);
			// Text styles and the surface-profile style are applied before any geometry is
			// computed, so the drawn profile uses them.
			CrossSectionBuilder2.ApplyTextStyles();
			List<CYLAVIO.Models.Topography.ProfileStyle> styles = ProfileStyleLoader.GetProfileStyles(TypesetLocationGetter.GetStyleSource());
			var matches = from s in styles
					where s.Name == CYLAVIO.Models.Topography.SPH_Profile.XSECProfileType.SurfaceProfile
					select s;

			CYLAVIO.Models.Topography.ProfileStyle profileStyle = matches.FirstOrDefault();
			ProfileChainageFormatSetter.ApplyStyleSetting(profileStyle, StringTable.ReadInternedString(24620));
			CYLAVIO.Models.Topography.XSECLINE xsecLine = XSecLineFactory.CalculateXsecLine(p1, p2);
			Polyline sectionLine = LineToPolylineConverter.EntityToPolyline(Point3dLineFactory.CreateLine(p1, p2));
			try
			{
				// Only points picked out by the section line and the surface name are used. When
				// there are too few of them, nothing is drawn and Finish is not called.
				ObjectIdCollection pointIds = TinFacesAlongPolylineFinder.GetFaceIdsAlongPolyline(sectionLine, surfaceName);
				if (ObjectIdCollectionCounter.Count(pointIds) > ResourceConstants.ReadInt32(142624))
				{
					List<CYLAVIO.Models.ElementTriangle> triangles = FaceIdsToElementTriangleConverter.ToElementTriangles(pointIds);
					CYLAVIO.Models.Topography.XSection section = XSectionFromLineFactory.InitializeXsecData(xsecLine);
                    SectionTinSampler.CalculateSection(section, triangles);
					ProfileAssigner.SetLabelPairsParallel(section, ResourceConstants.ReadDouble(142628), ResourceConstants.ReadInt32(142636));
					SectionVerticalScaleSetter.SetVerticalScale(section, ResourceConstants.ReadDouble(142640));
					// Drawing goes ahead only when the computed section holds more
					// offset/elevation pairs than the stored threshold.
					if (OffElvListCounter.GetCount(SectionOffsetElevationReader.GetOffElvData(section)) > ResourceConstants.ReadInt32(142648))
					{
						// The offset/elevation pairs are replaced by a copy ordered by elevation,
						// lowest first. This happens before the name is set and the profile is
						// drawn.
						SectionOffElvSetter.SetOffElvData(section, System.Linq.Enumerable.ToList<CYLAVIO.Models.Topography.offElv>(from p in SectionOffsetElevationReader.GetOffElvData(section)
																																		orderby p.elev
																																		select p));
						SectionNameSetter.SetSectionName(section, string.Concat(StringTable.ReadInternedString(161582), surfaceName, StringTable.ReadInternedString(30767)));
						PromptPointOptions pointOptions = PromptPointOptionsFactory.CreatePromptPointOptions(SlotHolder076.FormatValue(StringTable.ReadInternedString(161615)));
						PromptPointResult pointResult = EditorPointPrompter.GetPoint(ed, pointOptions);
						// The prompt status is compared against stored values. If the user does
						// not supply a point, the command returns without drawing, and the finally
						// block still disposes the temporary section line.
						if (((int)PromptResultStatusReader.GetDoubleStatus(pointResult) == ResourceConstants.ReadInt32(142652) ? 1 : 0) == ResourceConstants.ReadInt32(142656))
						{
							return;
						}
						Point3d insertPoint = PromptPointValueGetter.GetValue(pointResult);
						SectionStyleAssigner.SetStyle(section, profileStyle);
						DrawCrossSection(section, insertPoint, ResourceConstants.ReadDouble(142660));
					}
					CommandFinisher.Finish();
				}
			}
			finally
			{
				// The section line is a temporary polyline built from p1 and p2 that is used only
				// for point filtering. It is released on every path, including the early return
				// after the prompt.
				if (sectionLine != null)
				{
					ResourceDisposeInvoker.Dispose2(sectionLine);
				}
			}
		}
	}
}
