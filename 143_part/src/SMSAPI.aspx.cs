/*
 * Registers a referee's mobile number, taken from the query string, in a process's master table
 * and queues it for dialing in a campaign, with an optional templated SMS afterwards. Page_Load
 * checks the two mobile parameters and resolves the process id by name. It rejects a customer
 * number that is already stored, then gets or creates a per-day File_Master row and looks up the
 * campaign id. It then builds one SQL batch that inserts or updates the master row, keeps its id
 * in @Master_Id, and inserts or resets the campaign mapping row. The id returned by the batch
 * decides whether "Success" or "Failed" is written, and any exception's message is written
 * instead.
 */
using System;
using System.Data;

public partial class SMSAPI : System.Web.UI.Page
{
    /// <summary>
    /// Shared helper behind every validation, query, SMS send and log call in Page_Load.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();

    String Module = "";
    String Action = "";
    string UserName = "sqlAdmin";
    string Password = "<PASSWORD>";
    /// <summary>
    /// Matched against Process_Name to get the PId that names the per-process tables
    /// Process_&lt;PId&gt;_Master and Campaign_&lt;PId&gt;_Mapping.
    /// </summary>
    string Process = "Vodafone Prepaid";
    /// <summary>
    /// Used both to look up Campaign_Id and to build the daily file name.
    /// </summary>
    string Campaign = "Vodafone Prepaid";
    string PhoneNo = "";

    /// <summary>
    /// Kept as the mapping File_Id only when IsFileWise is false; otherwise it is replaced by the
    /// File_Master id.
    /// </summary>
    string sFileId = "1";
    /// <summary>
    /// Written into SAN_FileName on both insert and update.
    /// </summary>
    string sSANFileName = "External Interface";
    /// <summary>
    /// When true, the batch gains an ELSE branch that overwrites the existing row with the same
    /// Phone_No instead of leaving it alone.
    /// </summary>
    Boolean UpdateExistingMasterData = true;
    Boolean IsFileWise = true;

