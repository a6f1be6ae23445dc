/*
 * Builds an insurance service request from one database row, has an external endpoint encrypt it,
 * and posts the encrypted content inside a metadata wrapper to a configured URL. It then decrypts
 * the reply and logs both the request and the response. Page_Load picks the row either by joining
 * a log row to its master (LogId) or by a master id inside a chosen process (PID, MasterId). It
 * fills CreateInsuranceSRRequest, serializes it under RootObject, and calls GetEncDecData before
 * sending to encrypt and after receiving to decrypt. APIResponse is a page field that the try,
 * catch and finally blocks all share, so whatever stage set it last is written to the page and
 * stored in the log table.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net;
using System.Text;
using System.IO;
using System.Dynamic;
using Newtonsoft.Json;
public partial class Evladex_sbicpppolicycreation : System.Web.UI.Page
{
    /// <summary>
    /// A wider request shape that carries account, card, policy, cancellation and refund fields on
    /// top of those in CreateInsuranceSRRequest.
    /// </summary>
    public class CreateInsuranceSRRequest1
    {
        public string AcctPermId { get; set; }

        public string CardEmbossNum { get; set; }

        public string URFNumber { get; set; }

        public string Channel { get; set; }

        public string RequestFlag { get; set; }

        public string UniqueIdentifier { get; set; }

        public string CampaignId { get; set; }

        public string PartnerName { get; set; }

        public string ProductType { get; set; }

        public string ProductName { get; set; }

        public string PremiumAmount { get; set; }

        public string EMIFlag { get; set; }

        public string Tenure { get; set; }

        public string PBlockConsent { get; set; }

        public string AutoRenewal { get; set; }

        public string PolicyNumber { get; set; }

        public string PolicyStartDate { get; set; }

        public string PolicyEndDate { get; set; }

        public string HistoricalPolicy { get; set; }

        public string RetentionStatus { get; set; }

        public string CancellationDate { get; set; }

        public string CancellationType { get; set; }

        public string CancellationReason { get; set; }

        public string RefundAmount { get; set; }

        public string RefundGrid { get; set; }
    }

    /// <summary>
    /// The body that is actually serialized. Every value is a string, so numbers such as the
    /// premium are sent in whatever text form the row's ToString produces.
    /// </summary>
    public class CreateInsuranceSRRequest
    {
        public string URFNumber { get; set; }

        public string Channel { get; set; }

        public string RequestFlag { get; set; }

        public string UniqueIdentifier { get; set; }

        public string CampaignId { get; set; }

        public string PartnerName { get; set; }

        public string ProductType { get; set; }

        public string ProductName { get; set; }

        public string PremiumAmount { get; set; }

        public string EMIFlag { get; set; }

        public string Tenure { get; set; }

        public string PBlockConsent { get; set; }

        public string AutoRenewal { get; set; }
    }

    /// <summary>
    /// Wraps the request so the JSON has a single top-level property, e.g.
    /// {"CreateInsuranceSRRequest":{"URFNumber":...}}.
    /// </summary>
    public class RootObject
    {
        public CreateInsuranceSRRequest CreateInsuranceSRRequest { get; set; }
    }

    public class ResponseMetadata
    {
        public string SessionID { get; set; }

        public string TransactionID { get; set; }

        public System.DateTime InboundTimeStamp { get; set; }

        public System.DateTime OutboundTimeStamp { get; set; }
    }

    /// <summary>
    /// The service reply shape. Page_Load reads only EncryptedContent from it.
    /// </summary>
    public class ResponseRootObject
    {
        public ResponseMetadata ResponseMetadata { get; set; }

        public string CheckSum { get; set; }

        public string EncryptedContent { get; set; }
    }
    private FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// The LogId path uses this default. The MasterId path overwrites it with the query's PID, and
    /// the final value also appears in the logged response text.
    /// </summary>
    string PID = "11";
    string URL = System.Configuration.ConfigurationManager.AppSettings["SbicInsuranceSRUrl"];
    string encdecUrl = System.Configuration.ConfigurationManager.AppSettings["SbicEncDecUrl"];
    /// <summary>
    /// The same key goes to both the encrypt and decrypt calls, so the reply is expected to be
    /// encrypted with it as well.
    /// </summary>
    string ENCDecKey = "YOUR_ENCRYPTION_KEY";
    protected void Page_Load(object sender, EventArgs e)
    {
        // The page does nothing unless LogId or MasterId is present. When both are given, LogId
        // wins in every later branch.
        if (System.Web.HttpContext.Current.Request.QueryString["LogId"] != null || System.Web.HttpContext.Current.Request.QueryString["MasterId"] != null)
        {
            string sData = "";
            try
            {
                System.Data.DataTable dt = new System.Data.DataTable();
                if (System.Web.HttpContext.Current.Request.QueryString["LogId"] != null)
                {
                    dt = FunctionClassObj.GetData("SELECT * FROM Process_" + PID + "_Master PM JOIN Process_" + PID + "_Log PL ON PM.Master_Id=PL.Master_ID WHERE Log_Id=" + FunctionClassObj.StringToInt(System.Web.HttpContext.Current.Request.QueryString["LogId"]) + "");
                }
                else
                {
                    // A missing or non-numeric PID becomes "0", so the query then targets
                    // Process_0_Master.
                    PID = ToSqlInteger(System.Web.HttpContext.Current.Request.QueryString["PID"]);
                    dt = FunctionClassObj.GetData("SELECT * FROM Process_" + PID + "_Master WHERE Master_Id=" + ToSqlInteger(System.Web.HttpContext.Current.Request.QueryString["MasterId"]) + "");
                }
                // With no matching row nothing is sent, but the finally block still writes and
                // logs an empty response and an empty request.
                if (dt.Rows.Count>0)
                {                    
                    RootObject ins = new RootObject();
                    CreateInsuranceSRRequest insRequest = new CreateInsuranceSRRequest();
                    insRequest.Channel= "FENSANOR_EVLADEX";
                    insRequest.RequestFlag="0";
                    insRequest.UniqueIdentifier="A";
                    insRequest.CampaignId= "FENSANOR_EVLADEX";
                    insRequest.PartnerName="ZENBEZA";
                    insRequest.AutoRenewal="Y";
                    // The two paths map columns differently. The log path fills ProductType from
                    // ProductName and ProductName from PACCHOLD, and looks up consent separately.
                    // The master path reads ProductName into both fields.
                    if (System.Web.HttpContext.Current.Request.QueryString["LogId"] != null)
                    {
                        insRequest.URFNumber= dt.Rows[0]["LEAD_REF_NUMBER"].ToString();
                        insRequest.ProductType= dt.Rows[0]["ProductName"].ToString();
                        insRequest.ProductName= dt.Rows[0]["PACCHOLD"].ToString();
                        insRequest.PremiumAmount= dt.Rows[0]["Plan_Value"].ToString();
                        insRequest.EMIFlag= dt.Rows[0]["EMIFlag"].ToString();
                        insRequest.Tenure= dt.Rows[0]["EMI_Tenure"].ToString();
                        // Consent is read from its own table by the row's Campaign_Id, converted
                        // to an integer first, so a non-numeric id looks up CID=0.
                        insRequest.PBlockConsent = FunctionClassObj.ExecuteScalarString("SELECT PBlockConsent FROM PBlockConsent WHERE CID="+ ToSqlInteger(dt.Rows[0]["Campaign_Id"].ToString()) + "");
                    }
                    else
                    {
                        insRequest.URFNumber = dt.Rows[0]["URFNumber"].ToString();
                        insRequest.ProductType = dt.Rows[0]["ProductName"].ToString();
                        insRequest.ProductName = dt.Rows[0]["ProductName"].ToString();
                        insRequest.PremiumAmount = dt.Rows[0]["PremiumAmount"].ToString();
                        insRequest.EMIFlag = dt.Rows[0]["EMIFlag"].ToString();
                        insRequest.Tenure = dt.Rows[0]["Tenure"].ToString();
                        insRequest.PBlockConsent = dt.Rows[0]["PBlockConsent"].ToString();
                    }
                    
                    ins.CreateInsuranceSRRequest = insRequest;
                    sData = JsonConvert.SerializeObject(ins);
                    // On success the endpoint's JSON supplies the checksum and data properties
                    // copied into the post below. On failure it returns text carrying the
                    // SANERROR: marker.
                    string data = GetEncDecData("encrypt", sData, ENCDecKey);
                    // The marker is searched anywhere in the text. Finding it skips the service
                    // call and logs the error text as the response.
                    if (!data.Contains("SANERROR:"))
                    {
                        var content = JsonConvert.DeserializeObject<dynamic>(data);
                        // This sets the protocol on ServicePointManager for the whole process, so
                        // it affects every later request the application makes, not only this one.
                        ServicePointManager.SecurityProtocol =
                            SecurityProtocolType.Tls
                            | SecurityProtocolType.Tls11
                            | SecurityProtocolType.Tls12;
                        var httpWebRequest = (HttpWebRequest)WebRequest.Create(URL);
                        httpWebRequest.Method = "POST";
                        httpWebRequest.Headers.Add("Authorization", "Basic " + CreateBasicToken());
                        httpWebRequest.ContentType = "application/json";

                        using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                        {
                            // Property names become JSON names. seDateTime is ddMMyyyyHHmmss plus
                            // seven fraction digits (21 characters), and sEMessageID uses the same
                            // digits year-first. The two DateTime.Now calls can differ by a tick.
                            var w1 = new
                            {
                                sSourceID,
                                seDateTime = System.DateTime.Now.ToString("ddMMyyyyHHmmssfffffff"),
                                sEMessageID = System.DateTime.Now.ToString("yyyyMMddHHmmssfffffff"),
                            };
                            // checkSum and encryptedContent are read through dynamic from the
                            // encryption reply, so a reply missing those properties yields nulls
                            // in the post.
                            var postData = new
                            {
                                requestMetadata = w1,
                                checkSum = content.checksum,
                                functionId =sFunctionID,
                                encryptedContent = content.data
                            };



                            streamWriter.Write(JsonConvert.SerializeObject(postData));
                            streamWriter.Flush();
                            streamWriter.Close();
                            // The posted JSON is echoed to the page, HTML-encoded, before the
                            // reply is read.
                            Response.Write(HttpUtility.HtmlEncode(JsonConvert.SerializeObject(postData)) + "<br>");
                        }

                        // GetResponse throws a WebException for non-success status codes, and the
                        // catch below then reads the error body instead.
                        var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                        using (var sr = new StreamReader(httpResponse.GetResponseStream()))
                        {
                            APIResponse = sr.ReadToEnd();
                            var jsonObject = JsonConvert.DeserializeObject<ResponseRootObject>(APIResponse);
                            // When EncryptedContent is empty, APIResponse keeps the raw reply
                            // JSON. Otherwise it becomes the decrypted text, or marker-prefixed
                            // error text if decryption fails.
                            if (jsonObject.EncryptedContent != "")
                            {
                                string dataRes = GetEncDecData("dcrypt", jsonObject.EncryptedContent, ENCDecKey);
                                APIResponse = dataRes;
                            }
                        }
                    }
                    else
                    {
                        APIResponse = data;
                    }
                }
            }
            catch (WebException we)
            {
                // Without a response, for example on a connection failure, APIResponse keeps
                // whatever value it already had.
                if (we.Response != null)
                {
                    var resp = (HttpWebResponse)we.Response;
                    using (var sr = new StreamReader(resp.GetResponseStream()))
                    {

                        string result = sr.ReadToEnd();
                        APIResponse = result;
                        Response.Write(HttpUtility.HtmlEncode(result));
                    }
                }
            }
            catch (Exception ex)
            {
                APIResponse = ex.Message;
            }
            finally
            {
                // This runs on every path past the LogId/MasterId check, including the no-row case
                // and both catch blocks.
                Response.Write(HttpUtility.HtmlEncode(APIResponse));
                if (System.Web.HttpContext.Current.Request.QueryString["LogId"] != null)
                {
                    // Doubling single quotes keeps the response and request inside their SQL
                    // string literals. Log_Id receives the LogId here and the MasterId in the else
                    // branch, and the response text is prefixed with the PID.
                    FunctionClassObj.ExecuteCommand("INSERT INTO zenbeza_FENSANOR_ZENBEZA_API_LOG (Log_Date,Log_Id,API_Response,api_request) VALUES (GETDATE()," + ToSqlInteger(System.Web.HttpContext.Current.Request.QueryString["LogId"]) + ",'PID:" + PID + " Response: " + APIResponse.Replace("'", "''") + "','" + sData.Replace("'", "''") + "')");
                }
                else
                {
                    FunctionClassObj.ExecuteCommand("INSERT INTO zenbeza_FENSANOR_ZENBEZA_API_LOG (Log_Date,Log_Id,API_Response,api_request) VALUES (GETDATE()," + ToSqlInteger(System.Web.HttpContext.Current.Request.QueryString["MasterId"]) + ",'PID:" + PID + " Response: " + APIResponse.Replace("'", "''") + "','" + sData.Replace("'", "''") + "')");
                }                
            }
        }
    }    
    /// <summary>
    /// stype is appended to the base URL to pick the operation. The content and key travel
    /// URL-encoded in the query string with an empty body. Any exception becomes "SANERROR:" plus
    /// its message, so callers test the returned text instead of catching.
    /// </summary>
    public string GetEncDecData(string stype, string content, string key)
    {
        string result = "";
        try
        {
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(encdecUrl + stype + "?data=" + HttpUtility.UrlEncode(content) + "&key=" + HttpUtility.UrlEncode(key));
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "text/plain;charset=UTF-8";
            httpWebRequest.ContentLength = 0; // Mono sends a body-less POST without Content-Length (411); .NET sends 0
            var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (var sr = new StreamReader(httpResponse.GetResponseStream()))
            {
                result = sr.ReadToEnd();
            }
        }
        catch (Exception ex)
        {
            result = "SANERROR:" + ex.Message;
        }
        return result;
    }


    /// <summary>
    /// Builds a Basic authorization value as Base64 of the ASCII string "user:secret"; for example
    /// "a:b" becomes "YTpi".
    /// </summary>
    private string CreateBasicToken()
    {
        string sELMTToken = "";        
        string APIKey = "YOUR_API_USER";
        string  APISecret = "YOUR_API_SECRET";
        sELMTToken = Convert.ToBase64String(Encoding.ASCII.GetBytes(APIKey + ":" + APISecret));
        return sELMTToken;
    }

    /// <summary>
    /// Normalizes text to an integer literal. "42" gives "42", " 7" gives "7" (surrounding
    /// whitespace is allowed), and "4x", null or values outside the long range give "0". The output
    /// is formatted in the invariant culture.
    /// </summary>
    private static string ToSqlInteger(string value)
    {
        long number;
        return long.TryParse(value, out number) ? number.ToString(System.Globalization.CultureInfo.InvariantCulture) : "0";
    }
    /// <summary>
    /// Written by each stage of Page_Load and finally printed and logged. It starts empty for each
    /// page instance.
    /// </summary>
    string APIResponse = "";
    /// <summary>
    /// Sent as functionId in the post body.
    /// </summary>
    string sFunctionID = "20";
    /// <summary>
    /// Sent as sSourceID inside requestMetadata.
    /// </summary>
    string sSourceID = "JALSAVIK";
}
