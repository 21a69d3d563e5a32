/*
 * Sends a license-assignment request for the current machine and user to a server and, on success,
 * updates the license state on EntryPoint.LicenseKey. The request is signed by BuildSignedRequest
 * and posted with SendPostRequest under a key derived from PrimaryKey, and it is retried once
 * under FallbackKey when the first post returns null. The JSON reply is read dynamically, and its
 * success field decides whether AssignReflectionProperty sets three license properties.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace CYLAVIO.BRIVOBEX
{
    public partial class SCLKEY
    {
        public void AssignLicense(string machineId, string machineUser, string licRefId, string userRefId)
        {
            Version sysver = new Version(Application.Version.ToString());
            // Dictionary.Add throws on a duplicate key, so each of the six fields uses a distinct
            // key.
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("prd", ApplicationId);
            dict.Add("mid", machineId);
            dict.Add("uid", machineUser);
            dict.Add("lid", licRefId);
            dict.Add("rid", userRefId);
            dict.Add("apv", sysver.ToString());

            string data = BuildSignedRequest(dict);
            string niv = HashHelper.ComputeMD5(PrimaryKey, Brand.Server);
            string enc = SendPostRequest(data, niv, ErrorPrompt.CLNT6);
            if (enc == null)
            {
                // This runs only when the first post yields null, and it repeats the same signed
                // payload under the fallback key.
                niv = HashHelper.ComputeMD5(FallbackKey, Brand.Server);
                enc = SendPostRequest(data, niv, ErrorPrompt.CLNT7);
            }
            dynamic result = JsonConvert.DeserializeObject(enc);

            string message = result[ErrorPrompt.CLNT8];

            var ok = result[Brand.Server];
            // Because ok is dynamic, this comparison is resolved at runtime, and a false value
            // skips every assignment.
            if (ok == true)
            {
                bool as1 = true;
                bool as1c = true;
                int as2 = 0;

                EntryPoint.LicenseKey.AssignReflectionProperty(ErrorPrompt.CLNT12, as1);
                EntryPoint.LicenseKey.AssignReflectionProperty(ErrorPrompt.CLNT13, as1c);
                EntryPoint.LicenseKey.AssignReflectionProperty(ErrorPrompt.CLNT14, (UserStatus)as2);
            }
            // The server's message is written whether or not the license was assigned.
            Debug.WriteLine(message);
        }
    }
}
