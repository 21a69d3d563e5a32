using System;
using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace CYLAVIO.ViewModels.Topography_VMs
{
    public class StyleManager_VM
    {
        public StyleManager_VM(List<ProfileStyle> styles)
        {
        }
        public Action CloseAction { get; set; }
    }
}
