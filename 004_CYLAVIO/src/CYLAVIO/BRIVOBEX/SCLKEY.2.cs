/*
 * Parses a JSON string and, when it holds a nested payload, checks a hash over the payload's data
 * and signature with SigningKey before decrypting the data with DecryptionKey. Input without that
 * payload comes back unchanged, and a failed check gives null. On an exception, a status member of
 * the parsed object goes to InstanceHolder066 and null is returned.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using Singletons;

namespace CYLAVIO.BRIVOBEX
{
    public partial class SCLKEY
    {
        private string Unprotect(string _f){
            string str = "";

            // Parsing sits outside the try, so malformed JSON throws to the caller rather than
            // reaching the catch.
            object userStatus = Newtonsoft.Json.JsonConvert.DeserializeObject(_f);

            try{
                // A null nested member means the input was not wrapped, so it is returned as is.
                if((dynamic)GetMember(userStatus, StringTable.Lookup(30538)) != null){

                    string data = (string)(dynamic)GetMember(GetMember(userStatus, StringTable.Lookup(30538)), StringTable.Lookup(83165));

                    string sign = (string)(dynamic)GetMember(GetMember(userStatus, StringTable.Lookup(30538)), StringTable.Lookup(83174));

                    string hash = (string)(dynamic)GetMember(userStatus, StringTable.Lookup(83183));

                    bool result = VerifyHash(data, sign, hash, SigningKey);

                    if(result){
                    str =  DecryptString(data, DecryptionKey, sign);
                    }else{
                        str = null;
                    }
                }else{
                    str = _f;
                }
            }catch(Exception){
                string failedValue = (string)(dynamic)GetMember(userStatus, StringTable.Lookup(83192));

                // This read and cast run inside the catch, so a failure here escapes the method.
                InstanceHolder066.Invoke(this, (UserStatus)(dynamic)GetMember(userStatus, StringTable.Lookup(83207)));

                str = null;
            }

            return str;
        }

        /// <summary>
        /// Reads a member by name at run time, bound in SCLKEY's context, building a new call site
        /// on each call.
        /// </summary>
        private static object GetMember(object target, string name){
            CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(
                Binder.GetMember(CSharpBinderFlags.None, name, typeof(SCLKEY),
                    new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, target);
        }
    }
}
