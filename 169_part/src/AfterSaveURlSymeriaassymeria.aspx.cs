/*
 * Turns an incoming call's query-string values into a support ticket. It looks up a queue by
 * complaint type and takes the first priority and status by Order_No, then builds an HTML summary
 * of the call. If every lookup and number check passes, it inserts the ticket and a matching log
 * row. It then asks the browser to close the window; any exception's message is written to the
 * response instead.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class AfterSaveURlSymeria :System.Web.UI.Page
{
    /// <summary>
    /// Runs every query in Page_Load; the checks below treat a returned id of zero or less as a
    /// failed lookup.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            string PhoneNo, Process_Id_Str, MasterId, ComplainType, Category, SubCategory;
           
            // Each missing parameter writes an error line and falls back to a default; an empty Pid
            // or MasterId fails the numeric check further down, so no ticket is inserted for it.
            if (Request.QueryString["Pid"] != null) Process_Id_Str = Request.QueryString["Pid"].ToString();
            else
            {
                Response.Write("Error : Pid Required");
                Process_Id_Str = "";
            }

            if (Request.QueryString["MasterId"] != null) MasterId = Request.QueryString["MasterId"].ToString();
            else
            {
                Response.Write("<br> Error : MasterId Required");
                MasterId = "";
            }
            if (Request.QueryString["ComplainType"] != null) ComplainType = Request.QueryString["ComplainType"].ToString();
            else
            {
                Response.Write("<br> Error : Complain Type Required");
                ComplainType = "";
            }
            if (Request.QueryString["Category"] != null) Category = Request.QueryString["Category"].ToString();
            else
            {
                Response.Write("<br> Error : Category Required");
                Category = "";
            }
            if (Request.QueryString["SubCategory"] != null) SubCategory = Request.QueryString["SubCategory"].ToString();
            else
            {
                Response.Write("<br> Error : Sub Category Required");
                SubCategory = "";
            }
            if (Request.QueryString["PhoneNo"] != null) PhoneNo = Request.QueryString["PhoneNo"].ToString();
            else
            {
                Response.Write("<Br> Error : Phone No Required");
                PhoneNo = "";
            }
            // Phone number is left out of this check, so a ticket can still be created with an
            // empty phone.
            if (!String.IsNullOrEmpty(ComplainType) && !String.IsNullOrEmpty(Category) && !String.IsNullOrEmpty(SubCategory))
            {
                // The queue is matched on its exact name; single quotes are doubled so the value
                // stays inside the SQL literal, e.g. O'Neil becomes O''Neil.
                int Queue_Id = FunciotnClassObj.ExecuteScalar("SELECT Queue_Id FROM TMS_Queue_Master WHERE Queue_Name = '" + ComplainType.Replace("'", "''") + "'");
                // Taking TOP 1 by Order_No picks the lowest-ordered priority as the default; the
                // status lookup below does the same.
                int Priority_Id = FunciotnClassObj.ExecuteScalar("SELECT TOP 1 Priority_Id FROM TMS_Priority_Master ORDER BY Order_No");
                int Status_Id = FunciotnClassObj.ExecuteScalar("SELECT TOP 1 Status_Id FROM TMS_Status_Master ORDER BY Order_No");

                // Values are HTML-encoded so input such as "<b>" shows as text in the body; the
                // whole body later has its quotes doubled for the insert.
                string Body_Text = "<html>"+
                                   "  <body>"+
                                   "     <table>"+
                                   "        <TR><TD>Phone No. </TD>"+
                                   "        <TD>: </TD>"+
                                   "        <TD>"+HttpUtility.HtmlEncode(PhoneNo)+" </TD></TR>"+
                                   "        <TR><TD>Complain Type </TD>"+
                                   "        <TD>: </TD>"+
                                   "        <TD>"+HttpUtility.HtmlEncode(ComplainType)+" </TD></TR>"+
                                   "        <TR><TD>Category </TD>"+
                                   "        <TD>: </TD>"+
                                   "        <TD>"+HttpUtility.HtmlEncode(Category)+" </TD></TR>"+
                                   "        <TR><TD>Sub Category </TD>"+
                                   "        <TD>: </TD>"+
                                   "        <TD>"+HttpUtility.HtmlEncode(SubCategory)+" </TD></TR>"+
                                   "    </table>"+
                                   "  </body>"+
                                   " </html>";
                long MasterIdNum, ProcessIdNum;
                // No ticket is inserted, and no message written, unless all three ids are positive
                // and both Pid and MasterId parse as numbers; Pid "12a" fails here.
                if (Queue_Id > 0 && Priority_Id > 0 && Status_Id > 0 && long.TryParse(MasterId, out MasterIdNum) && long.TryParse(Process_Id_Str, out ProcessIdNum))
                {
                    // Subject joins complaint type and category, e.g. "Billing :Refund". The
                    // trailing SELECT SCOPE_IDENTITY() in the same batch returns the new ticket's
                    // id.
                    string InsertSQ = "INSERT INTO TMS_Ticket_Master(Ticket_Prefix,Ticket_Suffix,Customer_Id,Process_Id,[Subject],Body_Text,[Start_Date],[Start_Mode],[From],[To] " +
                       ",Status_Id,Priority_Id,Queue_Id,Login_Id,isChecked,isAssigned,isClosed,Last_Updated_On) Values('','',"+MasterId+"," + Process_Id_Str + "," +
                       "'"+ComplainType.Replace("'", "''")+" :"+Category.Replace("'", "''")+"','"+Body_Text.Replace("'", "''")+"',GETDATE(),'Incoming Call','CallCenter','',"+
                       Status_Id + "," + Priority_Id + "," + Queue_Id + ",0,0,0,0,GETDATE());SELECT SCOPE_IDENTITY()";
                    int Ticket_Id = FunciotnClassObj.ExecuteScalar(InsertSQ);
                    // The log row points at the id just returned and is recorded with Login_Id 0.
                    FunciotnClassObj.ExecuteCommand("INSERT INTO TMS_Ticket_Log(Log_Date,Ticket_Id,Login_Id,Log_Action,Action_Detail) Values" +
                        "(GETDATE()," + Ticket_Id + ",0,'New Ticket','New ticket generated from incoming email')");
                }
            }
            // Registered whether or not a ticket was inserted, so error lines written above still
            // end with the window closing.
            ScriptManager.RegisterClientScriptBlock(Page, this.GetType(), "Script", "this.close();", true);

        }
        catch (Exception ex)
        {
            // An exception thrown before the close script is registered skips it, so the window
            // stays open showing the message.
            Response.Write("<Br>" + ex.Message);
        }
    }
}
