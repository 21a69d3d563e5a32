using System;
using System.Collections.Generic;
using CYLAVIO.Models;
using CYLAVIO.Models.Bing;
using CYLAVIO.Models.Geodetic;
using Teigha.DatabaseServices;

namespace CYLAVIO.ViewModels.Bing_VMs
{
    public class Bing_VM
    {
        public Bing_VM(projXY lowerLeft, projXY upperRight, (Projection, UnitLANNODEX) projectionData, Extents3d extents, string filePath)
        {
        }
        public Action BackgroundWorkCompleted { get; set; }
        public TileResolution MapSourceMeridian { get; set; }
        public string StatusMessage { get; set; }
        public List<Tile> mapTiles { get; set; }
        public int ZoomLevel { get; set; }
    }

    /// <summary>
    /// Ground size of one pixel of a web-mercator tile at a zoom level, on the meridian scale of
    /// the latitude the tiles are taken at.
    /// </summary>
    public class TileResolution
    {
        public double Latitude { get; set; }

        public double GetResolution(int zoomLevel) =>
            Math.Cos(Latitude * Math.PI / 180) * 2 * Math.PI * 6378137 / (256 * Math.Pow(2, zoomLevel));
    }
}
