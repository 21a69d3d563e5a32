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
        public int Increment { get; set; }
        public bool IsAlphabetic { get; set; }
        public int LotNumber { get; set; }
        public string LotName { get; set; }
        public UnitLANNODEX LengthUnit { get; set; }
        public double TextSize { get; set; }
        public Teigha.Colors.Color TextColor { get; set; }
        public bool NumericValue { get; set; }
        public string Prefix { get; set; }
        public Action RequestClose { get; set; }
        public string Suffix { get; set; }
        public string txtAngle { get; set; }
        /// <summary>The number box: the first lot's label, and its number when it is one.</summary>
        public string txtNumber { get => LotName; set { LotName = value; LotNumber = int.TryParse(value, out int number) ? number : 0; } }
    }
}
