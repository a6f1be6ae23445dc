/*
 * Serves a page request that looks up a proposal's status from a remote service by phone number
 * and answers with JSON. Page_Load acts only when a PhoneNo query value is present. GetPhoneStatus
 * first calls GetApiToken for a bearer token, then posts an AES-encrypted request, decrypts the
 * reply and classifies the returned status description against a database table. Both methods
 * write a log row in their finally blocks, and GetPhoneStatus ends by writing its result through
 * SetResponse. The nested EncryptionDecryption class turns the string key into a 128-bit CBC
 * cipher that is used for both directions.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using System.Data;
using System.Security.Cryptography;
using Newtonsoft.Json;
using System.Net;
using System.IO;
using System.Text;

namespace Evladex_Taltatra_DolphinApi
{
    public partial class Evladex_Taltatra_DolphinApi : System.Web.UI.Page
    {
        /// <summary>
        /// Endpoints are read from appSettings when the page object is constructed. A missing key
        /// leaves the field null, so WebRequest.Create throws, and that exception is caught and
        /// logged like any other failure.
        /// </summary>
        private string TokenUrl = System.Configuration.ConfigurationManager.AppSettings["TaltatraDolphinTokenUrl"];
        private string ApiUrl = System.Configuration.ConfigurationManager.AppSettings["TaltatraDolphinApiUrl"];
        /// <summary>
        /// These header values are sent in the token request body, and in both the headers and the
        /// body of the status request.
        /// </summary>
        private string correlationId = "12345";
        private string appId = "YOUR_APP_ID";
        private string sclientId = "YOUR_CLIENT_ID";
        private string sclientSecret = "YOUR_CLIENT_SECRET";
        /// <summary>
        /// GetRijndaelManaged uses only the first 16 UTF-8 bytes of this key.
        /// </summary>
        private string EncryptionKey = "YOUR_ENCRYPTION_KEY";
        private string xApiKey = "YOUR_API_KEY";
        /// <summary>
        /// Shared by both methods for their log inserts and for the status lookup.
        /// </summary>
        FunciotnClass functionClassObj= new FunciotnClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only requests carrying PhoneNo trigger the lookup; other requests are left untouched
            // here.
            if (Request.QueryString["PhoneNo"] != null)
            {
                try
                { 
                     
                    GetPhoneStatus();
                }
                catch(Exception ex)
                {
                    // GetPhoneStatus handles its own call errors, so this catch is reached when
                    // logging throws: GetApiToken's insert, which runs outside GetPhoneStatus's
                    // try, or the insert in GetPhoneStatus's finally block.
                    SetResponse(new { status = "failed", data = "There is some error" });

                }
                

            }
        }

        /// <summary>
        /// Returns the access token, or an empty string if any step fails. Errors are caught, and
        /// the finally block logs the request and the reply whether or not the call succeeded.
        /// </summary>
        public string GetApiToken()
        {
            // Holds the serialized request JSON, not the response; the log uses it as the request
            // column.
            string responseData = "";
            string output = "";
            string accessToken = "";

            try
            {
                // Forces TLS 1.2 before the request is made; this is a process-wide setting.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(TokenUrl);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                // The token call authenticates with the API key header plus the clientId and
                // clientSecret in the body.
                httpWebRequest.Headers.Add("x-api-key", xApiKey);
                using (StreamWriter streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {

                    var payload = new
                    {
                        request = new
                        {
                            header = new
                            {
                                correlationId = correlationId,
                                appId = appId
                            },
                            payload = new { clientId = sclientId, clientSecret = sclientSecret }
                        }
                    };
                    responseData = JsonConvert.SerializeObject(payload);
                    streamWriter.Write(responseData);

                    // Disposing here flushes and closes the request stream before GetResponse is
                    // called; the dispose at the end of the using block then does nothing more.
                    streamWriter.Dispose();
                }
                using (StreamReader streamReader = new StreamReader(httpWebRequest.GetResponse().GetResponseStream()))
                {
                    output = streamReader.ReadToEnd();
                    dynamic json = JsonConvert.DeserializeObject(output);
                    // If response exists but has no payload, reading accessToken from the null
                    // value throws a binder exception, which the generic catch records as the
                    // output.
                    if (json.response != null)
                    {
                        if (json.response.payload.accessToken != null)
                        {
                            accessToken = json.response.payload.accessToken;
                        }
                    }

                }


            }

            catch (WebException ex)
            {
                // Non-success HTTP replies arrive as a WebException; when the error carries a
                // body, that body is logged instead of the message.
                if (ex.Response != null)
                {
                    using (var streamReader = new StreamReader(ex.Response.GetResponseStream()))
                        output = (streamReader.ReadToEnd());

                }
                else
                    output = (ex.Message);
            }
            catch (Exception ex)
            {
                output = (ex.Message);
            }
            finally
            {
                // Masks the token in the logged reply, so a body containing "accessToken":"abc" is
                // logged with "****" in place of abc. The client secret is masked the same way in
                // the request text below, and every quote is doubled so the text fits inside the
                // single-quoted SQL literals.
                string loggedOutput = string.IsNullOrEmpty(accessToken) ? output : output.Replace(accessToken, "****");
                functionClassObj.ExecuteCommand("INSERT INTO Taltatra_dolphin_API_LOG(JsonReq,jsonResp,LogDate,proposalNumber) VALUES('" + responseData.Replace(sclientSecret, "****").Replace("'", "''") + "','" + loggedOutput.Replace("'", "''") + "',getdate(),'" + (Request.QueryString["proposalNumber"] ?? "").Replace("'", "''") + "')");
            }
            // An empty value tells the caller that the token step failed.
            return accessToken;
        }




        public void GetPhoneStatus()
        {
            string responseData = "";
            // Called before the try block, so an exception escaping GetApiToken (from its log
            // insert) goes straight up to Page_Load.
            string accessToken = GetApiToken();
            string apiResponse = "";
            string encryResp = "";
            string proposalStatusDesc = "";
            // If no branch assigns a result, as when response.payload is null, this bare object
            // serializes to {} and that is what the client receives.
            object response = new object();
            try
            {
                // An empty token skips the remote call and returns SANfailed with a generic
                // message.
                if (!string.IsNullOrEmpty(accessToken))
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    var httpWebRequest = (HttpWebRequest)WebRequest.Create(ApiUrl);
                    httpWebRequest.Method = "POST";
                    httpWebRequest.ContentType = "application/json";
                    httpWebRequest.Headers.Add("correlationId", correlationId);
                    httpWebRequest.Headers.Add("appId", appId);
                    httpWebRequest.Headers.Add("x-api-key", xApiKey);
                    httpWebRequest.Headers.Add("Authorization", "Bearer " + accessToken);
                    using (StreamWriter streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                    {

                        // Missing query values are sent as empty strings; dob is always empty.
                        var payload = new
                        {
                            request = new
                            {
                                header = new
                                {
                                    correlationId = correlationId,
                                    appId = appId
                                },
                                payload = new
                                {
                                    proposalNumber = String.IsNullOrEmpty(Request.QueryString["proposalNumber"]) ? "" : Request.QueryString["proposalNumber"],
                                    phoneNumber = String.IsNullOrEmpty(Request.QueryString["PhoneNo"]) ? "" : Request.QueryString["PhoneNo"],
                                    dob = ""

                                }
                            }
                        };

                        // The inner JSON is encrypted to base64 and then wrapped as
                        // request.payload. Because responseData is overwritten, the log stores the
                        // wrapped, encrypted body and not the plain request.
                        responseData = EncryptionDecryption.Encrypt(JsonConvert.SerializeObject(payload), EncryptionKey);
                        var req_payload = new { request = new { payload = responseData } };
                        responseData = JsonConvert.SerializeObject(req_payload);
                        streamWriter.Write(responseData);

                        streamWriter.Dispose();
                    }
                    using (StreamReader streamReader = new StreamReader(httpWebRequest.GetResponse().GetResponseStream()))
                    {
                        apiResponse = streamReader.ReadToEnd();
                        dynamic json = JsonConvert.DeserializeObject(apiResponse);
                        // A reply without a response property makes this access throw, and the
                        // generic catch turns that into SANfailed.
                        if (json.response.payload != null)
                        {
                            // The payload is base64 cipher text, decrypted with the same key. The
                            // decrypted JSON also goes to the log through encryResp.
                            encryResp = EncryptionDecryption.Decrypt(json.response.payload.ToString(), EncryptionKey);

                            json = JsonConvert.DeserializeObject(encryResp);
                            if (json.payload.response.payload.proposalDetails != null)
                            {
                                // Only the first proposal's description is used. An empty
                                // proposalDetails array throws here, and the error ends as
                                // SANfailed.
                                proposalStatusDesc = json.payload.response.payload.proposalDetails[0].proposalStatusDesc.ToString();
                                    
                                 // Matches by substring: a description of "Issued" would match a
                                 // WorkFlowStatus of "Policy Issued". Only quotes are doubled, so
                                 // % or _ in the description act as LIKE wildcards. The result is
                                 // success only when the scalar lookup returns a value greater
                                 // than zero.
                                 if(functionClassObj.ExecuteScalar("SELECT 1 FROM MAX_SOLBEVEL_Callable_Status WHERE Type ='Callable' AND WorkFlowStatus LIKE'%"+ proposalStatusDesc.Replace("'", "''") + "%' ")>0)
                                    response = new { status = "success", data = json };
                                else
                                    response = new { status = "SANfailed", data = json };
                            }
                            else
                            {
                                
                                // With no proposalDetails the status is SANfailed, but the
                                // decrypted reply is still returned as data.
                                response = new { status = "SANfailed", data = json };
                            }
                            


                        }


                    }


                }
                else
                    response = new { status = "SANfailed", data = new { errorMsg = "Error in Dolphin API" } };
            }

            catch (WebException ex)
            {
                // The error body is stored undecrypted for the log; the client gets only the
                // generic message.
                if (ex.Response != null)
                {
                    using (var streamReader = new StreamReader(ex.Response.GetResponseStream()))
                    {
                        encryResp = (streamReader.ReadToEnd());
                        response = new { status = "SANfailed", data = new { errorMsg = "Error in Dolphin API" } };
                    }

                }
                else
                {
                    encryResp = (ex.Message);
                    response = new { status = "SANfailed", data = new { errorMsg = "Error in Dolphin API" } };
                }


            }
            catch (Exception ex)
            {
                encryResp = (ex.Message);
                response = new { status = "SANfailed", data = new { errorMsg = "Error in Dolphin API" } };
            }
            finally
            {
                // proposalStatusDesc stays empty in the log row when the call failed before the
                // description was read.
                functionClassObj.ExecuteCommand("INSERT INTO Taltatra_dolphin_API_LOG(JsonReq,jsonResp,LogDate,proposalNumber,proposalStatusDesc) VALUES('" + responseData.Replace("'", "''") + "','" + encryResp.Replace("'", "''") + "',getdate(),'" + (Request.QueryString["proposalNumber"] ?? "").Replace("'", "''") + "','"+ proposalStatusDesc.Replace("'", "''") + "')");
                // The response is written after logging. If the insert throws, this line is
                // skipped and Page_Load's catch writes the failed response instead.
                SetResponse(response);

            }



        }



        /// <summary>
        /// Goes through HttpContext.Current so it can be static; Clear discards any output buffered
        /// earlier, and then the serialized JSON is written.
        /// </summary>
        public static void SetResponse(object data)
        {


            string output = JsonConvert.SerializeObject(data, Formatting.None);
            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.ContentType = "application/json";
            HttpContext.Current.Response.Write(output);
        }
        public static class EncryptionDecryption
        {
            /// <summary>
            /// Wrapper that takes the key first and the text second, the reverse of Encrypt's
            /// order.
            /// </summary>
            public static string EncryptString(string key, string plainText)
            {
                return Encrypt(plainText, key);
            }

            /// <summary>
            /// Encrypt the plain text using the key.
            /// </summary>
            /// <param name="plainText">Plain text string</param>
            /// <param name="key">Server Key</param>
            /// <returns>Cipher Text as Base64 encoded string</returns>
            public static string Encrypt(string plainText, string key)
            {
                return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(plainText), GetRijndaelManaged(key)));
            }


            /// <summary>
            /// Encrypt the plain text bytes using the RijndaelManaged based algorithm.
            /// </summary>
            /// <param name="plainBytes">Bytes of the plain text</param>
            /// <param name="rijndaelManaged">RijndaelManaged based algorithm</param>
            /// <returns>Cipher bytes</returns>
            public static byte[] Encrypt(byte[] plainBytes, RijndaelManaged rijndaelManaged)
            {
                // Each call builds a new encryptor. PKCS7 padding always adds bytes, so a 20-byte
                // input gives 32 cipher bytes and a 16-byte input also gives 32.
                return rijndaelManaged.CreateEncryptor()
                    .TransformFinalBlock(plainBytes, 0, plainBytes.Length);
            }

            public static string DecryptString(string key, string cipherText)
            {
                return Decrypt(cipherText, key);
            }

            /// <summary>
            /// Decrypt the cipher text using the key.
            /// </summary>
            /// <param name="encryptedText">Cipher text string</param>
            /// <param name="key">Server Key</param>
            public static string Decrypt(string encryptedText, string key)
            {
                // Non-base64 input throws FormatException. A wrong key usually fails the padding
                // check and throws when the final block is transformed.
                return Encoding.UTF8.GetString(Decrypt(Convert.FromBase64String(encryptedText), GetRijndaelManaged(key)));
            }

            /// <summary>
            /// Decrypt the cipher text bytes using RijndaelManaged based algorithm.
            /// </summary>
            /// <param name="encryptedData">Bytes of the cipher text</param>
            /// <param name="rijndaelManaged">RijndaelManaged based algorithm</param>
            /// <returns>Plain text bytes</returns>

            public static byte[] Decrypt(byte[] encryptedData, RijndaelManaged rijndaelManaged)
            {
                return rijndaelManaged.CreateDecryptor()
                    .TransformFinalBlock(encryptedData, 0, encryptedData.Length);
            }

            /// <summary>
            /// GetRijndaelManaged algorithm
            /// </summary>
            /// <param name="secretKey"> Server key</param>
            /// <returns>RijndaelManaged</returns>
            public static RijndaelManaged GetRijndaelManaged(string secretKey)
            {
                // The key is cut or zero-filled to 16 bytes: "abc" gives 3 bytes followed by 13
                // zeros, and a 20-byte key keeps only its first 16.
                var keyBytes = new byte[16];
                var secretKeyBytes = Encoding.UTF8.GetBytes(secretKey);
                Array.Copy(secretKeyBytes, keyBytes, Math.Min(keyBytes.Length, secretKeyBytes.Length));
                // The same 16 bytes serve as both key and IV, so one plaintext and key always
                // produce the same cipher text, and the remote side must derive both values in
                // this same way.
                return new RijndaelManaged
                {
                    Mode = CipherMode.CBC,

                    Padding = PaddingMode.PKCS7,
                    KeySize = 128,
                    BlockSize = 128,
                    Key = keyBytes,
                    IV = keyBytes
                };
            }
        }
    }
}
