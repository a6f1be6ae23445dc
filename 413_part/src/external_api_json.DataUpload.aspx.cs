/*
 * Accepts a JSON upload of up to 300 contact records and writes each one into a process's master
 * table and a campaign's mapping table. The raw request body is read once and deserialized twice:
 * as a CLS_DATAUPLOAD to check the auth key, and as a dynamic object for every other field. The
 * process and campaign are checked first, and then one file record is fetched or created for the
 * current day. Each record then gets its own SQL batch that inserts or updates the master row and
 * the mapping row, and the mapping row's SrNo is reported back. Validation errors stop the upload
 * at the failing record, and records already sent to the database stay written.
 */
using Newtonsoft.Json;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;

public partial class external_api_json1 : System.Web.UI.Page
{


    /// <summary>
    /// Reports every outcome through SetResponse and returns nothing, and it is called once per
    /// record on success. An empty body ends without any response being set.
    /// </summary>
    public void DATAUPLOAD()
    {
        string Body = "";
        try
        {
            ResponseMessage response = new ResponseMessage();
            using (StreamReader inputStream = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                Body = inputStream.ReadToEnd();
                if (Body != "")
                {
                    // The typed object is used only for AuthKey, so authentication fails before
                    // any record field is checked.
                    CLS_DATAUPLOAD Request = JsonConvert.DeserializeObject<CLS_DATAUPLOAD>(Body);

                    if (!CheckAuthantication(Request.AuthKey))
                    {
                        SetResponse<string>("Authantication Failed", "AT1001");
                        return;
                    }
                    #region InputParsing and Varaible Declaration
                    // Dynamic access lets each record carry whatever columns the process defines,
                    // which are looked up by name further down.
                    dynamic jsonObj = JsonConvert.DeserializeObject(Body);
                    dynamic data = jsonObj["data"];
                    int dataCount = data.Count;
                    string pname = string.Empty;
                    string CampaignName = string.Empty;
                    // The limit is checked before process or campaign, so an oversized batch is
                    // rejected even if those are invalid.
                    if (dataCount > 300)
                    {
                        SetResponse<string>("Data count can't be greater than 300", "6001");
                        return;
                    }
                    // If the "process" or "campaign" key is absent, calling ToString on the null
                    // dynamic throws, and the catch block reports it with code 400.
                    if (!string.IsNullOrEmpty(jsonObj["process"].ToString()))
                    {
                        pname = jsonObj["process"].ToString();
                    }
                    else
                    {
                        SetResponse<string>("Process Required", "1001");
                        return;
                    }
                    if (!string.IsNullOrEmpty(jsonObj["campaign"].ToString()))
                    {
                        CampaignName = jsonObj["campaign"].ToString();
                    }
                    else
                    {
                        SetResponse<string>("campaign name Required", "1003");
                        return;
                    }
                    // MOrderId, FileName and Fields carry SQL fragments between the column loop
                    // and the batch builder. Source is written as SAN_FileName, and CallAgainDate
                    // holds a SQL literal ("NULL", "GETDATE()" or a date), not a C# date.
                    string Fid = "1", Source = "External Interface", CallAgainDate = "NULL", MOrderId = string.Empty, FileName = string.Empty, Fields = string.Empty, Values = string.Empty, AgentId = "1", EDate = string.Empty;
                    Boolean Insert = true;
                    #endregion
                    // The process id is also spliced into table names such as
                    // Process_{PId}_Master, so later queries depend on this lookup succeeding.
                    string PId = func.ExecuteScalarString("Select pid from Process where pid = '" + pname.Replace("'", "''") + "'");
                    if (string.IsNullOrEmpty(PId))
                    {
                        SetResponse<string>("Process does not exist!!", "2001");
                        return;
                    }
                    // The campaign must belong to the resolved process: a campaign id that exists
                    // only under another process gives error 2002.
                    string CId = func.ExecuteScalarString("select Campaign_id from Campaign_Master where Campaign_id='" + CampaignName.Replace("'", "''") + "' and Process_Id='" + PId + "'");
                    if (string.IsNullOrEmpty(CId))
                    {
                        SetResponse<string>("Campaign does not exist or not under the provided Process!!", "2002");
                        return;
                    }

                    // AgentId is set to "1" above, so this test depends only on how
                    // func.StringToInt converts that string.
                    if (AgentId != null && func.StringToInt(AgentId.ToString()) == 1)
                    {
                        // External Interface file record handling
                        EDate = DateTime.Now.ToString("yyyyddMM") + ".ei";                        
                        // The batch returns the File_Id of today's file record, which the EDate
                        // name identifies. If that record exists, it is refreshed and un-marked
                        // for deletion. Otherwise a new record is inserted and SCOPE_IDENTITY()
                        // returns its id. Every record in this upload is mapped under that one
                        // Fid.
                        string IsFileExist = " IF((SELECT Count(File_Id) FROM File_" + PId + "_Master WHERE File_Name = '" + EDate + "') > 0) BEGIN" +
                            "    UPDATE File_" + PId + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + EDate + "' " +
                            "  SELECT File_Id FROM File_" + PId + "_Master WHERE File_Name = '" + EDate + "'" +
                            "  END" +
                            "  ELSE" +
                            "    BEGIN" +
                            "     INSERT INTO File_" + PId + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + EDate + "',GETDATE(),1,0)" +
                            "    SELECT Scope_Identity()" +
                            "   END";
                        Fid = func.ExecuteScalarString(IsFileExist);
                    }
                    // Column 0 of each row is used as a field name in the record, and column 1 is
                    // a type text that is searched for "Date" or "Decimal".
                    DataTable DFields = GetFields(PId, "Master"); // table data

                    for (int i = 0; i < dataCount; i++)
                    {
                        string Phone_No = string.Empty;
                        Regex r = new Regex("[\\d]");
                        // Reset for each record so that a callback date from the previous record
                        // is not carried over.
                        CallAgainDate = "NULL";
                        #region SpecialFields
                        if (!string.IsNullOrEmpty(data[i].PhoneNo.ToString()))
                        {
                            if (!func.IsPhoneNo(data[i].PhoneNo.ToString()))
                            {
                                SetResponse<string>("Invalid Phone Number!!", "1022");
                                return;
                            }
                            // IsMatch on "[\d]" is true as soon as the string contains one digit.
                            if (!r.IsMatch(data[i].PhoneNo.ToString()))
                            {
                                SetResponse<string>("Phone Number should be numeric", "1022");
                                return;
                            }
                            Phone_No = data[i].PhoneNo.ToString();
                        }
                        else
                        {
                            SetResponse<string>("Phone Number required!!", "1021");
                            return;
                        }
                        // Numbers of 10 characters or fewer are used as given. Longer ones go to
                        // func.SubString with start Length − 10 and length 10, so "919876543210"
                        // (12 characters) gives start 2 and length 10.
                        if (Phone_No.ToString().Length < 11)
                        {
                            Values = Phone_No.ToString().Replace("'", "''");
                        }
                        else
                        {
                            Values = func.SubString(Phone_No.ToString(), Phone_No.ToString().Length - 10, 10).Replace("'", "''");
                        }

                        // Queried again for each record. An empty result makes Phone_No, with its
                        // trimmed value, act as the lookup key.
                        string PrimaryKey = func.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + PId);
                        string PkVal = string.Empty;
                        if (PrimaryKey != "")
                        {
                            // The key column's value is read from the record by the name stored
                            // for the process. A missing value gives error 1020 and stops the
                            // whole upload.
                            PkVal = data[i][PrimaryKey];
                            if (string.IsNullOrEmpty(PkVal))
                            {
                                SetResponse<string>("Primary Key '" + PrimaryKey + "' value not found", "1020");
                                return;
                            }
                            PkVal = PkVal.Replace("'", "''");
                        }
                        else
                        {
                            PrimaryKey = "Phone_No";
                            PkVal = Values;
                        }

                        // An invalid date is ignored and leaves CallAgainDate as "NULL", not an
                        // error.
                        if (data[i].CallBackDateTime != null)
                        {
                            if (func.IsDate(data[i].CallBackDateTime.ToString()))
                            {
                                CallAgainDate = func.DateToMDYWithNull(data[i].CallBackDateTime.ToString());
                            }
                        }

                        // SetCallBack "1" without a valid CallBackDateTime schedules the callback
                        // for the moment of the write, and an explicit date wins.
                        if (data[i].SetCallBack != null)
                        {
                            if (data[i].SetCallBack.ToString() == "1" && CallAgainDate == "NULL")
                            {
                                CallAgainDate = "GETDATE()";
                            }
                        }
                        #endregion

                        // Builds three parallel fragments that must stay in the same column order:
                        // Fields is ",col='v'" pairs for the UPDATE, FileName is the ",col" INSERT
                        // column list, and MOrderId is the matching ",'v'" values. For Name
                        // (varchar) "Ann" and DOB (Date) "", this gives ",Name='Ann',DOB=NULL",
                        // ",Name,DOB" and ",'Ann',NULL".
                        for (int j = 0; DFields.Rows.Count > j; j++)
                        {
                            string FieldValue = data[i][DFields.Rows[j][0]];
                            bool isDate = DFields.Rows[j][1].ToString().Contains("Date");
                            if (isDate == true && data[i][DFields.Rows[j][0]] == "")
                            {
                                #region SetNull
                                Fields = Fields + "," + DFields.Rows[j][0] + "=NULL";
                                FileName += "," + DFields.Rows[j][0];
                                MOrderId += ",NULL";
                                #endregion
                            }
                            else
                            {
                                // The flag is reused for the Decimal test, and empty Date and
                                // Decimal values both become NULL rather than ''.
                                isDate = DFields.Rows[j][1].ToString().Contains("Decimal");
                                if (isDate == true && data[i][DFields.Rows[j][0]] == "")
                                {
                                    #region SetNull
                                    Fields = Fields + "," + DFields.Rows[j][0] + "=NULL";
                                    FileName += "," + DFields.Rows[j][0];
                                    MOrderId += ",NULL";
                                    #endregion
                                }
                                else if (string.IsNullOrEmpty(FieldValue) == false)
                                {
                                    #region AddField
                                    Fields += "," + DFields.Rows[j][0] + "='" + Convert.ToString(data[i][DFields.Rows[j][0]]).Replace("'", "''") + "'";
                                    FileName += "," + DFields.Rows[j][0];
                                    MOrderId += ",'" + Convert.ToString(data[i][DFields.Rows[j][0]]).Replace("'", "''") + "'";
                                    #endregion
                                }
                            }

                        }


                        int CheckDNC = 0;
                        // Only the first configured row is used for the do-not-call lookup, and
                        // only when the process has Check_DNC = 1. The trimmed phone number is
                        // matched against rows with Opstype 'A'.
                        DataTable DNCTable = func.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
                        if (DNCTable.Rows.Count > 0 && func.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + PId) == 1)
                        {
                            if (func.ExecuteScalar("SELECT 1 FROM " + DNCTable.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + DNCTable.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + Values + "'") == 1)
                            {
                                CheckDNC = 1;
                            }
                        }
                        // The master row is inserted when no row has this key value. When the key
                        // is Phone_No and the process allows duplicate numbers, the OR forces an
                        // insert even for an existing number. @Master_Id takes the new identity.
                        string SQl = "DECLARE @Master_Id Int,@SrNo Int; IF NOT EXISTS(SELECT " + PrimaryKey + " FROM Process_" + PId + "_Master WHERE " + PrimaryKey + "= '" + PkVal + "') " + (PrimaryKey == "Phone_No" ? " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + PId + ") = 1" : "") + " BEGIN INSERT INTO Process_" + PId + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC"
                            + FileName + ") VALUES(GETDATE(),'" + Source + "','" + Values + "'," + CheckDNC + "";

                        SQl += MOrderId + "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";

                        // Insert is always true here, so an existing row is updated in place with
                        // the current fields, and its Master_Id is read back for the mapping step.
                        if (Insert)
                        {
                            SQl += " ELSE " + "BEGIN UPDATE Process_" + PId + "_Master SET SAN_FileName = '" + Source + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + CheckDNC + ",Phone_No='" + Values + "'" + Fields + ""
                                + " WHERE " + PrimaryKey + " = '" + PkVal + "';" + " SELECT @Master_Id = Master_Id FROM Process_" + PId + "_Master WHERE " + PrimaryKey + " = '" + PkVal + "'; END";
                        }
                        // Kept as a SQL literal: a quoted string when the record has AgentName,
                        // otherwise the bare word NULL.
                        string AgentName = "NULL";
                        if (data[i]["AgentName"] != null)
                        {
                            AgentName = "'" + data[i]["AgentName"].ToString().Replace("'", "''") + "'";
                        }
                        // One mapping row exists per campaign, customer and file. A new row starts
                        // undialed with zero attempts. An existing row is reset for redialing, and
                        // it changes Call_Again_Time and Agent_Id only when values were supplied.
                        SQl += " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + PId + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + CId + " AND File_Id = " + func.StringToInt(Fid) + ") "
                            + " BEGIN INSERT INTO Campaign_" + PId + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Agent_Id)  Values(" + CId + ",@Master_Id,0,0,0,0,"
                            + func.StringToInt(Fid) + ",'" + Values + "'," + CallAgainDate + "," + AgentName + ") SELECT @SrNo=SCOPE_IDENTITY()"
                            + " END ELSE "
                            + "  UPDATE Campaign_" + PId + "_Mapping SET Dialed = 0,Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL " + (CallAgainDate != "NULL" ? ",Call_Again_Time=" + CallAgainDate : "") +
                            (AgentName != "NULL" ? ",Agent_Id=" + AgentName : "")
                            + " WHERE Campaign_Id = " + CId + " AND Customer_Id = @Master_Id  AND File_Id = " + func.StringToInt(Fid) + "; SELECT @SrNo=SrNo from Campaign_" + PId + "_Mapping WHERE Campaign_Id = " + CId + " AND Customer_Id = @Master_Id AND File_Id = " + func.StringToInt(Fid) + "";

                        // ISNULL makes the batch return 1 when @SrNo was not set, so a write that
                        // yields no SrNo still counts as success.
                        int SNo = func.ExecuteScalar(SQl + "SELECT ISNULL( @SrNo,'1')");
                        if (SNo >= 1)
                        {
                            #region
                            SetResponse("200", "success", SNo.ToString());
                            // The fragments accumulate with +=, so they are cleared after each
                            // record. Without this, the next record's SQL would repeat this
                            // record's columns.
                            SQl = string.Empty; MOrderId = string.Empty; Fields = string.Empty; FileName = string.Empty;
                            #endregion
                        }
                        else
                        {
                            SetResponse<string>("Not-Inserted", "400");
                            // Cleared on this path as well, so a failed record does not leak its
                            // columns into the next one.
                            SQl = string.Empty; MOrderId = string.Empty; Fields = string.Empty; FileName = string.Empty;
                        }
                    }
                }
            }
            #region TryFishy
        }
        catch (Exception ex)
        {
            // Any exception, including a SQL error partway through the loop, is reported with its
            // message and code 400. Records already written are not rolled back.
            SetResponse<string>(ex.Message.ToString(), "400");
            #endregion
        }
    }
}
