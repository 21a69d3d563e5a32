/*
 * Turns shapefile records into drawing objects. ImportShapeEntities builds a PointLabel per
 * vertex, carrying the elevation, layer, code, object-type and parcel attributes chosen through
 * the import view model. ImportShapePoints builds bare DBPoints instead. Both walk the records by
 * setting shapeFile.CurrentID and then reading that record's Vertices. When asked, they reproject
 * X/Y between the view model's source and target CRS, keeping Z. Each advances a progress meter
 * once per record.
 */
using System;
using System.Collections.Generic;
using CYLAVIO.Extensions;
using CYLAVIO.Models.ArcShapeFile;
using CYLAVIO.Models.Geodetic;
using Teigha.Geometry;
using Teigha.DatabaseServices;
namespace Singletons
{
    internal partial class ShapeImporter
    {
        /// <summary>
        /// Returns one label per vertex across the walked records, so a file with no records gives
        /// an empty list. The sanitized or default block name is written back into the view model
        /// before the loop, so every label's BlockName uses it.
        /// </summary>
        public static List<PointLabel> ImportShapeEntities( CYLAVIO.Models.ArcShapeFile.ShapeFile shapeFile,  CYLAVIO.ViewModels.Import_VMs.Import_SHP_VM viewModel)
		{
            Point3d point = default(Point3d);
			List<PointLabel> labels = new List<PointLabel>();
			CYLAVIO.ViewModels.Import_VMs.Import_SHP_VM vm = viewModel;
			string text;
			if (string.IsNullOrEmpty(vm.Block_Name))
			{
				text = StringTable.ReadInternedString(1827);
			}
			else
			{
				text = SanitizeInput(vm.Block_Name);
			}
			vm.Block_Name = text;
			Teigha.Runtime.ProgressMeter progressMeter = new Teigha.Runtime.ProgressMeter();
			progressMeter.SetLimit(shapeFile.TotalRecords);
			progressMeter.Start(StringTable.ReadInternedString(145454).Translate());
			// Start and step are read from ResourceConstants. CurrentID is set before Vertices and
			// DEXF_ATTRIBUTES are read. Attributes are indexed only by attribute code, so every
			// vertex of one record reads the same attribute values.
			for (int num = ResourceConstants.ReadInt32(100252); num < shapeFile.TotalRecords; num += ResourceConstants.ReadInt32(100276))
			{
				shapeFile.CurrentID = num;
				foreach (Vertice vertex in shapeFile.Vertices)
				{
					point = new Point3d(vertex.X, vertex.Y, Convert.ToDouble(vertex.Z));
					PointLabel label;
					if (vm.Convert_CRS)
					{
						(CYLAVIO.Models.Geodetic.projXY, string) tuple = CYLAVIO.Models.Geodetic.geodetic.projection(vm.Source_CRS, vm.Target_CRS, new CYLAVIO.Models.Geodetic.projXY(point.X, point.Y), vm.Source_Geoid, vm.Target_Geoid);
						CYLAVIO.Models.Geodetic.projXY item = tuple.Item1;
						string item2 = tuple.Item2;
						point = new Point3d(item.E, item.N, point.Z);
					}
					label = new PointLabel(point);
					if (vm.Known_Elevation)
					{
						// Elevation is applied only when the attribute value is non-null;
						// otherwise the label is left as constructed from the point.
						double val = ResourceConstants.ReadDouble(100256);
						if (shapeFile.DEXF_ATTRIBUTES[vm.Elevation_Attribute_Code].Value != null)
						{
							bool parsed = double.TryParse(shapeFile.DEXF_ATTRIBUTES[vm.Elevation_Attribute_Code].Value.ToString(), out val);
							// If the parse outcome equals a stored constant, the parsed value is
							// replaced by a stored default before being applied.
							if ((parsed ? 1 : 0) == ResourceConstants.ReadInt32(100264))
							{
								val = ResourceConstants.ReadDouble(100268);
							}
							label.SetElevation(val);
						}
					}
					label.JobName = vm.Job_Name;
					if (vm.Layer_Name)
					{
						label.Use_Layer_Name = vm.Layer_Name;
						label.LayerName = vm.Current_Layer_Name;
					}
					if (vm.Attribute_Codes)
					{
						label.AttributeCode_Visible = vm.Attribute_Codes;
						if (vm.Attribute_Code == null)
						{
							label.New_AttributeCode_String = StringTable.ReadInternedString(76427);
						}
						else
						{
							label.New_AttributeCode_String = vm.Attribute_Code.ToString();
						}
					}
					if (vm.Object_Type_Fixed)
					{
						label.AttributeValue_ObjectType = vm.Object_Type;
					}
					else
					{
						// A null attribute value falls back to a stored string, and either result
						// is then sanitized.
						label.AttributeValue_ObjectType = shapeFile.DEXF_ATTRIBUTES[vm.Object_Type_Attribute].Value != null ? shapeFile.DEXF_ATTRIBUTES[vm.Object_Type_Attribute].Value.ToString() : StringTable.ReadInternedString(29131);
						label.AttributeValue_ObjectType = SanitizeInput(label.AttributeValue_ObjectType);
					}
					if (vm.ParcelNumber)
					{
						// Local plan ID, object ID and type, layer color and block name are filled
						// only in this branch.
						label.ParcelNumber_Visible = vm.ParcelNumber;
						label.AttributeValue_LocalPlanID = shapeFile.DEXF_ATTRIBUTES[vm.ParcelNumber_Attribute].Value != null ? shapeFile.DEXF_ATTRIBUTES[vm.ParcelNumber_Attribute].Value.ToString() : null;
						label.New_Object_ID = vm.Source_Object_ID;
						label.New_Object_Type = vm.Source_Object_ID_Type;
						label.LayerColor = vm.Current_Layer_Color;
						label.BlockName = vm.Block_Name;
					}
					labels.Add(label);
				}
				progressMeter.MeterProgress();
				// Lets the Windows Forms message loop run between records, so the progress meter
				// can repaint during a long import.
				System.Windows.Forms.Application.DoEvents();
			}
			progressMeter.Stop();
			return labels;
		}

