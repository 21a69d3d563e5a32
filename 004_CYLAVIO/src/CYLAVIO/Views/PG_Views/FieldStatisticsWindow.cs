using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CYLAVIO.Models.PointGroup;

namespace CYLAVIO.Views.PG_Views {
    public partial class FieldStatisticsWindow : Window {

        /// <summary>
        /// Held by reference, not copied; stats are recomputed from its current contents on each
        /// selection change.
        /// </summary>
        private readonly List<CogoPoint> _points;

        public FieldStatisticsWindow(List<CogoPoint> points) {
            InitializeComponent();
            _points = points;

            // Populate the selector with available numeric fields
            fieldSelector.ItemsSource = new string[] { "Elevation", "X Coordinate", "Y Coordinate" };
            // Setting the index raises SelectionChanged, so Elevation stats are shown as soon as
            // the window is built.
            fieldSelector.SelectedIndex = 0; // Default: Elevation
        }

        /// <summary>
        /// Triggered instantly by the dropdown's SelectionChanged event.
        /// </summary>
        private void FieldSelector_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // SelectedItem can be null while the selection clears; the null check downstream then
            // skips the update.
            string selectedField = fieldSelector.SelectedItem?.ToString();
            CalculateAndDisplayStats(selectedField);
        }

        /// <summary>
        /// Executes the high-speed LINQ math and formats the UI strings.
        /// </summary>
        private void CalculateAndDisplayStats(string fieldName) {
            if (string.IsNullOrEmpty(fieldName)) return;

            // 1. Data Extraction
            var validPoints = _points.Where(p => p.IsSelected).ToList();

            List<double> values;
            // "Valid" means IsSelected; if no point is selected, every point is used instead.
            if (validPoints.Count > 0) {
                values = validPoints
                    .Select(p => GetFieldValue(p, fieldName))
                    .Where(v => !double.IsNaN(v))
                    .ToList();
            } else {
                values = _points
                    .Select(p => GetFieldValue(p, fieldName))
                    .Where(v => !double.IsNaN(v))
                    .ToList();
            }
            // Empty happens with no points or an unknown field name, since both yield only NaN or
            // nothing.
            if (!values.Any()) {
                resultText.Text = "No valid data for this field.";
                return;
            }

            // 2. Mathematical Calculations
            int n = values.Count;
            double min = values.Min();
            double max = values.Max();
            double sum = values.Sum();
            double mean = values.Average();

            // Population Standard Deviation (N)
            double variance = values.Sum(v => (v - mean) * (v - mean)) / n;
            double std = Math.Sqrt(variance);

            // 3. String Formatting (3 decimal places)
            resultText.Text =
                $@"Observations (N): {n}
Maximum: {max:F3}
Minimum: {min:F3}
Sum:     {sum:F3}
Average: {mean:F3}
Std Dev: {std:F3}";
        }

        /// <summary>
        /// Maps the dropdown string to the actual double property in the CogoPoint.
        /// </summary>
        private double GetFieldValue(CogoPoint p, string fieldName) {
            // These strings must match the selector's items exactly, or every value becomes NaN
            // and is filtered out.
            switch (fieldName) {
                case "Elevation": return p.z;
                case "X Coordinate": return p.x;
                case "Y Coordinate": return p.y;
                default: return double.NaN;
            }
        }
    }
}
