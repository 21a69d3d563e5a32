using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CYLAVIO.Models.PointGroup;
using LanlaZa.ApplicationServices;

namespace CYLAVIO.ViewModels.PG_VMs
{
    public class PGM_VM
    {
        /// <summary>The manager starts on the active drawing with no groups listed.</summary>
        public PGM_VM(DocumentCollection documents)
        {
            Document = documents.MdiActiveDocument;
            PointGroups = new ObservableCollection<PointGroup>();
            PointGroupNames = new List<string>();
        }
        public Document Document { get; set; }
        /// <summary>The drawing the manager works on.</summary>
        public string CurrentDocumentName => Document?.Name;
        public List<string> PointGroupNames { get; set; }
        public ObservableCollection<PointGroup> PointGroups { get; set; }
        public void RefreshLayoutData()
        {
            TotalPoints = PointGroups.Sum(g => g.points.Count);
        }
        public void RefreshPointGroups()
        {
            PointGroupNames = PointGroups.Select(g => g.DisplayName).ToList();
            RefreshLayoutData();
        }
        public int TotalPoints { get; set; }
        public string TotalPointsText { get; set; }
        public PointGroupTreeview activeTreeview { get; set; }
        public string currentCRS { get; set; }
        public PointGroup selectedPointGroup { get; set; }
    }

    /// <summary>The point-group tree shown in the manager: its items and the selected one.</summary>
    public class PointGroupTreeview
    {
        public List<PointGroup> lstTreeviewItems { get; set; } = new List<PointGroup>();
        public PointGroup selected { get; set; }
    }
}
