/*
 * Builds a signed POST body from the encrypted license key, its IV, two identifiers and the
 * application id, then sends it using a string derived from PrimaryKey. A null reply leads to one
 * retry with FallbackKey. One fixed reply ends the check early, and any other reply is parsed as
 * JSON.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace CYLAVIO.BRIVOBEX
{
    public partial class SCLKEY
    {

        public async Task VerifyLicense()
        {
            string hdcids = Utilize.BRIVOBEX.GetARUid();
            string brivobex = Utilize.BRIVOBEX.AESEncrypt(EntryPoint.LicenseKey);
            string ivString = Utilize.BRIVOBEX.AESIV();
            string hdcid = A.HashResolver.Resolve(EntryPoint.LicenseKey);

            var bodyDict = new Dictionary<string, string>
            {
                { A.NameLookup.Lookup(83240), ApplicationId },
                { A.NameLookup.Lookup(77429), brivobex },
                { A.NameLookup.Lookup(83477), ivString },
                { A.NameLookup.Lookup(83610), hdcids },
                { A.NameLookup.Lookup(83255), hdcid }
            };

            // The same signed body is reused for the fallback attempt, so it is built only once.
            string body = BuildSignedRequest(bodyDict);

            string iv1 = A.SectionReader.CreateString(PrimaryKey, A.NameLookup.Lookup(195556));
            string V_Url1 = SendPostRequest(body, iv1, A.IntConstants.GetConstant(232384));
            // Only a null reply triggers the retry.
            if (V_Url1 == null)
            {
                iv1 = A.SectionReader.CreateString(FallbackKey, A.NameLookup.Lookup(195556));
                V_Url1 = SendPostRequest(body, iv1, A.IntConstants.GetConstant(232388));
            }

            if (V_Url1 == A.NameLookup.Lookup(29082))
            {
                return;
            }

            // The reply must be JSON with a message field here, or deserialization or the string
            // cast throws.
            var bodyR = JsonConvert.DeserializeObject<dynamic>(V_Url1);
            string message = (string)bodyR.message;
        }
    }
}
