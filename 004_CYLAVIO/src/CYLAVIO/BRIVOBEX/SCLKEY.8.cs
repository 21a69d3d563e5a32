/*
 * Fetches and checks a client's licenses against a remote server. Each request is a dictionary of
 * application, machine and client fields passed through BuildSignedRequest and posted to an
 * address built from PrimaryKey. getLicenses falls back to a second address when the first post
 * returns null, decrypts the reply and parses a license list from it. TryReachLicenseServer and
 * IsConnectedToInternet feed GetConnectionStatus, and GenerateHMAC backs VerifyHash.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;

namespace CYLAVIO.BRIVOBEX
{
  public partial class SCLKEY
  {
    /// <summary>
    /// Built once on first use, then reused by every later call in the process.
    /// </summary>
    private static CallSite<Func<CallSite, Type, object, object>> convertCallSite;

    public List<UserLIC> getLicenses(string refID)
    {
      List<UserLIC> result = new List<UserLIC>();
      var requestData = new Dictionary<string, string>
      {
        { "rpa", this.ApplicationId },
        { "machineID", this.getMachineID() },
        { "clientName", System.Environment.MachineName },
        { "prodID", refID },
        { "hash", ApplicationId }
      };

      string encBody = BuildSignedRequest(requestData);
      string url = PrimaryKey + "/clearance/checkSubscription";
      // The same signed body is reused for the fallback post, so only the address and the
      // resource-read argument change.
      string res = SendPostRequest(encBody, url, Singletons.ResourceConstants.ReadInt32(45672));
      if (res == null)
      {
        url = Singletons.StringTable.ReadInternedString(83966);
        res = SendPostRequest(encBody, url, Singletons.ResourceConstants.ReadInt32(45676));
      }
      string decrypted = null;
      if (res != null) decrypted = Unprotect(res);
      dynamic parsedResponse = JsonConvert.DeserializeObject(decrypted);

      dynamic responseValue = parsedResponse.response;
      string responseCode = parsedResponse.responseCode;
      // Only this code yields licenses. Any other code returns the empty list made at the start.
      if (responseCode == "-40")
      {
        try
        {
          if (convertCallSite == null)
          {
            convertCallSite = CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(
              CSharpBinderFlags.None, Singletons.StringTable.ReadInternedString(84045), null, typeof(SCLKEY),
              new[]
              {
                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
              }));
          }

          // Invokes, on the static Convert type, the member named by the string table, passing the
          // dynamic response value. The result is then bound to a string.
          dynamic converted = convertCallSite.Target(convertCallSite, typeof(Convert), responseValue);
          string response = converted;
          // Strips the two resource-defined characters from both ends before parsing. If any step
          // throws, the catch leaves result as the empty list.
          response = response.Trim(new char[]
          {
            (char)Singletons.ResourceConstants.ReadInt32(45772),
            (char)Singletons.ResourceConstants.ReadInt32(45780)
          });
          result = JsonConvert.DeserializeObject<List<UserLIC>>(response);
        }
        catch (Exception)
        {
        }
      }
      return result;
    }

    private bool TryReachLicenseServer()
    {
      bool x = false;

      try
      {
        // These are process-wide ServicePointManager settings, so they also apply to other web
        // requests made in the same process.
        ServicePointManager.Expect100Continue = false;
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

        string hardwareId = this.ReadHardwareId();
        string machineId = this.getMachineID();
        string clientName = System.Environment.MachineName;
        var requestData = new Dictionary<string, string>
          {
              { "rpa", this.ApplicationId },
              { "machineID", machineId },
              { "clientName", clientName },
              { Singletons.StringTable.ReadInternedString(83610), hardwareId }
          };
        string body = BuildSignedRequest(requestData);
        string url = PrimaryKey + "/Validate";

        WebClient client = new WebClient();
        client.Headers.Add(HttpRequestHeader.ContentType, "application/json");
        // The response body is ignored. Success means only that the post finished without a
        // WebException. Exceptions of other types are not caught here.
        client.UploadString(url, "POST", body);
        x = true;
      }
      catch (WebException)
      {
        return false;
      }
      return x;
    }

    public static bool IsConnectedToInternet()
    {
      int num;
      return InternetGetConnectedState(out num, 0);
    }

    /// <summary>
    /// There are three outcomes. No connection gives the first text. A reachable server gives the
    /// second. Connected but unreachable leaves the empty string.
    /// </summary>
    private string GetConnectionStatus()
    {
      string text = "";
      if (!IsConnectedToInternet())
      {
        text = "IQ8BEwUPPCkdAz8Y";
      }
      else if (this.TryReachLicenseServer())
      {
        text = "HwAPMRQtNQMbCDkBBA==";
      }
      return text;
    }

    private static bool VerifyHash(string firstValue, string secondValue, string expectedHash, string secretKey)
    {
      Dictionary<string, string> dictionary = new Dictionary<string, string>();
      dictionary.Add("tyoiLhXKlHmYsrZjOtbEaBKAwUy", firstValue);
      dictionary.Add("tibEozyjDMzyZOIXrtiFBsx", secondValue);
      string s = JsonConvert.SerializeObject(dictionary);
      // GenerateHMAC serializes its argument again, so the hash covers the JSON string literal of
      // s. expectedHash must be produced the same way to match.
      string hash = GenerateHMAC(s, secretKey);
      return hash == expectedHash;
    }

    /// <summary>
    /// hmacJson is inserted raw as a JSON value. hash goes between quotes without escaping, so it
    /// must not contain quotes or backslashes.
    /// </summary>
    public string getRequestBody(string hmacJson, string hash)
    {
      string[] array = new string[5];
      array[0] = "{\"requestData\":";
      array[1] = hmacJson;
      array[2] = ",\"data\":\"";
      array[3] = hash;
      array[4] = "\"}";
      string result = string.Concat(array);
      return result;
    }

    public string getMachineID()
    {
      return this.ResolveMachineId();
    }

    public static string GenerateHMAC(object jsonObject, string secretKey)
    {
      string s = JsonConvert.SerializeObject(jsonObject);
      byte[] bytes = new UTF8Encoding().GetBytes(secretKey);
      byte[] bytes2 = new UTF8Encoding().GetBytes(s);
      HMACSHA256 hmacsha = new HMACSHA256(bytes);
      try
      {
        byte[] inArray = hmacsha.ComputeHash(bytes2);
        // The hex text from BitConverter has the string-table text removed and is lowercased, so
        // expected hashes must use the same form.
        return BitConverter.ToString(inArray).Replace(Singletons.StringTable.ReadInternedString(83220), "").ToLower();
      }
      finally
      {
        if (hmacsha != null)
        {
          hmacsha.Dispose();
        }
      }
    }
  }
}
