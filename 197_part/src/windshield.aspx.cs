/*
 * Takes a lead from an HTTP request's query string and posted form and stores it for process 12
 * under the campaign named "Test". It checks the mobile number, finds or creates the file record,
 * looks the number up in a do-not-call table, then inserts or updates the customer master row and
 * its campaign mapping in one SQL batch built as text. Page_Load does this in a fixed order,
 * because the file id, campaign id and DNC flag must be known before the batch is built, and the
 * master id the batch returns decides whether the optional SMS is sent. All database and SMS work
 * goes through the shared FunciotnClassObj helper, and IsDate screens the callback time before it
 * is placed in the SQL. The response body is one status text, such as "Success", "Failed" or an
 * error message.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
public partial class windshield : System.Web.UI.Page
{
    /// <summary>
    /// One helper instance per page object, used for every query, scalar lookup, number conversion
    /// and SMS call below.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();

    /// <summary>
    /// Writes exactly one status string to the response and returns early on a bad mobile number or
    /// a missing primary key; any exception is turned into a message in the catch block instead of
    /// an error page.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        string mobile = "";
        int SrNo = 0;
        string CallBackDateTime = "";
        // pid, IsFileWise and CampaignName are fixed here; pid is pasted into table names such as
        // Process_12_Master and File_12_Master.
        string pid = "12";
        string IsFileWise = "1";
        string CampaignName = "Test";
        // Maps lower-cased request keys to master-table column names; only keys found here reach
        // the INSERT and UPDATE, so a column can be exposed or hidden just by editing this map.
        Dictionary<string, string> allowedKeys = new Dictionary<string, string>();
        allowedKeys.Add("name", "Customer_Name");
        allowedKeys.Add("phone", "Alternate_number");
        allowedKeys.Add("email", "Email_id");
        allowedKeys.Add("category", "Source");
        allowedKeys.Add("city", "city");
        allowedKeys.Add("area", "Current_location");
        try
        {
            // The raw query value is checked before anything else, so a failed check ends the
            // request with only "Invalid mobile No." and no database writes.
            if (!FunciotnClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["mobile"])))
            {
                Response.Write("Invalid mobile No.");
                return;
            }

            if (Request.QueryString["mobile"].ToString().Length < 11)
            {
                mobile = Request.QueryString["mobile"].ToString();
            }
            else
            {
                // Keeps the last ten characters: a 12-character value is passed start 12 - 10 = 2
                // and length 10, which drops a two-character prefix such as a country code.
                mobile = FunciotnClassObj.SubString(Request.QueryString["mobile"].ToString(), Request.QueryString["mobile"].ToString().Length - 10, 10);
            }

            string FileId = "1";
            string FileName = "External Interface";
            string CallAgainType = "External Interface";
            bool UpdateMaster = true;
            // UpdateMaster stays true unless the parameter is exactly "0" or "false" in any letter
            // case; it decides whether an existing master row is overwritten or only looked up.
            if (Request.QueryString["UpdateMaster"] != null)
            {
                if (Request.QueryString["UpdateMaster"].ToString() == "0" || Request.QueryString["UpdateMaster"].ToString().ToLower() == "false")
                {
                    UpdateMaster = false;
                }
            }
            if (Request.QueryString["SANFileName"] != null && !string.IsNullOrEmpty(Request.QueryString["SANFileName"].ToString()))
            {
                FileName= Request.QueryString["SANFileName"].ToString().Replace("'", "''");
            }
            // With no CallAgainType parameter the value becomes "JDN", so the "External Interface"
            // default set above is never the one used.
            if (Request.QueryString["CallAgainType"] != null && !string.IsNullOrEmpty(Request.QueryString["CallAgainType"].ToString()))
            {
                CallAgainType = Request.QueryString["CallAgainType"].ToString().Replace("'", "''");
            }
            else
            {
                CallAgainType = "JDN";
            }
            // SrNo only matters when it ends up above zero; it then makes the mapping UPDATE
            // target that SrNo instead of the customer.
            if (Request.QueryString["SrNo"] != null)
            {
                SrNo = FunciotnClassObj.StringToInt(Request.QueryString["SrNo"].ToString());
            }
            // Dashes become slashes before IsDate checks the value, so both a-b-c and a/b/c forms
            // are accepted; the stored literal also uses slashes.
            if (Request.QueryString["CallBackDateTime"] != null && IsDate(Request.QueryString["CallBackDateTime"].ToString().Replace("-", "/")))
            {
                CallBackDateTime = "'" + Request.QueryString["CallBackDateTime"].ToString().Replace("-", "/").Replace("'", "''") + "'";
            }
            else
            {
                // GETDATE() is left unquoted on purpose: the string is pasted straight into the
                // SQL, so it runs as a server-side expression, while a valid input date is wrapped
                // in quotes above.
                CallBackDateTime = "GETDATE()";
            }
           
            string Primary_Key_Field = "";
            string Primary_Key_Value = "";
            // The process row can name a custom key column; the request must then carry a
            // parameter with exactly that name.
            Primary_Key_Field = FunciotnClassObj.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + pid);
            if (Primary_Key_Field != "")
            {
                if(Request.QueryString[Primary_Key_Field] == null || Request.QueryString[Primary_Key_Field].ToString() == "")
                {
                    Response.Write("Primary Key Required =" + Primary_Key_Field);
                    return;
                }
                Primary_Key_Value = Request.QueryString[Primary_Key_Field].ToString().Replace("'", "''");
            }
            else
            {
                // Without a configured key column, the phone number becomes the identity of the
                // master row.
                Primary_Key_Field = "Phone_No";
                Primary_Key_Value = mobile;
            }
            

            string FileInserActiveQury;
            string CheckFileIfExistsQuery;
            if (IsFileWise == "1")
            {
                string ei = "EI";
                string fileDate = Convert.ToString(CampaignName).Replace("%20", " ").Replace('+', ' ');
                // The daily file name is "EI" + campaign name + four-digit year, two-digit day,
                // two-digit month + ".ei", so all leads for one campaign on one day share a single
                // file row.
                string FileWiseName = ei + fileDate + System.DateTime.Now.ToString("yyyyddMM") + ".ei";

                // Returns the existing File_Id after refreshing Updated_On and clearing
                // Mark_for_Deletion, or inserts a new active row and returns its identity.
                CheckFileIfExistsQuery = " IF((SELECT Count(File_Id) FROM File_" + pid + "_Master WHERE File_Name = '" + FileWiseName + "') > 0) BEGIN    UPDATE File_" + pid + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + FileWiseName + "'   SELECT File_Id FROM File_" + pid + "_Master WHERE File_Name = '" + FileWiseName + "'  END  ELSE    BEGIN     INSERT INTO File_" + pid + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + FileWiseName + "',GETDATE(),1,0)    SELECT Scope_Identity()   END";
                FileId = FunciotnClassObj.ExecuteScalarString(CheckFileIfExistsQuery);
            }
            else
            {
                FileInserActiveQury = " IF((SELECT Count(File_Id) FROM File_" + pid + "_Master WHERE File_Name = '" + FileName + "') > 0) BEGIN    UPDATE File_" + pid + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + FileName + "'   SELECT File_Id FROM File_" + pid + "_Master WHERE File_Name = '" + FileName + "'  END  ELSE    BEGIN     INSERT INTO File_" + pid + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + FileName + "',GETDATE(),1,0)    SELECT Scope_Identity()   END";
                FileId = FunciotnClassObj.ExecuteScalarString(FileInserActiveQury);
            }
            string extractDataFromUrlQuerystring = Request.Url.Query;
            // Url.Query starts with "?", which Substring(1) removes before splitting into
            // key=value pairs.
            string[] Queryvariables = extractDataFromUrlQuerystring.Substring(1).Split('&');
            for (int i = 0; i < Queryvariables.Length; i++) { Queryvariables[i] = Server.UrlDecode(Queryvariables[i]); }
            // Form.ToString() gives the posted fields as one URL-encoded string, so posted fields
            // go through the same split and decode as query fields.
            string extractDataFromForm = Request.Form.ToString();
            string[] Formvariables = extractDataFromForm.Split('&');
            for (int i = 0; i < Formvariables.Length; i++) { Formvariables[i] = Server.UrlDecode(Formvariables[i]); }
            // Query pairs come first and form pairs after them, so later loops see query values
            // before form values.
            string[] allVars = new string[Queryvariables.Length + Formvariables.Length];
            Queryvariables.CopyTo(allVars, 0);
            Formvariables.CopyTo(allVars, Queryvariables.Length);
            string CampaignId = FunciotnClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Campaign_Master WHERE Campaign_Name = '" + Convert.ToString(CampaignName).Replace("%20", " ").Replace('+', ' ') + "'");
            int dncCheck = 0;
            DataTable dtDNC = FunciotnClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
            // The DNC lookup runs only when a DND table is configured and the process has
            // Check_DNC = 1; only the first Company_Setup row is used.
            if (dtDNC.Rows.Count > 0 && FunciotnClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = "+pid)==1)
            {
                // A row with Opstype 'A' for this mobile sets dncCheck to 1, which is stored in
                // SAN_DNC on insert and update.
                if (FunciotnClassObj.ExecuteScalar("SELECT 1 FROM " + dtDNC.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + dtDNC.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + mobile + "'") == 1)
                {
                    dncCheck = 1;
                }
            }
            // The batch inserts a master row only when none has this key value; LEAD_COUNT starts
            // at 1 and SCOPE_IDENTITY() is kept in @Master_Id.
            string sql = "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT "+Primary_Key_Field+" FROM Process_" + pid + "_Master WHERE "+Primary_Key_Field+"= '"+Primary_Key_Value+"')  BEGIN INSERT INTO Process_" + pid + "_Master (LEAD_COUNT,SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC";
            // Column names grow in sql and values in sqlValues side by side, so each mapped key
            // below must append to both in the same order.
            string sqlValues = ") VALUES(1,GETDATE(),'" + FileName + "','" + mobile + "'," + dncCheck;
           
            foreach (string var in allVars)
            {
                string[] words = var.Split(new char[] { '=' }, 2);
                // Split with a count of 2 keeps any '=' inside the value, a pair without '=' is
                // skipped, and control parameters such as SRNO or PASSWORD are never treated as
                // data.
                if (words.Length > 1 && words[0].ToString().ToUpper() != "CALLBACKDATETIME" && words[0].ToString().ToUpper() != "SRNO" && words[0].ToString().ToUpper() != "MODULE" && words[0].ToString().ToUpper() != "ACTION" && words[0].ToString().ToUpper() != "USERNAME" && words[0].ToString().ToUpper() != "PASSWORD" && words[0].ToString().ToUpper() != "PHONENO" && words[0].ToString().ToUpper() != "CAMPAIGN" && words[0].ToString().ToUpper() != "PROCESS" && words[0].ToString().ToUpper() != "SETCALLBACK" && words[0].ToString().ToUpper() != "SENDAUTOSMS" && words[0].ToString().ToUpper() != "SMSTEMPLATEID" && words[0].ToString().ToUpper() != "ISFILEWISE" && words[0].ToString().ToUpper() != "UPDATEMASTER" && words[0].ToString().ToUpper() != "SANFILENAME" && words[0].ToString().ToUpper() != "CALLAGAINTYPE")
                {
                    if (allowedKeys.ContainsKey(words[0].ToString().Replace(";", "").Replace("'", "").ToLower()))
                    {

                        sql += ",[" + allowedKeys[(words[0].ToString().Replace(";", "").Replace("'", "").ToLower())] + "]";
                        // Semicolons and single quotes are removed from the value, not escaped, so
                        // "O'Neil" is stored as "ONeil".
                        sqlValues += ",'" + words[1].ToString().Replace(";", "").Replace("'", "") + "'";
                    }
                }
            }
            sql += sqlValues + "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";
            if (UpdateMaster)
            {
                sql += " ELSE ";
                // ISNULL(LEAD_COUNT,1) + 1 makes a NULL count become 2, while a stored 3 becomes
                // 4; the file name, insert date, DNC flag and phone are overwritten each time.
                sql += " BEGIN UPDATE Process_" + pid + "_Master SET LEAD_COUNT=ISNULL(LEAD_COUNT,1) + 1,SAN_FileName = '" + FileName + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + dncCheck + ",Phone_No='"+mobile+"'";
                foreach (string var in allVars)
                {
                    string[] words = var.Split(new char[] { '=' }, 2);
                    if (words.Length > 1 && words[0].ToString().ToUpper() != "CALLBACKDATETIME" && words[0].ToString().ToUpper() != "SRNO" && words[0].ToString().ToUpper() != "MODULE" && words[0].ToString().ToUpper() != "ACTION" && words[0].ToString().ToUpper() != "USERNAME" && words[0].ToString().ToUpper() != "PASSWORD" && words[0].ToString().ToUpper() != "PHONENO" && words[0].ToString().ToUpper() != "CAMPAIGN" && words[0].ToString().ToUpper() != "PROCESS" && words[0].ToString().ToUpper() != "SETCALLBACK" && words[0].ToString().ToUpper() != "SENDAUTOSMS" && words[0].ToString().ToUpper() != "SMSTEMPLATEID" && words[0].ToString().ToUpper() != "ISFILEWISE" && words[0].ToString().ToUpper() != "UPDATEMASTER" && words[0].ToString().ToUpper() != "SANFILENAME" && words[0].ToString().ToUpper() != "CALLAGAINTYPE")
                    {
                        if (allowedKeys.ContainsKey(words[0].ToString().Replace(";", "").Replace("'", "").ToLower()))
                        {

                            sql += ",[" + allowedKeys[(words[0].ToString().Replace(";", "").Replace("'", "").ToLower())] + "] = '" + words[1].ToString().Replace(";", "").Replace("'", "") + "'";
                        }
                    }
                }
                sql += " WHERE " + Primary_Key_Field + " = '" + Primary_Key_Value + "';";
                sql += " SELECT @Master_Id = Master_Id FROM Process_" + pid + "_Master WHERE " + Primary_Key_Field + " = '" + Primary_Key_Value + "'; END";
            }
            else
            {
                // With UpdateMaster off, an existing row is left unchanged and only its Master_Id
                // is read, so the mapping step below still has a customer.
                sql += " ELSE BEGIN SELECT @Master_Id = Master_Id FROM Process_" + pid + "_Master WHERE " + Primary_Key_Field + " = '" + Primary_Key_Value + "'; END";
            }
            
            // A new mapping row fills the callback phone, time and type only when SetCallBack
            // converts to 1; an existing mapping is reset for redialing (Dialed 0, Do_Not_Call,
            // Call_Connected and Unique_Id cleared), with Call_Again_Time set to the callback time
            // or null.
            sql += " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + pid + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + CampaignId + " AND File_Id = "+FunciotnClassObj.StringToInt(FileId)+")  INSERT INTO Campaign_" + pid + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type)  Values(" + CampaignId + ",@Master_Id,0,0,0,0," + FunciotnClassObj.StringToInt(FileId) + "" + (FunciotnClassObj.StringToInt(Convert.ToString(Request.QueryString["SetCallBack"])) != 1 ? ",NULL,NULL,NULL" : ",'" + mobile + "'," + CallBackDateTime + ",'" + CallAgainType + "'") + ") ELSE  UPDATE Campaign_" + pid + "_Mapping SET Dialed = 0,Call_Again_Time = " + (FunciotnClassObj.StringToInt(Convert.ToString(Request.QueryString["SetCallBack"])) == 1 ? CallBackDateTime : "null") + ",Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id = " + CampaignId + (SrNo > 0 ? " AND SrNo=" + SrNo : " AND Customer_Id = @Master_Id ") + " AND File_Id = " + FunciotnClassObj.StringToInt(FileId) + ";";
            // The whole batch runs as one command, and its last statement returns @Master_Id, the
            // inserted or existing master row id.
            int LastInsertId = FunciotnClassObj.ExecuteScalar(sql + "SELECT @Master_Id");

            // A returned id of 1 or more counts as success; anything lower writes "Failed".
            if (LastInsertId >= 1)
            {
                // Both parameters only need to be present; the value of SendAutoSMS itself is not
                // checked.
                if (Request.QueryString["SendAutoSMS"] != null && Request.QueryString["SMSTemplateId"] != null)
                {
                    string templateText = FunciotnClassObj.ExecuteScalarString("SELECT Template_Text FROM Template_Master WHERE Template_Id = '" + Request.QueryString["SMSTemplateId"].ToString().Replace("'", "''") + "'");
                    if (!string.IsNullOrEmpty(templateText))
                    {
                        // Branch placeholders are filled from the branch linked to the saved
                        // master row; without a matching branch they stay in the text.
                        DataTable dtBranch = FunciotnClassObj.GetData("SELECT [Branch_Name],[Contact_Person],[Branch_Address],[Branch_PhoneNo],[Branch_EmailId] FROM Branch_Master JOIN Process_" + pid + "_Master ON Process_"+pid+"_Master.Branch_Id = Branch_Master.Branch_Id WHERE Master_Id = '" + LastInsertId + "'");
                        if (dtBranch.Rows.Count > 0)
                        {
                            templateText = templateText.Replace("<<Branch_Name>>", dtBranch.Rows[0]["Branch_Name"].ToString());
                            templateText = templateText.Replace("<<Branch_Contact_Person>>", dtBranch.Rows[0]["Contact_Person"].ToString());
                            templateText = templateText.Replace("<<Branch_Address>>", dtBranch.Rows[0]["Branch_Address"].ToString());
                            templateText = templateText.Replace("<<Branch_PhoneNo>>", dtBranch.Rows[0]["Branch_PhoneNo"].ToString());
                            templateText = templateText.Replace("<<Branch_EmailId>>", dtBranch.Rows[0]["Branch_EmailId"].ToString());
                        }
                        foreach (string var in allVars)
                        {
                            string[] words = var.Split(new char[] { '=' }, 2);
                            // This exclusion list is shorter than the one for the SQL, so
                            // parameters such as SrNo or CallBackDateTime can also fill
                            // placeholders.
                            if (words.Length > 1 && words[0].ToString().ToUpper() != "MODULE" && words[0].ToString().ToUpper() != "ACTION" && words[0].ToString().ToUpper() != "USERNAME" && words[0].ToString().ToUpper() != "PASSWORD" && words[0].ToString().ToUpper() != "PHONENO" && words[0].ToString().ToUpper() != "CAMPAIGN" && words[0].ToString().ToUpper() != "PROCESS" && words[0].ToString().ToUpper() != "SETCALLBACK" && words[0].ToString().ToUpper() != "SENDAUTOSMS" && words[0].ToString().ToUpper() != "SMSTEMPLATEID" && words[0].ToString().ToUpper() != "ISFILEWISE" && words[0].ToString().ToUpper() != "CALLAGAINTYPE")
                            {
                                // A request key "city=Pune" replaces "<<city>>"; the key is
                                // matched in the letter case it was sent in.
                                templateText = templateText.Replace("<<" + words[0].ToString().Replace(";", "").Replace("'", "") + ">>", words[1].ToString().Replace(";", "").Replace("'", ""));
                            }
                        }
                        // The SMS uses the process's Authentication_String, and the gateway reply
                        // is logged with the mobile number and the final text.
                        string res = FunciotnClassObj.SendSMS(FunciotnClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + pid + "'"), mobile, templateText);
                        FunciotnClassObj.generateSMSLog(mobile, templateText, res, "External API", pid);
                    }
                }

                Response.Write("Success");
            }
            else
            {
                Response.Write("Failed");
            }
        }
        catch (Exception ex)
        {
            // Any exception whose message contains "SAN Duplicate Data" is reported as an existing
            // phone number; other messages are written as they are.
            if (ex.Message.Contains("SAN Duplicate Data"))
            {
                Response.Write("Phone No already exists");
            }
            else
            {
                Response.Write(ex.Message);
            }
        }
    }



    /// <summary>
    /// Expects month/day/year, with an optional time after the first space that is ignored.
    /// </summary>
    public bool IsDate(string sDate)
    {
        // Trim blanks
        if (sDate.Trim() == "")
        {
            return false;
        }
        // Truncate time if found
        if (sDate.IndexOf(' ') > 0)
        {
            sDate = sDate.Substring(0, sDate.IndexOf(' '));
        }

        // Exactly three parts are required, so "1/2" or "1/2/3/4" returns false before any
        // conversion.
        String[] dateParts = sDate.Split('/');
        // Check for only 2 date separators ("/")
        if (dateParts.GetLength(0) != 3)
        {
            return false;
        }
        // Pull day,month,year out of string
        bool canConvert = true;
        try
        {
            // Parts map to year = third, month = first, day = second; a first part of 13 makes the
            // DateTime constructor throw, so the catch returns false.
            DateTime temp = new DateTime(FunciotnClassObj.StringToInt(dateParts[2]), FunciotnClassObj.StringToInt(dateParts[0]), FunciotnClassObj.StringToInt(dateParts[1]));
        }
        catch (Exception)
        {
            canConvert = false;
        }
        return canConvert;
    }

}
