/*
 * Exports survey points to a text file the user picks in a Windows Forms save dialog. The file
 * extension sets the delimiter and whether a header row is written. Each point becomes one line,
 * and the ID and description pass through QuoteCsvField. The outcome, including failure, is shown
 * in a WPF message box rather than thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using CYLAVIO.Models.PointGroup;

namespace CYLAVIO.Helpers
{
    public static partial class PointGroupHelper
    {
        /// <summary>
        /// 弹窗选择路径并导出点位
        /// </summary>
        public static void ExportPointsUsingDialog(List<CogoPoint> points)
        {
            // A null or empty list shows an information message and returns before the save dialog
            // opens.
            if (points == null || points.Count == 0)
            {
                MessageBox.Show("没有可导出的点位。", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // 1. 弹出保存文件对话框
            var dialog = new System.Windows.Forms.SaveFileDialog
            {
                Filter = "CSV 文件 (*.csv)|*.csv|TXT 文件 (*.txt)|*.txt|所有文件 (*.*)|*.*",
                FileName = "点位数据",
                DefaultExt = ".csv",
                AddExtension = true
            };

            // Cancelling the dialog returns without any message.
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

            string filePath = dialog.FileName;

            // 2. 确定分隔符和表头
            string delimiter;
            bool writeHeader = false;

            // The extension is matched case-insensitively, so "PTS.CSV" counts as ".csv". ".dat"
            // and ".xyz" are not in the filter list and are reached only by typing them under the
            // all-files filter. Any other extension shows a warning and writes nothing.
            switch (System.IO.Path.GetExtension(filePath).ToLower())
            {
                case ".csv":
                    delimiter = ",";
                    writeHeader = true;
                    break;
                case ".txt":
                    delimiter = " ";
                    writeHeader = true;
                    break;
                case ".dat":
                case ".xyz":
                    delimiter = "\t";
                    writeHeader = false;
                    break;
                default:
                    var result = MessageBox.Show(
                        "不支持的文件格式。",
                        "错误",
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                    return;
            }

            try
            {
                // The using block disposes the writer, flushing the data, before the success
                // message appears. Opening or writing errors fall through to the catch below.
                using (var writer = new StreamWriter(filePath))
                {
                    // 写入表头
                    if (writeHeader)
                    {
                        // The header lists Y before X, matching the column order of each data
                        // line.
                        writer.WriteLine("ID" + delimiter + "Y坐标" + delimiter + "X坐标" + delimiter + "高程" + delimiter + "编码");
                    }

                    // 写入数据
                    foreach (var point in points)
                    {
                        // Coordinates use the invariant culture, so the decimal separator is
                        // always '.' and never collides with the comma delimiter.
                        string line = QuoteCsvField(point.ID, delimiter) + delimiter +
                                      point.Y0.ToString(CultureInfo.InvariantCulture) + delimiter +
                                      point.X0.ToString(CultureInfo.InvariantCulture) + delimiter +
                                      point.Z.ToString(CultureInfo.InvariantCulture) + delimiter +
                                      QuoteCsvField(point.SurveyDescription, delimiter);

                        // When SurveyDescription is empty or null, the trailing separator is
                        // trimmed, so the line ends after the elevation. Separator characters at
                        // the end of an unquoted description itself are stripped as well.
                        writer.WriteLine(line.TrimEnd(delimiter.ToCharArray()));
                    }
                }

                var saveResult = MessageBox.Show(
                    "点位导出成功。",
                    "提示",
                    MessageBoxButton.OK,
                    MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                var exportResult = MessageBox.Show(
                    $"导出失败：{ex.Message}",
                    "错误",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }

        private static string QuoteCsvField(object value, string delimiter)
        {
            string text = value == null ? string.Empty : value.ToString();
            // Quoting happens only for the comma delimiter, so a description containing spaces is
            // written unquoted in a space-delimited .txt file.
            if (delimiter == "," && text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0)
            {
                // Embedded quotes are doubled. For example, 5"x becomes "5""x".
                return "\"" + text.Replace("\"", "\"\"") + "\"";
            }
            return text;
        }

    }
}
