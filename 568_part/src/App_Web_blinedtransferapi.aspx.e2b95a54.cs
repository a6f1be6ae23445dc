/*
 * Handles a JSON request to blind-transfer a logged-in agent's call to a phone number. When the
 * RequestFor query value is REDIRECT, Page_Load hands off to BlindTransferAgent. It reads the
 * body, logs it with the key masked, and runs its checks in order. On success it writes a REDIRECT
 * command into the agent's extension row. SetResponse writes the JSON reply and API_LOG records
 * it. The fields carry the request's name, body and caller address between these methods, so
 * logging sees whatever content held when it is called.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public partial class JalraBex_blinedtransferapi : System.Web.UI.Page
{
    /// <summary>
    /// Per-request state filled by Page_Load and BlindTransferAgent and read by SetResponse and
    /// API_LOG.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    string MyIpaddress = "";
    string forrequest = "";
    string CRMUID = "";
    String AgentName = "";
    string content = "";

    protected void Page_Load(object sender, EventArgs e)
    {

        forrequest = Request.QueryString["RequestFor"];
        if (Request.QueryString["RequestFor"] == "REDIRECT")
        {
            // Kept only so each log row records the caller's address.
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
                // An empty body falls through with no response written at all.
                if (content != "")
                {
                    CLS_get_REDIRECT CLS_get_REDIRECT_Obj = JsonConvert.DeserializeObject<CLS_get_REDIRECT>(content);

                    if (!String.IsNullOrEmpty(CLS_get_REDIRECT_Obj.AuthKey))
                    {
                        // Every occurrence of the key in the raw body is masked before the body
                        // reaches the log table.
                        content = content.Replace(CLS_get_REDIRECT_Obj.AuthKey, "****");
                    }

                    API_LOG(forrequest, content, "Request", MyIpaddress);
                    // The lookup runs before the key is checked; an empty result is rejected
                    // further down as "EmpID not Exist".
                    AgentName = FunctionClassObj.ExecuteScalarString("SELECT AGENT_Name From Admin_Agent_Master WHERE Emp_Code ='" + SqlText(CLS_get_REDIRECT_Obj.EmpID) + "'");
                    // Checks run in order: key, EmpID present, EmpID known, phone present, agent
                    // logged in, phone format. The first failure returns its code, and two checks
                    // share 1002.
                    if (CLS_get_REDIRECT_Obj.AuthKey != "<AUTH_KEY>")
                    {
                        SetResponse("Authantication Failed", "AT1001", "");
                        return;
                    }



                    if (String.IsNullOrEmpty(CLS_get_REDIRECT_Obj.EmpID))
                    {
                        SetResponse("EmpID Required", "1002", "");
                        return;
                    }

                    if (String.IsNullOrEmpty(AgentName))
                    {
                        SetResponse("EmpID not Exist", "1002", "");
                        return;
                    }


                    if (String.IsNullOrEmpty(CLS_get_REDIRECT_Obj.PhoneNo))
                    {
                        SetResponse("Phone Number Required", "1003", "");
                        return;
                    }

                    // The assignment stores the joined id, such as "U1#C2#E3", which SetResponse
                    // later splits into CRMUID, CALLERID and EXTENTION.
                    if ((CRMUID = FunctionClassObj.ExecuteScalarString("SELECT Unique_Id+'#'+Caller_Id+'#'+crm_unique_id_ext FROM Admin_extention_Master where Agent_Name ='" + SqlText(AgentName) + "'")) == "")
                    {
                        SetResponse("Agent not login", "1004", "");
                        return;
                    }
                    if (!FunctionClassObj.IsPhoneNo(CLS_get_REDIRECT_Obj.PhoneNo))
                    {
                        SetResponse("Please provide valid PhoneNo", "1005", "");
                        return;
                    }

                    if (CRMUID != "")
                    {
                        // The command is "REDIRECT00" followed by the number, so 9876543210
                        // becomes REDIRECT009876543210.
                        FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET PBX_COMMAND='REDIRECT00" + SqlText(CLS_get_REDIRECT_Obj.PhoneNo) + "' WHERE Agent_Name='" + SqlText(AgentName) + "'");
                        SetResponse("success", "200", CRMUID);
                    }



                }
            }

        }
        catch (Exception ex)
        {
            // The exception message is stored in the log's response column along with the body
            // read so far.
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            SetResponse("There is some error", "400", "");
        }
    }

    /// <summary>
    /// Doubles single quotes so a value can sit inside a SQL string literal, and returns null for
    /// null.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    public void SetResponse<T>(T respo, string strresponse, string Uid)
    {
        string[] CRMuidarr = null;
        // Splitting "" gives one empty element, and the resize pads with nulls, so failures
        // serialize CALLERID and EXTENTION as null.
        CRMuidarr = Uid.Split('#');
        if (CRMuidarr.Length < 3)
        {
            Array.Resize(ref CRMuidarr, 3);
        }

        var responseCurrent = new { status = strresponse, response = respo, CRMUID = CRMuidarr[0], CALLERID = CRMuidarr[1], EXTENTION = CRMuidarr[2] };

        var data = JsonConvert.SerializeObject(responseCurrent, Formatting.None);

        // Only successes are logged here, and errors are logged by the catch block.
        if (strresponse == "200")
        {
            API_LOG(forrequest, content, data, MyIpaddress);
        }
        // Clearing discards anything already buffered, so the body is just this JSON.
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";

        HttpContext.Current.Response.Write(data);

    }

    public void API_LOG(String URL, String Request, string Response, String IPaddress)
    {
        if (!String.IsNullOrEmpty(URL) && !String.IsNullOrEmpty(URL))
        {
            // Quotes are stripped rather than escaped. The values depend on the table's column
            // order: name, request, time, response, address.
            string query = "Insert into Transfer_API_LOG values ('" + URL.Replace("'", "") + "','" + Request.Replace("'", "") + "',Getdate(),'" + Response.Replace("'", "") + "','" + IPaddress.Replace("'", "") + "')";
            FunctionClassObj.ExecuteScalarString(query);
        }
    }
    public string ExecuteScalarString(string cmd)
    {
        string str = "";
        // Each call opens its own connection from ConnectionString2. Convert.ToString turns a
        // missing row or a NULL into "".
        using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString2"].ToString()))
        {
            conn.Open();
            SqlCommand command = new SqlCommand(cmd, conn);
            str = Convert.ToString(command.ExecuteScalar());
            conn.Close();
        }
        return str;
    }

    public int ExecuteCommand(string cmd)
    {
        int result = -1;
        using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString2"].ToString()))
        {
            conn.Open();
            SqlCommand command = new SqlCommand(cmd, conn);
            // Returns the number of rows affected.
            result = Convert.ToInt32(command.ExecuteNonQuery());
            conn.Close();
        }
        return result;
    }


    /// <summary>
    /// Shape of the JSON body, which Json.NET maps to the properties by name.
    /// </summary>
    public class CLS_get_REDIRECT
    {
        public String AuthKey
        { get; set; }

        public String EmpID
        { get; set; }

        public String PhoneNo
        { get; set; }

    }


}
