/*
 * Collects the JPEG tiles of an offline map package and computes a pixel grid that covers all of
 * them. The tile paths come either from a recursive scan of a download folder or from a given Tile
 * list. ComputeJpegBoundsAsync reads each path into a JpegProp, takes the union of their extents
 * and sizes the grid from the first tile's pixel size. It then gives every JpegProp its offset
 * from the shared top-left corner.
 */
using CYLAVIO.Models;
using CYLAVIO.Models.Bing;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Singletons
{
    internal partial class JpegTileSet
    {
        /// <summary>
        /// 一个离线地图包中包含的tile文件(jpeg格式)。
        /// </summary>
        public List<string> Files;

        /// <summary>
        /// 离线地图文件包结构为
        /// -level
        /// --*.jpeg
        /// </summary>
        public string Folder = "";

        /// <summary>
        /// 离线地图包的保存路径
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _filePath;

        public JpegTileSet(string downLoadPath)
        {
            Folder = DisplayMessage.BackslashPath(downLoadPath);
            filePath = downLoadPath;
            // Only the exact extension .jpeg matches: Path.GetExtension keeps the dot and Contains
            // compares case-sensitively, so .jpg and .JPEG files are left out.
            Files = Directory.GetFiles(Folder, "*", SearchOption.AllDirectories).Where(
                (x) => new[] { ".jpeg" }.Contains(Path.GetExtension(x))).ToList();
        }

        /// <summary>
        /// Folder keeps its empty default here; only filePath and Files are set.
        /// </summary>
        public JpegTileSet(List<Tile> jpgfiles, string downLoadPath)
        {
            filePath = downLoadPath;
            Files = new List<string>();
            foreach (Tile sfile in jpgfiles)
            {
                Files.Add(sfile.filePath);
            }
        }

        public string filePath { get => _filePath; set => _filePath = value; }

        /// <summary>
        /// 得到bing离线地图的外接矩形，冗余像素宽度和高度外接矩形
        /// </summary>
        /// <param name="projection"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public async Task<(List<JpegProp> crds, int Width, int Height)> ComputeJpegBoundsAsync(
            Projection projection, UnitLANNODEX unit)
        {
            List<JpegProp> crds = new List<JpegProp>();
            foreach (var fName in this.Files)
            {
                JpegProp jpCrd = new JpegProp(fName);
                crds.Add(jpCrd);
            }

            // Min and Max throw InvalidOperationException when Files is empty.
            double minx = crds.Min(x => x.minX);
            double maxx = crds.Max(x => x.maxX);
            double miny = crds.Min(x => x.minY);
            double maxy = crds.Max(x => x.maxY);

            // 拿第一个jpeg获取图幅
            double pixelWidth = crds[0].pixelWidth;
            double pixelHeight = crds[0].pixelHeight;
            // 长或宽的单位个数
            var iWidth = (int)Math.Ceiling((maxx - minx) / pixelWidth);
            var iHeight = (int)Math.Ceiling((maxy - miny) / pixelHeight);

            foreach (var crd in crds)
            {
                // Offsets are measured from minx and maxy, the top-left corner of the union.
                crd.setOffset(minx, maxy);
            }
            return (crds, Width: iWidth, Height: iHeight);
        }
    }
}