        /// <summary>
        /// Uses the same record walk and reprojection as ImportShapeEntities, but emits one
        /// attribute-free DBPoint per vertex.
        /// </summary>
        public static List<DBPoint> ImportShapePoints( CYLAVIO.Models.ArcShapeFile.ShapeFile shapeFile,  CYLAVIO.ViewModels.Import_VMs.Import_SHP_VM viewModel)
		{
			List<DBPoint> list = new List<DBPoint>();
			Teigha.Runtime.ProgressMeter progressMeter = new Teigha.Runtime.ProgressMeter();
			progressMeter.SetLimit(shapeFile.TotalRecords);
			progressMeter.Start(StringTable.ReadInternedString(145471));
			for (int i = ResourceConstants.ReadInt32(100280); i < shapeFile.TotalRecords; i += ResourceConstants.ReadInt32(100284))
			{
				shapeFile.CurrentID = i;
				foreach (Vertice vertex in shapeFile.Vertices)
				{
					Point3d point = default(Point3d);
					point = new Point3d(vertex.X, vertex.Y, Convert.ToDouble(vertex.Z));
					if (viewModel.Convert_CRS)
					{
						(CYLAVIO.Models.Geodetic.projXY, string) tuple = geodetic.projection(viewModel.Source_CRS, viewModel.Target_CRS, new CYLAVIO.Models.Geodetic.projXY(point.X, point.Y), viewModel.Source_Geoid, viewModel.Target_Geoid);
						CYLAVIO.Models.Geodetic.projXY item = tuple.Item1;
						string item2 = tuple.Item2;
						point = new Point3d(item.E, item.N, point.Z);
					}
					list.Add(new DBPoint(point));
				}
				progressMeter.MeterProgress();
				System.Windows.Forms.Application.DoEvents();
			}
			progressMeter.Stop();
			return list;
		}
    }
}
