/*
 * Holds customer and license details for display. The constructor fills them once from a dynamic
 * user-data object. Each data property raises PropertyChanged when set, so bound views refresh. An
 * OK command, created on first use, runs the CloseAction delegate, so the code that shows the view
 * must set CloseAction before the command can execute.
 */
using System;
using System.ComponentModel;

namespace Singletons
{
    class LicenseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The event is copied to a local before the null check, so a handler removed between the
        /// check and the call cannot cause a null invocation; with no subscribers nothing is
        /// raised.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Every UserData member is bound at run time through dynamic, so a missing member throws
        /// here rather than at compile time; values go through the property setters, but nothing
        /// can have subscribed yet, so no notification reaches a listener.
        /// </summary>
        public LicenseViewModel(string mid, dynamic UserData)
        {
            // Concatenates two UserData members directly; the empty string adds nothing between
            // them.
            CustomerName = UserData.c92c831415d521246e936fc8effb17c7c + "" + UserData.cfe3a467ec848987574fca265b28d7efb;
            email = UserData.email;
            country = UserData.country;
            organization = UserData.organization;
            // startDate and endDate are DateTime properties, so these dynamic values must convert
            // to DateTime at run time or the assignment throws.
            startDate = UserData.c9106f310d314d9fda16ad7b6b7486d24;
            MID = UserData.m_mid;
            endDate = UserData.c8293004390df54d623a8dceffe5954ac;
        }

        /// <summary>
        /// enablePurchase, daysRem, isExpired and nearExpiry are never assigned in this class, so
        /// they stay false or 0 until other code sets them.
        /// </summary>
        bool m_enablePurchase;
        public bool enablePurchase
        {
            get
            {
                return this.m_enablePurchase;
            }
            set
            {
                m_enablePurchase = value;
                OnPropertyChanged("enablePurchase");
            }
        }

        int m_daysRem;
        public int daysRem
        {
            get
            {
                return this.m_daysRem;
            }
            set
            {
                m_daysRem = value;
                OnPropertyChanged("daysRem");
            }
        }

        System.DateTime m_startDate;
        public System.DateTime startDate
        {
            get
            {
                return this.m_startDate;
            }
            set
            {
                m_startDate = value;
                OnPropertyChanged("startDate");
            }
        }

        System.DateTime m_endDate;
        public System.DateTime endDate
        {
            get
            {
                return this.m_endDate;
            }
            set
            {
                m_endDate = value;
                OnPropertyChanged("endDate");
            }
        }

        string m_name;
        public string CustomerName
        {
            get
            {
                return this.m_name;
            }
            set
            {
                m_name = value;
                OnPropertyChanged("name");
            }
        }

        string m_email;
        public string email
        {
            get
            {
                return this.m_email;
            }
            set
            {
                m_email = value;
                OnPropertyChanged("email");
            }
        }

        string m_country;
        public string country
        {
            get
            {
                return this.m_country;
            }
            set
            {
                m_country = value;
                OnPropertyChanged("country");
            }
        }

        string m_organization;
        public string organization
        {
            get
            {
                return this.m_organization;
            }
            set
            {
                m_organization = value;
                OnPropertyChanged("organization");
            }
        }

        string m_MID;
        public string MID
        {
            get
            {
                return this.m_MID;
            }
            set
            {
                m_MID = value;
                OnPropertyChanged("MID");
            }
        }

        bool m_isExpired;
        public bool isExpired
        {
            get
            {
                return this.m_isExpired;
            }
            set
            {
                m_isExpired = value;
                OnPropertyChanged("isExpired");
            }
        }

        bool m_nearExpiry;
        public bool nearExpiry
        {
            get
            {
                return this.m_nearExpiry;
            }
            set
            {
                m_nearExpiry = value;
                OnPropertyChanged("nearExpiry");
            }
        }

        /// <summary>
        /// Unlike the data properties, CloseAction raises no change notification; it is only read
        /// when the OK command runs.
        /// </summary>
        System.Action m_closeAction;
        public System.Action CloseAction { get { return this.m_closeAction; } set { this.m_closeAction = value; } }

        /// <summary>
        /// The obj argument is ignored; CloseAction is invoked directly, so it must be assigned
        /// first or a NullReferenceException follows.
        /// </summary>
        public void ExecuteOk(object obj)
        {
            CloseAction();
        }

        /// <summary>
        /// Built on the first read of cmdOK and reused afterward, so every binding shares one
        /// RelayCommand wrapping ExecuteOk.
        /// </summary>
        System.Windows.Input.ICommand m_cmdOK;
        public System.Windows.Input.ICommand cmdOK
        {
            get
            {
                return m_cmdOK
                    ?? (m_cmdOK = new RelayCommand(ExecuteOk));
            }
        }
    }
}
