/*
 * Sends a closed sale to an external policy-update endpoint and then asks the browser window to
 * close. Page_Load reads MasterId and Disposition from the query string and stops with an error
 * message if either is missing. The lookup runs only when Disposition is exactly "Sale Closed". It
 * reads the master record with its latest log entry and URL-encodes those fields onto the address
 * in the TalviRaPolicyUpdateUrl app setting. The endpoint's reply body is echoed to the page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.SessionState;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Data.OleDb;
using System.IO;
using System.Net;
using System.Web.Services;


public partial class AfterSaveUrlTalviRa : System.Web.UI.Page
{
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    DataTable dtTemp = new DataTable();
    string MasterId;
    string Disposition;

    protected void Page_Load(object sender, EventArgs e)
    {
        #region GetMasterId

        // Both parameters are required. A missing one writes an error and returns before any close
        // script is registered, so the window stays open showing the message.
        if (Request.QueryString["MasterId"] != null)
        {
            MasterId = Request.QueryString["MasterId"].ToString();
        }
        else
        {
            Response.Write("Error : Master Id Required");
            MasterId = "0";
            return;
        }



        if (Request.QueryString["Disposition"] != null)
        {
            Disposition = Request.QueryString["Disposition"].ToString();
        }

        else
        {
            Response.Write("Error : Disposition Required");
            Disposition = "";
            return;
        }

       
        #endregion
        // The match is exact and case-sensitive. Any other disposition skips the lookup and goes
        // straight to the close step below.
        if (Request.QueryString["Disposition"].ToString() == "Sale Closed")
        {
            // The inner query finds the highest Log_Id for this master, so Remark and the other
            // log fields come from the most recent log row. CONVERT style 11 gives the birth date
            // as yy/mm/dd, and style 121 cut to ten characters gives the closure date as
            // yyyy-mm-dd.
            dtTemp = FunciotnClassObj.GetData("SELECT Tenure,CONVERT(VARCHAR,date_of_birth1,11) date_of_birth1,net_premium,coverage1,sum_assured1,TEAM, Lead_ID,Customer_Name,Process_1_Master.Phone_No,Email,City1 City,LOB,Company_Name,Product_Name,Premium,proposal_no,Policy_No,CONVERT(VARCHAR(10),Date_Of_Closure,121) Date_Of_Closure,bookedby_id,Remark,CallStatus  FROM Process_1_Master JOIN  (SELECT MAX(LOG_ID)MaxLogId,Master_Id From Process_1_Log  Where Master_Id=" + FunciotnClassObj.StringToInt(MasterId) + " GROUP BY Master_Id) AS T1 ON T1.Master_Id=Process_1_Master.Master_Id JOIN Process_1_Log ON Process_1_Log.Log_Id=t1.MaxLogId");
            if (dtTemp.Rows.Count > 0)
            {
                #region ExternalURL

               // Only the first row is used, and each value is URL-encoded on its own. The birth
               // date's slashes become dashes, so 85/03/14 is sent as 85-03-14. The Coverage1
               // lookup finds the coverage1 column because DataTable column names match
               // case-insensitively.
               string Url = System.Configuration.ConfigurationManager.AppSettings["TalviRaPolicyUpdateUrl"] + "?LID=" +
                                    HttpUtility.UrlEncode(dtTemp.Rows[0]["Lead_ID"].ToString()) +
                                    "&Name=" + HttpUtility.UrlEncode(dtTemp.Rows[0]["Customer_Name"].ToString()) +
                                    "&PhoneNumber=" + HttpUtility.UrlEncode(dtTemp.Rows[0]["Phone_No"].ToString()) +
                                    "&Email=" + HttpUtility.UrlEncode(dtTemp.Rows[0]["Email"].ToString()) +
                                    "&City=" + HttpUtility.UrlEncode(dtTemp.Rows[0]["City"].ToString()) +
                                    "&lob=" + HttpUtility.UrlEncode(dtTemp.Rows[0]["LOB"].ToString()) +
                                    "&company=" + HttpUtility.UrlEncode(dtTemp.Rows[0]["Company_Name"].ToString()) +
                                    "&plan=" + HttpUtility.UrlEncode(dtTemp.Rows[0]["Product_Name"].ToString()) +
                                    "&premium=" + HttpUtility.UrlEncode(dtTemp.Rows[0]["Premium"].ToString()) +
                                    "&proposal_no=" + HttpUtility.UrlEncode(dtTemp.Rows[0]["proposal_no"].ToString()) +
                                    "&policy_no=" + HttpUtility.UrlEncode(dtTemp.Rows[0]["Policy_No"].ToString()) +
                                    "&policy_date=" + HttpUtility.UrlEncode(dtTemp.Rows[0]["Date_Of_Closure"].ToString()) +
                                    "&bookedby_id=" + HttpUtility.UrlEncode(dtTemp.Rows[0]["bookedby_id"].ToString()) +
                                    "&comment=" + HttpUtility.UrlEncode(dtTemp.Rows[0]["Remark"].ToString())+
                                    "&DOB="+HttpUtility.UrlEncode(dtTemp.Rows[0]["date_of_birth1"].ToString().Replace("/", "-")) +
                                     "&net_premium="+HttpUtility.UrlEncode(dtTemp.Rows[0]["net_premium"].ToString()) +
                                    "&Coverage="+HttpUtility.UrlEncode(CoverageConvert(dtTemp.Rows[0]["Coverage1"].ToString())) +
                                    "&TL_ID="+HttpUtility.UrlEncode(dtTemp.Rows[0]["TEAM"].ToString()) +
                                    "&sum_assured="+HttpUtility.UrlEncode(dtTemp.Rows[0]["sum_assured1"].ToString()) +
                                    "&Tenure="+HttpUtility.UrlEncode(dtTemp.Rows[0]["Tenure"].ToString()) 
                                    ;

                string text = string.Empty;
                StreamReader streamReader = null;
                string webUrl = Url;
                HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(webUrl);
                // This is a plain GET. A non-success HTTP status makes GetResponse throw a
                // WebException, which is not caught here.
                HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse();
                streamReader = new StreamReader(httpResponse.GetResponseStream());
                text = streamReader.ReadToEnd();
                // Only a body exactly equal to Success takes this branch, but the body is written
                // to the page either way.
                if (text == "Success")
                {
                    Response.Write(text);
                    System.Threading.Thread.Sleep(1000);
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
                }
                else
                {
                    Response.Write(text);
                }

                #endregion
            }
            else
            {
                Response.Write("Record Not Found !!");
            }
        }
        // This runs after the Sale Closed branch and for every other disposition. The thread is
        // held one second before the response is sent, and the registered script closes the window
        // once the page loads.
        System.Threading.Thread.Sleep(1000);
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
    }

    /// <summary>
    /// Maps a fixed set of coverage labels to the codes sent as the Coverage parameter. Matching is
    /// exact, so a label that differs in spacing or case falls through.
    /// </summary>
    private string CoverageConvert(string Cov)
    {
        if (Cov == "1 Adult Only")  return "1000";
        if (Cov == "2 Adults") return "1100";
        if (Cov == "2 Adults & 1 Child") return "1110";
        if (Cov == "2 Adults & 2 Children") return "1120";
        if (Cov == "2 Adults & 3 Children") return "1130";
        if (Cov == "2 Adults & 4 Children") return "1140";

        if (Cov == "1 Adult & 1 Child") return "1010";
        if (Cov == "1 Adult & 2 Children") return "1020";
        if (Cov == "1 Adult & 3 Children") return "1030";
        if (Cov == "1 Adult & 4 Children") return "1040";

        // An unlisted or empty label sends an empty Coverage value instead of failing.
        return "";

    }
}
