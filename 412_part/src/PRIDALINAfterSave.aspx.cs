/*
 * Handles a page request for a process 22 master record. It checks the MasterId query value first.
 * Only when the record's latest log entry has call status "Windshield Experts" does it build an
 * enquiry URL from the record's phone, caller name and registration number. The URL is saved in
 * InsertURL before the outbound GET, so a row ID exists to record the outcome. The response body
 * or exception message is written back to the page, the row is updated, and a client script closes
 * the window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net;
using System.IO;

public partial class PRIDALINAfterSave : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Table names are built from this id, e.g. Process_22_Log and Process_22_Master.
        string ProcessId = "22";
        if (Request.QueryString["MasterId"] == null || Request.QueryString["MasterId"].ToString() == "")
        {
            Response.Write("Master Id required !!");
            return;
        }

        long masterId;
        // Parsing to long keeps only digits in the SQL text below; e.g. "12a" is rejected here.
        if (!long.TryParse(Request.QueryString["MasterId"].ToString(), out masterId))
        {
            Response.Write("Invalid Master Id !!");
            return;
        }

        // Only the newest log row by START_TIME counts, so older rows with this status do not
        // trigger the call.
        if (FunctionClassObj.ExecuteScalarString("SELECT TOP 1 CallStatus FROM Process_" + ProcessId + "_Log WHERE MAster_Id=" + masterId.ToString() + " ORDER BY START_TIME DESC") == "Windshield Experts")
        {
            dtTemp = FunctionClassObj.GetData("SELECT * FROM Process_" + ProcessId + "_Master WHERE Master_Id=" + masterId.ToString());
            if (dtTemp.Rows.Count > 0)
            {
                // Each record value is escaped with Uri.EscapeDataString, so spaces or ampersands
                // in a name stay inside that parameter.
                string URL = System.Configuration.ConfigurationManager.AppSettings["PridalinUrl"] + "/SqlServer.aspx?Process=Customer Enquiry&Campaign=windshield_we&Medium_of_enquiry=Reference Insurance Co.&Source=Pelrotor Altario&PhoneNo=" + Uri.EscapeDataString(dtTemp.Rows[0]["Phone_No"].ToString()) + "&Customer_name=" + Uri.EscapeDataString(dtTemp.Rows[0]["Name_Of_Caller"].ToString()) + "&Registration_number=" + Uri.EscapeDataString(dtTemp.Rows[0]["Vehicle_Registration_Number_MCL"].ToString()) + "&CallAgainType=PRIDALIN Call&IsFileWise=1&SetCallBack=1";
                string ID = "0";
                // SCOPE_IDENTITY returns the new row's ID, which the update in finally uses to
                // find this row.
                ID = FunctionClassObj.ExecuteScalarString("INSERT INTO InsertURL (Url,CustMbNo,InwardStatus,Master_ID) Values('" + URL.Trim().Replace("'", "''") + "','" + dtTemp.Rows[0]["Phone_No"].ToString().Replace("'", "''") + "','Test','" + masterId.ToString() + "');SELECT SCOPE_IDENTITY()");
                Response.Write(HttpUtility.HtmlEncode(URL));
                string rslt = string.Empty;
                StreamReader reader = null;
                string myurl = URL;
                bool sucess = false;
                try
                {
                    var request = (HttpWebRequest)WebRequest.Create(myurl);
                    using (var response = (HttpWebResponse)request.GetResponse())
                    using (reader = new StreamReader(response.GetResponseStream()))
                    {
                        rslt = reader.ReadToEnd();
                    }
                    // Reached only when both the request and the read complete without throwing.
                    sucess = true;
                }
                catch (Exception ex)
                {
                    sucess = false;
                    rslt = ex.Message;
                }
                finally
                {
                    // Runs whether or not the call failed, storing the success flag and the result
                    // text passed through SubString with start 0 and length 15.
                    FunctionClassObj.ExecuteCommand("UPDATE InsertURL SET URL_HIT_STATUS='" + sucess + "',error_msg='" + FunctionClassObj.SubString(rslt.Trim().Replace("'", ""), 0, 15).Trim() + "',CustMbNo='" + dtTemp.Rows[0]["Phone_No"].ToString().Replace("'", "''") + "',InwardStatus='Test' WHERE ID = '" + (ID ?? "").Replace("'", "''") + "'");
                }
                Response.Write(HttpUtility.HtmlEncode(rslt));
                System.Threading.Thread.Sleep(1000);
                // Registers a script that closes the browser window once the page loads.
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
            }
        }
    }
}
