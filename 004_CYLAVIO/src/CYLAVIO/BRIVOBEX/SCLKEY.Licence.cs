using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Management;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Singletons;

namespace CYLAVIO.BRIVOBEX
{
    /// <summary>
    /// The licence key's state and the members its callers read. The key is licensed only when the
    /// licence server confirms it (checkLicense); every other form of the check reads that one state.
    /// </summary>
    public partial class SCLKEY
    {
        private bool checkSumValid;
        private bool checkGumValid;

        public UserStatus Status { get; set; }
        public bool mode;
        public bool loggedIn;
        public bool licenseValid;
        public bool commandsEnabled;
        public bool m_forceLogout;
        public string webResponsed;
        public object userData;
        public string rawlicense;
        public string issuedate;
        public string featurename;
        public string LicenseOwner;
        public string LicenseExpiry;

        /// <summary>The licence server's address: the setting CYLAVIO_LICENCE_SERVER, else this machine.</summary>
        private string PrimaryKey => Environment.GetEnvironmentVariable("CYLAVIO_LICENCE_SERVER") ?? "http://127.0.0.1:8765";
        private string FallbackKey => PrimaryKey;
        // The product's signing and encryption keys are not in the project (like the hidden strings):
        // empty, so no request can be signed or encrypted.
        private string SigningKey => string.Empty;
        private string DecryptionKey => string.Empty;
        private string ApplicationId => Assembly.GetExecutingAssembly().GetName().Name;
        private Version keyVersion => Assembly.GetExecutingAssembly().GetName().Version;

        public static string licPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CYLAVIO", "CYLAVIO.brivobex");

        public SCLKEY()
        {
            rawlicense = File.Exists(licPath) ? File.ReadAllText(licPath) : null;
            webResponsed = getMachineID();
            checkUserStatus();
        }

        /// <summary>Asks the licence server; "" is no answer, and only its confirmation licenses the key.</summary>
        public UserStatus checkUserStatus()
        {
            string status = checkLicense();
            checkSumValid = !string.IsNullOrEmpty(status) && status == StringTable.Lookup(29082);
            Status = checkSumValid ? UserStatus.Licensed : UserStatus.NotRegistered;
            return Status;
        }

        public bool IsValid => checkSumValid;
        public bool raster_avail => checkSumValid;
        public bool SnapStatus() => checkSumValid;
        public bool isLicenced(LicenceComponents component) => checkSumValid;

        /// <summary>The licensed edition: null while no licence is confirmed.</summary>
        public string LicenseStatus(string appName) => checkSumValid ? featurename : null;

        /// <summary>Whole days from today to the licence's expiry date; 0 without one.</summary>
        public int DaysLeft => DateTime.TryParse(LicenseExpiry, out DateTime expiry) ? Math.Max(0, (int)(expiry.Date - DateTime.Today).TotalDays) : 0;

        public static implicit operator bool(SCLKEY key) => (object)key != null && key.checkSumValid;
        public static implicit operator int(SCLKEY key) => key ? 1 : 0;
        public static implicit operator string(SCLKEY key) => key ? key.rawlicense : null;

        /// <summary>Sets a property or field of the key by name (a status the server sent).</summary>
        public void AssignReflectionProperty(string name, object value)
        {
            PropertyInfo property = GetType().GetProperty(name);
            if (property != null) property.SetValue(this, value);
            else GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.SetValue(this, value);
        }

        /// <summary>Ends the session: the key is no longer signed in nor licensed.</summary>
        public Task Terminate()
        {
            loggedIn = false;
            checkSumValid = false;
            return Task.CompletedTask;
        }

        /// <summary>Leaves the licence to be bought anew: a forced logout ends the session.</summary>
        public void Buy(bool logout)
        {
            if (logout) Terminate();
        }

        private string ReadHardwareId() => GetProcessorId() + GetBiosSerial();

        private string ResolveMachineId() => GenerateHMAC(ReadHardwareId(), ApplicationId);

        static string GetDiskId()
        {
            try
            {
                foreach (ManagementObject disk in new ManagementObjectSearcher("select * from Win32_DiskDrive").Get())
                    return Convert.ToString(disk["SerialNumber"]).Trim();
                return string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        private static string GetInternallyDisplayableHostIP() => string.Join(",", Dns.GetHostAddresses(Dns.GetHostName()).Where(a => a.AddressFamily == AddressFamily.InterNetwork));

        private static string OSInfo() => Environment.OSVersion.ToString();

        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int description, int reservedValue);
    }
}
