/*
 * Handles the first load that has a MasterId query value: reads the process's master row and its
 * newest log row, looks up the call's recording file, and sends a GET request with those call
 * fields to the URL set under LMSOnCallEndUrl. The reply, or an error message, is shortened,
 * HTML-encoded into the page, and logged together with the request URL.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class LMSAfterSave : MyDataPage
{
    /// <summary>
    /// Default process id, used when the query string has no PID value.
    /// </summary>
    String Pid = "4";
    String result = "";
    String json = "";
    String Pname = "RADIATE";
    /// <summary>
    /// Holds the built request URL so the finally block can log it. It stays empty if no request
    /// was built.
    /// </summary>
    String Url = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        if(!IsPostBack)
        {
            try
            {
                if(Request.QueryString["MasterId"]!=null && Request.QueryString["MasterId"].ToString()!="")
                {
                    if(Request.QueryString["PID"]!=null)
                    {
                        Pid = Request.QueryString["PID"];
                    }
                    int ProcessId;
                    long MasterId;
                    // Both values must parse as numbers before they are put into table names and
                    // the WHERE clause. If either fails, no request is sent and an empty result is
                    // written and logged.
                    if(int.TryParse(Pid, out ProcessId) && long.TryParse(Request.QueryString["MasterId"].ToString(), out MasterId))
                    {
                        DataTable dtNew = FunctionClassObj.GetData("SELECT * FROM Process_"+ProcessId+"_Master Where Master_Id="+MasterId);
                        // Only the newest log row by Start_time is used; it supplies the agent
                        // name and the unique id that links to the CDR recording.
                        DataTable dt = FunctionClassObj.GetData("SELECT TOP 1 * FROM Process_"+ProcessId+"_Log Where Master_Id="+MasterId+" ORDER BY Start_time DESC");
                        if(dt.Rows.Count>0)
                        {
                            // Single quotes are doubled so the id fits inside the SQL string
                            // literal.
                            String Record = FunctionClassObj.ExecuteScalarString("select Rec_file From CDR WHERE cCrm_unique_ID='"+ Convert.ToString(dt.Rows[0]["Crm_unique_ID"]).Replace("'","''") + "'");
                            Url= System.Configuration.ConfigurationManager.AppSettings["LMSOnCallEndUrl"] + "?obcall_id="+dtNew.Rows[0]["obcall_id"].ToString()+"&customer_id="+dtNew.Rows[0]["customer_id"].ToString()+"&loan_id="+dtNew.Rows[0]["loan_id"].ToString()+"&agent_id="+dt.Rows[0]["Agent_Name"].ToString()+"&caller="+dtNew.Rows[0]["caller"].ToString()+"&called="+dtNew.Rows[0]["called"].ToString()+"&billsec= "+dtNew.Rows[0]["billsec"].ToString()+"&id="+dtNew.Rows[0]["id"].ToString()+"&status1="+dtNew.Rows[0]["status1"].ToString()+"&status2="+dtNew.Rows[0]["status2"].ToString()+"&duration="+dtNew.Rows[0]["duration"].ToString()+"&calltime="+dtNew.Rows[0]["start_time"].ToString()+"&path="+Record+"&circle="+dtNew.Rows[0]["circle"].ToString()+"&start_time="+dtNew.Rows[0]["start_time"].ToString()+"&end_time="+dtNew.Rows[0]["end_time"].ToString()+"&campaign =Test";
                            HttpWebRequest httpWebRequest22 = (HttpWebRequest)WebRequest.Create(Url);
                            httpWebRequest22.Method = "GET";
                            HttpWebResponse httpResponse22 = (HttpWebResponse)httpWebRequest22.GetResponse();
                            using (var streamReader = new StreamReader(httpResponse22.GetResponseStream()))
                            {
                                result = streamReader.ReadToEnd();
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                result = "Error:"+ex.Message;
            }
            finally
            {
                // Replies longer than 150 characters keep only their first 149, so a 300-character
                // reply is stored as 149.
                if(result.Length>150)
                {
                    result=result.Substring(0,149);
                }
                Response.Write(HttpUtility.HtmlEncode(result));
                // Runs whether the request succeeded, failed or was skipped, so each first load
                // tries to add one log row.
                FunctionClassObj.ExecuteCommand("INSERT INTO LMS_Save_log(Date,Response,Json_Data) VALUES(GETDATE(),'"+result.Replace("'","''")+"','"+Url.Replace("'","''")+"')");
            }
        }
    }
}
