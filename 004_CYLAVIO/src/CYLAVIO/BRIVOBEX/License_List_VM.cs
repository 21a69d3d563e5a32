/*
 * View model that exposes a user's licenses to bindings as an observable collection, with a count
 * and an assigned flag. Each setter raises PropertyChanged with the name returned by SF.GFS. The
 * constructor copies the given list, while refreshList reloads the licenses through
 * Auth0.RefreshUserProfile.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

using CYLAVIO.API;

namespace CYLAVIO.BRIVOBEX
{
    public class License_List_VM : INotifyPropertyChanged
    {
        private int _NumOfLic;
        public int NumOfLic
        {
            get
            {
                return _NumOfLic;
            }
            set
            {
                _NumOfLic = value;
                OnPropertyChanged(SF.GFS("BRIVOBEX", "License_List_VM", GSB.VD(334), "NumOfLic"));
            }
        }

        private bool _isAssigned;
        public bool isAssigned
        {
            get
            {
                return _isAssigned;
            }
            set
            {
                _isAssigned = value;
                OnPropertyChanged(SF.GFS("BRIVOBEX", "License_List_VM", GSB.VD(334), "isAssigned"));
            }
        }

        private ObservableCollection<UserLIC> _AllLicenses;
        public ObservableCollection<UserLIC> AllLicenses
        {
            get
            {
                return _AllLicenses;
            }
            set
            {
                _AllLicenses = value;
                OnPropertyChanged(SF.GFS("BRIVOBEX", "License_List_VM", GSB.VD(334), "AllLicenses"));
            }
        }

        public License_List_VM(List<UserLIC> licenses)
        {
            this.AllLicenses = new ObservableCollection<UserLIC>();
            foreach (UserLIC lic in licenses)
            {
                this.AllLicenses.Add(lic);
            }
            // NumOfLic is read from the license key's SessionLogCount, not counted from the items
            // in licenses.
            this.NumOfLic = EntryPoint.LicenseKey.GL().SessionLogCount;
            this.isAssigned = SM.IsAssigned(licenses);
        }
        public int refreshList(string userRefId)
        {
            // Clearing and refilling the same collection, instead of assigning a new one, lets
            // bound lists update through collection-change events.
            this.AllLicenses.Clear();
            List<UserLIC> licenses = Auth0.RefreshUserProfile(EntryPoint.LicenseKey, userRefId);
            foreach (UserLIC lic in licenses)
            {
                this.AllLicenses.Add(lic);
            }
            // isAssigned is not recomputed here, so it keeps the value set at construction.
            this.NumOfLic = EntryPoint.LicenseKey.GL().SessionLogCount;
            return 0;
        }

        public Action CloseAction { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local before the null check prevents a failure if the last
            // subscriber detaches between the check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
