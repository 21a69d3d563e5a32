using System;
using System.Linq;
using System.Security.Cryptography;
using System.Net;
using System.Text;
using System.Collections.Generic;
using System.Management;
using System.Diagnostics;
using LanlaZa.ApplicationServices;

namespace CYLAVIO.BRIVOBEX
{
    public partial class SCLKEY
    {
        private string SendPostRequest(string cmd, string url, int call_system = 1)
        {
            string result = "";
            try
            {
                // These settings are process-wide and apply to every later request, not just this
                // one.
                System.Net.ServicePointManager.Expect100Continue = true;
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                                               | SecurityProtocolType.Tls11
                                               | SecurityProtocolType.Tls12;
                WebClient wc = new WebClient();
                wc.Headers.Add(HttpRequestHeader.ContentType, "application/x-www-form-urlencoded");
                // Blocks until the server answers; a non-success status arrives as a WebException.
                string response = wc.UploadString(url, "POST", cmd);
                result = response;
            }
            catch (WebException webex)
            {
                string err = "You requested resource is not found";
                // The match is on exact message text, so a 404 reported with other wording takes
                // the general branch.
                if (webex.Message.Equals("The remote server returned an error: (404) Not Found."))
                {
                    Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(err);
                    Debug.WriteLine(err);
                }
                else
                {
                    Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("Key request failed: " + webex.Message);
                    Debug.WriteLine(webex.Message);
                }
                // Null is the failure signal; CheckSignInStatus uses it to decide whether to try
                // the second endpoint.
                result = null;
            }
            catch (Exception ex)
            {
                Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("Key request error: " + ex.Message);
                result = null;
            }
            return result;
        }

        #region Static Methods

        #region BRIVOBEX Machine Identificators

        static string GetMotherboardId()
        {
            try
            {
                ManagementObjectSearcher networkAdapters = new ManagementObjectSearcher("Select * From Win32_NetworkAdapterConfiguration Where IPEnabled = True");
                ManagementObjectCollection networkAdaptersCollection = networkAdapters.Get();
                String macAddress = String.Empty;
                // Only the first enabled adapter is read; none gives an empty string.
                foreach (ManagementObject networkAdapter in networkAdaptersCollection)
                {
                    macAddress = networkAdapter["SerialNumber"].ToString();
                    break;
                }
                return macAddress;
            }            
            catch
            {
                return String.Empty;
            }
        }

