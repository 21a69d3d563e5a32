using System;
using System.Collections.Generic;
using System.IO;
using CYLAVIO.Helpers;
using CYLAVIO.Models;
using CYLAVIO.Models.Bing;
using CYLAVIO.Models.Geodetic;
using Singletons;
using Teigha.DatabaseServices;

namespace CYLAVIO.ViewModels.Bing_VMs
{
    public class Bing_VM
    {
        /// <summary>Pixels across a tile, as its world file takes them; the map asked for is half
        /// as high again, because the download keeps its top two thirds.</summary>
        public const int TilePixels = 800;

        private int zoomLevel;

        public Bing_VM(projXY lowerLeft, projXY upperRight, (Projection, UnitLANNODEX) projectionData, Extents3d extents, string filePath)
        {
            LowerLeft = lowerLeft;
            UpperRight = upperRight;
            ProjectionData = projectionData;
            Extents = extents;
            FilePath = filePath;
            LatLon centre = new projXY((lowerLeft.X + upperRight.X) / 2, (lowerLeft.Y + upperRight.Y) / 2).projectPoint(projectionData.Item1, projectionData.Item2);
            MapSourceMeridian = new TileResolution { Latitude = centre.lat };
            ZoomLevel = 18;
        }
        public projXY LowerLeft { get; set; }
        public projXY UpperRight { get; set; }
        public (Projection, UnitLANNODEX) ProjectionData { get; set; }
        public Extents3d Extents { get; set; }
        public string FilePath { get; set; }
        public Action BackgroundWorkCompleted { get; set; }
        public TileResolution MapSourceMeridian { get; set; }
        public string StatusMessage { get; set; }
        public List<Tile> mapTiles { get; set; }

        /// <summary>The zoom the tiles are taken at; setting it lays the tiles anew.</summary>
        public int ZoomLevel
        {
            get => zoomLevel;
            set { zoomLevel = value; mapTiles = BuildTiles(); }
        }

        /// <summary>
        /// The tiles covering the box, row by row from its upper left corner: each one
        /// TilePixels across at the zoom's ground size, with its centre's position, its image file
        /// beside the file chosen and the addresses of its map and of its bounding box.
        /// </summary>
        private List<Tile> BuildTiles()
        {
            List<Tile> tiles = new List<Tile>();
            double metresPerUnit = ProjectionData.Item2.LANNODEX;
            double pixel = MapSourceMeridian.GetResolution(zoomLevel) / metresPerUnit;
            double size = TilePixels * pixel;
            int cols = (int)Math.Ceiling((UpperRight.X - LowerLeft.X) / size);
            int rows = (int)Math.Ceiling((UpperRight.Y - LowerLeft.Y) / size);
            string key = Bing_Helper.getBingKey();
            for (int row = 0; row < rows; row++)
                for (int col = 0; col < cols; col++)
                {
                    Tile tile = new Tile(row, col) { TileWidth = TilePixels, TileHeight = TilePixels * 3 / 2 };
                    tile.TileX = LowerLeft.X + (col + 0.5) * size;
                    tile.TileY = UpperRight.Y - (row + 0.5) * size;
                    // The map asked for reaches half a tile further down: its top two thirds are
                    // the tile.
                    LatLon centre = new projXY(tile.TileX, tile.TileY - (tile.TileHeight - TilePixels) / 2.0 * pixel).projectPoint(ProjectionData.Item1, ProjectionData.Item2);
                    tile.centerLat = centre.lat;
                    tile.centerLon = centre.lon;
                    tile.filePath = Path.Combine(Path.GetDirectoryName(FilePath), string.Concat(tile.ID, ".png"));
                    tile.getURL(zoomLevel, key);
                    tile.getMapURL(zoomLevel, key);
                    tiles.Add(tile);
                }
            return tiles;
        }

        /// <summary>Places each downloaded tile in the drawing by the world file written beside
        /// it.</summary>
        public void PlaceImages()
        {
            foreach (Tile tile in mapTiles)
                if (File.Exists(tile.filePath))
                    ShapeImporter.PlaceGeoReferencedRaster(tile.filePath, Path.ChangeExtension(tile.filePath, ".pgw"), ObjectId.Null, null);
            BackgroundWorkCompleted?.Invoke();
        }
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
