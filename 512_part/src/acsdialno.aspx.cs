/*
 * Serves a plain-text endpoint that starts a manual outbound call for an agent, driven by the
 * PhoneNo, ExtNo and UniqueId query values. Page_Load checks the inputs and the extension's agent
 * state in a fixed order and writes the first failure message. If every check passes, InsertRecord
 * stores or refreshes the phone number in the process master and campaign mapping tables.
 * callAppFirebase then takes the returned master id, pushes a notification to the agent's device
 * and updates the CRM and extension records. The Pid, Cid and sFileId fields pick the table names
 * and the values inserted.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Data;
using System.Web.Profile;
using System.Net;
using System.IO;
using Newtonsoft.Json;
public partial class acsdialno : System.Web.UI.Page
{
    protected new DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)this.Context.Profile;
        }
    }
    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }
    /// <summary>
    /// Pid is concatenated into table names such as Process_1_Master and Campaign_1_Mapping, Cid is
    /// the campaign id written to new mapping rows, and sFileId becomes their File_Id.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    string Pid = "1", Cid = "1", sFileId = "1";

    /// <summary>
    /// Doubles every single quote so the value can sit inside a '...' SQL literal, e.g. O'Neil
    /// becomes O''Neil; null stays null and concatenates as empty text.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        string strText = "";
        // Only the first GET produces output; a postback writes nothing.
        if (!IsPostBack)
        {
            // The checks run in order and stop at the first failure, so UniqueId is validated only
            // after both extension lookups have hit the database.
            if (Request.QueryString["PhoneNo"] == "" || Request.QueryString["PhoneNo"] == null)
            {
                strText = "PhoneNo required";
            }
            else if (Request.QueryString["ExtNo"] == "" || Request.QueryString["ExtNo"] == null)
            {
                strText = "ExtNo required";
            }
            else if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Admin_Extention_Master WHERE Extention_No='" + SqlText(Request.QueryString["ExtNo"]) + "' AND Agent_Name iS NOT NULL") <= 0)
            {
                strText = "Agent Not login";
            }
            else if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Admin_Extention_Master WHERE Extention_No='" + SqlText(Request.QueryString["ExtNo"]) + "' AND Agent_Name iS NOT NULL AND CRM_State='Idle'") <= 0)
            {
                strText = "Agent not free";
            }
            else if (Request.QueryString["UniqueId"] == "" || Request.QueryString["UniqueId"] == null)
            {
                strText = "UniqueId required";
            }
            else
            {
                // The master id must exist before the notification is built, because the payload
                // and the mapping lookup both use it.
                int masterid = InsertRecord();
                strText = callAppFirebase(masterid);
            }
            Response.Write(strText);
        }
    }

    #region CRM Functions starts here
    /// <summary>
    /// Any exception, including Rows[0] on an empty Company_Setup or agent result, is caught, and
    /// its message becomes the response text instead of "success".
    /// </summary>
    public string callAppFirebase(int masterid)
    {
        string phoneno = Request.QueryString["PhoneNo"];
        try
        {
            //ADD TO FIREBASE
            DataTable dtCompany = FunctionClassObj.GetData("SELECT Auth_Key,Sender_Id FROM Company_Setup");
            // CRMUID is Pid followed by the server time in style 121 with its space removed, so it
            // changes on every call.
            DataTable dtAgent = FunctionClassObj.GetData("SELECT Agent_Name,Device_Id,pid,ExtentionNo,'" + Pid + "'+REPLACE(CONVERT(VARCHAR,GETDATE(),121),' ','') CRMUID from Admin_Agent_master WHERE ExtentionNo='" + SqlText(Request.QueryString["ExtNo"]) + "'");

            // Joins the agent's campaign ids with commas, e.g. 3 and 7 give "3,7". With no rows,
            // DefaultIfEmpty supplies the text "NULL".
            string strcampaignid = FunctionClassObj.GetData("SELECT Campaign_Id FROM Admin_Agent_Campaign WHERE Agent_Name='" + SqlText(dtAgent.Rows[0]["Agent_NAme"].ToString()) + "'").AsEnumerable().Select(row => row["Campaign_Id"].ToString()).DefaultIfEmpty("NULL").Aggregate((s1, s2) => s1 + "," + s2);

            var request = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["FCM_Url"]);

            request.ContentType = "application/json";
            request.Headers.Add(HttpRequestHeader.Authorization, "key=" + dtCompany.Rows[0]["Auth_Key"].ToString());
            request.Headers.Add(string.Format("Sender: id={0}", dtCompany.Rows[0]["Sender_Id"].ToString()));
            request.Method = "POST";

            // The push payload targets the agent's Device_Id. SMid is the mapping row's SrNo for
            // this master id.
            var data = new
            {
                to = dtAgent.Rows[0]["Device_Id"].ToString(),

                priority = "high",
                content_available = true,
                data = new
                {
                    notification = new
                    {
                        UniqueId = masterid.ToString(),
                        SMid = FunctionClassObj.ExecuteScalar("SELECT SrNo from Campaign_" + Pid + "_Mapping WHERE Customer_Id=" + masterid),
                        crmuniqueid = dtAgent.Rows[0]["CRMUID"].ToString(),
                        Phoneno = phoneno,
                        title = "GARLEVIA",
                        body = "Call"
                    }
                },
                android = new
                {
                    ttl = "4500s"
                }
            };
            var json = JsonConvert.SerializeObject(data);

            // The body must be written and the stream closed before GetResponse. An HTTP error
            // status makes GetResponse throw, which skips both database updates below.
            using (var streamWriter = new StreamWriter(request.GetRequestStream()))
            {
                streamWriter.Write(json);
            }

            var httpResponse = request.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                var result = streamReader.ReadToEnd();
            }

            // Runs only after the push was accepted. The call passes 'Manual', the extension, the
            // phone, the agent's pid, the campaign list and direction 'OUT'.
            FunctionClassObj.ExecuteCommand("UpdateCRMState 'Manual','" + dtAgent.Rows[0]["ExtentionNo"].ToString() + "'," +
              "'" + SqlText(Request.QueryString["PhoneNo"]) + "'," + "'','', " + dtAgent.Rows[0]["pid"].ToString() +
              ",'" + SqlText(strcampaignid) + "','',0,'OUT'");

            // Stores the caller's UniqueId, the generated CRMUID and the master id on the
            // extension row.
            FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET Unique_Id='" + SqlText(Request.QueryString["UniqueId"]) + "',crm_unique_id_ext='"
                + dtAgent.Rows[0]["CRMUID"].ToString() + "',SAN_Master_Id=" + masterid + " WHERE Extention_No='" + dtAgent.Rows[0]["ExtentionNo"].ToString()
                + "'");
            return "success";
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
    }
    public int InsertRecord()
    {
        string strKeyPhone = "Phone_No";
        string phoneno = SqlText(Request.QueryString["PhoneNo"]);
        string uniqueid = SqlText(Request.QueryString["UniqueId"]);
        int dnc = 0;

        // A new master row is inserted when the phone is absent, or when the process has
        // Duplicate_No_In_Process = 1; in that case an existing number still gets a fresh row and
        // SCOPE_IDENTITY id. Otherwise the existing row's ACSUniqueId is updated and its Master_Id
        // is read.
        string strsql = "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT " + strKeyPhone + " FROM Process_" + Pid + "_Master WHERE " + strKeyPhone + "= '" + phoneno + "') " + (strKeyPhone == "Phone_No" ? " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + Pid + ") = 1" : "") + " BEGIN INSERT INTO Process_" + Pid + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC,ACSUniqueId) VALUES(GETDATE(),'Incoming File','" + phoneno + "'," + dnc.ToString() + ",'" + uniqueid + "'); SELECT @Master_Id = SCOPE_IDENTITY(); END ELSE BEGIN Update  Process_" + Pid + "_Master SET ACSUniqueId='" + uniqueid + "' WHERE  " + strKeyPhone + " = '" + phoneno + "' SELECT @Master_Id = Master_Id FROM Process_" + Pid + "_Master WHERE " + strKeyPhone + " = '" + phoneno + "'; END";

        // An existing mapping is reset so the customer counts as undialed again, with its
        // call-again time, connection and unique id cleared.
        strsql += " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + Pid + "_Mapping WHERE Customer_Id = @Master_Id )  INSERT INTO Campaign_" + Pid + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type)  Values(" + Cid + ",@Master_Id,0,0,0,0," + FunctionClassObj.StringToInt(sFileId) + ",NULL,NULL,NULL) ELSE  UPDATE Campaign_" + Pid + "_Mapping SET Dialed = 0,Call_Again_Time = null,Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL WHERE Customer_Id = @Master_Id ";

        // The trailing SELECT makes the master id the batch's scalar result.
        int intMasterId = FunctionClassObj.ExecuteScalar(strsql + "SELECT @Master_Id");
        return intMasterId;

    }

    #endregion
}
