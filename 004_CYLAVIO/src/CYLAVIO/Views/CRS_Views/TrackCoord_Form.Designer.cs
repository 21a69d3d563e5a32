using System;
using System.Data;
using System.Windows.Forms;
using LanlaZa.ApplicationServices;
using Singletons;
using Application = LanlaZa.ApplicationServices.Application;

namespace CYLAVIO.Views.CRS_Views
{
    public partial class TrackCoord_Form : UserControl
    {
        private void ApplyTableLayout(bool DynamicRotation, System.Windows.Forms.TableLayoutPanel panel)
        {
            if (DynamicRotation == true)
            {
                panel.RowStyles[0].SizeType = System.Windows.Forms.SizeType.Percent;
                panel.RowStyles[0].Height = 100;
                panel.RowStyles[1].SizeType = System.Windows.Forms.SizeType.Percent;
                panel.RowStyles[1].Height = 0;
                panel.RowStyles[2].Height = panel.RowStyles[1].Height;
                for (int column = 0; column < leftLayout.ColumnCount; column++)
                {
                    Control first = panel.GetControlFromPosition(column, 1);
                    Control second = panel.GetControlFromPosition(column, 2);
                    if (first != null) first.Visible = false;
                    if (second != null) second.Visible = false;
                    panel.AutoSize = true;
                    panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                }
            }
            else
            {
                panel.RowStyles[0].SizeType = System.Windows.Forms.SizeType.Percent;
                panel.RowStyles[1].SizeType = System.Windows.Forms.SizeType.Percent;
                for (int column = 0; column < leftLayout.ColumnCount; column++)
                {
                    Control first = panel.GetControlFromPosition(column, 1);
                    Control second = panel.GetControlFromPosition(column, 2);
                    if (first != null) first.Visible = true;
                    if (second != null) second.Visible = true;
                }
                panel.RowStyles[2].SizeType = System.Windows.Forms.SizeType.Percent;
                panel.RowStyles[3].SizeType = System.Windows.Forms.SizeType.Percent;
            }
        }
        public static string ConvertDecimalToDMS(double decimalDegrees, int decimalPlaces)
        {
            int degrees = (int)decimalDegrees;
            double fraction = Math.Abs(decimalDegrees - degrees);
            int minutes = (int)(fraction * 60);
            double secondsDecimal = (fraction * 60 - minutes) * 60;
            int seconds = (int)Math.Round(secondsDecimal);

            // Adjust seconds
            if (seconds == 60)
            {
                seconds = 0;
                minutes += 1;
                if (minutes == 60)
                {
                    minutes = 0;
                    degrees += (int)Math.Sign(decimalDegrees);
                }
            }

            string sign = (decimalDegrees < 0 && degrees == 0) ? "-" : "";
            return string.Format("{0}{1},{2}'{3}\"", sign, degrees, minutes, seconds.ToString(string.Format("D{0}", decimalPlaces)));
        }
        public void UpdateTargetCRS(bool visibility, string name)
        {
        }
        public void UpdateCRS(bool visibility, string name)
        {
            coordPanel.Visible = true;
            noCrsLabel.Visible = !visibility;
            leftLayout.Visible = visibility;
            rightLayout.Visible = visibility;
            labelSingleCoord.Visible = visibility;
            labelTargetCoord.Visible = visibility;

            Text = name;
            labelSingleCoord.Text = name;
        }
        public void UpdateCRS(bool dwgCRS, bool trgtCRS, string name, string targetName = "")
        {
            coordPanel.Visible = dwgCRS;
            noCrsLabel.Visible = !dwgCRS;
            leftLayout.Visible = dwgCRS;
            rightLayout.Visible = trgtCRS;
            labelSingleCoord.Visible = dwgCRS;
            labelTargetCoord.Visible = trgtCRS;

            Text = name;
            labelSingleCoord.Text = UpdateState.DisplayDrawingCRS(name, out SourceLannodex);


            tName = targetName;
            labelTargetCoord.Text = targetName != "" ? UpdateState.DisplayTargetCRS(targetName, out TargetLannodex) : "";
        }
        public void UpdateNoCRS(bool visibility, string name)
        {
            coordPanel.Visible = visibility;
            leftLayout.Visible = visibility;
            rightLayout.Visible = visibility;
            labelSingleCoord.Visible = visibility;
            labelTargetCoord.Visible = visibility;
            noCrsLabel.Visible = true;
        }

        private void LoadCurrentDocumentCrs(object sender, EventArgs e)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            var (sRp, sLannodex, sName) = CRSUtils.GetOriDefine(doc);
            if (sRp is null)
            {
                CAD.DisplayPrompt("Current Drawing CRS is NONE, please apply a CRS for the drawing.");
                return;
            }
            sPrj = sRp;

            DataTable row = BlockExporter.LoadPointTable();
            string expectedEngName = SharedDataVariables._options["MapUnitName"] == null ? "US Survey Feet" : SharedDataVariables._options["MapUnitName"] as string;
            string expectedUndeName = SharedDataVariables._options["UnitName"] == null ? "US Survey Feet" : SharedDataVariables._options["MapUnitName"] as string;
            assignCRSView form = new assignCRSView(CRSUtils.GetCRSTypeName(2), isShowList: false);
            bool? dialogResult = form.ShowDialog();
            if (dialogResult == true)
            {
                tPrj = form.vm.Selected;
                TargetLannodex = form.vm.lannodex;
                tName = form.vm.Name;
                UpdateCRS(true, true, UpdateState.DisplayDrawingCRS(sName, out sLannodex), UpdateState.DisplayTargetCRS(tName, out TargetLannodex));
            }
        }

        private void OnLinkCheckedChanged(object sender, EventArgs e)
        {
            ApplyTableLayout(linkCheckBox.Checked, leftLayout);
            ApplyTableLayout(linkCheckBox.Checked, rightLayout);
            crsLabel.Enabled = linkCheckBox.Checked;
            crsComboBox.Enabled = linkCheckBox.Checked;
        }

        private void OnResizeNoop(object sender, EventArgs e)
        {

        }

        private void OnSecondaryNoop(object sender, EventArgs e)
        {

        }
    }
}
