/*
 * Serves a plain-text HTTP endpoint that checks required query string values and then acts on one
 * lead according to RequestFor. INSERTRECORD upserts a batch row in File_Master, a lead row in the
 * Process master table and a campaign mapping row. STOPCALLBACK and SETDISPOSITION update that
 * mapping row. TAKENEXTCALL and MANUALDIAL record the agent's CRM state, and MANUALDIAL also calls
 * an external dial URL. Page_Load fills the private fields once per request, and the table names
 * and SQL text are built from them, so the validation and conversion must run before any SQL is
 * assembled.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.IO;


public partial class TalviRa_TalviRa : System.Web.UI.Page
{
    /// <summary>
    /// Supplies the string-to-int conversion, phone check and SQL execution helpers that every
    /// branch of Page_Load relies on.
    /// </summary>
    private FunciotnClass FunctionClassObj = new FunciotnClass();
    private MyDataPage myobj = new MyDataPage();
    /// <summary>
    /// These fields hold values taken from the query string during Page_Load. They are used only
    /// within the same request to build the SQL text.
    /// </summary>
    private string Pid="";
    private string Cid = "";
    private string PhoneNo = "";
    private string LeadId = "";
    private string BatchId = "";
    private string sFileId = "";
    private string LOB = "";
    /// <summary>
    /// No code on this page changes this value, so a lead inserted here always gets SAN_DNC 0.
    /// </summary>
    private int isDNC = 0;
    private int result = 0;

    /// <summary>
    /// Each failed check writes its own message and stops, so a caller sees only the first problem.
    /// For example, a request with a valid Pid and no Cid gets "CId Required" whether or not the
    /// later values are present.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {

            // The null check comes first because calling ToString on a missing key would throw and
            // fall through to the generic "Error" reply.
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
            else if (Request.QueryString["BatchId"] == null)
            {
                Response.Write("BatchId Required");
            }
            else if (Request.QueryString["BatchId"].ToString() == "")
            {
                Response.Write("BatchId value Required");
            }
            else if (Request.QueryString["LeadId"] == null)
            {
                Response.Write("LeadId Required");
            }
            else if (Request.QueryString["LeadId"].ToString() == "")
            {
                Response.Write("LeadId value Required");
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
                // Pid and Cid are rewritten from their int value, so only digits go into the
                // table-name suffix and the numeric literals. For example, Pid=7 selects
                // Process_7_Master and Campaign_7_Mapping.
                Pid = FunctionClassObj.StringToInt(Request.QueryString["Pid"].ToString()).ToString();
                Cid = FunctionClassObj.StringToInt(Request.QueryString["Cid"].ToString()).ToString();
                // Doubling each single quote keeps the value inside its quoted SQL string literal.
                // For example, O'Neil becomes O''Neil.
                PhoneNo = Request.QueryString["PhoneNo"].Replace("'", "''");
                LeadId = Request.QueryString["LeadId"].Replace("'", "''");
                BatchId = Request.QueryString["BatchId"].Replace("'", "''");
                // With no agent in the session, the literal text NULL is used. It is later wrapped
                // in quotes, so the stored procedure receives the string 'NULL' and not an SQL
                // NULL.
                string Agent_Name = (Session["Agent_Name"] == null ? "NULL" : Session["Agent_Name"].ToString().Replace("'", "''"));

                // RequestFor is upper-cased before each comparison, so matching ignores case:
                // insertrecord and InsertRecord take the same branch.
                if (Request.QueryString["RequestFor"].ToString().ToUpper() == "INSERTRECORD")
                {
                    if (Request.QueryString["LOB"] != null)
                    {
                        // LOB is optional, and the field keeps its empty default when it is
                        // absent.
                        LOB = Request.QueryString["LOB"].Replace("'", "''");
                    }


                    // The batch name is matched against File_Name. An existing row gets a fresh
                    // Updated_On and Mark_for_Deletion cleared, and its File_Id is returned.
                    // Otherwise an active row is inserted and its new identity is returned.
                    sFileId = FunctionClassObj.ExecuteScalarString(" IF((SELECT Count(File_Id) FROM File_Master WHERE File_Name = '" + BatchId + "') > 0) " +
                " BEGIN " +
                    "  UPDATE File_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + BatchId + "'  " +
                    "  SELECT File_Id FROM File_Master WHERE File_Name = '" + BatchId + "' " +
                " END " +
                " ELSE " +
                    "  BEGIN " +
                        "   INSERT INTO File_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion)" +
                            " VALUES('" + BatchId + "',GETDATE(),1,0)" +
                   "   SELECT Scope_Identity() END");


                    // A single batch finds or inserts the master row by LeadId and keeps its
                    // Master_Id. It then finds the mapping for that campaign, customer and file. A
                    // new mapping starts with zero attempts, a call-again time of now and type
                    // 'New Lead'. An existing one is reset to undialed, with Do_Not_Call,
                    // Call_Connected and Unique_Id cleared. The batch returns Master_Id as its
                    // scalar.
                    result = FunctionClassObj.ExecuteScalar("DECLARE @Master_Id Int " +
                        "IF NOT EXISTS(SELECT Phone_No FROM Process_" + Pid + "_Master WHERE LeadId = '" + LeadId + "') " +
                        "BEGIN " +
                        "INSERT INTO Process_" + Pid + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC,LeadId,LOB " +
                        "   ) VALUES(GETDATE(),'" + BatchId + "','" + PhoneNo + "'," + isDNC.ToString() + ",'" + LeadId + "','" + LOB + "'" +
                        "   ) SELECT @Master_Id = SCOPE_IDENTITY() " +
                        "  END " +
                        "  ELSE " +
                        "   BEGIN " +
                        "    SELECT @Master_Id = Master_Id FROM Process_" + Pid + "_Master WHERE LeadId = '" + LeadId + "' " +
                        "  END " +
                        "" +
                        " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + Pid + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + Cid + " AND File_Id = " + FunctionClassObj.StringToInt(sFileId) + ") " +
                        "   BEGIN " +
                        "    INSERT INTO Campaign_" + Pid + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type)" +
                        "    Values(" + Cid + ",@Master_Id,0,0,0,0," + FunctionClassObj.StringToInt(sFileId) + ",'" + PhoneNo + "',GETDATE(),'New Lead')" +
                        "  END" +
                        " ELSE " +
                        "   BEGIN " +
                        "     UPDATE Campaign_" + Pid + "_Mapping SET Dialed = 0,Call_Again_Time = GETDATE(),Do_Not_Call = NULL, " +
                        "  Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id = " + Cid + " AND Customer_Id = @Master_Id AND File_Id = " + FunctionClassObj.StringToInt(sFileId) + " " +
                        " END SELECT @Master_Id");

                    // Success depends only on a positive Master_Id coming back from the batch
                    // above.
                    if (result > 0)
                    {
                        Response.Write("Success");
                    }
                    else
                    {
                        Response.Write("Fail");
                    }
                }

                else if (Request.QueryString["RequestFor"].ToString().ToUpper() == "STOPCALLBACK")
                {
                    // Stop_Calling is set on mapping rows reached by joining the master on
                    // Customer_Id and File_Master on File_Id, filtered by LeadId and batch name.
                    // Calling stops for that lead only within the named batch.
                    result = FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Pid + "_Mapping SET Stop_Calling=1 FROM Process_" + Pid + "_Master,File_Master " +
                                                                        " WHERE Process_" + Pid + "_Master.Master_Id= Campaign_" + Pid + "_Mapping.Customer_Id AND " +
                                                                        " File_Master.File_Id =Campaign_" + Pid + "_Mapping.File_Id AND " +
                                                                        " Process_" + Pid + "_Master.LeadId='" + LeadId + "' AND FILE_NAME='" + BatchId + "'");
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


                        // The same lead and batch join as STOPCALLBACK is used. The disposition
                        // text is quote-doubled inline because it is not stored in a field.
                        result = FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Pid + "_Mapping SET Disposition='" + Request.QueryString["Disposition"].ToString().Replace("'", "''") + "' " +
                                                                        "FROM Process_" + Pid + "_Master,File_Master " +
                                                                        " WHERE Process_" + Pid + "_Master.Master_Id= Campaign_" + Pid + "_Mapping.Customer_Id AND " +
                                                                        " File_Master.File_Id =Campaign_" + Pid + "_Mapping.File_Id AND " +
                                                                        " Process_" + Pid + "_Master.LeadId='" + LeadId + "' AND FILE_NAME='" + BatchId + "'");

                        // As in the other update branches, a positive value from ExecuteCommand is
                        // reported as Success.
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
                    // Extention_No is read here without a null check, so a request missing it
                    // fails and falls to the catch, which replies "Error". The empty arguments
                    // leave phone, call id and direction blank for the Idle state.
                    FunctionClassObj.ExecuteCommand("UpdateCRMState 'Idle','" + Request.QueryString["Extention_No"].ToString().Replace("'", "''") + "','','','" + Agent_Name + "'," + Pid + "," + Cid + ",'',0,''");
                    // Unlike the other branches, this one ends by sending the browser to another
                    // page instead of writing a text reply.
                    Response.Redirect("callwaiting.aspx");
                }

                else if (Request.QueryString["RequestFor"].ToString().ToUpper() == "MANUALDIAL")
                {
                    // These checks run only for MANUALDIAL, after the common checks, because only
                    // the dial call needs the extension and user id.
                    if (Request.QueryString["Extention_No"] == null || Request.QueryString["Extention_No"].ToString() == "")
                    {
                        Response.Write("Extention_No REQUIRED");
                    }
                    else if (Request.QueryString["LeadId"] == null || Request.QueryString["LeadId"].ToString() == "")
                    {
                        Response.Write("LeadId REQUIRED");
                    }
                    else if (Request.QueryString["user_id"] == null || Request.QueryString["user_id"].ToString() == "")
                    {
                        Response.Write("user_id REQUIRED");
                    }
                    else
                    {
                        // The CRM state is set to Manual with direction OUT before dialing. The
                        // call id is the current time formatted as an eight-digit date, a
                        // six-digit time and four fractional-second digits, joined by hyphens.
                        FunctionClassObj.ExecuteCommand("UpdateCRMState 'Manual','" + Request.QueryString["Extention_No"].ToString().Replace("'", "''") + "','" + PhoneNo + "','" + DateTime.Now.ToString("yyyyMMdd-HHmmss-ffff") + "','" + Agent_Name + "'," + Pid + "," + Cid + ",'',0,'OUT'");
                        // The base address comes from the TalviRaDialURL app setting and needs its
                        // own trailing slash, because dial.php is appended directly. Each query
                        // value is URL-encoded so characters such as + or & in it do not break the
                        // query.
                        string url = System.Configuration.ConfigurationManager.AppSettings["TalviRaDialURL"] + "dial.php?command=dial&number=" + HttpUtility.UrlEncode(PhoneNo) + "&ext=" + HttpUtility.UrlEncode(Request.QueryString["Extention_No"].ToString()) + "&lid=" + HttpUtility.UrlEncode(Request.QueryString["LeadId"].ToString()) + "&user_id=" + HttpUtility.UrlEncode(Request.QueryString["user_id"].ToString());


                        // The request is synchronous, so the page waits for dial.php to answer. An
                        // error status or network failure throws and is reported as "Error".
                        HttpWebRequest request = (HttpWebRequest)System.Net.WebRequest.Create(url);
                        string results;
                        using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                        using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                        {
                            results = sr.ReadToEnd();
                        }

                        // The raw text from dial.php is echoed, and Success is appended straight
                        // after it, so callers see both in one reply with no separator.
                        Response.Write("Dial.php Response :" + results);

                        Response.Write("Success");
                      
                    }
                }

                else
                {
                    // Any RequestFor value not matched above gets this reply after all common
                    // checks have passed.
                    Response.Write("This request is not implemented !!");
                }
            }
        }
        catch (Exception ex)
        {
            // Every exception, including SQL and HTTP failures, is reduced to the single word
            // Error, and no detail is returned to the caller.
            Response.Write("Error");
        }
    }
}
