/*
 * Takes an extension number from the query string, finds that extension's newest call record
 * started in the last two minutes, and reads its recording file name. It passes both to a
 * configured external URL and writes the reply to the page. When a record is found, it then
 * registers a script that closes the window.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
public partial class AfterSaveIxvinex : System.Web.UI.Page
{
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    DataTable dtTemp = new DataTable();
    string ExtentionNo = "";
    string RecordingFileName = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["ExtentionNo"] != null)
        {
            ExtentionNo = Request.QueryString["ExtentionNo"].ToString();
        }
        else
        {
            Response.Write("ExtentionNo Required !!");
            return;
        }


        // TOP 1 with ORDER BY start_time DESC keeps only the newest call, and DATEADD limits it to
        // calls from the database clock's last two minutes; quotes are doubled before being joined
        // into the SQL.
        dtTemp = FunciotnClassObj.GetData("select TOP 1 * from CDR WHERE Phone_no='" + ExtentionNo.Replace("'", "''") + "' AND Start_time>=DATEADD(MINUTE,-2,GETDATE()) ORDER BY start_time DESC");

        RecordingFileName = FunciotnClassObj.ExecuteScalarString("SELECT rec_file_name FROM Admin_Extention_Master WHERE Extention_No='" + ExtentionNo.Replace("'", "''") + "'");


        if (dtTemp.Rows.Count > 0)
        {
            // start_time comes from DataRow ToString, so its text follows the server's culture
            // settings.
            string url = System.Configuration.ConfigurationManager.AppSettings["IxvinexCtUrl"] + "?token=OZLFQA6TArFIk&userid=" + ExtentionNo.Replace("'", "''") + "&cdr_id=" + dtTemp.Rows[0]["auto_e_no"].ToString() + "&start_time=" + dtTemp.Rows[0]["start_time"].ToString() + "&filename=" + RecordingFileName;
            // Echoes the query from "userid=" onward, HTML-encoded.
            Response.Write(HttpUtility.HtmlEncode(url.Substring(url.IndexOf("userid="))));

            string Result = string.Empty;
            System.IO.StreamReader sr = null;
            string URL = url;
            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(URL);
            System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse();
            sr = new System.IO.StreamReader(response.GetResponseStream());
            Result = sr.ReadToEnd();
            // Only an exact, case-sensitive "Success" body takes this branch.
            if (Result == "Success")
            {
                Response.Write(Result);
                System.Threading.Thread.Sleep(1000);
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
            }
            else
            {
                Response.Write(Result);
            }
        }
        else
        {
            Response.Write("Record Not Found Against Extention No.=" + HttpUtility.HtmlEncode(ExtentionNo) + " !!");
            return;
        }
        // Reached after either reply, so the window-closing script is registered whether or not
        // the remote call succeeded.
        System.Threading.Thread.Sleep(1000);
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
    }
}
