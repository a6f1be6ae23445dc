/*
 * On page load, reads an integer MasterId from the query string, builds outbound request URLs from
 * that record's developer and broker requests dated today, sends an HTTP GET to each URL and logs
 * each URL into a table for its kind, then emits script that closes the window. The two
 * table-setup calls run first on every load, so the later inserts have their target tables.
 * runmyUrlInBackground runs synchronously, and Page_Load ignores the string it returns.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Net;
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;

public partial class AfterSaveExecuteURL : System.Web.UI.Page
{
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        // The request time column defaults to the database's current time, so the inserts below
        // supply only Master_Id and API_String.
        FunciotnClassObj.CreateTable("Developer_API_Request", "API_Request_Time Datetime NOT NULL DEFAULT(GETDATE()),Master_Id Int,API_String Varchar(Max)");
        FunciotnClassObj.CreateTable("Broker_API_Request", "API_Request_Time Datetime NOT NULL DEFAULT(GETDATE()),Master_Id Int,API_String Varchar(Max)");
        int masterId;
        // A missing or non-integer MasterId skips all calls and logging, but the window-closing
        // script below is still registered.
        if (Request.QueryString["MasterId"] != null && int.TryParse(Request.QueryString["MasterId"], out masterId))
        {
            // Only rows with today's Request_Date and Not_Intrested = 0 are selected. ISNULL turns
            // missing fields into empty strings so one NULL column does not blank the whole URL.
            // SiteVisit_Request = 1 adds a site-visit phrase to the message.
            DataTable dtDeveloperURL = FunciotnClassObj.GetData("SELECT 'http://www.melvarios.com/bricks/callCentreConnect.html?name=' + ISNULL(Customer_Name,'') + '&email=' + ISNULL(Email_Id,'') + '&isdCode=1&contactNum='+ISNULL(phone_no,'')+'&projectId='+convert(varchar,ISNULL(Developer_Request.project_id,''))+'&message=I am looking to buy a '+ISNULL(Property_Type,'')+', in '+ISNULL(Locality,'')+','+ISNULL(city,'')+'. Required '+ISNULL(Time_Frame_To_Buy,'')+' '+ case when SiteVisit_Request = 1 then ', Site Visit required' else '' end + '. Please call. Warm Regards.&userType=I' URLPath FROM Process_158_Master JOIN Developer_Request ON Process_158_Master.Master_Id = Developer_Request.Customer_Id WHERE Convert(date,Request_Date) = Convert(Date,GETDATE()) AND Not_Intrested = 0 AND Process_158_Master.Master_Id = " + masterId.ToString());
            foreach (DataRow dr in dtDeveloperURL.Rows)
            {
                runmyUrlInBackground(dr[0].ToString());
                // The URL is logged after the call whatever its outcome. Single quotes are doubled
                // so the URL fits inside the SQL string literal.
                FunciotnClassObj.ExecuteCommand("INSERT INTO Developer_API_Request(Master_Id,API_String) Values(" + masterId.ToString() + ",'" + dr[0].ToString().Replace("'", "''") + "')");
            }
            // Broker rows also join Process_159_Master on Broker_ID, add User_Ref_Number as
            // referenceId, and have no Not_Intrested filter.
            DataTable dt = FunciotnClassObj.GetData("SELECT 'http://www.melvarios.com/bricks/callCentreConnectBroker.html?name='+ISNULL(Customer_Name,'')+'&email='+ISNULL(Email_Id,'')+'&isdCode=1&contactNum='+ISNULL(Process_158_Master.phone_no,'')+'&referenceId='+isnull(convert(varchar,User_Ref_Number),'')+'&message=I am looking to buy a '+isnull(Process_158_Master.Property_Type,'')+', in '+isnull(Process_158_Master.Locality,'')+','+isnull(Process_158_Master.city,'')+'. Required '+isnull(Process_158_Master.Time_Frame_To_Buy,'')+'. Please call. Warm Regards.' URLPath FROM Process_158_Master JOIN Broker_Request ON Process_158_Master.Master_Id = Broker_Request.Customer_Id  JOIN Process_159_Master ON Process_159_Master.Master_Id = Broker_Request.Broker_ID WHERE Convert(date,Request_Date) = Convert(Date,GETDATE()) AND Process_158_Master.Master_Id = " + masterId.ToString());
            foreach (DataRow dr in dt.Rows)
            {
                runmyUrlInBackground(dr[0].ToString());
                FunciotnClassObj.ExecuteCommand("INSERT INTO Broker_API_Request(Master_Id,API_String) Values(" + masterId.ToString() + ",'" + dr[0].ToString().Replace("'", "''") + "')");
            }
        }
        // Registered whether or not any request was sent.
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);

    } 
    /// <summary>
    /// Returns "fail" for null or empty input, "success" once the response body is read, or the
    /// exception message if creating, sending or reading fails.
    /// </summary>
    public string runmyUrlInBackground(string APIString)
    {
        string info = string.Empty;
        StreamReader responseReader = null;
        try
        {
            if (string.IsNullOrEmpty(APIString))
            {
                info = "fail";
            }
            else
            {
                string uriString = string.Format(APIString);
                // The fixed host prefix built in the SQL is swapped for a base address taken from
                // app settings.
                uriString = uriString.Replace("http://www.melvarios.com", System.Configuration.ConfigurationManager.AppSettings["MelvariosUrl"]);

                System.Net.HttpWebRequest webRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(uriString);
                System.Net.HttpWebResponse webResponse = (System.Net.HttpWebResponse)webRequest.GetResponse();

                responseReader = new StreamReader(webResponse.GetResponseStream());
                info = responseReader.ReadToEnd();
                
                // The body is read but discarded, so the result only reports success.
                info = "success";
            }
        }
        catch (Exception ex)
        {
            info = ex.Message;
            return info;
        }
        finally
        {
            // Also runs after the early return in the catch block, so the reader is closed on both
            // paths.
            if (responseReader != null)
            {
                responseReader.Close();
            }
        }
        return info;
    }
}
