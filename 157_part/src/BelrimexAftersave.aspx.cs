/*
 * On first load with a non-empty MasterId, reads campaign tables whose names are built from PId,
 * takes the newest log row for that master id, and looks up the newest CDR row with the same CRM
 * unique id. From these it builds a query string on the configured BelrimexCrmUrl carrying
 * disposition, unique code and agent, plus duration and recording file when a CDR row exists. It
 * calls that URL, writes the encoded URL and reply to the page, then sends script that closes the
 * window.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Threading;
using System.Net.Mime;
using System.Xml.Xsl;
using System.Web.Configuration;
using System.Data.SqlClient;
using System.Net.Sockets;
using System.Xml.XPath;
using System.Web.Security;
using System.Security.Cryptography;
using System.Xml.Serialization;


public partial class BelrimexAftersave : System.Web.UI.Page // BelrimexAftersave
{
    FunciotnClass FunctionClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Drops every character other than letters, digits and underscore, since the value is
            // pasted into table names; "12-A b" becomes "12Ab", and a missing PId gives "".
            string CampaignId = Regex.Replace(Request.QueryString["PId"] ?? "", "[^A-Za-z0-9_]", "");
            if (Request.QueryString["MasterId"] != null && Request.QueryString["MasterId"] != "")
            {
                // Starts empty, so when no log row is found the count test below is zero and the
                // branch without duration or recording runs.
                DataTable DtCdr = new DataTable();
                DataTable DtMasterData = FunctionClassObj.GetData("SELECT * FROM Process_" + CampaignId + "_Master Where Master_ID='" + Request.QueryString["MasterId"].ToString().Replace("'", "''") + "'");
                // Descending START_TIME puts the latest log entry in Rows[0], which feeds every
                // later lookup.
                DataTable DtLog = FunctionClassObj.GetData("SELECT * FROM Process_" + CampaignId + "_log Where Master_Id ='" + Request.QueryString["MasterId"].ToString().Replace("'", "''") + "' ORDER BY START_TIME DESC");
                if (DtLog.Rows.Count > 0)
                {
                    // RecFolder is the start date as yyyymmdd (SQL Server style 112).
                    DtCdr = FunctionClassObj.GetData("SELECT  *,Convert(VARCHAR(8),Start_Time,112) RecFolder FROM CDR WHERE cCrm_unique_ID ='" + DtLog.Rows[0]["CRM_UNIQUE_ID"].ToString().Replace("'", "''") + "' ORDER BY START_TIME DESC");
                }
                string URL = "";
                if (DtCdr.Rows.Count > 0)
                {
                    URL = WebConfigurationManager.AppSettings["BelrimexCrmUrl"] + "?callResult=SUCCESS&dispositioncode=" + DtLog.Rows[0]["CallStatus"].ToString() + "&uniquecode=" + DtLog.Rows[0]["CRM_UNIQUE_ID"].ToString() + "&agentId=" + DtLog.Rows[0]["Agent_Name"].ToString() + "&callduration=" + DtCdr.Rows[0]["DURN"].ToString() + "&callrecordingurl=" + DtCdr.Rows[0]["rec_file"].ToString();
                }
                else
                {
                    URL = WebConfigurationManager.AppSettings["BelrimexCrmUrl"] + "?callResult=SUCCESS&dispositioncode=" + DtLog.Rows[0]["CallStatus"].ToString() + "&uniquecode=" + DtLog.Rows[0]["CRM_UNIQUE_ID"].ToString() + "&agentId=" + DtLog.Rows[0]["Agent_Name"].ToString() + "&callduration=&callrecordingurl=";
                }
                string Response1 = FunctionClassObj.ExecuteURLInBackground(URL);
                Response.Write(HttpUtility.HtmlEncode(URL) + " Resp:" + HttpUtility.HtmlEncode(Response1));
                Thread.Sleep(1000);
                // Registered after the write so the browser shows the output and then runs window
                // close.
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
            }
        }
    }

}
