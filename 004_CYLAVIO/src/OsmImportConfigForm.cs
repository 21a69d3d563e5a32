/*
 * A modal dialog that collects OpenStreetMap import options: four layer checkboxes, a coordinate
 * scale and a south/west/north/east bounding box. The controls live only in the constructor. A
 * FormClosing handler copies their values into the public properties only when the dialog closes
 * with OK and all four box fields parse. Callers read the properties after ShowDialog returns.
 */
using System.Windows.Forms;

public class OsmImportConfigForm : Form
{
    /// <summary>
    /// These defaults match the controls' initial states and remain in place unless an OK close
    /// commits new values.
    /// </summary>
    public bool ImportBuildings { get; private set; } = true;
    public bool ImportRoads { get; private set; } = true;
    public bool ImportWater { get; private set; } = true;
    public bool ImportPOIs { get; private set; } = true;
    public double CoordinateScale { get; private set; } = 1000.0;
    /// <summary>
    /// The bounds are not set from the constructor arguments, so they stay 0, or whatever a caller
    /// assigned, until an OK close commits them.
    /// </summary>
    public double MinLat { get; set; }
    public double MinLon { get; set; }
    public double MaxLat { get; set; }
    public double MaxLon { get; set; }

    /// <summary>
    /// Argument order (minLat, maxLat, minLon, maxLon) differs from the on-screen order south,
    /// west, north, east.
    /// </summary>
    public OsmImportConfigForm(double minLat, double maxLat, double minLon, double maxLon)
    {
        this.Text = "OpenStreetMap 导入配置 / OSM Import Config";
        this.Size = new System.Drawing.Size(420, 430);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.StartPosition = FormStartPosition.CenterParent;

        CheckBox chkBuildings = new CheckBox { Text = "导入建筑物 / Import Buildings", Left = 20, Top = 20, Checked = true };
        CheckBox chkRoads = new CheckBox { Text = "导入道路 / Import Roads", Left = 20, Top = 50, Checked = true };
        CheckBox chkWater = new CheckBox { Text = "导入水系 / Import Water", Left = 20, Top = 80, Checked = true };
        CheckBox chkPOIs = new CheckBox { Text = "导入POI / Import POIs", Left = 20, Top = 110, Checked = true };

        Label lblScale = new Label { Text = "坐标缩放 / Coord Scale:", Left = 20, Top = 150 };
        // Allows 1 to 10000 with one decimal place; the decimal value is cast to double when
        // committed.
        NumericUpDown numScale = new NumericUpDown { Left = 190, Top = 148, Width = 100, Minimum = 1, Maximum = 10000.0m, Value = 1000, DecimalPlaces = 1 };

        Label lblBBox = new Label { Text = "边界框 / BBox (South, West, North, East):", Left = 20, Top = 190 };
        // ToString here and double.TryParse on close both use the current culture, so an untouched
        // value parses back.
        TextBox txtMinLat = new TextBox { Left = 20, Top = 220, Width = 70, Text = minLat.ToString() };
        Label lblMinLat = new Label { Text = "South", Left = 90, Top = 220 };
        TextBox txtMinLon = new TextBox { Left = 140, Top = 220, Width = 70, Text = minLon.ToString() };
        Label lblMinLon = new Label { Text = "West", Left = 210, Top = 220 };
        TextBox txtMaxLat = new TextBox { Left = 20, Top = 250, Width = 70, Text = maxLat.ToString() };
        Label lblMaxLat = new Label { Text = "North", Left = 90, Top = 250 };
        TextBox txtMaxLon = new TextBox { Left = 140, Top = 250, Width = 70, Text = maxLon.ToString() };
        Label lblMaxLon = new Label { Text = "East", Left = 210, Top = 250 };

        // Setting DialogResult on the buttons makes a click close the modal dialog with that
        // result; no Click handlers are needed.
        Button btnOk = new Button { Text = "确定 / OK", Left = 150, Top = 330, DialogResult = DialogResult.OK };
        Button btnCancel = new Button { Text = "取消 / Cancel", Left = 250, Top = 330, DialogResult = DialogResult.Cancel };

        this.Controls.AddRange(new Control[] {
            chkBuildings, chkRoads, chkWater, chkPOIs,
            lblScale, numScale,
            lblBBox, txtMinLat, lblMinLat, txtMinLon, lblMinLon, txtMaxLat, lblMaxLat, txtMaxLon, lblMaxLon,
            btnOk, btnCancel
        });

        // Closing any other way, such as Cancel or the title-bar close, skips the handler and
        // leaves every property unchanged.
        this.FormClosing += (s, e) => {
            if (this.DialogResult == DialogResult.OK)
            {
                double mn = 0, mx = 0, mny = 0, mxx = 0;
                // The && chain stops at the first field that fails, and any values already parsed
                // are discarded.
                bool valid = double.TryParse(txtMinLat.Text, out mn) &&
                             double.TryParse(txtMinLon.Text, out mx) &&
                             double.TryParse(txtMaxLat.Text, out mny) &&
                             double.TryParse(txtMaxLon.Text, out mxx);
                if (!valid)
                {
                    MessageBox.Show("边界框坐标格式不正确", "输入错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Cancelling the close keeps the dialog open so the user can correct the text.
                    e.Cancel = true;
                    return;
                }
                this.MinLat = mn;
                this.MinLon = mx;
                this.MaxLat = mny;
                this.MaxLon = mxx;
                this.CoordinateScale = (double)numScale.Value;
                this.ImportBuildings = chkBuildings.Checked;
                this.ImportRoads = chkRoads.Checked;
                this.ImportWater = chkWater.Checked;
                this.ImportPOIs = chkPOIs.Checked;
            }
        };
    }
}
