/*
 * Handles a call-transfer request: Page_Load passes REDIRECT calls to BlindTransferAgent, which
 * reads a JSON body, checks its key and fields, and confirms in two databases that the agent is on
 * a call and logged in. The agent's row from the helper class's database leads to a direct HTTP
 * redirect on the agent's PBX. The row from the ConnectionString2 database instead leads to a
 * PBX_COMMAND written back to that row. Every exit goes through SetResponse, which writes one JSON
 * reply. API_LOG records requests, outcomes and PBX calls in Transfer_API_LOG.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Configuration;
using System.Net;
using Newtonsoft.Json;
using System.IO;

public partial class JalraBex_blinedtransferapi : System.Web.UI.Page
{
    private FunciotnClass FunctionClassObj = new FunciotnClass();

    private string MyIpaddress = "";
    private string forrequest = "";
    private string CRMUID = "";
    private string CRMUID1 = "";
    /// <summary>
    /// Holds the request body with the auth key masked; SetResponse and the catch block log this
    /// same text, so it must be set before either runs.
    /// </summary>
    private string content = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        // Any other RequestFor value, or none, returns without writing a body.
        forrequest = Request.QueryString["RequestFor"];
        if (Request.QueryString["RequestFor"] == "REDIRECT")
        {
            MyIpaddress = Request.ServerVariables["remote_addr"].ToString();

            BlindTransferAgent();
        }

    }


    public void BlindTransferAgent()
    {
        try
        {
            using (StreamReader reader = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                content = reader.ReadToEnd();
                if (content != "")
                {
                    CLS_get_REDIRECT REDIRECT_params = JsonConvert.DeserializeObject<CLS_get_REDIRECT>(content);

                    if (REDIRECT_params != null && !string.IsNullOrEmpty(REDIRECT_params.AuthKey))
                    {
                        // The key is masked before the first log write, so the raw key never
                        // reaches Transfer_API_LOG.
                        content = content.Replace(REDIRECT_params.AuthKey, "****");
                    }

                    API_LOG(forrequest, content, "Request", MyIpaddress);

                    if (REDIRECT_params.AuthKey != "<API_AUTH_KEY>")
                    {
                        SetResponse<string>("Authantication Failed", "AT1001", "");
                        return;
                    }
                    if (string.IsNullOrEmpty(REDIRECT_params.EmpID))
                    {
                        SetResponse<string>("EmpID Required", "1002","");
                        return;
                    }

                    if (string.IsNullOrEmpty(REDIRECT_params.PhoneNo))
                    {
                        SetResponse<string>("Phone Number Required", "1003","");
                        return;
                    }

                    string empId = SqlText(REDIRECT_params.EmpID);

                    // The agent is rejected only when neither database reports a row in state
                    // Incoming or Outgoing; a match in either one is enough.
                    if ((FunctionClassObj.ExecuteScalar("SELECT 1 FROM Admin_extention_Master where state IN ('Incoming','Outgoing') AND Agent_Name ='" + empId + "'") != 1) &&
                        ExecuteScalarString("SELECT 1 FROM Admin_extention_Master where state IN ('Incoming','Outgoing') AND Agent_Name ='" + empId + "'") != "1")
                    {
                        SetResponse<string>("Agent not on call", "1004", "");
                        return;
                    }



                    // The helper's database is tried first; CRMUID1 is read only when CRMUID is
                    // empty. A row yields
                    // "Unique_Id#Caller_Id#crm_unique_id_ext#Extention_No#PBX_IP", for example
                    // "A#B#C#201#pbx1".
                    if ((CRMUID = FunctionClassObj.ExecuteScalarString("SELECT Unique_Id+'#'+ISNULL(Caller_Id,'')+'#'+crm_unique_id_ext+'#'+Extention_No+'#'+PBX_IP FROM Admin_extention_Master where Agent_Name='" + empId + "'")) == "")
                    {
                        if ((CRMUID1 = ExecuteScalarString("SELECT Unique_Id+'#'+ISNULL(Caller_Id,'')+'#'+crm_unique_id_ext+'#'+Extention_No+'#'+PBX_IP FROM Admin_extention_Master where Agent_Name='" + empId + "'")) == "")
                        {

                            SetResponse<string>("Agent not login", "1004", "");
                            return;
                        }
                    }
                   

                    if (!FunctionClassObj.IsPhoneNo(REDIRECT_params.PhoneNo))
                    {
                        SetResponse<string>("Please provide valid PhoneNo", "1005", "");
                        return;
                    }


                    // A non-empty CRMUID means the agent's row came from the helper's database, so
                    // the PBX is called directly; otherwise the redirect is queued in the
                    // ConnectionString2 row.
                    if (CRMUID != "")
                    {
                        // With "A#B#C#201#pbx1", part 3 gives extension 201 and part 4 gives host
                        // pbx1. If this call throws, the catch below replies 400 instead of
                        // success.
                        CallCLIAPI(CRMUID.Split('#')[3], REDIRECT_params.PhoneNo, CRMUID.Split('#')[4]);

                        SetResponse<string>("success", "200", CRMUID);
                    }
                    else
                    {
                        // The phone number is stored with a leading 0, the same prefix CallCLIAPI
                        // puts on Dst.
                        ExecuteCommand("Update Admin_Extention_Master SET PBX_COMMAND='REDIRECT0" + SqlText(REDIRECT_params.PhoneNo) + "' WHERE Agent_Name='" + empId + "'");
                        SetResponse<string>("success", "200", CRMUID1);
                    }
                }
            }


        }
        catch (Exception ex)
        {
            // The exception message goes into the Response column of the log.
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            SetResponse<string>("There is some error", "400","");
        }
    }

    private static string SqlText(string value)
    {
        // Doubles each single quote so the value stays inside a quoted SQL literal; null is
        // returned unchanged.
        return value == null ? value : value.Replace("'", "''");
    }

    /// <summary>
    /// Posts a Redirect command to the PBX at PBXIP. The finally block logs the JSON sent with the
    /// PBX reply or the error text, and the exception is then rethrown to the caller.
    /// </summary>
    public void CallCLIAPI(string ExtNo, string PhoneNo, string PBXIP)
    {
        string responseString = "";
        string request = "";
        try
        {


            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12; 
            var httpWebRequest = (HttpWebRequest)WebRequest.Create("http://" + PBXIP + "/pbxadmin/sanpbxapi");
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Method = "POST";
            httpWebRequest.Headers.Add("Authorization", "Basic <BASE64_CREDENTIALS>");

            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                // Dst gets a "0" in front of the caller's number, so "9876543210" is sent as
                // "09876543210".
                var objet = new { CmdId = "Redirect", Src = ExtNo, Dst = "0" + PhoneNo, Ctx = "dial-jalrabex" };
                request = JsonConvert.SerializeObject(objet);
                streamWriter.Write(request);
                streamWriter.Flush();
                streamWriter.Close();
            }

            var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                responseString = streamReader.ReadToEnd();
            }
        }
        catch (Exception ex)
        {
            responseString = ex.Message;
            throw;
        }
        finally
        {
            API_LOG("CLIRequest", request, responseString, "");
        }
    }

    /// <summary>
    /// Only the first three '#' parts of Uid go into the reply, so with "A#B#C#201#pbx1" the
    /// extension and PBX host are not returned.
    /// </summary>
    public void SetResponse<T>(T respo,string strresponse,string Uid)
    {
        string[] UIDArray = Uid.Split('#');
        T data = respo;

        object properties;

        if (Uid!="")
        {
            properties = new
            {
                Status = strresponse,
                Message = data,
                uid = UIDArray[0],
                Caller_Id = UIDArray[1],
                crm_unique_id_ext = UIDArray[2]
            };
        }
        else
        {
            properties = new
            {
                Status = strresponse,
                Message = data,
                uid = "",
                Caller_Id = "",
                crm_unique_id_ext = ""
            };
        }
        
        string jsonify = JsonConvert.SerializeObject(properties, Formatting.None);

        // Only success replies are logged here; error replies are recorded only by the earlier
        // request log or the catch block.
        if(strresponse == "200")
        {
           API_LOG(forrequest, content, jsonify, MyIpaddress);
        }


        // Clear discards anything already buffered, so the client receives only this JSON.
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(jsonify);
    }


        /// <summary>
        /// Nothing is logged when URL is null or empty. Single quotes are removed rather than
        /// escaped, and the values are inserted in table column order, with the server time third.
        /// </summary>
        public void API_LOG(string URL, string Request, string Response, string IPaddress)
    {
        if (!string.IsNullOrEmpty(URL) && !string.IsNullOrEmpty(URL))
        {
            string sql = "Insert into Transfer_API_LOG values ('" + URL.Replace("'", "") + "','" + Request.Replace("'", "") + "',Getdate(),'" + Response.Replace("'", "") + "','" + IPaddress.Replace("'", "") + "')";
            FunctionClassObj.ExecuteScalarString(sql);
        }
    }

    public string ExecuteScalarString(string cmd)
    {

        string result = "";
        using (SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString2"].ToString()))
        {
            cn.Open();

            SqlCommand cmd1 = new SqlCommand(cmd, cn);
            // Convert.ToString gives "" when there is no row or the value is DBNull, which is why
            // callers test against "".
            result = Convert.ToString(cmd1.ExecuteScalar());
            cn.Close();

        }
        return result;
    }

    /// <summary>
    /// Returns the number of rows affected.
    /// </summary>
    public int ExecuteCommand(string cmd)
    {

        int result = -1;
        using (SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString2"].ToString()))
        {
            cn.Open();

            SqlCommand cmd1 = new SqlCommand(cmd, cn);
            result = Convert.ToInt32(cmd1.ExecuteNonQuery());
            cn.Close();

        }
        return result;
    }

    /// <summary>
    /// Shape of the REDIRECT request body; Newtonsoft matches its JSON keys to these properties
    /// without regard to case.
    /// </summary>
    public class CLS_get_REDIRECT
    {

        public string AuthKey { get; set; }
        public string EmpID { get; set; }
        public string PhoneNo { get; set; }

    }

}
