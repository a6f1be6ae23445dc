/*
 * Looks up the newest Process_1 log row for the MasterId in the query string, reads its call
 * detail from CDR, and reports the call outcome to the configured PNSCallEndUrl in the background.
 * Every request, successful or failed, is then written to APIlog, echoed HTML-encoded, and
 * followed by a script that closes the window.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;

public partial class PNSAPI : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Selects the log table: with "1", the query reads Process_1_Log.
    /// </summary>
    string PID = "1";
    protected void Page_Load(object sender, EventArgs e)
    {
        string url = "", LogId = "", x = "";
        try
        {
            if (Request.QueryString["MasterId"] != null)
            {
                DataTable dt = FunctionClassObj.GetData("SELECT top 1 * FROM Process_" + PID + "_Log where master_Id='" + Request.QueryString["MasterId"].Replace("'", "''") + "' ORDER BY Start_time Desc");
                if (dt.Rows.Count > 0)
                {
                    // Status is Answered when ACD and agent times are both set, Abandoned when
                    // only the ACD time is set, and empty otherwise or for direction 'acd'; an
                    // empty Reason becomes 'system'.
                    DataTable dtd = FunctionClassObj.GetData("SELECT datediff(ss,start_time,end_time) as Duration, case when Reason is null OR Reason='' THEN 'system' else Reason END Reason,CASE WHEN Acd_Time IS NOT NULL and agent_time IS NOT NULL AND out_in != 'acd' THEN 'Answered' WHEN Acd_Time IS NOT NULL and agent_time IS NULL AND out_in != 'acd' THEN 'Abandoned' ELSE '' END  Call_Abnd  FROM CDR where  cCrm_unique_ID = '" + dt.Rows[0]["Crm_unique_ID"].ToString().Replace("'", "''") + "'  ORDER BY cCrm_unique_ID Desc");
                    LogId = dt.Rows[0]["log_id"].ToString();
                    // If CDR returned no row, this line throws, and the catch below records the
                    // exception message instead of a response.
                    url = System.Configuration.ConfigurationManager.AppSettings["PNSCallEndUrl"] + "?status=" + dtd.Rows[0]["Call_Abnd"].ToString() + "&crtObjectId=" + dt.Rows[0]["log_id"].ToString() + "&call_duration=" + dtd.Rows[0]["Duration"].ToString() + "&hangup_det=" + dtd.Rows[0]["Reason"].ToString() + "";
                    x = FunctionClassObj.ExecuteURLInBackground(url);
                }
            }
        }
        catch (Exception ex)
        {
            x = ex.Message;
        }
        finally
        {
            string masterId = Request.QueryString["Masterid"];
            // URL and response have quotes removed rather than doubled, so logged text can differ
            // from what was sent.
            string insql = "insert into APIlog (Master_id,Log_id,URL,Responce,Created_Date) values('" + (masterId == null ? null : masterId.Replace("'", "''")) + "','" + LogId.Replace("'", "''") + "','" + url.Replace("'", "") + "','" + x.Replace("'", "") + "',getdate())";
            FunctionClassObj.ExecuteCommand(insql);
            Response.Write(HttpUtility.HtmlEncode(x));
        }
        // Waits one second before the close script is registered.
        System.Threading.Thread.Sleep(1000);
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
    }
}
