using System;
using CYLAVIO.Models;
using CYLAVIO.Models.Cadaster;
using Teigha.DatabaseServices;

namespace CYLAVIO.ViewModels.Cadaster_VMs
{
    public class Annotate_Parcels_TB_VM
    {
        public UnitAPU AreaUnit { get; set; }
        public string Handle { get; set; }
        /// <summary>The step between the labels of consecutive lots; the window has no box for it.</summary>
        public int Increment { get; set; } = 1;
        /// <summary>Lettered or numbered labels: the window's radio buttons set both, starting from the saved choice.</summary>
        public bool IsAlphabetic { get; set; } = !CYLAVIO.Settings.Cadaster_Settings.NumericValue;
        public int LotNumber { get; set; }
        public string LotName { get; set; }
        public UnitLANNODEX LengthUnit { get; set; }
        public double TextSize { get; set; }
        public Teigha.Colors.Color TextColor { get; set; }
        public bool NumericValue { get; set; } = CYLAVIO.Settings.Cadaster_Settings.NumericValue;
        public string Prefix { get; set; }
        public Action RequestClose { get; set; }
        public string Suffix { get; set; }
        public string txtAngle { get; set; }
        /// <summary>The number box: the first lot's label, and its number when it is one.</summary>
        public string txtNumber { get => LotName; set { LotName = value; LotNumber = int.TryParse(value, out int number) ? number : 0; } }
    }
}
