using System;
using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace CYLAVIO.Views.Topography_Views
{
    public class AvcViewModel
    {
        public AvcViewModel(List<TinDataset> tins)
        {
        }
        public Action CloseAction { get; set; }
        public bool CreateFile { get; set; }
        public string textFilePath { get; set; }
    }
}
