/*
 * Handles an external request that adds or refreshes one contact for a process and campaign,
 * writing it to that process's master table and campaign mapping table. INSERTRECORD logs and
 * parses the JSON body held in content, validates the process id, campaign id and phone number,
 * then runs a file-row query to obtain a File_Id. It builds column lists from GetFields, checks
 * the number against a do-not-call table, and sends one SQL batch that inserts or updates the
 * master row and the mapping row and returns the master id. Outcomes are reported through
 * SetResponse, with exception messages sent under code 400.
 */
using Newtonsoft.Json;
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class API_PAGE : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Reads the request body from the content field, so content must hold the JSON before the
    /// call. The response is written through SetResponse rather than returned.
    /// </summary>
    public void INSERTRECORD()
    {
        try
        {
            var result = new ResponseMessage();

            // When the body is an empty string, nothing runs, not even the request log.
            if (content != "")
            {
                // Logs the raw body as a request entry before parsing, so a body that fails to
                // deserialize is still recorded.
                API_LOG("InsertRecord", content, "Req", "", "");

                // Deserialize to dynamic J-Object
                var jObj = JsonConvert.DeserializeObject<dynamic>(content);

                string ProcessId, CampaignId;
                string sCustomerPhoneNo = string.Empty;
                string sFileIdSet = string.Empty;
                string sInsertFileQuery = string.Empty;

                string sFileName = string.Empty;
                int iSrNo;
                string sPhoneNoField;
                string CallBackDateTime, sCallBackType;
                string SetCallBack, sUpdateMaster, sFileNameValue, sCallAgainType;

                // Process_ID, Campaign_ID and phoneNo are read without null checks, so a missing
                // key throws and ends in the catch with code 400. The keys read with ?. become
                // null when absent.
                ProcessId = jObj["Process_ID"].ToString();
                CampaignId = jObj["Campaign_ID"].ToString();
                sPhoneNoField = jObj["phoneNo"].ToString();
                iSrNo = Convert.ToInt32(jObj["SrNo"]);
                sUpdateMaster = jObj["updatemaster"]?.ToString();
                CallBackDateTime = jObj["CallBackDateTime"]?.ToString();
                sFileNameValue = jObj["file_name"]?.ToString();
                sCallAgainType = jObj["CallAgainType"]?.ToString();
                SetCallBack = jObj["SetCallBack"]?.ToString();

                string sIsFileWise = jObj["IsFileWise"]?.ToString();
                string sFileWiseName = string.Empty, UpdatecontactQueryMaster = string.Empty;

                // The checks run in a fixed order and only the first failing one sets a response.
                // Because they form one else-if chain, the database work below runs only when
                // every check passes.
                if (string.IsNullOrEmpty(ProcessId))
                {
                    SetResponse("PId Required", "1001");
                    return;
                }
                else if (FunctionClassObj.StringToInt(ProcessId.ToString()) <= 0)
                {
                    SetResponse("PId should be numeric and greater than zero Required !!", "1003");
                }
                else if (string.IsNullOrEmpty(CampaignId))
                {
                    SetResponse("CId Required !!", "1004");
                    return;
                }
                else if (FunctionClassObj.StringToInt(CampaignId.ToString()) <= 0)
                {
                    SetResponse("Cid should be numeric and greater than zero Required !!", "1019");

                }
                else if (string.IsNullOrEmpty(sPhoneNoField))
                {
                    SetResponse("PhoneNo Required", "1020");
                    return;
                }
                else if (!IsPhoneNo(Convert.ToString(sPhoneNoField)))
                {
                    SetResponse("Invalid Phone No.", "1022");
                }
                else
                {
                    sCustomerPhoneNo = string.Empty;
                    // A number shorter than 11 characters is kept as given. A longer one passes
                    // start Length-10 and length 10 to SubString, so a 12-character value starts
                    // at index 2 and keeps its last ten characters.
                    if (sPhoneNoField.ToString().Length < 11)
                    {
                        sCustomerPhoneNo = sPhoneNoField.ToString();

                    }
                    else
                    {
                        sCustomerPhoneNo = FunctionClassObj.SubString(sPhoneNoField.ToString(), sPhoneNoField.ToString().Length - 10, 10);
                    }
                    // These are the defaults used when the body gives no file_name or
                    // CallAgainType. sFileIdSet is replaced by the result of the file query below
                    // in both branches.
                    sFileIdSet = "1";
                    sFileName = "External Interface";
                    sCallBackType = "External Interface";
                    bool SetCallBackBool = true;
                    string sProcessIdQuery = ProcessId;
                    // An updatemaster value of "0" or any casing of "false" turns off updating an
                    // existing master row. Any other value, or no key at all, leaves updating on.
                    if (sUpdateMaster != null)
                    {
                        if (sUpdateMaster.ToString() == "0" || sUpdateMaster.ToString().ToLower() == "false")
                        {
                            SetCallBackBool = false;
                        }
                    }
                    if (sFileNameValue != null && !string.IsNullOrEmpty(sFileNameValue.ToString()))
                    {
                        // Single quotes are doubled because this value is placed inside quoted SQL
                        // literals in the file query and the master insert.
                        sFileName = sFileNameValue.ToString().Replace("'", "''");
                    }
                    if (sCallAgainType != null && !string.IsNullOrEmpty(sCallAgainType.ToString()))
                    {
                        sCallBackType = sCallAgainType.ToString().Replace("'", "''");
                    }
                    iSrNo = FunctionClassObj.StringToInt(iSrNo.ToString());
                    // Dashes become slashes before the date check. A valid value is wrapped in
                    // quotes as a SQL literal. A missing or unparseable value becomes the
                    // GETDATE() expression, so the callback time falls back to the database's
                    // current time.
                    if (CallBackDateTime != null && IsDate(CallBackDateTime.ToString().Replace("-", "/")))
                    {
                        CallBackDateTime = "'" + CallBackDateTime.ToString().Replace("-", "/") + "'";
                    }
                    else
                    {
                        CallBackDateTime = "GETDATE()";
                    }

                    // Primary_Key_Field names both the JSON key and the master column that
                    // identify an existing contact. When this lookup gives an empty string,
                    // Phone_No and the trimmed number are used instead.
                    string sPrimaryfield = FunctionClassObj.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + sProcessIdQuery);
                    string sPrimaryvalue = string.Empty;
                    string sMappingCampaignId = string.Empty;

                    if (sPrimaryfield != "")
                    {
                        // The value is read from the JSON key named by Primary_Key_Field and its
                        // quotes are doubled. If the key is missing, Convert.ToString of null
                        // yields an empty string.
                        sPrimaryvalue = Convert.ToString((object)jObj[sPrimaryfield]).Replace("'", "''");
                    }
                    else
                    {
                        sPrimaryfield = "Phone_No";
                        sPrimaryvalue = sCustomerPhoneNo;
                    }

                    sProcessIdQuery = ProcessId.ToString();
                    sMappingCampaignId = CampaignId.ToString();

                    if (sIsFileWise != null && FunctionClassObj.StringToInt(sIsFileWise.ToString()) == 1)
                    {
                        // File-wise mode applies only when IsFileWise parses to 1. The file is
                        // named after today's date in year, day, month order with an .ei suffix,
                        // so all file-wise records from one day share a single File_Id.
                        sFileWiseName = DateTime.Now.ToString("yyyyddMM") + ".ei";
                        // If a file row with this name exists, the query refreshes Updated_On,
                        // clears its deletion mark and returns its File_Id. Otherwise it inserts a
                        // new active row and returns SCOPE_IDENTITY(). Either way the batch yields
                        // one File_Id.
                        sInsertFileQuery = " IF((SELECT Count(File_Id) FROM File_" + sProcessIdQuery + "_Master WHERE File_Name = '" + sFileWiseName + "') > 0)" +
                            " BEGIN" +
                            "    UPDATE File_" + sProcessIdQuery + "_Master " +
                            "SET Updated_On = GETDATE()," +
                            "Mark_for_Deletion = 0 " +
                            "WHERE File_Name = '" + sFileWiseName + "'" +
                            "   SELECT File_Id FROM File_" + sProcessIdQuery + "_Master WHERE File_Name = '" + sFileWiseName + "'" +
                            "   END" +
                            "    ELSE" +
                            "    BEGIN " +
                            "    INSERT INTO File_" + sProcessIdQuery + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion)" +
                            " VALUES('" + sFileWiseName + "',GETDATE(),1,0)" +
                            "    SELECT Scope_Identity()" +
                            "   END";
                        sFileIdSet = FunctionClassObj.ExecuteScalarString(sInsertFileQuery);
                    }
                    else
                    {
                        // This is the same find-or-insert as the file-wise branch, keyed on the
                        // posted file_name or on the default name.
                        sInsertFileQuery = " IF((SELECT Count(File_Id) FROM File_" + sProcessIdQuery + "_Master WHERE File_Name = '" + sFileName + "') > 0)" +
                            " BEGIN" +
                            "    UPDATE File_" + sProcessIdQuery + "_Master " +
                            "SET Updated_On = GETDATE()," +
                            "Mark_for_Deletion = 0 " +
                            "WHERE File_Name = '" + sFileName + "'" +
                            "   SELECT File_Id FROM File_" + sProcessIdQuery + "_Master WHERE File_Name = '" + sFileName + "'" +
                            "   END" +
                            "    ELSE" +
                            "    BEGIN " +
                            "    INSERT INTO File_" + sProcessIdQuery + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion)" +
                            " VALUES('" + sFileName + "',GETDATE(),1,0)" +
                            "    SELECT Scope_Identity()" +
                            "   END";
                        sFileIdSet = FunctionClassObj.ExecuteScalarString(sInsertFileQuery);
                    }

                    // GetFields rows are read as the column name at index 0 and the type text at
                    // index 1. The loop builds three comma-prefixed pieces that are appended after
                    // the fixed columns: SET assignments, a column list and a matching values
                    // list, all kept in the same order.
                    DataTable dtFields = GetFields(sProcessIdQuery, "Master");
                    string sMasterFieldName = string.Empty;
                    string sMasterFieldSet = string.Empty;
                    string sMasterFieldSetUpdate = string.Empty;
                    string sFieldValue;

                    for (int jj = 0; dtFields.Rows.Count > jj; jj++)
                    {
                        // A field whose JSON value is missing or empty is left out of all three
                        // pieces. The exception is a Date or Decimal type whose value is an empty
                        // string, which writes NULL.
                        sFieldValue = jObj[dtFields.Rows[jj][0]];

                        if (dtFields.Rows[jj][1].ToString().Contains("Date") && jObj[dtFields.Rows[jj][0]] == "")
                        {
                            sMasterFieldSetUpdate = sMasterFieldSetUpdate + "," + dtFields.Rows[jj][0] + "=NULL";
                            sMasterFieldSet = sMasterFieldSet + "," + dtFields.Rows[jj][0];
                            sMasterFieldName += ",NULL";
                        }
                        else if (dtFields.Rows[jj][1].ToString().Contains("Decimal") && jObj[dtFields.Rows[jj][0]] == "")
                        {
                            sMasterFieldSetUpdate = sMasterFieldSetUpdate + "," + dtFields.Rows[jj][0] + "=NULL";
                            sMasterFieldSet = sMasterFieldSet + "," + dtFields.Rows[jj][0];
                            sMasterFieldName += ",NULL";
                        }
                        else if (!string.IsNullOrEmpty(sFieldValue))
                        {
                            // Date values must pass IsDate. The first bad one stops the request
                            // with DT100 before the master batch runs, although the file row above
                            // has already been written by then.
                            if (dtFields.Rows[jj][1].ToString().Contains("Date") && jObj[dtFields.Rows[jj][0]] != "")
                            {
                                if (!IsDate(Convert.ToString(jObj[dtFields.Rows[jj][0]])))
                                {
                                    SetResponse("Invalid Date Time " + jObj[dtFields.Rows[jj][0]], "DT100");
                                    return;
                                }

                                // The output of DateToMDYWithNull is placed without added quotes,
                                // so the whole literal comes from that helper.
                                sMasterFieldSetUpdate += "," + dtFields.Rows[jj][0] + "=" + FunctionClassObj.DateToMDYWithNull(Convert.ToString(jObj[dtFields.Rows[jj][0]])) + "";
                                sMasterFieldSet = sMasterFieldSet + "," + dtFields.Rows[jj][0];
                                sMasterFieldName += "," + FunctionClassObj.DateToMDYWithNull(Convert.ToString(jObj[dtFields.Rows[jj][0]])) + "";
                            }
                            else
                            {
                                // Other values are quoted with embedded single quotes doubled, so
                                // it's becomes 'it''s'.
                                sMasterFieldSetUpdate += "," + dtFields.Rows[jj][0] + "='" + Convert.ToString(jObj[dtFields.Rows[jj][0]]).Replace(((char)(39)).ToString(), ((char)(39)).ToString() + ((char)(39)).ToString()) + "'";
                                sMasterFieldSet = sMasterFieldSet + "," + dtFields.Rows[jj][0];
                                sMasterFieldName += ",'" + Convert.ToString(jObj[dtFields.Rows[jj][0]]).Replace(((char)(39)).ToString(), ((char)(39)).ToString() + ((char)(39)).ToString()) + "'";
                            }
                        }
                    }

                    // SAN_DNC is 1 only when Company_Setup names a do-not-call table and phone
                    // column, the process has Check_DNC = 1, and that table holds the trimmed
                    // number with Opstype 'A'. Only the first Company_Setup row is used.
                    int sanDnc = 0;
                    var dncRow = FunctionClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
                    if (dncRow.Rows.Count > 0)
                    {
                        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1" + " AND pid = " + sProcessIdQuery) == 1)
                        {
                            if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM " + dncRow.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + dncRow.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + sCustomerPhoneNo + "'") == 1)
                            {
                                sanDnc = 1;
                            }
                        }
                    }
                    // inserting into master
                    UpdatecontactQueryMaster =
                       "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT " + sPrimaryfield + " FROM Process_" + sProcessIdQuery + "_Master WHERE " + sPrimaryfield + "= '" + sPrimaryvalue + "') "
                       + (sPrimaryfield == "Phone_No" ? " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + sProcessIdQuery + ") = 1" : "")
                       + " BEGIN INSERT INTO Process_" + sProcessIdQuery +
                       "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC" + sMasterFieldSet
                       + ") VALUES(GETDATE(),'" + sFileName + "','" + sCustomerPhoneNo + "'," + sanDnc.ToString() + sMasterFieldName + "); "
                       + "SELECT @Master_Id = SCOPE_IDENTITY(); END ";

                    // updating in master
                    if (SetCallBackBool)
                    {
                        // The insert above runs when no master row matches the primary value. For
                        // Phone_No keys it also runs when the process has Duplicate_No_In_Process
                        // = 1, so repeated numbers each get a new row. This ELSE overwrites the
                        // existing row's file name, insert date, DNC flag, phone and posted
                        // fields.
                        UpdatecontactQueryMaster = UpdatecontactQueryMaster
                            + " ELSE "
                            + " BEGIN UPDATE Process_"
                            + sProcessIdQuery
                            + "_Master SET SAN_FileName = '" + sFileName + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + sanDnc.ToString() + ",Phone_No='" + sCustomerPhoneNo + "'" + sMasterFieldSetUpdate;

                        // The update and the following select both match on the primary value, so
                        // @Master_Id ends up as that existing row's Master_Id.
                        UpdatecontactQueryMaster = UpdatecontactQueryMaster
                            + " WHERE "
                            + sPrimaryfield
                            + " = '" + sPrimaryvalue + "';"
                            + " SELECT @Master_Id = Master_Id FROM Process_" + sProcessIdQuery + "_Master WHERE " + sPrimaryfield + " = '" + sPrimaryvalue + "'; END";

                    }
                    else
                    {
                        // With master updates off, the existing row is left unchanged and only its
                        // Master_Id is fetched for the mapping step.
                        UpdatecontactQueryMaster = UpdatecontactQueryMaster
                            + " ELSE BEGIN SELECT @Master_Id = Master_Id FROM Process_" + sProcessIdQuery + "_Master WHERE " + sPrimaryfield + " = '" + sPrimaryvalue + "'; END";
                    }

                    // inserting campaign data
                    UpdatecontactQueryMaster =
                        UpdatecontactQueryMaster
                        + " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_"
                        + sProcessIdQuery
                        + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = "
                        + sMappingCampaignId
                        + " AND File_Id = "
                        + FunctionClassObj.StringToInt(sFileIdSet) + ")  INSERT INTO Campaign_"
                        + sProcessIdQuery
                        + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type) "
                        + " Values("
                        + sMappingCampaignId
                        + ",@Master_Id,0,0,0,0,"
                        + FunctionClassObj.StringToInt(sFileIdSet)
                        + (FunctionClassObj.StringToInt(System.Convert.ToString(SetCallBack)) == 1 ? (",'" + sCustomerPhoneNo + "',") + CallBackDateTime + ",'" + sCallBackType + "'" : ",NULL,NULL,NULL")
                        + ") ELSE "
                        + " UPDATE Campaign_"
                        + sProcessIdQuery
                        + "_Mapping SET Dialed = 0,Call_Again_Time = " + (FunctionClassObj.StringToInt(System.Convert.ToString(SetCallBack)) == 1 ? CallBackDateTime : "null") + ",Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id = "
                        + sMappingCampaignId + (iSrNo > 0 ? " AND SrNo=" + iSrNo : " AND Customer_Id = @Master_Id ") + " AND File_Id = " + FunctionClassObj.StringToInt(sFileIdSet) + ";";
                    // The whole batch runs in one ExecuteScalar call. Its mapping step inserts a
                    // row for this campaign, master id and File_Id unless one exists, filling the
                    // call-again phone, time and type only when SetCallBack is 1. Otherwise it
                    // resets Dialed and clears Do_Not_Call, Call_Connected and Unique_Id, matching
                    // by SrNo when it is above zero and by customer otherwise. The final SELECT
                    // returns @Master_Id.
                    int iInsertConatct = FunctionClassObj.ExecuteScalar(UpdatecontactQueryMaster + "SELECT @Master_Id");

                    // A returned master id of 1 or more counts as success. Any lower value is
                    // reported as Not-Inserted with code 400.
                    if (iInsertConatct >= 1)
                    {
                        SetResponse("Success", "200");
                    }
                    else
                    {
                        SetResponse("Not-Inserted", "400");
                    }

                }
            }
        }

        catch (Exception ex)
        {
            // Any exception is reported with its message and code 400, including a missing
            // required key or a failed query.
            SetResponse(ex.Message.ToString(), "400");

        }

    }


}
