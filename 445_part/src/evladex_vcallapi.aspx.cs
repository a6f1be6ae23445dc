using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.IO;
using Newtonsoft.Json;
using SANExternalCode;

public partial class Evladex_vcallapi : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();   
    /// <summary>
    /// sPID is spliced into the table names, giving Process_53_Master and Campaign_53_Mapping, and
    /// is echoed back as Process_ID.
    /// </summary>
    string sPID = "53";
    string UserId = "YOUR_API_USER";
    string password = "YOUR_API_PASSWORD";
    string content = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        using (var readerm = new StreamReader(HttpContext.Current.Request.InputStream))
        {

            // The body is read before the method check, so rejected requests still consume the
            // input stream.
            content = readerm.ReadToEnd();
        }

        if (Request.HttpMethod.ToUpper() != "POST")
        {
            SetResponse("Only post method allowed", "301", null, "");
            return;
        }
        else if (string.IsNullOrEmpty(Request.Headers["Authorization"]))
        {
            SetResponse("Authorization header not found", "302", null, "");
            return;
        }
        else if (Request.Headers["Authorization"] !=("Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(UserId + ":" + password))))
        {
            // Handles a POST whose JSON body gives a call type and a phone number. It checks a
            // Basic Authorization header against fixed credentials, then looks up the newest
            // matching customer record for process 53 and answers with a JSON envelope. Page_Load
            // runs its checks in a fixed order, and each failure writes its status code through
            // SetResponse and returns. On a match, the customer fields are serialized, encrypted
            // with SANCrypto and returned as the token, with an expiry one hour ahead.
            SetResponse("invalid Authorization", "303", null, "");
            return;
        }
        else if (string.IsNullOrEmpty(content))
        {
            SetResponse("No data post", "304", null, "");
            return;
        }
        else
        {
            try
            {

                // A body of the JSON literal null gives a null rootobj, so the next line throws
                // and the catch answers 500.
                root rootobj = JsonConvert.DeserializeObject<root>(content);
                // The comparison is case-sensitive, so "Audio" is rejected with 305.
                if (rootobj.CallType != "audio" && rootobj.CallType != "video")
                {
                    SetResponse("Invalid callType", "305", "", "");
                    return;
                }
                // A null unique_id passes this test, and the query then searches for an empty
                // phone number.
                if (rootobj.unique_id!="" )
                {
                    // Single quotes are doubled inside the literal. When several rows share the
                    // phone, ORDER BY Master_Id DESC with TOP 1 keeps the highest Master_Id.
                    DataTable dtcustomer = FunctionClassObj.GetData("SELECT TOP 1 Phone_No,Master_Id,CM.Campaign_Id,Process_Id,SrNo,ACD_Code FROM Process_" + sPID + "_Master PM JOIN Campaign_" + sPID + "_Mapping CM ON Pm.Master_Id=CM.Customer_id JOIN Campaign_master CMA ON CMA.Campaign_Id=CM.Campaign_Id Where Phone_No='" + (rootobj.unique_id ?? "").Replace("'", "''") + "' ORDER BY Master_Id DESC");               
                    if (dtcustomer.Rows.Count > 0)
                    {
                        // One expiry value is used both inside the encrypted payload and in the
                        // outer envelope, so the two always agree.
                        DateTime expiretime = DateTime.Now.AddMinutes(60);
                        var myResponse = new
                        {
                            Mobile_no = dtcustomer.Rows[0]["Phone_No"].ToString(),
                            Customer_ID = dtcustomer.Rows[0]["Master_Id"].ToString(),
                            Campaign_ID = dtcustomer.Rows[0]["Campaign_Id"].ToString(),
                            Process_ID = sPID,
                            Serial_NO = dtcustomer.Rows[0]["SrNo"].ToString(),
                            StartDate = DateTime.Now.ToString("yyyyMMddHHmmss"),
                            ExpiryDate = expiretime,
                            callType = rootobj.CallType,
                            Policy_No = rootobj.unique_id,
                            acd_code = dtcustomer.Rows[0]["Acd_code"].ToString(),
                        };
                        // The token is encrypted with the key read from the Developed_By app
                        // setting. Passed as a DateTime, expirytime serializes as a date, unlike
                        // StartDate, which is preformatted as yyyyMMddHHmmss.
                        SetResponse("succes", "200", SANCrypto.EncryptText(JsonConvert.SerializeObject(myResponse), System.Configuration.ConfigurationManager.AppSettings["Developed_By"]),expiretime);
                        return;
                    }
                    else
                    {
                        SetResponse("no record found", "306", "", "");
                        return;
                    }
                    

                }
                else
                {
                    SetResponse("Invalid policy no", "307", "", "");
                    return;
                }


            }
            catch(Exception)
            {
                SetResponse("there is some error", "500", "", "");
                return;
            }

        }
    }

    /// <summary>
    /// The message comes first and the status code second. Clearing the response first drops any
    /// output already buffered before the JSON is written.
    /// </summary>
    public static void SetResponse(string respo,string strresponse,string stoken,object expiretime)
    {
        var stresponse = JsonConvert.SerializeObject(new
        {
            status= strresponse,
            message= respo,
            token= stoken,
            expirytime= expiretime,

           
        });
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(stresponse);
    }
    /// <summary>
    /// Newtonsoft matches JSON keys to these properties without regard to case by default.
    /// </summary>
    public class root
    {
        public string unique_id { get; set; }
        public string CallType { get; set; }



    }
}
