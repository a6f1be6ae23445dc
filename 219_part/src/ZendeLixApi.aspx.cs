/*
 * Takes a lead sent as query-string and form fields and records it against one process (Pid is
 * "1"). It first checks that the phone number and publisher are present and valid and rejects a
 * number already inserted today. It then picks a campaign from the publisher, resolves a file
 * record and checks the do-not-call list. Next it builds a single SQL batch that inserts or
 * updates the master row and its campaign mapping. When that batch returns a master id, it can
 * also fill and send an SMS template, then writes "Success".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;

public partial class Evladex_ZendeLixApi : MyDataPage
{
    /// <summary>
    /// Per-request state: Pid and Cid default to "1", and Cid is overwritten by the publisher
    /// mapping below; sPhoneNo holds the normalised number used in every query.
    /// </summary>
    string Pid = "1", Cid = "1", PhoneNo = "", LeadId = "", BatchId = "", sFileName = "", sPhoneNo = "", CallBackDateTime = "", strQuery = "";
    string ExtNo = "", AgentName = "", PrimaryKey = "", PrimarkyKeyValue = "", RequestFor = "", Publisher = "";
    int isDNC = 0,result=0,SrNo=0;

    protected void Page_Load(object sender, EventArgs e)
    {
        /*
         * Parameters
         * --------------- 
         * PhoneNo, Publisher, UpdateMaster(Optional),FileName(Optional),CallAgainType(Optional)
         */
        if (Request.QueryString["PhoneNo"] == null)
        {
            // Each validation failure writes a short message and returns, so no database work
            // happens until PhoneNo and Publisher both pass.
            Response.Write("PhoneNo Required");
            return;
        }
        else if (Request.QueryString["PhoneNo"].ToString().Trim() == "")
        {
            Response.Write("PhoneNo value Required");
            return;
        }
        if (!FunctionClassObj.IsPhoneNo(Convert.ToString(Request.QueryString["PhoneNo"])))
        {
            Response.Write("Invalid Phone No.");
            return;
        }

        if (Request.QueryString["Publisher"] == null)
        {
            Response.Write("publisher required.");
            return;
        }
        else if (Request.QueryString["Publisher"].ToString() == "")
        {
            Response.Write("publisher required.");
            return;
        }

        // Inputs shorter than 11 characters are kept whole.
        if (Request.QueryString["PhoneNo"].ToString().Length < 11)
        {
            sPhoneNo = Request.QueryString["PhoneNo"].ToString();
        }
        else
        {
            // Longer values go to SubString with start length−10 and count 10; for a 12-character
            // input the start is 2.
            sPhoneNo = FunctionClassObj.SubString(Request.QueryString["PhoneNo"].ToString(), (Request.QueryString["PhoneNo"].ToString().Length - 10), 10);
        }



        //To avoid duplicates on the same day
        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process_" + Pid + "_Master Where Phone_No='" + sPhoneNo + "' AND CONVERT(DATE,SAN_InsertDate)=CONVERT(DATE,GETDATE())") > 0)
        {
            // The match is on Phone_No with both sides converted to DATE, so any insert earlier
            // today blocks the request, whatever its time.
            Response.Write("Record Already exists.");
            return;
        }

        // Publisher is read only after the same-day check, so a duplicate is rejected before any
        // campaign is chosen.
        Publisher = Request.QueryString["Publisher"];
        #region Campaign Dependent On Publisher Name

        //Channel Wise Campaign
        if (Publisher == "Adclickzone" || Publisher == "CareerNext" || Publisher == "MobTray" || Publisher == "QuBi" || Publisher == "Adcanopus_1009_" || Publisher == "Clicksthrunetwork")
        {
            // Two publisher groups both map to campaign 21 and a third group maps to 20; any other
            // publisher keeps the default Cid of "1".
            Cid = "21";
        }
        else if (Publisher == "Google_sales" || Publisher == "google_Competitor" || Publisher == "Google-Remarketing30-60" || Publisher == "GeoAds")
        {
            Cid = "21";
        }
        else if (Publisher == "PACrossSell" || Publisher == "ADengueCampaign")
        {
            Cid = "20";
        }
        #endregion

        // These defaults name the file record and the call-again type when the request supplies no
        // FileName or CallAgainType.
        string File_Id = "1", FileName = "External Interface", CallAgainType = "External Interface";
        bool isUpdateMaster = true;
        if (Request.QueryString["UpdateMaster"] != null)
        {
            // Only "0" or "false" in any letter case turns updating off; any other value, or no
            // parameter at all, leaves existing master rows updated.
            if (Request.QueryString["UpdateMaster"].ToString() == "0" || Request.QueryString["UpdateMaster"].ToString().ToLower() == "false") //Update master flag is false
            {
                isUpdateMaster = false;
            }
        }

        if (Request.QueryString["FileName"] != null && !string.IsNullOrEmpty(Request.QueryString["FileName"].ToString()))
        {
            // Single quotes are doubled because FileName is placed inside quoted SQL literals
            // below.
            FileName = Request.QueryString["FileName"].ToString().Replace("'", "''");
        }
        if (Request.QueryString["CallAgainType"] != null && !string.IsNullOrEmpty(Request.QueryString["CallAgainType"].ToString()))
        {
            CallAgainType = Request.QueryString["CallAgainType"].ToString().Replace("'", "''");
        }
        if (Request.QueryString["SrNo"] != null)
        {
            SrNo = FunctionClassObj.StringToInt(Request.QueryString["SrNo"].ToString());
        }

        if (Request.QueryString["CallBackDateTime"] != null && IsDate(Request.QueryString["CallBackDateTime"].ToString().Replace("-","/")))
        {
            // A valid callback time becomes a quoted literal with dashes turned into slashes;
            // otherwise the unquoted SQL expression GETDATE() is used. Either form is used only
            // when SetCallBack is 1.
            CallBackDateTime = "'" + Request.QueryString["CallBackDateTime"].ToString().Replace("-", "/").Replace("'", "''") + "'";
        }
        else
        {
            CallBackDateTime = "GETDATE()";
        }

        // The process row may name a custom key column. In that case the request must carry a
        // parameter of that exact name, and its value decides whether a master row already exists.
        PrimaryKey = FunctionClassObj.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + Pid);

        if (PrimaryKey != "")
        {
            if (Request.QueryString[PrimaryKey] == null || Request.QueryString[PrimaryKey].ToString() == "")
            {
                Response.Write("Primary Key Required =" + PrimaryKey);
                return;
            }
            else
            {
                PrimarkyKeyValue = Request.QueryString[PrimaryKey].ToString().Replace("'", "''");
            }
        }
        else
        {
            // With no custom key, the normalised phone number serves as the lookup key.
            PrimaryKey = "Phone_No";
            PrimarkyKeyValue = sPhoneNo;
        }

        if (Request.QueryString["IsFileWise"] != null && FunctionClassObj.StringToInt(Request.QueryString["IsFileWise"].ToString()) == 1)
        {
            // The name is the current date in year-day-month order plus ".ei", so all IsFileWise
            // requests on one day share one file record.
            sFileName = DateTime.Now.ToString("yyyyddMM") + ".ei";
            strQuery = " IF((SELECT Count(File_Id) FROM File_" + Pid + "_Master WHERE File_Name = '" + sFileName + "') > 0) " //If File already Exist then update on the same file.
              + "BEGIN" +
                " UPDATE File_" + Pid + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + sFileName + "' " +
                " SELECT File_Id FROM File_" + Pid + "_Master WHERE File_Name = '" + sFileName + "' " +
              " END " +
              " ELSE " + //Create new file for that instance
                " BEGIN " +
                " INSERT INTO File_" + Pid + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + sFileName + "',GETDATE(),1,0)" +
                " SELECT Scope_Identity() " +
                " END";
            // The batch either reuses an existing file row, clearing its deletion mark, or inserts
            // one and returns its new identity; either way the id comes back as a string.
            File_Id = FunctionClassObj.ExecuteScalarString(strQuery);
        }
        else
        {
            strQuery = " IF((SELECT Count(File_Id) FROM File_" + Pid + "_Master WHERE File_Name = '" + FileName + "') > 0) " //If File already Exist then update on the same file.
                    + "BEGIN" +
                      " UPDATE File_" + Pid + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + FileName + "' " +
                      " SELECT File_Id FROM File_" + Pid + "_Master WHERE File_Name = '" + FileName + "' " +
                    " END " +
                    " ELSE " + //Create new file for that instance
                      " BEGIN " +
                      " INSERT INTO File_" + Pid + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + FileName + "',GETDATE(),1,0)" +
                      " SELECT Scope_Identity() " +
                      " END";
            File_Id = FunctionClassObj.ExecuteScalarString(strQuery);
        }

        #region Querystring Queries To Submit Record To Master,Campaign Mapping,SMS Log
        string ForURL = Request.Url.Query;
        // Substring(1) drops the leading '?'; the earlier PhoneNo check means the query is never
        // empty here. Each pair is URL-decoded after splitting on '&'.
        string[] UrlValues = ForURL.Substring(1).Split('&').Select(s => Server.UrlDecode(s)).ToArray();
        string ForBody = Request.Form.ToString();
        // An empty form body yields one empty entry, which the loops below skip because it holds
        // no '='.
        string[] BodyValues = ForBody.Split('&').Select(s => Server.UrlDecode(s)).ToArray();
        string[] Values = new string[UrlValues.Length + BodyValues.Length];
        UrlValues.CopyTo(Values, 0);
        // Query pairs come first and body pairs after them, so both sources feed the same column
        // and placeholder loops.
        BodyValues.CopyTo(Values, UrlValues.Length);

        int isDNC = 0;
        //Check is Phone No DNC or Not
        DataTable dtDNC = FunctionClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
        // The DNC lookup runs only when Company_Setup names a table and field and the process has
        // Check_DNC = 1; only the first setup row is used.
        if (dtDNC.Rows.Count > 0 && FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + Pid) == 1) //DND Table Name && DND Phonenumber field Is Set
        {
            // A number counts as DNC only if that table holds it with Opstype 'A'; the 0 or 1
            // result is stored in SAN_DNC.
            if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM " + dtDNC.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + dtDNC.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + sPhoneNo + "'") == 1)
            {
                isDNC = 1;
            }
        }

        // The insert branch runs when no master row has this key value. When the key is Phone_No,
        // it also runs if the process sets Duplicate_No_In_Process to 1, so repeat numbers then
        // get new rows.
        strQuery = "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT " + PrimaryKey + " FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + "= '" + PrimarkyKeyValue + "') " +
                   (PrimaryKey == "Phone_No" ? " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + Pid + ") = 1" : "")+ //DUPLICATE CHECK
                   " BEGIN INSERT INTO Process_" + Pid + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC";
        // Column and value lists are grown in step: the fixed columns come first, then one entry
        // per remaining request field.
        string strValues = ") VALUES(GETDATE(),'" + FileName + "','" + sPhoneNo + "'," + isDNC;

        foreach (string sVal in Values)
        {
            // The split is limited to two parts, so an '=' inside a value stays in the value.
            string[] split = sVal.Split(new char[] { '=' }, 2);
            // Control parameters are skipped. Every other pair, including Publisher and the custom
            // key field, becomes a master column of the same name.
            if (split.Length > 1 && split[0].ToString().ToUpper() != "REQUESTFOR" && split[0].ToString().ToUpper() != "CALLBACKDATETIME"
                && split[0].ToString().ToUpper() != "SRNO" && split[0].ToString().ToUpper() != "MODULE" && split[0].ToString().ToUpper() != "ACTION"
                && split[0].ToString().ToUpper() != "USERNAME" && split[0].ToString().ToUpper() != "PASSWORD" && split[0].ToString().ToUpper() != "PHONENO"
                && split[0].ToString().ToUpper() != "CID" && split[0].ToString().ToUpper() != "PID" && split[0].ToString().ToUpper() != "SETCALLBACK"
                && split[0].ToString().ToUpper() != "SENDAUTOSMS" && split[0].ToString().ToUpper() != "SMSTEMPLATEID" && split[0].ToString().ToUpper() != "ISFILEWISE"
                && split[0].ToString().ToUpper() != "UPDATEMASTER" && split[0].ToString().ToUpper() != "FILENAME" && split[0].ToString().ToUpper() != "CALLAGAINTYPE")
            {
                // Names are bracketed with ']' doubled; ';' and single quotes are stripped from
                // both names and values.
                strQuery += ",[" + split[0].ToString().Replace(";", "").Replace("'", "").Replace("]", "]]") + "]";
                strValues += ",'" + split[1].ToString().Replace(";", "").Replace("'", "") + "'";
            }
        }
        // SCOPE_IDENTITY is captured inside the insert branch, so @Master_Id holds the new row's
        // id for the mapping step.
        strQuery += strValues + "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";


        if (isUpdateMaster == true)
        {
            // The update branch refreshes file name, insert date, DNC flag and phone, then sets
            // the same request columns the insert would write.
            strQuery += " ELSE " +
               " BEGIN UPDATE Process_" + Pid + "_Master SET SAN_FileName = '" + FileName + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + isDNC + ",Phone_No='" + sPhoneNo + "'";
            foreach (string sVal in Values)
            {
                string[] split = sVal.Split(new char[] { '=' }, 2);
                if (split.Length > 1 && split[0].ToString().ToUpper() != "REQUESTFOR" && split[0].ToString().ToUpper() != "CALLBACKDATETIME"
                    && split[0].ToString().ToUpper() != "SRNO" && split[0].ToString().ToUpper() != "MODULE" && split[0].ToString().ToUpper() != "ACTION"
                    && split[0].ToString().ToUpper() != "USERNAME" && split[0].ToString().ToUpper() != "PASSWORD" && split[0].ToString().ToUpper() != "PHONENO"
                    && split[0].ToString().ToUpper() != "CID" && split[0].ToString().ToUpper() != "PID" && split[0].ToString().ToUpper() != "SETCALLBACK"
                    && split[0].ToString().ToUpper() != "SENDAUTOSMS" && split[0].ToString().ToUpper() != "SMSTEMPLATEID" && split[0].ToString().ToUpper() != "ISFILEWISE"
                    && split[0].ToString().ToUpper() != "UPDATEMASTER" && split[0].ToString().ToUpper() != "FILENAME" && split[0].ToString().ToUpper() != "CALLAGAINTYPE")
                {
                    strQuery += ",[" + split[0].ToString().Replace(";", "").Replace("'", "").Replace("]", "]]") + "] = '" + split[1].ToString().Replace(";", "").Replace("'", "") + "'";
                }
            }
            // After updating, the existing row's Master_Id is read by the same key so the mapping
            // step has an id.
            strQuery += " WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue + "';" +
                " SELECT @Master_Id = Master_Id FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue + "'; END ";
        }
        else
        {
            // Without updating, the existing row is left unchanged and only its id is read.
            strQuery += " ELSE SELECT @Master_Id = Master_Id FROM Process_" + Pid + "_Master WHERE " + PrimaryKey + " = '" + PrimarkyKeyValue + "'; ";
        }
        // A mapping keyed by customer, campaign and file is inserted with zero counters, and its
        // callback fields are filled only when SetCallBack is 1. Otherwise the existing row is
        // reset: Dialed is set to 0, connection fields are cleared and Call_Again_Time is set. A
        // positive SrNo targets the row by SrNo instead of customer.
        strQuery += " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + Pid + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + Cid + " AND File_Id = " + FunctionClassObj.StringToInt(File_Id) + ")"
        //Not Existing CallBack
            + " INSERT INTO Campaign_" + Pid + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type) "
            + " Values(" + Cid + ",@Master_Id,0,0,0,0," + FunctionClassObj.StringToInt(File_Id) + (FunctionClassObj.StringToInt(Convert.ToString(Request.QueryString["SetCallBack"])) == 1 ? ",'" + sPhoneNo + "'," + CallBackDateTime + ",'" + CallAgainType + "'" : ",NULL,NULL,NULL") + ") "
          //Already Exising CallBack
            + " ELSE UPDATE Campaign_" + Pid + "_Mapping SET Dialed = 0,Call_Again_Time = " + (FunctionClassObj.StringToInt(Convert.ToString(Request.QueryString["SetCallBack"])) == 1 ? CallBackDateTime : "null") + ",Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id = " + Cid + (SrNo > 0 ? " AND SrNo=" + SrNo : " AND Customer_Id = @Master_Id ") + " AND File_Id = " + FunctionClassObj.StringToInt(File_Id) + ";";

        // Appending SELECT @Master_Id makes the whole batch return the master id; a result below 1
        // writes no response text at all.
        int rtval = FunctionClassObj.ExecuteScalar(strQuery + "SELECT @Master_Id");

        if (rtval >= 1)
        {
            //SEND SMS
            if (Request.QueryString["SendAutoSMS"] != null && Request.QueryString["SMSTemplateId"] != null)
            {
                // An unknown or empty template skips the SMS but still ends with "Success".
                string ConmunicationTemplateSingle = FunctionClassObj.ExecuteScalarString("SELECT Template_Text FROM Template_Master WHERE Template_Id = '" + Request.QueryString["SMSTemplateId"].ToString().Replace("'", "''") + "'");
                if (!string.IsNullOrEmpty(ConmunicationTemplateSingle))
                {
                    #region Branch Details for SMS
                    // Branch details come through the master row's Branch_Id; if no branch
                    // matches, the branch placeholders stay in the text.
                    DataTable dtBranchDetails = FunctionClassObj.GetData("SELECT [Branch_Name],[Contact_Person],[Branch_Address],[Branch_PhoneNo],[Branch_EmailId] FROM Branch_Master JOIN Process_" + Pid + "_Master ON Process_" + Pid + "_Master.Branch_Id = Branch_Master.Branch_Id WHERE Master_Id = '" + rtval + "'");
                    if (dtBranchDetails.Rows.Count > 0)
                    {
                        ConmunicationTemplateSingle = ConmunicationTemplateSingle.Replace("<<Branch_Name>>", dtBranchDetails.Rows[0]["Branch_Name"].ToString());
                        ConmunicationTemplateSingle = ConmunicationTemplateSingle.Replace("<<Branch_Contact_Person>>", dtBranchDetails.Rows[0]["Contact_Person"].ToString());
                        ConmunicationTemplateSingle = ConmunicationTemplateSingle.Replace("<<Branch_Address>>", dtBranchDetails.Rows[0]["Branch_Address"].ToString());
                        ConmunicationTemplateSingle = ConmunicationTemplateSingle.Replace("<<Branch_PhoneNo>>", dtBranchDetails.Rows[0]["Branch_PhoneNo"].ToString());
                        ConmunicationTemplateSingle = ConmunicationTemplateSingle.Replace("<<Branch_EmailId>>", dtBranchDetails.Rows[0]["Branch_EmailId"].ToString());
                    }
                    #endregion
                    // Every request field can fill a <<Key>> placeholder. For example, Amount=500
                    // turns <<Amount>> into 500.
                    foreach (string vals in Values)
                    {
                        string[] splitvalues = vals.Split(new char[] { '=' }, 2);
                        // This exclusion list is not the column list: it also drops CAMPAIGN and
                        // PROCESS, but keeps fields such as SRNO, CID and FILENAME available as
                        // placeholders.
                        if (splitvalues.Length > 1 && splitvalues[0].ToString().ToUpper() != "MODULE" && splitvalues[0].ToString().ToUpper() != "ACTION"
                            && splitvalues[0].ToString().ToUpper() != "USERNAME" && splitvalues[0].ToString().ToUpper() != "PASSWORD" && splitvalues[0].ToString().ToUpper() != "PHONENO"
                            && splitvalues[0].ToString().ToUpper() != "CAMPAIGN" && splitvalues[0].ToString().ToUpper() != "PROCESS" && splitvalues[0].ToString().ToUpper() != "SETCALLBACK"
                            && splitvalues[0].ToString().ToUpper() != "SENDAUTOSMS" && splitvalues[0].ToString().ToUpper() != "SMSTEMPLATEID" && splitvalues[0].ToString().ToUpper() != "ISFILEWISE" && splitvalues[0].ToString().ToUpper() != "CALLAGAINTYPE")
                        {
                            ConmunicationTemplateSingle = ConmunicationTemplateSingle.Replace("<<" + splitvalues[0].ToString().Replace(";", "").Replace("'", "") + ">>", splitvalues[1].ToString().Replace(";", "").Replace("'", ""));
                        }
                    }
                    // The SMS is sent with the process's Authentication_String, to the normalised
                    // number.
                    string retValApi = FunctionClassObj.SendSMS(FunctionClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + Pid + "'"), sPhoneNo, ConmunicationTemplateSingle);
                    // The send result is logged together with the final text under the source
                    // label "External API".
                    FunctionClassObj.generateSMSLog(sPhoneNo, ConmunicationTemplateSingle, retValApi, "External API", Pid);
                }
            }
            Response.Write("Success");
        }
        #endregion
    }

    /// <summary>
    /// Returns true when the part before the first space splits on '/' into exactly three parts
    /// that form a valid DateTime. The third part is used as the year, the first as the month and
    /// the second as the day.
    /// </summary>
    public bool IsDate(string sDate)
    {
        if (sDate.Trim() == "")
        {
            return false;
        }		// return false if sDate is Empty
        // A space at index 0 is not cut, because only a positive index triggers the Substring.
        if (sDate.IndexOf(' ') > 0)
            sDate = sDate.Substring(0, sDate.IndexOf(' '));

        string[] sArray = sDate.Split('/');
        if (sArray.GetLength(0) != 3)
        {
            return false;		// return false if not in format DD/MM/YYYY
        }
        else
        {
            bool isdate = true;
            try
            {
                // Constructing the DateTime is the validity test: a first part of 13 is out of the
                // month range, so the constructor throws and the catch returns false.
                new DateTime(
                FunctionClassObj.StringToInt(sArray[2]),
                FunctionClassObj.StringToInt(sArray[0]),
                FunctionClassObj.StringToInt(sArray[1]));
            }
            catch
            {
                isdate = false;
            }
            return isdate;
        }
    }
}
