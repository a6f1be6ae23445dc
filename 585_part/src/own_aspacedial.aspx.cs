/*
 * Runs a plain-text HTTP control endpoint for agent extensions: the Command query parameter picks
 * an action, and the reply is a short text string written to the response. LOGIN and IDLE need
 * CID, AgentName and ExtNo, and log CRM states through UpdateCRMState; LOGIN also rewrites the
 * extension's row and its ACD campaign links. Other commands resolve the extension from ExtNo or,
 * failing that, from AgentName. They then return it (GETEXT) or write a PBX command or dial
 * request to Admin_Extention_Master, unless the extension is on break. SQL is built as strings:
 * Sql quotes text values, and IsIdList screens the campaign list, which goes in unquoted.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class own_aspacedial : System.Web.UI.Page
{
    /// <summary>
    /// One helper instance per page request carries every database call made below.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        string PhoneNo = "";
        // Campid stays "1" on every path and is spliced unquoted as the sixth UpdateCRMState
        // argument.
        string Campid = "1";
        string PBX_Ext = "";
        string AgentName = "";
        string sUniqueId = "";
        string sData = "";

        try
        {
            // With no Command parameter at all, nothing is written and the response body is empty;
            // an empty Command reaches the "Command Required!!" reply instead.
            if (Request.QueryString["Command"] != null)
            {
                if (Request.QueryString["Command"].ToString() != "")
                {
                    // Matching uses Contains on the upper-cased text, so the order of the checks
                    // below decides the branch; for example, "loginidle" is handled as LOGIN.
                    String commandVal = Request.QueryString["Command"].ToString().ToUpper();
                    if (commandVal.Contains("LOGIN") || commandVal.Contains("IDLE"))
                    {
                        if (Request.QueryString["CID"] == null || Request.QueryString["CID"].ToString() == "")
                        {
                            Response.Write("Campaign ID (CID) Required !");
                            return;
                        }

                        if (Request.QueryString["AgentName"] == null || Request.QueryString["AgentName"].ToString() == "")
                        {
                            Response.Write("Agent Name (AgentName) Required !");
                            return;
                        }

                        if (Request.QueryString["ExtNo"] == null || Request.QueryString["ExtNo"].ToString() == "")
                        {
                            Response.Write("ExtNo Required !");
                            return;
                        }

                        string Campaign_Id = Request.QueryString["CID"].ToString();

                        // The list is checked because it is placed unquoted in the IN (...) clause
                        // and as numeric arguments to UpdateCRMState.
                        if (!IsIdList(Campaign_Id))
                        {
                            Response.Write("Invalid Campaign ID (CID) !");
                            return;
                        }

                        // The extension and the CRM state log hold one campaign: the first of the list.
                        string FirstCampaign_Id = Campaign_Id.Split(',')[0].Trim();

                        if (commandVal.Contains("LOGIN"))
                        {
                            // LOGIN resets the extension's call fields and counters, then rebuilds
                            // Extention_ACD. The delete-then-insert order leaves exactly the rows
                            // for the listed campaigns whose ACD_Code is neither NULL nor '0'.
                            // With CID "3, 7", both campaigns are candidates, but only
                            // FirstCampaign_Id "3" is stored on the extension.
                            FunciotnClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name='" + Sql(Convert.ToString(Request.QueryString["AgentName"])) + "',Campaign_Id='" + Sql(FirstCampaign_Id) + "',Caller_Id=NULL,Called_No = NULL,Log_In_Time=GETDATE(),Last_Time=GETDATE(),State_Time=GETDATE(),PBX_Login=1,SrNo=0,Manual_On=0,Take_Next_Call=0 WHERE Extention_No = '" + Sql(Convert.ToString(Request.QueryString["ExtNo"])) + "'");
                            FunciotnClassObj.ExecuteCommand("DELETE Extention_ACD WHERE Extention_No = '" + Sql(Convert.ToString(Request.QueryString["ExtNo"])) + "'");
                            FunciotnClassObj.ExecuteCommand("INSERT INTO Extention_ACD(Extention_No,Campaign_Id,ACD_Code)(SELECT '" + Sql(Convert.ToString(Request.QueryString["ExtNo"])) + "',Campaign_Id,ACD_Code FROM Campaign_Master WHERE ACD_Code IS NOT NULL AND ACD_Code != '0' AND Campaign_Id IN (" + Campaign_Id + "))");
                            // Login is logged before IDLE, so the last recorded state after LOGIN
                            // is IDLE.
                            FunciotnClassObj.ExecuteCommand("UpdateCRMState 'Login','" + Sql(Convert.ToString(Request.QueryString["ExtNo"])) + "','','','" + Sql(Convert.ToString(Request.QueryString["AgentName"])) + "'," + Campid + "," + FirstCampaign_Id + ",'',0,''");
                            FunciotnClassObj.ExecuteCommand("UpdateCRMState 'IDLE','" + Sql(Convert.ToString(Request.QueryString["ExtNo"])) + "','','','" + Sql(Convert.ToString(Request.QueryString["AgentName"])) + "'," + Campid + "," + FirstCampaign_Id + ",'',0,''");
                            Response.Write("SUCCESS");
                        }
                        else if (commandVal.Contains("IDLE"))
                        {
                            // IDLE only logs the state and writes no reply text.
                            FunciotnClassObj.ExecuteCommand("UpdateCRMState 'IDLE','" + Sql(Convert.ToString(Request.QueryString["ExtNo"])) + "','','','" + Sql(Convert.ToString(Request.QueryString["AgentName"])) + "'," + Campid + "," + FirstCampaign_Id + ",'',0,''");
                        }
                        return;
                    }


                    // This only tests for missing parameters; if both are present but empty, the
                    // request falls through to the "Not Login OR Not Exists" reply.
                    if (Request.QueryString["ExtNo"] == null && Request.QueryString["AgentName"] == null)
                    {
                        Response.Write("Either AgentName or ExtNo should be Required!!");
                        return;
                    }

                    // ExtNo wins when both are given; AgentName is read only when ExtNo is empty.
                    if (Request.QueryString["ExtNo"] != null && Request.QueryString["ExtNo"].ToString() != "")
                    {
                        PBX_Ext = Request.QueryString["ExtNo"].ToString();
                    }
                    else if (Request.QueryString["AgentName"] != null && Request.QueryString["AgentName"].ToString() != "")
                    {
                        AgentName = Request.QueryString["AgentName"].ToString();
                    }

                    if (PBX_Ext == "" && AgentName != "")
                    {
                        // The agent name is mapped to its extension through
                        // Admin_Extention_Master.
                        PBX_Ext = FunciotnClassObj.ExecuteScalarString("SELECT Extention_no FROM Admin_Extention_Master WHERE Agent_Name='" + Sql(AgentName) + "'");
                    }

                    if (PBX_Ext == "")
                    {
                        Response.Write("Either Agent Not Login OR Not Exists");
                        return;
                    }

                    if (commandVal.Contains("GETEXT"))
                    {
                        Response.Write(PBX_Ext);
                        return;
                    }

                    // The San_Unqiue_ID value is used only by the DIAL branch, where it is stored
                    // as unique_id.
                    if (Request.QueryString["San_Unqiue_ID"] != null)
                    {
                        sUniqueId = Request.QueryString["San_Unqiue_ID"].ToString();
                    }

                    if (commandVal.Contains("HANGUP"))
                    {
                        // Each PBX branch stores the whole upper-cased command text, not just the
                        // matched keyword, in PBX_COMMAND.
                        sData = "PBX_COMMAND='" + Sql(commandVal) + "'";
                    }
                    else if (commandVal.Contains("HOLD"))
                    {
                        sData = "PBX_COMMAND='" + Sql(commandVal) + "'";
                    }
                    else if (commandVal.Contains("UNHOLD"))
                    {
                        sData = "PBX_COMMAND='" + Sql(commandVal) + "'";
                    }
                    else if (commandVal.Contains("CONF"))
                    {
                        sData = "PBX_COMMAND='" + Sql(commandVal) + "'";
                    }
                    else if (commandVal.Contains("REDIRECT"))
                    {
                        sData = "PBX_COMMAND='" + Sql(commandVal) + "'";
                    }
                    else if (commandVal.Contains("DIAL"))
                    {
                        if (Request.QueryString["PhoneNo"] == null)
                        {
                            Response.Write("PhoneNo Required !!");
                            return;
                        }

                        if (!FunciotnClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
                        {
                            Response.Write("Invalid Phone No.");
                            return;
                        }

                        // The length is measured before spaces are removed. "98765 4321" (10
                        // characters) is kept as "987654321", while longer input is stripped and
                        // reduced to ten characters plus a leading "0".
                        if (Request.QueryString["PhoneNo"].ToString().Length < 11)
                        {
                            PhoneNo = Request.QueryString["PhoneNo"].ToString().Replace(" ", "");
                        }
                        else
                        {
                            string sPhone = Request.QueryString["PhoneNo"].ToString().Replace(" ", "");
                            // For "919876543210" (12 characters), SubString gets start 2 and count
                            // 10, i.e. the digits "9876543210", giving "09876543210".
                            PhoneNo = "0" + FunciotnClassObj.SubString(sPhone, sPhone.Length - 10, 10);
                        }
                        // Dial_Time is cleared and Called_No is set; the optional unique id is
                        // appended to the same SET list.
                        sData = "Dial_Time=NULL,Called_No = '" + Sql(PhoneNo) + "'";
                        if (sUniqueId != "")
                        {
                            sData = sData + ",unique_id = '" + Sql(sUniqueId) + "'";
                        }
                    }

                    // An empty sData means no PBX or DIAL branch matched the command.
                    if (sData != "")
                    {
                        // A BREAK state blocks both PBX commands and dialing before anything is
                        // written.
                        if (FunciotnClassObj.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + Sql(PBX_Ext) + "'").ToUpper() == "BREAK")
                        {
                            Response.Write("Your Extention is on break !!");
                            return;
                        }

                        FunciotnClassObj.ExecuteCommand("Update Admin_Extention_Master SET " + sData + " WHERE Extention_No='" + Sql(PBX_Ext) + "'");
                        // Only dialing also logs an Outgoing CRM state with the normalised number.
                        if (commandVal.Contains("DIAL"))
                            FunciotnClassObj.ExecuteCommand("UpdateCRMState 'Outgoing','" + Sql(PBX_Ext) + "','" + Sql(PhoneNo) + "','','',null,null,'',''");
                        Response.Write("Success");
                        return;
                    }
                    else
                    {
                        Response.Write("Command not matched !!");
                        return;
                    }
                }
                else
                {
                    Response.Write("Command Required!!");
                    return;
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception during the request, database errors included, reaches the caller as
            // its message text instead of a success reply.
            Response.Write(ex.Message);
        }
    }

    private static string Sql(string value)
    {
        // Doubling single quotes lets the value sit inside a '...' SQL literal; null becomes an
        // empty literal.
        return value == null ? "" : value.Replace("'", "''");
    }

    private static bool IsIdList(string value)
    {
        // Only digits, commas and spaces pass, so an empty string also returns true; a blank CID
        // is rejected earlier by the Required check.
        foreach (char ch in value)
        {
            if (!char.IsDigit(ch) && ch != ',' && ch != ' ')
                return false;
        }
        return true;
    }
}
