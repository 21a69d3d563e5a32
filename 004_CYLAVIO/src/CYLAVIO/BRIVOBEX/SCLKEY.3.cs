using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;



namespace CYLAVIO.BRIVOBEX
{
    public partial class SCLKEY
    {

        /// <summary>
        /// Both public calls send their fields through here: JSON, then encrypted, then wrapped
        /// with the IV, then signed.
        /// </summary>
        private string BuildSignedRequest(Dictionary<string, string> brivobexObj)
        {
            string cont = JsonConvert.SerializeObject(brivobexObj);

            // A fresh IV is drawn for every request and sent alongside the blob so the server can
            // decrypt it.
            byte[] vec = GenerateRandomBytes();

            string ivContainer = Convert.ToBase64String(vec).Replace(Singletons.StringTable.ReadInternedString(83220), "");

            byte[] bytesBlob = EncryptBytes(cont, DecryptionKey, vec);

            string blob = Convert.ToBase64String(bytesBlob).Replace(Singletons.StringTable.ReadInternedString(83220), "");


            Dictionary<string, string> brivobexContainer = new Dictionary<string, string>
        {
            {"blob", blob },
            { "iv", ivContainer },

        };

            var con = JsonConvert.SerializeObject(brivobexContainer);

            // The signature covers this exact serialized string, which is also what gets posted,
            // so the container must not be reserialized or altered between signing and sending.
            string signature = GenerateHMAC(con, SigningKey);

            string brivobexKeyForPost = getRequestBody(con, signature);

            return brivobexKeyForPost;



        }



        public string confirmSignInCode(string email, string code)
        {
            string response = "";
            Dictionary<string, string> brivobexObj = new Dictionary<string, string>
        {
            { "email", email },
            { "code", code },
            { "did", ApplicationId },
            { "brivobex", this }
        };

            string brivobexKeyForPost = BuildSignedRequest(brivobexObj);

            string ControlIV = Singletons.SingletonHolder11812.CreateString(PrimaryKey, Singletons.StringTable.ReadInternedString(83290));

            string response1 = SendPostRequest(brivobexKeyForPost, ControlIV, Singletons.ResourceConstants.ReadInt32(45088));

            // A null reply triggers one retry against the fallback endpoint with the same signed
            // request. A second failure is not checked here and passes null on to deserialization.
            if (response1 == null)
            {
                ControlIV = Singletons.SingletonHolder11812.CreateString(FallbackKey, Singletons.StringTable.ReadInternedString(83337));
                response1 = SendPostRequest(brivobexKeyForPost, ControlIV, Singletons.ResourceConstants.ReadInt32(45092));
            }



            dynamic object1 = JsonConvert.DeserializeObject(response1);

            // The license value is read dynamically, so a reply without "brivobex" is only noticed at
            // runtime.
            response = object1.brivobex;


            return response;
        }



        public string ExecuteCouponCode(string couponCode)
        {
            string response = "";
            Dictionary<string, string> coupObj = new Dictionary<string, string>
        {
            { "sessionEpoch", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString() },
            { "did", ApplicationId },
            { "coupon", couponCode }
        };

            string coupKeyForPost = BuildSignedRequest(coupObj);

            string ControlIV = Singletons.SingletonHolder11812.CreateString(PrimaryKey, Singletons.StringTable.ReadInternedString(83387));

            string response1 = SendPostRequest(coupKeyForPost, ControlIV, Singletons.ResourceConstants.ReadInt32(45136));

            if (response1 == null)
            {
                ControlIV = Singletons.SingletonHolder11812.CreateString(FallbackKey, Singletons.StringTable.ReadInternedString(83387));
                response1 = SendPostRequest(coupKeyForPost, ControlIV, Singletons.ResourceConstants.ReadInt32(45140));
            }



            dynamic object1 = JsonConvert.DeserializeObject(response1);

            string message = object1[Singletons.StringTable.ReadInternedString(83414)];

            response = object1.brivobex;


            // The server message is reported on every completed call, not only when the reply
            // lacks a license value.
            Singletons.SlotHolder046.ReportError(message);
            
            return response;

        }




    }
}
