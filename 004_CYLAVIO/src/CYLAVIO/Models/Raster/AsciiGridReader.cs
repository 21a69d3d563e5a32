/*
 * Reads an ESRI ASCII Grid file into header properties and a row-by-column array of points, then
 * offers a thinned point list. ReadAsciiGrid must run first: it fills the header from the first
 * six lines in a fixed order, then parses each data row. GetPointList reads the Data array that
 * ReadAsciiGrid sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

namespace CYLAVIO.Models.Raster
{
    /// <summary>
    /// ESRI ASCII Grid reader class
    /// </summary>
    public class AsciiGridReader
    {
        // ESRI ASCII Grid のヘッダー情報
        public int NCols { get; private set; }
        public int NRows { get; private set; }
        public double XllCorner { get; private set; }
        public double YllCorner { get; private set; }
        public double CellSize { get; private set; }
        public double NoDataValue { get; private set; }

        // グリッドデータ
        public TiffPoint[,] Data { get; private set; }

        /// <summary>
        /// ESRI ASCII Gridファイルを読み込むメソッド
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        public void ReadAsciiGrid(string filePath)
        {
            using (StreamReader sr = new StreamReader(filePath))
            {
                // ヘッダー情報の取得
                NCols = int.Parse(sr.ReadLine().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)[1]);
                // Each header line is read by position and only its second token is kept, so the
                // key names are never checked and the line order matters.
                NRows = int.Parse(sr.ReadLine().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)[1]);
                XllCorner = double.Parse(sr.ReadLine().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)[1], CultureInfo.InvariantCulture);
                YllCorner = double.Parse(sr.ReadLine().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)[1], CultureInfo.InvariantCulture);
                CellSize = double.Parse(sr.ReadLine().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)[1], CultureInfo.InvariantCulture);
                NoDataValue = double.Parse(sr.ReadLine().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)[1], CultureInfo.InvariantCulture);

                // グリッドサイズの検証（各セルはファイル内で少なくとも1文字を占める）
                if (NRows < 0 || NCols < 0 || (long)NRows * NCols > sr.BaseStream.Length)
                {
                    // Each cell needs at least one character in the file, so a cell count above
                    // the byte length means the header is bad; the long cast keeps a product such
                    // as 50000 × 50000 from overflowing int.
                    throw new InvalidDataException("Invalid grid dimensions in header.");
                }

                // グリッドデータの初期化
                Data = new TiffPoint[NRows, NCols];

                // グリッドデータの読み込み
                for (int i = 0; i < NRows; i++)
                {
                    string line = sr.ReadLine();
                    string[] values = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int j = 0; j < NCols; j++)
                    {
                        // A no-data value is stored as an ordinary z value and is not filtered
                        // out.
                        double z = double.Parse(values[j], CultureInfo.InvariantCulture);
                        double x = XllCorner + (j * CellSize);
                        // Row 0 is the top line of the file, so it gets the highest y: with NRows
                        // 3, CellSize 10 and YllCorner 0, row 0 gives y 20 and row 2 gives y 0.
                        double y = YllCorner + ((NRows - 1 - i) * CellSize);
                        Data[i, j] = new TiffPoint(x, y, z);
                    }
                }
            }
        }

        /// <summary>
        /// TiffPointのリストを取得するメソッド
        /// </summary>
        /// <returns>TiffPointのリスト</returns>
        public List<TiffPoint> GetPointList()
        {
            List<TiffPoint> points = new List<TiffPoint>();

            // Keeps every tenth row and column starting at 0, so a 25 × 25 grid yields rows 0, 10
            // and 20 by columns 0, 10 and 20, which is nine points.
            for (int rows = Data.GetLength(0), cols = Data.GetLength(1), i = 0; i < rows; i += 10)
            {
                for (int j = 0; j < cols; j += 10)
                {
                    points.Add(Data[i, j]);
                }
            }

            return points;
        }
    }
}
