/*
 * Answers a plain-text request driven entirely by the query string. It checks Pid, Cid, PhoneNo,
 * PaymentId and RequestFor in a fixed order, then branches on RequestFor. Two branches update rows
 * in the per-process tables Campaign_{Pid}_Mapping and Process_{Pid}_Master. The other two call
 * the UpdateCRMState procedure. The page writes short status words such as "Success" or "Fail"
 * instead of rendering markup.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Evladex_UpdateEvladex : System.Web.UI.Page
{
    /// <summary>
    /// Shared helper for number conversion, phone checks and running SQL text.
    /// </summary>
    private FunciotnClass FunctionClassObj = new FunciotnClass();
    private int isDNC;
    /// <summary>
    /// Holds the value ExecuteCommand returns; only the two update branches read it, and "Success"
    /// needs it above zero.
    /// </summary>
    private int result;
    MyDataPage myobj = new MyDataPage();
    private string Pid = "";
    private string Cid = "";
    private string PhoneNo = "";
    private string LeadId = "";
    private string PaymentId = "";
    private string sFileId = "";
    private string LOB = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        // Any exception thrown below ends in the catch block, which writes "Error:" plus the
        // message instead of an error page.
        try
        {
            // The validation chain stops at the first failing check, so a request gets at most one
            // message; with Cid and PhoneNo both missing, only "CId Required" is written.
            if (Request.QueryString["Pid"] == null)
            {
                Response.Write("PId Required");
            }
            else if (Request.QueryString["Pid"].ToString() == "")
            {
                Response.Write("PId value Required");
            }
            else if (FunctionClassObj.StringToInt(Request.QueryString["Pid"].ToString()) <= 0)
            {
                Response.Write("PId should be numeric and greater than zero Required !!");
            }
            else if (Request.QueryString["Cid"] == null)
            {
                Response.Write("CId Required");
            }
            else if (Request.QueryString["Cid"].ToString() == "")
            {
                Response.Write("CId value Required");
            }
            else if (FunctionClassObj.StringToInt(Request.QueryString["Cid"].ToString()) <= 0)
            {
                Response.Write("CId should be numeric and greater than zero Required !!");
            }
            else if (Request.QueryString["PhoneNo"] == null)
            {
                Response.Write("PhoneNo Required");
            }
            else if (Request.QueryString["PhoneNo"].ToString() == "")
            {
                Response.Write("PhoneNo value Required");
            }

            else if (!FunctionClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
            {
                Response.Write("Invalid Phone No.");
            }
            else if (Request.QueryString["PaymentId"] == null)
            {
                Response.Write("PaymentId Required");
            }
            else if (Request.QueryString["PaymentId"].ToString() == "")
            {
                Response.Write("PaymentId value Required");
            }
            else if (Request.QueryString["RequestFor"] == null)
            {
                Response.Write("RequestFor Required");
            }
            else if (Request.QueryString["RequestFor"].ToString() == "")
            {
                Response.Write("RequestFor value Required");
            }
            else
            {
                // Pid and Cid become the decimal text of the converted numbers, and that text is
                // spliced into table names and the Campaign_Id comparison.
                Pid = FunctionClassObj.StringToInt(Request.QueryString["Pid"].ToString()).ToString();
                Cid = FunctionClassObj.StringToInt(Request.QueryString["Cid"].ToString()).ToString();
                PhoneNo = Request.QueryString["PhoneNo"];
                PaymentId = Request.QueryString["PaymentId"];
                // Without a session value, the procedure calls below receive the quoted
                // four-letter text NULL, not an SQL NULL.
                string Agent_Name = Session["Agent_Name"] == null?"NULL":Session["Agent_Name"].ToString();
                
                // RequestFor is upper-cased before each comparison, so "stopCallBack" also
                // matches.
                if (Request.QueryString["RequestFor"].ToString().ToUpper() == "STOPCALLBACK")
                {
                    // Marks Stop_Calling=1 on mapping rows for campaign Cid whose customer has
                    // this PaymentId and whose File_Id exists in File_Master; with Pid 12 the
                    // tables are Campaign_12_Mapping and Process_12_Master. Doubling quotes keeps
                    // PaymentId a single string literal.
                    result = FunctionClassObj.ExecuteCommand(@"UPDATE Campaign_" + Pid + "_Mapping SET Stop_Calling=1 FROM Process_" + Pid + "_Master,File_Master  WHERE Process_" + Pid + "_Master.Master_Id= Campaign_" + Pid + "_Mapping.Customer_Id AND File_Master.File_Id =Campaign_" + Pid + "_Mapping.File_Id AND Process_" + Pid + "_Master.PaymentId='" + PaymentId.Replace("'", "''") + "' AND Campaign_" + Pid + "_Mapping.Campaign_Id=" + Cid);
                    // "Fail" covers the case where no row matched, such as an unknown PaymentId.
                    if (result > 0)
                    {
                        Response.Write("Success");
                    }
                    else
                    {
                        Response.Write("Fail");
                    }
                }
                else if (Request.QueryString["RequestFor"].ToString().ToUpper() == "SETDISPOSITION")
                {
                    // Disposition is demanded only for this request type.
                    if (Request.QueryString["Disposition"] == null)
                    {
                        Response.Write("Disposition Required");
                    }
                    else if (Request.QueryString["Disposition"].ToString() == "")
                    {
                        Response.Write("Disposition value Required");
                    }
                    else
                    {
                        // Uses the same row selection as STOPCALLBACK but stores the given
                        // Disposition text.
                        result = FunctionClassObj.ExecuteCommand(@"UPDATE Campaign_" + Pid + "_Mapping SET Disposition='" + Request.QueryString["Disposition"].ToString().Replace("'", "''") + "' FROM Process_" + Pid + "_Master,File_Master  WHERE Process_" + Pid + "_Master.Master_Id= Campaign_" + Pid + "_Mapping.Customer_Id AND File_Master.File_Id =Campaign_" + Pid + "_Mapping.File_Id AND Process_" + Pid + "_Master.PaymentId='" + PaymentId.Replace("'", "''") + "' AND Campaign_" + Pid + "_Mapping.Campaign_Id=" + Cid);
                        if (result > 0)
                        {
                            Response.Write("Success");
                        }
                        else
                        {
                            Response.Write("Fail");
                        }
                    }
                }
                else if (Request.QueryString["RequestFor"].ToString().ToUpper() == "TAKENEXTCALL")
                {
                    // Sets state 'Idle' for the extension and agent with the current Pid and Cid.
                    // The command's return value is ignored, and the user is sent to
                    // callwaiting.aspx.
                    FunctionClassObj.ExecuteCommand("UpdateCRMState 'Idle','" + Request.QueryString["Extention_No"].ToString().Replace("'", "''") + "','','','" + Agent_Name.Replace("'", "''") + "'," + Pid + "," + Cid + ",'',0,''");
                    Response.Redirect("callwaiting.aspx");

                }
                else if (Request.QueryString["RequestFor"].ToString().ToUpper() == "MANUALDIAL")
                {
                    // A missing or empty Extention_No stops the manual dial before any command
                    // runs.
                    if (Request.QueryString["Extention_No"] == null || Request.QueryString["Extention_No"].ToString() == "")
                    {
                        Response.Write("Extention_No REQUIRED");
                    }
                    else
                    {
                        // Sets state 'Manual' with the phone number and 'OUT'. The fourth argument
                        // is the current time as yyyyMMdd-HHmmss-ffff, with four fractional-second
                        // digits. "Success" is written whatever the command returns.
                        FunctionClassObj.ExecuteCommand("UpdateCRMState 'Manual','" + Request.QueryString["Extention_No"].ToString().Replace("'", "''") + "','" + PhoneNo.Replace("'", "''") + "','" + System.DateTime.Now.ToString("yyyyMMdd-HHmmss-ffff") + "','" + Agent_Name.Replace("'", "''") + "'," + Pid + "," + Cid + ",'',0,'OUT'");
                        Response.Write("Success");
                    }
                }
               
                else
                {
                    // Reached for any RequestFor other than the four handled values.
                    Response.Write("This request is not implemented !!");
                }
            }
        }
        catch (Exception ex)
        {
            // Only the exception message is returned, as plain text after "Error:".
            Response.Write("Error:" + ex.Message);
        }
    }
}
