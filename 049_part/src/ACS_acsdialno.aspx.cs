/*
 * Handles a request that hands an incoming phone number to a named agent and answers in plain
 * text. On first load it checks the PhoneNo and AgentName query values. It then checks that the
 * agent has an Admin_Extention_Master row whose CRM_State is 'Idle', and writes the first failed
 * check as the response. When every check passes, InsertRecord finds or creates the customer row
 * and its campaign mapping. callAppFirebase then pushes the call details to the agent's device,
 * records the link on the extension row and logs the outcome. Pid, Cid and sFileId are never
 * changed here, so they fix which Process_/Campaign_ tables and file id are used.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class ACS_acsdialno : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    string Pid = "1";
    string Cid = "1";
    string sFileId = "1";
    string WelriVan_Id = "";
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

    /// <summary>
    /// Doubles each single quote so the value can sit inside a '...' literal in the concatenated
    /// SQL. A null stays null, and concatenating it adds nothing.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        string s = "";
        // Postbacks write no response at all.
        if (!IsPostBack)
        {

            if (Request.QueryString["PhoneNo"] == "" || Request.QueryString["PhoneNo"] == null)
            {
                s = "PhoneNo required";
            }
            else if (Request.QueryString["AgentName"] == "" || Request.QueryString["AgentName"] == null)
            {
                s = "AgentName required";
            }
            else if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Admin_Extention_Master WHERE Agent_Name='" + SqlText(Request.QueryString["AgentName"]) + "' AND Agent_Name iS NOT NULL") <= 0)
            {
                s = "Agent Not login";
            }
            else if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Admin_Extention_Master WHERE Agent_Name='" + SqlText(Request.QueryString["AgentName"]) + "' AND Agent_Name iS NOT NULL AND CRM_State='Idle'") <= 0)
            {
                s = "Agent not free";
            }
            else
            {
                if(Request.QueryString["UID"]!=null)
                {
                    WelriVan_Id = Request.QueryString["UID"];
                }
                // Must run first, because the returned master id feeds the push payload, the
                // mapping lookup, the extension update and the log row.
                int masterid = InsertRecord();

                // s becomes "success" or the text of the exception that stopped the push.
                s = callAppFirebase(masterid);
            }

            Response.Write(s);

        }
    }
    public string callAppFirebase(int masterid)
    {
        string sResult = "";
        string sSan_phone = Request.QueryString["PhoneNo"];
        try
        {
            System.Data.DataTable dtComp = FunctionClassObj.GetData("SELECT Auth_Key,Sender_Id FROM Company_Setup");

            // CRMUID is Pid followed by GETDATE in style 121 with the space removed. If the agent
            // has no row, Rows[0] throws, and the catch returns and logs that message.
            System.Data.DataTable dtAgnet = FunctionClassObj.GetData("SELECT Agent_Name,Device_Id,pid,ExtentionNo,'" + Pid + "'+REPLACE(CONVERT(VARCHAR,GETDATE(),121),' ','') CRMUID from Admin_Agent_master WHERE Agent_Name='" + SqlText(Request.QueryString["AgentName"]) + "'");
            // Joins every campaign id of the agent with commas; with no rows, DefaultIfEmpty makes
            // the result an empty string.
            string sCampaign = System.Data.DataTableExtensions.AsEnumerable(FunctionClassObj.GetData("SELECT Campaign_Id FROM Admin_Agent_Campaign WHERE Agent_Name='" + SqlText(dtAgnet.Rows[0]["Agent_NAme"].ToString()) + "'")).Select<System.Data.DataRow, string>((System.Data.DataRow row) => row["Campaign_Id"].ToString()).DefaultIfEmpty("").Aggregate<string>((string s1, string s2) => s1 + "," + s2);
            
            // From here sResult holds the logged outcome: the response body on success, or the
            // exception message set in the catch.
            sResult = "-1";
            var request = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["FCM_Url"]);
            request.ContentType = "application/json";
            // Auth key and sender id come from the first Company_Setup row.
            request.Headers.Add(HttpRequestHeader.Authorization, "key=" + dtComp.Rows[0]["Auth_Key"].ToString());
            request.Headers.Add(string.Format("Sender: id={0}", dtComp.Rows[0]["Sender_Id"].ToString()));
            request.Method = "POST";
            // Json.NET keeps these property names as the JSON keys. CampaignCustomerMappingId is
            // the int from ExecuteScalar, so it is written as a number.
            var entity = new
            {
                to = dtAgnet.Rows[0]["Device_Id"].ToString(),
                priority = "high",
                content_available = true,
                data = new
                {
                    details = new
                    {
                        CustomerDetailsId = masterid.ToString(),
                        CampaignCustomerMappingId = FunctionClassObj.ExecuteScalar("SELECT SrNo from Campaign_" + Pid + "_Mapping WHERE Customer_Id=" + masterid),
                        CRMUniqueId = dtAgnet.Rows[0]["CRMUID"].ToString(),
                        CalledNumber = sSan_phone,
                        CampaignId = "GARLEVIA",
                        CallType = "Call"
                    }
                },
                android = new
                {
                    ttl = "4500s"
                }
            };
            string NData = Newtonsoft.Json.JsonConvert.SerializeObject(entity);
            using (var streamWriter = new StreamWriter(request.GetRequestStream()))
            {
                streamWriter.Write(NData);

            }
            // A failing HTTP status makes GetResponse throw, which sends control to the catch
            // before the extension update.
            var response = request.GetResponse();
            using (var streamReader = new StreamReader(response.GetResponseStream()))
            {
                sResult = streamReader.ReadToEnd();
            }
            // Runs only after a response was read. It stores the caller's UniqueId, the CRMUID and
            // the master id on the agent's extension row.
            FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET Unique_Id='" + SqlText(Request.QueryString["UniqueId"]) + "',crm_unique_id_ext='" + dtAgnet.Rows[0]["CRMUID"].ToString() + "',SAN_Master_Id=" + masterid + " WHERE Extention_No='" + SqlText(dtAgnet.Rows[0]["ExtentionNo"].ToString()) + "'");
            return "success";
        }
        catch (Exception ex)
        {
            sResult = ex.Message;
            return sResult;
        }
        finally
        {
            // The finally block runs on both paths, so every attempt, failed or not, leaves one
            // log row.
            FunctionClassObj.ExecuteCommand("Insert into Welrivan_API_LOG(log_date,Master_id,PhoneNo,resp) values(getdate()," + masterid + ",'" + SqlText(sSan_phone) + "','" + sResult.Replace("'", "''") + "')");
        }
    }

    /// <summary>
    /// Runs one T-SQL batch and returns the master id it settles on.
    /// </summary>
    public int InsertRecord()
    {
        string sPhoneNo = "Phone_No";
        string sPhoneNoValue = SqlText(Request.QueryString["PhoneNo"]);
        int sDNC = 0;

        // sPhoneNo is always "Phone_No", so the clause checking Duplicate_No_In_Process is always
        // added. A new master row is inserted when the number is new or duplicates are allowed.
        // Otherwise the existing rows get the new WelriVan_Id and one Master_Id is taken. The
        // mapping row is then created, or reset so the number can be dialed again.
        string Query = "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT " + sPhoneNo + " FROM Process_" + Pid + "_Master WHERE " + sPhoneNo + "= '" + sPhoneNoValue + "') " + (sPhoneNo == "Phone_No" ? " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + Pid + ") = 1" : "") + " " +
                "BEGIN " +
                "INSERT INTO Process_" + Pid + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC,WelriVan_Id) " +
                "VALUES(GETDATE(),'Incoming File','" + sPhoneNoValue + "'," + sDNC + ",'" + SqlText(Request.QueryString["UID"]) + "'); " +
                "SELECT @Master_Id = SCOPE_IDENTITY(); " +
                "END " +
               " ELSE " +
               " BEGIN  " +
                " Update  Process_" + Pid + "_Master SET WelriVan_Id='" + SqlText(Request.QueryString["UID"]) + "' WHERE  " + sPhoneNo + " = '" + sPhoneNoValue + "' " +
                "SELECT @Master_Id = Master_Id FROM Process_" + Pid + "_Master WHERE " + sPhoneNo + " = '" + sPhoneNoValue + "'; END"

                + " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + Pid + "_Mapping WHERE Customer_Id = @Master_Id ) " +
                "INSERT INTO Campaign_" + Pid + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type) " +
                " Values(" + Cid + ",@Master_Id,0,0,0,0," + FunctionClassObj.StringToInt(sFileId) + ",NULL,NULL,NULL) " +
                "ELSE " +
                " UPDATE Campaign_" + Pid + "_Mapping SET Dialed = 0,Call_Again_Time = null,Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL WHERE Customer_Id = @Master_Id ";

        // The trailing SELECT @Master_Id makes the batch's scalar result the chosen id.
        int Master_ID = FunctionClassObj.ExecuteScalar(Query + "SELECT @Master_Id");
        return Master_ID;
    }
}