    /// <summary>
    /// With these initial values, the callback update and the SMS branch are skipped.
    /// </summary>
    bool SetCallBack = false;
    bool SendAutoSMS = false;
    string SMSTemplateId = "";


    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // refreeMobile is checked for null before anything else because later lines call
            // ToString on it directly.
            if (Request.QueryString["refreeMobile"] == null)
            {
                Response.Write(" refree Mobile Required.");
                return;
            }
            else
            {
                if (!(FunciotnClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["refreeMobile"]))))
                {
                    Response.Write("Invalid refree Mobile.");
                    return;
                }
            }
            if (!(FunciotnClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["custMobile"]))))
            {
                Response.Write("Invalid customer Mobile No.");
                return;
            }

            PhoneNo = Request.QueryString["refreeMobile"].ToString();

            bool IsProcessExists = false;
            
            //Get Process Id
            string sProcessId = "";
            // The PId comes back as a string, and any result that StringToInt does not turn into a
            // positive number is treated as a missing process.
            sProcessId = FunciotnClassObj.ExecuteScalarString("SELECT PId FROM Process WHERE Process_Name = '" + Process + "'");
            //Check Process Name Entry
            if (FunciotnClassObj.StringToInt(sProcessId) > 0)
                IsProcessExists = true;

            if (IsProcessExists == false)
            {
                Response.Write("Process name not found.");
                return;
            }


            //Check If Number Already Exists,
            if (FunciotnClassObj.ExecuteScalar("SELECT COUNT(*) FROM Process_" + sProcessId + "_Master WHERE Customer_No='" + Request.QueryString["custMobile"].ToString() + "'") > 0)
            {
                // A custMobile already present in Customer_No ends the request before any row is
                // written.
                Response.Write("Customer No. already exists");
                return;
            }
            string sEIFileName = "";
            //Create Entry In File_Master
            if (IsFileWise)
            {
                // The name is "EI", then the campaign name with '+' turned into a space, then a
                // two-digit day, the full month name and a four-digit year, then ".ei". This gives
                // one file name per campaign per day.
                sEIFileName = "EI" + Campaign.Replace('+', ' ') + DateTime.Now.ToString("ddMMMMyyyy") + ".ei";
                // An existing row for today's name is reactivated and its id returned, otherwise a
                // new row's identity is returned, so every call on the same day shares one
                // File_Id.
                string sQuery = @" IF((SELECT Count(File_Id) FROM File_Master WHERE File_Name = '" + sEIFileName + @"') > 0) BEGIN    UPDATE File_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + sEIFileName + @"'   SELECT File_Id FROM File_Master WHERE File_Name = '" + sEIFileName + @"'  END  ELSE    BEGIN     INSERT INTO File_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + sEIFileName + @"',GETDATE(),1,0)    SELECT Scope_Identity()   END";
                sFileId = FunciotnClassObj.ExecuteScalarString(sQuery);
            }

            string sQueryString = Request.Url.Query;
            // Url.Query starts with '?', so Substring(1) drops it before splitting. For example,
            // "?a=1&b=x%20y" becomes "a=1" and "b=x y".
            String[] sQueryStrings = Array.ConvertAll(sQueryString.Substring(1).Split('&'), s => Server.UrlDecode(s));

            string CampaignId = FunciotnClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Campaign_Master WHERE Campaign_Name = '" + Campaign + "'");

            //Check Phone No In DND
            int iDNC = 0;
            // Only the first Company_Setup row is used, and the DND lookup runs only when the
            // process has Check_DNC = 1. A match on an 'A' row sets iDNC, which is stored as
            // SAN_DNC.
            DataTable dtDND = FunciotnClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
            if (dtDND.Rows.Count > 0)
            {
                if (FunciotnClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + sProcessId) == 1)
                {
                    if (FunciotnClassObj.ExecuteScalar("SELECT 1 FROM " + dtDND.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + dtDND.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + Convert.ToString(PhoneNo) + "'") == 1)
                    {
                        iDNC = 1;
                    }
                }
            }

            // The insert runs when Phone_No is absent or the process allows duplicates. @Master_Id
            // declared here is read by the mapping statements and by the final SELECT.
            string sInsertQuery = "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT Phone_No FROM Process_" + sProcessId + "_Master WHERE Phone_No = '" + Convert.ToString(PhoneNo) + "') OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + sProcessId + ") = 1 BEGIN INSERT INTO Process_" + sProcessId + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC";
            // These four values line up by position with the four fixed columns opened above.
            string sInsertValues = ") VALUES(GETDATE(),'" + sSANFileName + "','" + PhoneNo + "'," + iDNC.ToString() + "";

            //QueryString Insert
            foreach (string sInsert in sQueryStrings)
            {
                // The count of 2 keeps any further '=' inside the value.
                String[] sField_Name_Value = sInsert.Split(new char[] { '=' }, 2);
                // Reserved names are compared in upper case, so the match ignores case. Every
                // other parameter, custMobile included, becomes a column. For
                // "custMobile=X&City=Pune" the query gains ",[custMobile],[City]" and the values
                // gain ",'X','Pune'". A piece with no '=' has no index 1, and the exception that
                // follows is caught at the end.
                if (sField_Name_Value[0].ToString().ToUpper() != "REFREEMOBILE"
                    && sField_Name_Value[0].ToString().ToUpper() != "MODULE"
                    && sField_Name_Value[0].ToString().ToUpper() != "ACTION"
                    && sField_Name_Value[0].ToString().ToUpper() != "USERNAME"
                    && sField_Name_Value[0].ToString().ToUpper() != "PASSWORD"
                    && sField_Name_Value[0].ToString().ToUpper() != "PHONENO"
                    && sField_Name_Value[0].ToString().ToUpper() != "CAMPAIGN"
                    && sField_Name_Value[0].ToString().ToUpper() != "PROCESS"
                    && sField_Name_Value[0].ToString().ToUpper() != "SETCALLBACK"
                    && sField_Name_Value[0].ToString().ToUpper() != "SENDAUTOSMS"
                    && sField_Name_Value[0].ToString().ToUpper() != "SMSTEMPLATEID"
                    && sField_Name_Value[0].ToString().ToUpper() != "ISFILEWISE"
                    && sField_Name_Value[0].ToString().ToUpper() != "UPDATEMASTER"
                    && sField_Name_Value[0].ToString().ToUpper() != "SANFILENAME"
                    )
                {
                    // The column name has ';' and quotes removed and ']' doubled so that it stays
                    // inside its brackets.
                    sInsertQuery += ",[" + sField_Name_Value[0].ToString().Replace(";", "").Replace("'", "").Replace("]", "]]") + "]";
                    sInsertValues += ",'" + sField_Name_Value[1].ToString().Replace(";", "").Replace("'", "") + "'";
                }
            }
            // Closes the VALUES list and stores the new row's identity in @Master_Id.
            sInsertQuery += sInsertValues + "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";

            //Update Query if Record already Exists
            if (UpdateExistingMasterData == true)
            {
                sInsertQuery += " ELSE ";
                string sUpdateQuery = sInsertQuery + " BEGIN UPDATE Process_" + sProcessId + "_Master SET SAN_FileName = '" + sSANFileName + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + iDNC.ToString();

                //QueryString Update
                foreach (string sInsert in sQueryStrings)
                {
                    String[] sField_Name_Value = sInsert.Split(new char[] { '=' }, 2);
                    // This list has the same names as the insert loop, so the SET columns match
                    // the inserted columns.
                    if (sField_Name_Value[0].ToString().ToUpper() != "REFREEMOBILE"
                        && sField_Name_Value[0].ToString().ToUpper() != "MODULE"
                        && sField_Name_Value[0].ToString().ToUpper() != "ACTION"
                        && sField_Name_Value[0].ToString().ToUpper() != "USERNAME"
                        && sField_Name_Value[0].ToString().ToUpper() != "PASSWORD"
                        && sField_Name_Value[0].ToString().ToUpper() != "PHONENO"
                        && sField_Name_Value[0].ToString().ToUpper() != "CAMPAIGN"
                        && sField_Name_Value[0].ToString().ToUpper() != "PROCESS"
                        && sField_Name_Value[0].ToString().ToUpper() != "SETCALLBACK"
                        && sField_Name_Value[0].ToString().ToUpper() != "SENDAUTOSMS"
                        && sField_Name_Value[0].ToString().ToUpper() != "SMSTEMPLATEID"
                        && sField_Name_Value[0].ToString().ToUpper() != "ISFILEWISE"
                        && sField_Name_Value[0].ToString().ToUpper() != "UPDATEMASTER"
                        && sField_Name_Value[0].ToString().ToUpper() != "SANFILENAME"
                        )
                    {
                        sUpdateQuery += ",[" + sField_Name_Value[0].ToString().Replace(";", "").Replace("'", "").Replace("]", "]]") + "] = '" + sField_Name_Value[1].ToString().Replace(";", "").Replace("'", "") + "'";
                    }
                }
                sUpdateQuery += " WHERE Phone_No = '" + PhoneNo + "';";
                // In the update branch, @Master_Id is read from the existing row with this
                // Phone_No.
                sUpdateQuery = sUpdateQuery + " SELECT @Master_Id = Master_Id FROM Process_" + sProcessId + "_Master WHERE Phone_No = '" + PhoneNo + "'; END";
                sInsertQuery = sUpdateQuery;
            }

            int Process_Master_Id = 0;

                // The mapping row is keyed on Customer_Id, Campaign_Id and File_Id. An existing
                // row has its dialing state cleared so that the number is dialed afresh.
                sInsertQuery += " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + sProcessId + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + CampaignId + " AND File_Id = " + FunciotnClassObj.StringToInt(sFileId) + ")  INSERT INTO Campaign_" + sProcessId + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id)  Values(" + CampaignId + ",@Master_Id,0,0,0,0," + FunciotnClassObj.StringToInt(sFileId) + ") ELSE  UPDATE Campaign_" + sProcessId + "_Mapping SET Dialed = 0,Call_Again_Time = NULL,Last_Call_Time = NULL,Disposition = NULL,No_Of_Attempts = 0,Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id = " + CampaignId + " AND Customer_Id = @Master_Id AND File_Id = " + FunciotnClassObj.StringToInt(sFileId) + ";";
                if (SetCallBack == true)
                {
                    // Marks the mapping row for a callback to the referee number at the current
                    // time.
                    sInsertQuery = sInsertQuery + "UPDATE Campaign_" + sProcessId + "_Mapping SET Call_Again_PhoneNo = '" + PhoneNo + "',Call_Again_Time = GETDATE() WHERE Customer_Id = @Master_Id AND Campaign_Id = " + CampaignId + " AND File_Id = " + FunciotnClassObj.StringToInt(sFileId) + ";";
                }
                // The trailing SELECT makes the batch's scalar result the master id. If neither
                // branch ran, @Master_Id stays NULL.
                Process_Master_Id = FunciotnClassObj.ExecuteScalar(sInsertQuery + "SELECT @Master_Id");
                if (Process_Master_Id >= 1)
                {
                    if (SendAutoSMS == true && SMSTemplateId != "")
                    {
                        string sSMSContent = FunciotnClassObj.ExecuteScalarString("SELECT Template_Text FROM Template_Master WHERE Template_Id = '" + SMSTemplateId + "'");
                        if (!string.IsNullOrEmpty(sSMSContent))
                        {
                            // The branch is found through the master row's Branch_Id. The first
                            // row fills the five branch placeholders, and when no row is found
                            // they stay as they are.
                            DataTable dtBranch = FunciotnClassObj.GetData("SELECT [Branch_Name],[Contact_Person],[Branch_Address],[Branch_PhoneNo],[Branch_EmailId] FROM Branch_Master JOIN Process_" + sProcessId + "_Master ON Process_" + sProcessId + "_Master.Branch_Id = Branch_Master.Branch_Id WHERE Master_Id = '" + Process_Master_Id + "'");
                            if (dtBranch.Rows.Count > 0)
                            {
                                sSMSContent = sSMSContent.Replace("<<Branch_Name>>", dtBranch.Rows[0]["Branch_Name"].ToString());
                                sSMSContent = sSMSContent.Replace("<<Branch_Contact_Person>>", dtBranch.Rows[0]["Contact_Person"].ToString());
                                sSMSContent = sSMSContent.Replace("<<Branch_Address>>", dtBranch.Rows[0]["Branch_Address"].ToString());
                                sSMSContent = sSMSContent.Replace("<<Branch_PhoneNo>>", dtBranch.Rows[0]["Branch_PhoneNo"].ToString());
                                sSMSContent = sSMSContent.Replace("<<Branch_EmailId>>", dtBranch.Rows[0]["Branch_EmailId"].ToString());
                            }
                            foreach (string sInsert in sQueryStrings)
                            {
                                String[] sField_Name_Value = sInsert.Split(new char[] { '=' }, 2);
                                // This list leaves out UPDATEMASTER and SANFILENAME, so those
                                // parameters can also fill placeholders. Replace is
                                // case-sensitive, so "City=Pune" turns "<<City>>" into "Pune" but
                                // leaves "<<city>>" unchanged.
                                if (sField_Name_Value[0].ToString().ToUpper() != "REFREEMOBILE"
                                    && sField_Name_Value[0].ToString().ToUpper() != "MODULE"
                                    && sField_Name_Value[0].ToString().ToUpper() != "ACTION"
                                    && sField_Name_Value[0].ToString().ToUpper() != "USERNAME"
                                    && sField_Name_Value[0].ToString().ToUpper() != "PASSWORD"
                                    && sField_Name_Value[0].ToString().ToUpper() != "PHONENO"
                                    && sField_Name_Value[0].ToString().ToUpper() != "CAMPAIGN"
                                    && sField_Name_Value[0].ToString().ToUpper() != "PROCESS"
                                    && sField_Name_Value[0].ToString().ToUpper() != "SETCALLBACK"
                                    && sField_Name_Value[0].ToString().ToUpper() != "SENDAUTOSMS"
                                    && sField_Name_Value[0].ToString().ToUpper() != "SMSTEMPLATEID"
                                    && sField_Name_Value[0].ToString().ToUpper() != "ISFILEWISE"
                                    )
                                {
                                    sSMSContent = sSMSContent.Replace("<<" + sField_Name_Value[0].ToString().Replace(";", "").Replace("'", "") + ">>", sField_Name_Value[1].ToString().Replace(";", "").Replace("'", ""));
                                }
                            }
                            // The process's Authentication_String is passed to SendSMS, and the
                            // result of the send is logged with the text.
                            string sSendSMS = FunciotnClassObj.SendSMS(FunciotnClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + sProcessId + "'"), PhoneNo, sSMSContent);
                            FunciotnClassObj.generateSMSLog(PhoneNo, sSMSContent, sSendSMS, "External API", sProcessId);
                        }
                    }
                    // "Success" depends only on the master id, not on whether an SMS was sent.
                    Response.Write("Success");
                }
                else
                {
                    Response.Write("Failed");
                }
        }
        catch (Exception ex)
        {
            // The exception message becomes the whole response body.
            Response.Write(ex.Message);
        }
    }
}
