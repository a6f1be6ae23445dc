/*
 * Handles an incoming call when the query string carries a CLI. It asks a configured caller-ID
 * service for the caller's number, finds or creates that number's row in the process master table,
 * records the call through UpdateCRMState and redirects to the call transfer page. A ten-character
 * reply is used as the number; otherwise the raw CLI is used. Without a CLI the page does nothing.
 */
using System;
public partial class Radiate_JalraBexInbound : MyDataPage
{
    string PhoneNo = "";
    /// <summary>
    /// Selects the master table name and is passed to UpdateCRMState, so both steps use the same
    /// process.
    /// </summary>
    string PID = "1";
    string MasterId = "";

    /// <summary>
    /// Doubles single quotes so the value stays inside a quoted SQL literal; null gives an empty
    /// string.
    /// </summary>
    private static string SqlText(object value)
    {
        return value == null ? "" : value.ToString().Replace("'", "''");
    }
    
    protected void Page_Load(object sender, EventArgs e)
    {
       
        if (Request.QueryString["CLI"] != null)
        {
            // Only the last two characters of the CLI are appended to the fixed query string.
            string BaseUrl = System.Configuration.ConfigurationManager.AppSettings["JalraBexCallerIdUrl"] + "?display_number=55501234&caller=80555012" + Request.QueryString["CLI"].ToString().Substring(Request.QueryString["CLI"].ToString().Length - 2);
           
            System.Net.HttpWebRequest request = System.Net.WebRequest.Create(BaseUrl) as System.Net.HttpWebRequest;
            request.Method = "GET";
            request.ContentType = "text/xml";
          
          
            System.IO.StreamReader sr = new System.IO.StreamReader(request.GetResponse().GetResponseStream());

            PhoneNo = sr.ReadToEnd();
            // A 13-character reply loses its first three characters and becomes 10, passing the
            // next check; an 11-character reply becomes 8 and goes to the raw-CLI branch.
            if (PhoneNo.Length > 10)
            {
                PhoneNo = PhoneNo.Substring(3);
            }
          
            if (PhoneNo.Length == 10)
            {
                MasterId = FunctionClassObj.ExecuteScalarString("SELECT Master_id FROM Process_" + PID + "_Master Where Phone_No='" + SqlText(PhoneNo) + "'");

                if (MasterId == "")
                {

                    // An empty lookup means no row exists; SCOPE_IDENTITY in the same batch
                    // returns the new id.
                    MasterId = FunctionClassObj.ExecuteScalarString("INSERT INTO Process_" + PID + "_Master (IsEdited,Phone_No,[Branch_Id],[SAN_InsertDate],[SAN_FileName])VALUES(0,'" + SqlText(PhoneNo) + "',0,GETDATE(),'Incoming Call') ;SELECT SCOPE_IDENTITY()");
                }
                FunctionClassObj.ExecuteCommand("UpdateCRMState 'Incoming','" + SqlText(Session["Extention_No"]) + "','" + SqlText(PhoneNo) + "','','" + SqlText(Session["Agent_Name"]) + "'," + PID + ",0,'',0,'In'");

                Response.Redirect("~/CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(PhoneNo) + "&MasterId=" + MasterId);
            }
            else
            {

                // Same lookup, insert, CRM update and redirect as above, keyed on the raw CLI.
                MasterId = FunctionClassObj.ExecuteScalarString("SELECT Master_id FROM Process_" + PID + "_Master Where Phone_No='" + SqlText(Request.QueryString["CLI"].ToString()) + "'");
                if (MasterId == "")
                {
                    MasterId = FunctionClassObj.ExecuteScalarString("INSERT INTO Process_" + PID + "_Master (IsEdited,Phone_No,[Branch_Id],[SAN_InsertDate],[SAN_FileName])VALUES(0,'" + SqlText(Request.QueryString["CLI"].ToString()) + "',0,GETDATE(),'Incoming Call') ;SELECT SCOPE_IDENTITY()");
                }
                FunctionClassObj.ExecuteCommand("UpdateCRMState 'Incoming','" + SqlText(Session["Extention_No"]) + "','" + SqlText(Request.QueryString["CLI"].ToString()) + "','','" + SqlText(Session["Agent_Name"]) + "'," + PID + ",0,'',0,'In'");

                Response.Redirect("~/CallTransfer.aspx?callmode=incomingcall&Caller_Id=" + FunctionClassObj.EncryptString(Request.QueryString["CLI"].ToString()) + "&MasterId=" + MasterId);
            }

            
        }
    }
}
