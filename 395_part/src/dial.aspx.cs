/*
 * Serves an HTTP endpoint driven by query-string parameters. With a Command it works on an agent's
 * extension row in Admin_Extention_Master; without one it inserts or updates a phone record in a
 * per-process master table. In the Command branch the extension is resolved from ExtNo, or looked
 * up by AgentName, and lookup commands answer at once. Call-control commands build either a SET
 * clause or a state name, and write it only when the extension's CRM state is not BREAK. Without a
 * Command, Pid, ExtNo, AgentName and PhoneNo are checked, and every other GET and POST pair
 * becomes a column in one batch keyed on Phone_No.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using Newtonsoft.Json;

public partial class Dial : System.Web.UI.Page
{
    FunciotnClass FunciotnClassObj = new FunciotnClass();

    /// <summary>
    /// Doubles single quotes so a value can sit inside a single-quoted SQL literal, and turns null
    /// into an empty string; for example O'Brien becomes O''Brien.
    /// </summary>
    private static string SqlQuote(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        string No = "", Extn = "";
        string pid = "";
        // Fixed tag written to SAN_FileName on both the insert and the update path.
        string SAN_FileName = "DialApi";
        string ExtNo = "", AgentName = "";
        string Command = "", whr = "", San_Unqiue_ID = "";
        // Stays 0 in every path and is written into SAN_DNC on insert and on update.
        int sanDnc = 0;
        try
        {
            // Whether Command is present picks the branch; without it, the request falls through
            // to the Pid upsert further down.
            if(Request.QueryString["Command"] != null)
            {
                if (Request.QueryString["Command"].ToString() == "")
                {
                    Response.Write("Command Required!!"); return;
                }
                // Upper-casing makes the Contains checks below case-insensitive, and Contains also
                // matches any text that merely includes a keyword.
                Command = Request.QueryString["Command"].ToString().ToUpper();
                if(Command.Contains("GETAGENTSTATE"))
                {
                    // Returns idle extensions that have an agent name as JSON; it runs before the
                    // extension is resolved, so it needs neither ExtNo nor AgentName.
                    Response.Write(JsonConvert.SerializeObject(FunciotnClassObj.GetData("SELECT Extention_No ExtNo,Agent_Name FROM Admin_Extention_Master WHERE State='Idle' AND Agent_Name IS NOT NULL")));
                    return;
                }
                if (Request.QueryString["ExtNo"] == null && Request.QueryString["AgentName"] == null)
                { Response.Write("Either AgentName or ExtNo should be Required!!"); return; }
                // A non-empty ExtNo wins; AgentName is read only when ExtNo is missing or empty.
                if (Request.QueryString["ExtNo"] != null && Request.QueryString["ExtNo"].ToString() != "")
                    ExtNo = Request.QueryString["ExtNo"].ToString();
                else if (Request.QueryString["AgentName"] != null && Request.QueryString["AgentName"].ToString() != "")
                    AgentName = Request.QueryString["AgentName"].ToString();

                // The name lookup replaces ExtNo only when no ExtNo was given; an empty result is
                // rejected by the next check.
                if (ExtNo == "" && AgentName != "")
                    ExtNo = FunciotnClassObj.ExecuteScalarString("SELECT Extention_no FROM Admin_Extention_Master WHERE Agent_Name='" + SqlQuote(AgentName) + "'");
                if (ExtNo == "")
                { Response.Write("Either Agent Not Login OR Not Exists"); return; }

                if (Command.Contains("GETEXT"))
                {
                    Response.Write(ExtNo);
                    return;
                }
                else if (Command.Contains("GETCALLERID"))
                {
                    Response.Write(JsonConvert.SerializeObject(FunciotnClassObj.GetData("SELECT Caller_ID,State,Rec_File_Name FROM Admin_Extention_Master WHERE Extention_No='"+SqlQuote(ExtNo)+"'")));
                    return;
                }

                if (Request.QueryString["San_Unqiue_ID"] != null) San_Unqiue_ID = Request.QueryString["San_Unqiue_ID"].ToString();

                // The first keyword found wins. For these five the whole upper-cased command text
                // is stored in PBX_COMMAND, while IDLE and DIAL are handled differently below.
                if (Command.Contains("HANGUP")) whr = "PBX_COMMAND='" + SqlQuote(Command) + "'";
                else if (Command.Contains("HOLD")) whr = "PBX_COMMAND='" + SqlQuote(Command) + "'";
                else if (Command.Contains("UNHOLD")) whr = "PBX_COMMAND='" + SqlQuote(Command) + "'";
                else if (Command.Contains("CONF")) whr = "PBX_COMMAND='" + SqlQuote(Command) + "'";
                else if (Command.Contains("REDIRECT")) whr = "PBX_COMMAND='" + SqlQuote(Command) + "'";
                else if (Command.Contains("IDLE")) whr = "IDLE";
                else if (Command.Contains("DIAL"))
                {
                    if (Request.QueryString["PhoneNo"] == null)
                    {
                        Response.Write("PhoneNo Required !!");return;
                    }
                    if (!FunciotnClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
                    {
                        Response.Write("Invalid Phone No."); return;
                    }
                    // The length test runs on the raw value, spaces included. Short numbers keep
                    // their digits with spaces removed; longer ones keep the last ten characters
                    // with a 0 in front, e.g. "91 98765 43210" becomes "919876543210" and then
                    // "09876543210".
                    if (Request.QueryString["PhoneNo"].ToString().Length < 11)
                        No = Request.QueryString["PhoneNo"].ToString().Replace(" ", "");
                    else
                    {
                        Extn = Request.QueryString["PhoneNo"].ToString().Replace(" ", "");
                        No = "0" + FunciotnClassObj.SubString(Extn, Extn.Length - 10, 10);
                    }

                    // Clears Dial_Time and stores the number; unique_id is added to the SET clause
                    // only when San_Unqiue_ID was passed.
                    whr = "Dial_Time=NULL,Called_No = '" + SqlQuote(No) + "'";
                    if(San_Unqiue_ID != "")
                        whr = whr +  ",unique_id = '" + SqlQuote(San_Unqiue_ID) + "'";
                }
                if (whr != "")
                {
                    // Checked after whr is built but before any write, so a BREAK state blocks
                    // every call-control command, IDLE included.
                    if (FunciotnClassObj.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + SqlQuote(ExtNo) + "'").ToUpper() == "BREAK")
                    {
                        Response.Write("Your Extention is on break !!"); return;
                    }
                    if(whr != "IDLE")
                    {
                        // Only a HANGUP command text can put HANGUP into whr, and it also moves
                        // CRM_State to wrapup in the same update.
                        if (whr.Contains("HANGUP"))
                        {
                            FunciotnClassObj.ExecuteCommand("Update Admin_Extention_Master SET " + whr + " ,CRM_State='wrapup' where Extention_No='" + SqlQuote(ExtNo) + "'");
                        }
                        else
                        {
                            FunciotnClassObj.ExecuteCommand("Update Admin_Extention_Master SET " + whr + " WHERE Extention_No='" + SqlQuote(ExtNo) + "'");
                        }
                    }
                    else
                    {
                        // IDLE does not update the table directly; it calls UpdateCRMState with
                        // the literal state IDLE and the extension.
                        FunciotnClassObj.ExecuteCommand("UpdateCRMState '" + whr + "','" + SqlQuote(ExtNo) + "','','','',0,0,'',0,''");
                    }

                    // A dial makes two writes: the Called_No update above, then an UpdateCRMState
                    // call recording Outgoing with the number.
                    if (Command.Contains("DIAL"))
                    {
                        FunciotnClassObj.ExecuteCommand("UpdateCRMState 'Outgoing','" + SqlQuote(ExtNo) + "','" + SqlQuote(No) + "','','',null,null,'',''");
                    }
                    Response.Write("Success"); return;
                }

                // Reached when no keyword matched, which leaves whr empty.
                Response.Write("Command not matched !!");
                return;
            }

            if (Request.QueryString["Pid"] == null)
            {
                Response.Write("Pid Required !!"); return;
            }
            if (Request.QueryString["Pid"].ToString() == "")
            {
                Response.Write("Invalid Pid !!"); return;
            }
            if (FunciotnClassObj.StringToInt(Request.QueryString["Pid"].ToString()) <= 0)
            {
                Response.Write("Pid should be Grater Than Zero and should be valid!!"); return;
            }
            if (Request.QueryString["ExtNo"] == null)
            {
                Response.Write("ExtNo Required !!"); return;
            }
            if (Request.QueryString["AgentName"] == null)
            {
                Response.Write("Invalid AgentName !!"); return;
            }
            if (Request.QueryString["PhoneNo"] == null)
            {
                Response.Write("PhoneNo Required !!"); return;
            }
            if (!FunciotnClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
            {
                Response.Write("Invalid Phone No."); return;
            }

            // Both keys must be present, but either one may be empty, not both.
            if (Request.QueryString["ExtNo"].ToString() == "" && Request.QueryString["AgentName"].ToString() == "")
            {
                Response.Write("Either AgentName or ExtNo should be Required!!"); return;
            }
            // Unlike the Command branch, spaces are kept and no 0 is added; "919876543210" becomes
            // "9876543210".
            if (Request.QueryString["PhoneNo"].ToString().Length < 11)
                No = Request.QueryString["PhoneNo"].ToString();
            else
                No = FunciotnClassObj.SubString(Request.QueryString["PhoneNo"].ToString(), Request.QueryString["PhoneNo"].ToString().Length - 10, 10);

            ExtNo = Request.QueryString["ExtNo"].ToString();
            AgentName = Request.QueryString["AgentName"].ToString();
            if (ExtNo == "")
            {
                ExtNo = FunciotnClassObj.ExecuteScalarString("SELECT Extention_no FROM Admin_Extention_Master WHERE Agent_Name='" + SqlQuote(AgentName) + "'");
                if (ExtNo == "")
                {
                    Response.Write("Either Agent Not Login OR Not Exists"); return;
                }
            }

            pid = FunciotnClassObj.StringToInt(Request.QueryString["Pid"].ToString()).ToString();

            // Substring(1) drops the leading '?'. Each pair is URL-decoded after the split on '&',
            // so an encoded '&' stays inside its own value.
            string[] getAllkeysValues = HttpContext.Current.Request.Url.Query.Substring(1).Split('&').Select(s => Server.UrlDecode(s)).ToArray();
            string[] postAllkeysValues = Request.Form.ToString().Split('&').Select(s => Server.UrlDecode(s)).ToArray();

            // GET pairs come first, then POST pairs; a key sent both ways yields two columns.
            string[] output = new string[getAllkeysValues.Length + postAllkeysValues.Length];

            getAllkeysValues.CopyTo(output, 0);
            postAllkeysValues.CopyTo(output, getAllkeysValues.Length);


            // Builds one T-SQL batch. If no row has this Phone_No, a row is inserted; otherwise
            // the existing row is updated. @Master_Id is set in both paths but never read by this
            // code.
            string SelectQry = "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT Phone_No FROM Process_" + pid + "_Master WHERE Phone_No = '" + SqlQuote(No) + "')  BEGIN INSERT INTO Process_" + pid + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC",
                InsertSql = ") VALUES(GETDATE(),'" + SAN_FileName + "','" + SqlQuote(No) + "'," + sanDnc;
            foreach (string values in output)
            {
                // Splits only at the first '=', so a value may contain '='. Pairs without '=' are
                // skipped, and reserved keys are dropped whatever their case. Any other key
                // becomes a bracketed column: "City=Pune" adds [City] with 'Pune', after ; ' ] are
                // removed from the name and ; ' from the value.
                string[] KeyValue = values.Split(new char[] { '=' }, 2);
                if (KeyValue.Length > 1 && KeyValue[0].ToString().ToUpper() != "EXTNO" && KeyValue[0].ToString().ToUpper() != "PID" && KeyValue[0].ToString().ToUpper() != "PHONENO" && KeyValue[0].ToString().ToUpper() != "AGENTNAME" && KeyValue[0].ToString().ToUpper() != "COMMAND")
                {
                    SelectQry = SelectQry + ",[" + KeyValue[0].ToString().Replace(";", "").Replace("'", "").Replace("]", "") + "]";
                    InsertSql = InsertSql + ",'" + KeyValue[1].ToString().Replace(";", "").Replace("'", "") + "'";
                }
            }
            SelectQry = SelectQry + InsertSql + "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";
            SelectQry += " ELSE ";
            {
                // The update sets the same extra columns to the same values and also refreshes
                // file name, insert date and DNC.
                SelectQry += " BEGIN UPDATE Process_" + pid + "_Master SET SAN_FileName = '" + SAN_FileName + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + sanDnc + "";
                foreach (string values in output)
                {
                    string[] KeyValue = values.Split(new char[] { '=' }, 2);
                    if (KeyValue.Length > 1 && KeyValue[0].ToString().ToUpper() != "EXTNO" && KeyValue[0].ToString().ToUpper() != "PID" && KeyValue[0].ToString().ToUpper() != "PHONENO" && KeyValue[0].ToString().ToUpper() != "AGENTNAME" && KeyValue[0].ToString().ToUpper() != "COMMAND")
                    {
                        SelectQry = SelectQry + ",[" + KeyValue[0].ToString().Replace(";", "").Replace("'", "").Replace("]", "") + "] = '" + KeyValue[1].ToString().Replace(";", "").Replace("'", "") + "'";
                    }
                }

                SelectQry = SelectQry + " WHERE Phone_No = '" + SqlQuote(No) + "';";
                SelectQry = SelectQry + " SELECT @Master_Id = Master_Id FROM Process_" + pid + "_Master WHERE Phone_No = '" + SqlQuote(No) + "'; END";

                // The batch runs only here, once. Afterwards the extension row gets the number in
                // API_NO and State Manual.
                FunciotnClassObj.ExecuteCommand(SelectQry );
                FunciotnClassObj.ExecuteCommand("Update Admin_Extention_Master SET API_NO='" + SqlQuote(No) + "',State='Manual' WHERE Extention_No='" + SqlQuote(ExtNo) + "'");
                Response.Write("Success");
            }

        }
        catch (Exception ex)
        {
            // Any exception's message becomes the response body in place of "Success".
            Response.Write(ex.Message);
        }
    }
}
