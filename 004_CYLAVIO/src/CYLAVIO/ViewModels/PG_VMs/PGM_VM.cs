using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CYLAVIO.Helpers;
using CYLAVIO.Models.PointGroup;
using LanlaZa.ApplicationServices;

namespace CYLAVIO.ViewModels.PG_VMs
{
    public class PGM_VM
    {
        /// <summary>The manager starts on the active drawing with its point groups listed.</summary>
        public PGM_VM(DocumentCollection documents)
        {
            Document = documents.MdiActiveDocument;
            PointGroups = new ObservableCollection<PointGroup>();
            PointGroupNames = new List<string>();
            RefreshPointGroups();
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
        /// <summary>Reads the groups again from the drawing, so a deleted group leaves the list.</summary>
        public void RefreshPointGroups()
        {
            PointGroups.Clear();
            foreach (PointGroup pg in PointGroupHelper.GetPointGroups(Document))
                PointGroups.Add(pg);
            PointGroupNames = PointGroups.Select(g => g.DisplayName).ToList();
            RefreshLayoutData();
        }
        public int TotalPoints { get; set; }
        public string TotalPointsText { get; set; }
        public PointGroupTreeview activeTreeview { get; set; }
        public string currentCRS { get; set; }
        public PointGroup selectedPointGroup { get; set; }
        /// <summary>The group picked in the manager's list.</summary>
        public PointGroup SelectedPointGroup { get => selectedPointGroup; set => selectedPointGroup = value; }
    }

    /// <summary>The point-group tree shown in the manager: its items and the selected one.</summary>
    public class PointGroupTreeview
    {
        public List<PointGroup> lstTreeviewItems { get; set; } = new List<PointGroup>();
        public PointGroup selected { get; set; }
    }
}
