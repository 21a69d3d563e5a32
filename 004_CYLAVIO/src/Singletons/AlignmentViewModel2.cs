using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using System.Collections.ObjectModel;

namespace Singletons
{
    class AlignmentViewModel2 : INotifyPropertyChanged
    {
        public List<String> layerNames = new List<string>();

        public AlignmentViewModel2(string alName, List<string> requiredLayerNames)
        {
            AlName = alName;
            layerNames = requiredLayerNames;
            isDataValid = false;
            message = string.Empty;
            List<Alignment> alignments = CrossSectionDrawer.GetAlignments();
            allAlignments = new ObservableCollection<Alignment>();
            foreach (Alignment al in alignments)
            {
                allAlignments.Add(al);
            }
            enabled = true;
        }

        #region NotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propName));
            }
        }
        #endregion

        #region Properties
        private bool _isDataValid;
        public bool isDataValid
        {
            get { return _isDataValid; }
            set
            {
                _isDataValid = value;
                OnPropertyChanged("isDataValid");
            }
        }
        private ObservableCollection<Alignment> _allAlignments;
        public ObservableCollection<Alignment> allAlignments
        {
            get { return _allAlignments; }
            set
            {
                _allAlignments = value;
                OnPropertyChanged("allAlignments");
            }
        }
        private string _message;
        public string message
        {
            get { return _message; }
            set
            {
                _message = value;
                OnPropertyChanged("message");
            }
        }
        private double _lengthOfAlignment1;
        public double lengthOfAlignment1
        {
            get { return _lengthOfAlignment1; }
            set
            {
                _lengthOfAlignment1 = value;
                OnPropertyChanged("lengthOfAlignment1");
                if (_lengthOfAlignment1 == 0)
                {
                    message = "Lenght of Alignment = " + string.Format("{0:N3}",
                        Math.Round(_lengthOfAlignment1, 3))+" m";
                }
            }
        }
        private ObjectId _PolylineId;

        public ObjectId PolylineId
        {
            get { return _PolylineId; }
            set
            {
                _PolylineId = value;
                OnPropertyChanged("PolylineId");
                OnPropertyChanged("lengthOfAlignment1");
                if (_PolylineId != ObjectId.Null)
                {
                    isDataValid = true;
                }
            }
        }
        private Handle _PolylineHnd;

        public Handle PolylineHnd
        {
            get { return _PolylineHnd; }
            set
            {
                _PolylineHnd = value;
                OnPropertyChanged("PolylineHnd");
            }
        }
        private string _AlName;

        public string AlName
        {
            get { return _AlName; }
            set
            {
                _AlName = value;
                OnPropertyChanged("AlName");
            }
        }
        private bool _enabled;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                OnPropertyChanged("enabled");
            }
        }
        #endregion

        #region commands
        public ICommand cmdOK
        {
            get { return _cmdOK ?? (_cmdOK = new RelayCommand(x => { ExecuteOk(x); })); }
        }
        Action _CloseAction;
        public Action CloseAction
        {
            get { return _CloseAction; }
            set { _CloseAction = value; }
        }
        public void ExecuteOk(object obj)
        {
            if (this.isDataValid == true)
            {
                CrossSectionDrawer.AddLineStrings(allAlignments);
                bool boolOnCode = CrossSectionBuilder.boolOnCode;
                foreach (Alignment al in this.allAlignments)
                {
                    if (boolOnCode == true)
                    {
                    List<XSECLINE> AcadDataTables = CrossSectionBuilder.GetSectionLines(al.Name);
                    CrossSectionBuilder.WriteXsecLinesXdata(AcadDataTables, al.Name, al.oid);
                    }
                    ObjectId alObjId = al.oid;
                    CrossSectionDrawer.SetAlignmentXdata(alObjId.Handle, al.oid, al.Name, al.length);
                }
            }
        }
        private ICommand _cmdOK;
        #endregion


    }
}
