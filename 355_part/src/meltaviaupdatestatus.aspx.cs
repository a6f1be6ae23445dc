/*
 * Looks up the lead, call status and remarks for the log entry named by the LogId query string and
 * posts them as JSON to the URL in the MeltaviaUpdateUrl app setting. Page_Load hands off to
 * CallAPI, which reads the joined master and log tables for the process chosen by PID, builds the
 * request, and writes the remote reply or an error message into the page.
 */
using RestSharp;
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class CyvaTia_meltaviaupdatestatus : System.Web.UI.Page
{
    FunciotnClass functionClassObj = new FunciotnClass();
    /// <summary>
    /// Chooses the table pair that CallAPI queries, so "1" gives Process_1_Master and
    /// Process_1_Log.
    /// </summary>
    string PID = "1";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["LogId"] != "")
        {

            CallAPI();

        }
        else { Response.Write("LogId Required"); }
    }



    public void CallAPI()
    {
        try { 
                DataTable dt= functionClassObj.GetData("SELECT LeadId,CallStatus,Remarks FROM Process_"+ PID + "_Master PM JOIN Process_" + PID + "_Log PL ON PM.master_id=PL.Master_Id WHERE Log_Id="+ functionClassObj.StringToInt(Request.QueryString["LogId"]) + "");
                if (dt.Rows.Count > 0)
                {
                var client = new RestClient(System.Configuration.ConfigurationManager.AppSettings["MeltaviaUpdateUrl"]);
                client.Timeout = -1;
                var request = new RestRequest(RestSharp.Method.POST);
                request.AddHeader("request-info", "{\"rit\":\"1245\",\"cver\": \"1.0v\",\"ch\": \"WEB\",\"info\": { \"auth-key\":\"YOUR_AUTH_KEY\"},\"reqts\":\"\",\"payload\":[]}");
                request.AddHeader("Content-Type", "application/json");
                // Only the first row is sent, as one item in the payload array.
                var body = @"{ ""payload"":
				[{
				 ""LeadID"": """ + dt.Rows[0]["LeadId"].ToString() + @""",
				 ""Status"": """ + dt.Rows[0]["CallStatus"].ToString() + @""",
				 ""Remark"": """ + dt.Rows[0]["Remarks"].ToString() + @"""
				}]
				}";
                request.AddParameter("application/json", body, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                // The remote reply is HTML-encoded before it is written into the page.
                Response.Write(HttpUtility.HtmlEncode(response.Content));
                }
            else
            {
                Response.Write("No record found");
            }
        }
        catch (Exception err) {
            Response.Write("Error:"+HttpUtility.HtmlEncode(err.Message));
        }
    }
}
