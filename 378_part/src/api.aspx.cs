/*
 * Given a numeric MasterId query value, the page reads the master row, the latest Process_24_Log
 * entry and that entry's CDR row. It builds a call-end notification URL from the LenderCallEndUrl
 * setting plus those values and sends it through ExecuteURLInBackground. In every case the URL and
 * the response or error text are inserted into APIlog and written to the page. After a one-second
 * pause, a client script closes the window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Services;
using System.Threading;

public partial class API : System.Web.UI.Page
{
    /// <summary>
    /// Helper that runs every SQL statement and the outbound request for this page.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        // These start empty so the finally block can log them even when no call is made or an
        // exception cuts the work short.
        string strURL = "", Log_Id="",responce="", sqlCommand="";
        try
        {
            long masterIdValue;
            // Only a present value that parses as a long goes on, so "abc" or a missing key logs
            // an empty URL and response.
            if (Request.QueryString["MasterId"] != null && long.TryParse(Request.QueryString["MasterId"], out masterIdValue))
            {
                DataTable dtMasterData = FunctionClassObj.GetData("SELECT * FROM Process_24_Master where master_Id=" + masterIdValue + "");
                DataTable logdata = FunctionClassObj.GetData("SELECT top 1 * FROM Process_24_Log where master_Id=" + masterIdValue + " ORDER BY Start_time Desc");
                // Duration and billsec are both the seconds between start_time and end_time; for
                // out_in 'Out' with call_type '1', Called holds called_no, status2 is 'Answer' and
                // Caller and status1 stay null.
                DataTable cdrdata = FunctionClassObj.GetData("SELECT top 1 datediff(ss,start_time,end_time) as Duration, DATEDIFF(ss,start_time ,end_time) as billsec, (case when out_in='In' then called_no end) Caller,(case when out_in='Out' then called_no  end)Called, Case when (call_type=0 and out_in='In' ANd agent_time is null) or (out_in='Out' and call_type ='-1') then 'NotConnect' end status1 , Case when (call_type=0 and out_in='In' ANd agent_time is not null) or (out_in='Out' and call_type ='1') then 'Answer' end  status2,start_time,end_time,rec_file  FROM CDR where  cCrm_unique_ID = '" + logdata.Rows[0]["Crm_unique_ID"].ToString().Replace("'", "''") + "'  ORDER BY cCrm_unique_ID Desc");
                DataTable MappingData = FunctionClassObj.GetData("SELECT top 1  * FROM Campaign_24_Mapping where Customer_Id=" + masterIdValue + " ORDER BY Last_Call_Time Desc");
                if (logdata.Rows.Count > 0)
                {
                    // The log id is kept here so the finally block can record which log row
                    // produced the call.
                    Log_Id = logdata.Rows[0]["log_id"].ToString();
                    FunctionClassObj.ExecuteScalarString("SELECT Rec_File from cdr where ccrm_Unique_Id='" + logdata.Rows[0]["crm_unique_Id"].ToString().Replace("'", "''") + "'");
                    // Null columns such as status1 turn into empty strings, so the parameter is
                    // still sent with no value.
                    strURL = System.Configuration.ConfigurationManager.AppSettings["LenderCallEndUrl"] + "?obcall_id=" + (logdata.Rows[0]["Crm_unique_Id"].ToString()) + "&customer_id=" + dtMasterData.Rows[0]["customer_id1"].ToString() + "&loan_id=" + dtMasterData.Rows[0]["loan_id"].ToString() + "&agent_id=" + logdata.Rows[0]["agent_name"].ToString() + "&caller=" + cdrdata.Rows[0]["Caller"].ToString() + "&called=" + cdrdata.Rows[0]["Called"].ToString() + "&billsec=" + cdrdata.Rows[0]["billsec"].ToString() + "&id=" + dtMasterData.Rows[0]["master_id"].ToString() + "&status1=" + cdrdata.Rows[0]["status1"].ToString() + "&status2=" + cdrdata.Rows[0]["status2"].ToString() + "&duration=" + cdrdata.Rows[0]["Duration"].ToString() + "&calltime=" + cdrdata.Rows[0]["start_time"].ToString() + "&path=" + cdrdata.Rows[0]["Rec_file"].ToString() + "&circle=Radiate& start_time=" + cdrdata.Rows[0]["Start_Time"].ToString() + "&end_time=" + cdrdata.Rows[0]["end_time"].ToString() + "&campaign=Test";
                    responce = FunctionClassObj.ExecuteURLInBackground(strURL);


                }

            }
        }
        catch (Exception ex)
        {
            // The error text takes the place of the response, so it is logged and shown.
            responce = ex.Message;
        }
        finally {
            // Quotes are doubled in the ids but removed from the URL and response; QueryString
            // lookups ignore case, so "Masterid" reads the same value as "MasterId".
            sqlCommand = "insert into APIlog (Master_id,Log_id,URL,Responce,Created_Date) values('"+(Request.QueryString["Masterid"] ?? "").Replace("'", "''")+"',  '"+Log_Id.Replace("'", "''")+"','" + strURL.Replace("'", "") + "', '" + responce.Replace("'", "") + "' ,getdate())";
            FunctionClassObj.ExecuteCommand(sqlCommand);
            Response.Write(responce);
        }
        Thread.Sleep(1000);
        // The registered script runs when the page reaches the browser and closes the window.
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
    }
}
