/*
 * Packs the grid settings held by a GridInputViewModel into an extended-data ResultBuffer that can
 * be attached to a drawing object. The buffer opens with the grid application name, then carries
 * one ASCII string per setting, each written as a short key, a colon and the value, in a fixed
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.ViewModels.Cartography_VMs;
using CYLAVIO.Settings;

namespace CYLAVIO.Helpers
{
    public partial class Cartography_Labelling_Helper
    {

        /// <summary>
        /// JALRATO's grid information for Xdata
        /// </summary>
        public static ResultBuffer CreateGridXData(GridInputViewModel vm)
        {
            // Entries are gathered in a list because the CRS entry is optional, so the final count
            // is only known once all are added.
            List<TypedValue> innerTvs = new List<TypedValue>();

            // The application name must be the first value in an xdata buffer; the strings after
            // it are grouped under that name, which has to be registered in the drawing before the
            // buffer is attached.
            innerTvs.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.carto_GRID_XDataAppName));

            // The CRS entry is left out when no CRS is set, so a reader should find entries by key
            // rather than by position.
            if(vm.gridCRS != null)
                innerTvs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "CRS:" + Convert.ToInt32(vm.gridCRS)));
            innerTvs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "GMin:" + Convert.ToString(vm.gridMinutes)));
            innerTvs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "DecPl:" + vm.gridDecPlaces));
            innerTvs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "GraXO:" + Convert.ToString(vm.grid_graticule_xoffset)));
            innerTvs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "GraYO:" + Convert.ToString(vm.grid_graticule_yoffset)));
            innerTvs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "GLX:" + Convert.ToString(vm.grid_line_xspacing)));
            innerTvs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "GLY:" + Convert.ToString(vm.grid_line_yspacing)));
            innerTvs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "GLXO:" + Convert.ToString(vm.grid_line_xoffset)));
            innerTvs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "GLYO:" + Convert.ToString(vm.grid_line_yoffset)));
            // GLL holds three states: True when line labels are on, otherwise False when tic
            // labels are on, otherwise Auto; for example, line labels off with tic labels on gives
            // GLL:False, and both off gives GLL:Auto.
            innerTvs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "GLL:" + (vm.grid_line_labels == true ? "True" : (vm.grid_tic_labels == true ? "False": "Auto"))));
            innerTvs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "GTL:" + Convert.ToString(vm.grid_tic_labels)));
            innerTvs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "GLCol:" + Convert.ToString(vm.grid_line_colour)));
            innerTvs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "GTCol:" + Convert.ToString(vm.grid_tic_colour)));
            innerTvs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "GLbCol:" + Convert.ToString(vm.grid_label_colour)));
            innerTvs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "GBCol:" + Convert.ToString(vm.grid_border_colour)));
            innerTvs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "GTH:" + Convert.ToString(vm.grid_text_height)));
            innerTvs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "GTLen:" + Convert.ToString(vm.grid_tic_length)));
            innerTvs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "GLW:" + Convert.ToString(vm.grid_line_weight)));
            innerTvs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "GBW:" + Convert.ToString(vm.grid_border_weight)));
            innerTvs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "GBdr:" + Convert.ToString(vm.grid_border)));
            innerTvs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "GCross:" + Convert.ToString(vm.grid_crosses)));
            innerTvs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "GGra:" + Convert.ToString(vm.grid_graticule)));
            // A point is flattened to X, Y and Z joined by commas, so a minimum corner of (100,
            // 250, 0) becomes GMinPt:100,250,0.
            innerTvs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "GMinPt:" + Convert.ToString(vm.grid_extents_min.X) + "," + Convert.ToString(vm.grid_extents_min.Y) + "," + Convert.ToString(vm.grid_extents_min.Z)));
            innerTvs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "GMaxPt:" + Convert.ToString(vm.grid_extents_max.X) + "," + Convert.ToString(vm.grid_extents_max.Y) + "," + Convert.ToString(vm.grid_extents_max.Z)));

            // The array keeps insertion order, so the app name stays first in the returned buffer.
            return new ResultBuffer(innerTvs.ToArray());
        }

    }

 
}
