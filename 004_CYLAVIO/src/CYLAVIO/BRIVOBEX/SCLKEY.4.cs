/*
 * Sends two account requests and returns a value read from the server's JSON reply.
 * SendSignInActivationCode sends only an email and ApplicationId, while SendActivationCode sends a
 * full registration form. Each method fills a dictionary, signs it with BuildSignedRequest and
 * posts it with a string built from PrimaryKey. If that post returns null, it retries once with a
 * string built from FallbackKey and a different ResourceConstants integer. From the reply, one
 * field goes to SlotHolder046.ReportError and another is returned.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Net.Sockets;
using System.Windows;
using Newtonsoft.Json;
using Singletons;
using CYLAVIO;

namespace CYLAVIO.BRIVOBEX
{
    public partial class SCLKEY
    {
        public string SendSignInActivationCode(string email)
        {
            // Stays empty only when both posts return null; otherwise it is replaced by the reply
            // field.
            string resEmail = "";

            var dict = new Dictionary<string, string>();
            // Dictionary.Add throws on a repeated key, so every StringTable key added here must be
            // distinct.
            dict.Add(StringTable.ReadInternedString(26476), email);
            dict.Add(StringTable.ReadInternedString(83240), ApplicationId);
            string param = BuildSignedRequest(dict);
            string c = SingletonHolder11812.CreateString(PrimaryKey, StringTable.ReadInternedString(83429));
            string response = SendPostRequest(param, c, ResourceConstants.ReadInt32(45184));
            if(response == null) //cti doesn't match, maybe legacy
            {
                c = SingletonHolder11812.CreateString(FallbackKey, StringTable.ReadInternedString(83337));
                // The retry reuses the same signed body; only the key-derived string and the
                // integer change.
                response = SendPostRequest(param, c, ResourceConstants.ReadInt32(45188));
            }
            
            if (response == null)
            {
                return resEmail;
            }

            // A reply body that is not valid JSON makes DeserializeObject throw, and nothing here
            // catches it.
            dynamic resValues = JsonConvert.DeserializeObject(response);

            string resMsg = resValues[StringTable.ReadInternedString(31345)];
            resEmail = resValues[StringTable.ReadInternedString(31332)];
            // The message is passed on even when the reply also carries a value.
            SlotHolder046.ReportError(resMsg);

            return resEmail;
        }

        public string SendActivationCode(string fname, string lname, string email, string country, string organization, string phoneNum)
        {
            string resCode = "";

            var param = new Dictionary<string, string>();
            param.Add(StringTable.ReadInternedString(77386), fname);
            param.Add(StringTable.ReadInternedString(77397), lname);
            param.Add(StringTable.ReadInternedString(83240), ApplicationId);
            param.Add(StringTable.ReadInternedString(26476), email);
            param.Add(StringTable.ReadInternedString(77299), country);
            param.Add(StringTable.ReadInternedString(77314), organization);
            // ApplicationId is sent twice, under two different keys, which Dictionary allows.
            param.Add(StringTable.ReadInternedString(83470), ApplicationId);
            // The host IP and OS description are computed at call time, not cached here.
            param.Add(StringTable.ReadInternedString(77429), GetInternallyDisplayableHostIP());
            param.Add(StringTable.ReadInternedString(83477), OSInfo());
            param.Add(StringTable.ReadInternedString(83502), phoneNum);


            string requestParam = BuildSignedRequest(param);
            string c = SingletonHolder11812.CreateString(PrimaryKey, StringTable.ReadInternedString(83513));
            string response = SendPostRequest(requestParam, c, ResourceConstants.ReadInt32(45232));
            if (response == null) //cti doesn't match, maybe legacy
            {
                c = SingletonHolder11812.CreateString(FallbackKey, StringTable.ReadInternedString(83337));
                response = SendPostRequest(requestParam, c, ResourceConstants.ReadInt32(45236));
            }

            if (response == null)
            {
                return resCode;
            }

            dynamic resValues = JsonConvert.DeserializeObject(response);

            string resMsg = resValues[StringTable.ReadInternedString(31345)];
            resCode = resValues[StringTable.ReadInternedString(31332)];
            SlotHolder046.ReportError(resMsg);

            return resCode;
        }
    }
}
