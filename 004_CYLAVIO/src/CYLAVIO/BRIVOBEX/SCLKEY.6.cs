/*
 * Gathers hardware identifiers and the assembly version, sends them as a signed request to a
 * license service, and reads back a status. checkLicense tries PrimaryKey first and turns to
 * FallbackKey only when that send returns null, then runs the reply through Unprotect before
 * parsing it as JSON. One status fills LicenseOwner and LicenseExpiry; two others show a message
 * box instead. unLockLicense separately downloads a key file to licPath.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace CYLAVIO.BRIVOBEX
{
    public partial class SCLKEY
    {
        public string checkLicense()
        {
            string cpuid = GetProcessorId();
            string diskid = GetDiskId();
            string nic_mac = GetMotherboardId();
            //获取版本号信息
            string spad_version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            Dictionary<string, string> data = new Dictionary<string, string>();

            // 添加键值对
            data.Add("oemnumber", ApplicationId);
            data.Add("CPUSerial", diskid);
            data.Add("DiskSerial", nic_mac);
            data.Add("MACSerial",cpuid);
            data.Add("spver", spad_version);
            // Both send attempts reuse this one request string.
            string jsonDataString = BuildSignedRequest(data);

            string signData = this.PrimaryKey;
            string str = SendPostRequest(jsonDataString, signData, 0);
            if (str == null)
            {
                signData = this.FallbackKey;
                // This is the only retry, and it passes 1 as the last argument instead of 0.
                str = SendPostRequest(jsonDataString, signData, 1);
            }
            if (str == null) 
            {
                // If both sends return null, the method returns an empty string, not null, and
                // leaves LicenseOwner and LicenseExpiry unchanged.
                return "";
            }

            string decrpt_Str = Unprotect(str);
            dynamic actobj = Newtonsoft.Json.JsonConvert.DeserializeObject(decrpt_Str);
            // This entry is read before the status is known. Only the first branch uses it, and
            // the later branches read the same entry again.
            dynamic content = actobj[Singletons.StringTable.Lookup(31345)];
            string status = (string)actobj[Singletons.StringTable.Lookup(31332)];
            if (status == Singletons.StringTable.Lookup(29082))
            {
                this.LicenseOwner = (string)content[Singletons.StringTable.Lookup(83255)];
                this.LicenseExpiry = (string)content[Singletons.StringTable.Lookup(83740)];
            }
            else if (status == Singletons.StringTable.Lookup(83765))
            {
                string message = (string)actobj[Singletons.StringTable.Lookup(31345)];
                System.Windows.MessageBox.Show(message + Singletons.StringTable.Lookup(83770));
            }
            else if (status == Singletons.StringTable.Lookup(24620))
            {
                dynamic detail = actobj[Singletons.StringTable.Lookup(31345)];
                string reason = (string)detail[Singletons.StringTable.Lookup(77408)];
                System.Windows.MessageBox.Show(Singletons.StringTable.Lookup(83869) + reason + Singletons.StringTable.Lookup(83770));
            }
            // A status that matches no branch is returned as is, with no message shown and no
            // fields changed.
            return status;
        }

        public async Task unLockLicense()
        {
            string file_path = SCLKEY.licPath;
            var response = await new HttpClient().GetAsync($"https://YOUR_ACCESS_TOKEN@www.keyhost.example/spad/key/{ApplicationId}.brivobex");
            if (response.IsSuccessStatusCode)
            {
                using (var stream = await response.Content.ReadAsStreamAsync())
                using (var fileStream = System.IO.File.Create(file_path))
                {
                    await stream.CopyToAsync(fileStream);
                }
            }
            else
            {
                // A failure status code only shows this message and throws nothing.
                System.Windows.MessageBox.Show("授权失败,请联系555-0100.");
            }
        }
    }
}