        static string GetBiosSerial()
        {
            try
            {
                ManagementObject managementObject = new ManagementObject("win32_baseboard.tag=\"Base Board\"");
                managementObject.Get();
                return managementObject["SerialNumber"].ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string GetProcessorId()
        {
            try
            {
                ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher("select * from Win32_Processor");
                ManagementObjectCollection managementObjectCollection =  managementObjectSearcher.Get();
                String processorId = string.Empty;
                foreach (ManagementObject managementObject in managementObjectCollection)
                {
                    processorId = managementObject["ProcessorId"].ToString();
                    break;
                }
                return processorId;
            }
            catch
            {
                return string.Empty;
            }
        }

        static string ReadSerialNumber()
        {
            string result = "";
            try
            {
                ManagementObjectSearcher mos = new ManagementObjectSearcher(@"select * from Win32_baseboard");         

                // Every baseboard row overwrites result, so the last one wins; the cast yields
                // null when the property is null.
                foreach (ManagementObject mo in mos.Get())
                {
                    result = (string)mo["SerialNumber"];
                }
            }
            catch (Exception e) { Trace.WriteLine(e.ToString()); }
           
            return result;
        }

        public static string SystemSerialNumber()
        {
            return ReadSerialNumber();
        }
        #endregion

        #region Encryption, Decryption, Checksum, etc

        private static byte[] EncryptBytes(string p_text, string p_key, byte[] p_iv)
        {
            byte[] sucrose = Encoding.UTF8.GetBytes(p_key);
            byte[] litreral = Encoding.UTF8.GetBytes(p_text);
            using(var AES = new System.Security.Cryptography.AesManaged())
            {
                AES.Mode = System.Security.Cryptography.CipherMode.CBC;
                AES.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
                AES.BlockSize = 128;
                AES.KeySize = 256;
                
                // Assigning Key overrides the KeySize set above, so the UTF-8 bytes of p_key must
                // number 16, 24 or 32, or this throws a CryptographicException.
                AES.Key = sucrose;
                // With a 128-bit block the IV must be exactly 16 bytes.
                AES.IV = p_iv;
                ICryptoTransform encr = AES.CreateEncryptor(AES.Key, AES.IV);
                // PKCS7 always adds padding, so output is the next multiple of 16 above the input
                // length: 20 bytes become 32, and 16 bytes also become 32.
                byte[] encrypt = encr.TransformFinalBlock(litreral, 0, litreral.Length);
                return encrypt;
            }
        }

        private static string DecryptString(string data_hex, string p_key, string p_iv)
        {
            byte[] sucrose = Encoding.UTF8.GetBytes(p_key);
            // p_iv is hex, so 32 hex characters give the 16-byte IV.
            byte[] encdata1 = HexToBytes(p_iv);
            byte[] vector = HexToBytes(data_hex);

            using (var AES = new System.Security.Cryptography.AesManaged())
            {
                AES.Mode = System.Security.Cryptography.CipherMode.CBC;
                AES.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
                AES.BlockSize = 128;
                AES.KeySize = 256;
                AES.Key = sucrose;
                AES.IV = encdata1;
                ICryptoTransform decr = AES.CreateDecryptor(AES.Key, AES.IV);
                // A wrong key or IV usually surfaces here as a padding CryptographicException,
                // which this method does not catch.
                byte[] bytesToBeDecrypted = decr.TransformFinalBlock(vector, 0, vector.Length);
                string res = Encoding.UTF8.GetString(bytesToBeDecrypted);
                return res;
            }
        }        

        private static byte[] HexToBytes(string input)
        {
            var len = input.Length;
            // Two hex digits per byte: "0aff" gives { 0x0A, 0xFF }. An odd length makes the final
            // Substring throw, and a non-hex pair makes Convert.ToByte throw a FormatException.
            var result = new byte[len / 2];
            for (int i = 0; i < len; i += 2)
                result[i / 2] = Convert.ToByte(input.Substring(i, 2), 16);
            return result;
        }

        #endregion

        #region Basic generator

        private byte[] GenerateRandomBytes()
        {
            byte[] salt = new byte[16];
            using (RandomNumberGenerator rngCsp = RandomNumberGenerator.Create())
            {
                // Every byte falls in 1..255; zero never occurs.
                rngCsp.GetNonZeroBytes(salt);
            }
            return salt;
        }

        #endregion

        #endregion

        #region Main Verification

        /// <summary>
        /// Checks the status of the SIgn and returns the Key to execute the main solution
        /// </summary>
        /// <param name="vm"></param>
        /// <returns></returns>
        public string CheckSignInStatus(SignIn_VM vm)
        {
            string cc = "";            
            string email = vm.Email;
            string pass = vm.Password;
            var arguments = new Dictionary<string, string>
                {
                    {"license_class", ApplicationId},
                    {"api_key", vm.Email},
                    {"api_pass", vm.Password}
                };

            String formContent = BuildSignedRequest(arguments);
            string url = "http://203.0.113.10/Key.ashx";
            string key = SendPostRequest(formContent, url, 0);
            // Only a null result, meaning any caught exception, triggers the second endpoint; an
            // empty response body is returned as is.
            if (key == null)
            {
                url = "http://keys.example/Key1.ashx";
                key = SendPostRequest(formContent, url, 0);
            }
            // Null when both endpoints fail.
            return key;
        }

        #endregion
    }
}
