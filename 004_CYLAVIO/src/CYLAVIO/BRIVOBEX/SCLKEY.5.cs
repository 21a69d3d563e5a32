/*
 * Contacts a license service to check an activation code against the held license and to release
 * the license from this machine. Each operation builds a string dictionary and passes it to
 * BuildSignedRequest. It posts the result to a path under PrimaryKey and resends the same body
 * under FallbackKey when the first post returns null. The JSON reply is parsed with JObject, and
 * fields read from it by key are returned or decide whether stored state changes.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Singletons;

namespace CYLAVIO.BRIVOBEX
{
    public partial class SCLKEY
    {
        /// <summary>
        /// Returns one field of the server reply and passes a different field to
        /// SlotHolder046.ReportError.
        /// </summary>
        public string verifyActivationCode(string code)
        {
            string resultmsg = "";
            var jsonObject = new Dictionary<string, string>
            {
                { "activationCode", code },
                { StringTable.ReadInternedString(83550), keyVersion.ToString() },
                { StringTable.ReadInternedString(77429), rawlicense },
                { "sys", ApplicationId }
            };
            var jsonString = BuildSignedRequest(jsonObject);

            string endpoint = PrimaryKey + "/viewlicense";
            // Each attempt takes its own resource-constant argument, and only a null reply here
            // triggers the fallback post.
            string response = SendPostRequest(jsonString, endpoint, ResourceConstants.ReadInt32(45280));
            if (response == null)
            {
                // The fallback path comes from the string table rather than a literal, so it need
                // not equal "/viewlicense".
                endpoint = FallbackKey + StringTable.ReadInternedString(83337);
                response = SendPostRequest(jsonString, endpoint, ResourceConstants.ReadInt32(45284));
            }
            resultmsg = response;
            dynamic responseObject = JObject.Parse(response);
            string message = (string)responseObject[StringTable.ReadInternedString(31345)];
            resultmsg = (string)responseObject[StringTable.ReadInternedString(31332)];
            SlotHolder046.ReportError(message);
            return resultmsg;
        }

        public string UnAssignLicense()
        {
            // The stored feature name is sent under the key "errormessage".
            string errormessage = featurename;
            string licenseInfo = rawlicense;
            string macAddress = GetMotherboardId();
            string issueDate = issuedate;

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("sys", ApplicationId);
            parameters.Add(StringTable.ReadInternedString(77429), licenseInfo);
            parameters.Add(StringTable.ReadInternedString(83477), macAddress);
            parameters.Add("errormessage", errormessage);
            parameters.Add("issueDate", issueDate);
            string request = BuildSignedRequest(parameters);

            string endpoint = PrimaryKey + "/unassignlicense";
            string str = SendPostRequest(request, endpoint, ResourceConstants.ReadInt32(45328));
            if (str == null)
            {
                endpoint = FallbackKey + "/unassignlicense";
                str = SendPostRequest(request, endpoint, ResourceConstants.ReadInt32(45332));
            }
            dynamic responseObject = JObject.Parse(str);
            // setCheckSum is called only when this reply field equals the string-table value, with
            // a flag that is true when the resource constant is nonzero.
            if (responseObject[StringTable.ReadInternedString(31332)] == StringTable.ReadInternedString(29082))
            {
                setCheckSum(ResourceConstants.ReadInt32(45400) != 0);
            }
            string result = (string)responseObject[StringTable.ReadInternedString(31345)];
            return result;
        }
    }
}
