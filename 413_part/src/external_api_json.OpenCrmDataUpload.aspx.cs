/*
 * Reads a JSON request body, checks its auth key, then loads each entry of its "data" array as a
 * customer record into a process's master table and links that record to a campaign. Before any
 * record is written it checks the process, the campaign and the target extension against the
 * database, and it requires the extension's CRM state to be IDLE. A file row for the current day
 * is found or created, and its id becomes the File_Id of every campaign mapping. For each item one
 * SQL batch upserts the master row and the mapping, and then the extension is pointed at the phone
 * number.
 */
using Newtonsoft.Json;

using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using System.Web;

public partial class external_api_json1 : System.Web.UI.Page
{
    /// <summary>
    /// A failed check calls SetResponse and then returns, so later items are not processed. An
    /// empty body returns without calling SetResponse at all.
    /// </summary>
    public void DATAUPLOADOPENCRM()
    {
        string jsonstring = "";
        try
        {
            ResponseMessage messageinfo = new ResponseMessage();
            using (var reader = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                jsonstring = reader.ReadToEnd();
                if (jsonstring != "")
                {
                    // The typed object is used only to read AuthKey. The same text is parsed again
                    // below as a dynamic object for field access.
                    CLS_DATAUPLOAD_OPENCRM result = JsonConvert.DeserializeObject<CLS_DATAUPLOAD_OPENCRM>(jsonstring);

                    //Authantication Check
                    if (CheckAuthantication(result.AuthKey) == false)
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }
                }
                else
                {
                    return;
                }
                // If "data" is absent, the indexer yields null and .Count throws. The catch block
                // turns that into a 400 response.
                dynamic dataPost = JsonConvert.DeserializeObject<object>(jsonstring);
                int dataCount = dataPost["data"].Count;
                string processId = string.Empty;
                string campaignId = string.Empty;
                string Extention_No = string.Empty;
                // Here "process" is read with ToString, so a missing key throws. "campaign" below
                // goes through Convert.ToString, which turns a missing key into an empty string
                // and so gives the 1003 response instead.
                if (!string.IsNullOrEmpty(dataPost["process"].ToString()))
                {
                    processId = dataPost["process"].ToString();
                }
                else
                {
                    SetResponse("Process Required", "1001");
                    return;
                }

                if (!string.IsNullOrEmpty(Convert.ToString(dataPost["campaign"])))
                {
                    campaignId = dataPost["campaign"].ToString();
                }
                else
                {
                    SetResponse("campaign name Required", "1003");
                    return;
                }
                // When both fields are supplied, Extention_No is used and Agent_Name is ignored.
                if (string.IsNullOrEmpty(Convert.ToString(dataPost["Extention_No"])) && string.IsNullOrEmpty(Convert.ToString(dataPost["Agent_Name"])))
                {
                    SetResponse("Either Agent_Name or Extention_No Required", "1012");
                    return;
                }
                else
                {
                    if (string.IsNullOrEmpty(Convert.ToString(dataPost["Extention_No"])))
                    {
                        string AgentName = Convert.ToString(dataPost["Agent_Name"]);
                        if (!string.IsNullOrEmpty(AgentName))
                        {
                            // If no extension matches the agent name, Extention_No stays empty and
                            // the agent check further down rejects the request with 1024.
                            Extention_No = func.ExecuteScalarString("select Extention_No from Admin_Extention_Master where Agent_Name='" + EscapeSqlText(AgentName) + "'");
                        }
                    }
                    else
                    {
                        Extention_No = dataPost["Extention_No"].ToString();
                    }
                }

                // lifecycleid is fixed at 1, so the daily file block always runs.
                // RejectedProspectCategory starts as "1" but is then replaced by the file id.
                // isList is always true, so the update branch is always appended.
                int lifecycleid = 1;
                string filename = "External Interface";
                string phonenos = string.Empty;
                string columns = string.Empty;
                string updates = string.Empty;
                string PhoneNo = string.Empty;
                string values = string.Empty;
                string RejectedProspectCategory = "1";
                string pbxDidNo = string.Empty;
                bool isList = true;

                // The pid returned here is reused as a suffix in the table names
                // File_<pid>_Master, Process_<pid>_Master and Campaign_<pid>_Mapping.
                string primary_key_field = func.ExecuteScalarString("Select pid from Process where pid = '" + EscapeSqlText(processId) + "'");
                if (string.IsNullOrEmpty(primary_key_field))
                {
                    SetResponse(Extention_No + "Process does not exist!!", "2001");
                    return;
                }

                // The campaign must belong to the validated process, not just exist.
                string campaignid = func.ExecuteScalarString("select Campaign_id from Campaign_Master where Campaign_id='" + EscapeSqlText(campaignId) + "' and Process_Id='" + primary_key_field + "'");
                if (string.IsNullOrEmpty(campaignid))
                {
                    SetResponse("Campaign does not exist or not under the provided Process!!", "2002");
                    return;
                }

                // The extension must have an agent row and a CRM_STATE of IDLE, compared
                // case-insensitively through ToUpper.
                if (func.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + EscapeSqlText(Extention_No) + "'") == "")
                {
                    SetResponse("Agent not login on this extention !!", "1024");
                    return;
                }
                else if (func.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + EscapeSqlText(Extention_No) + "'").ToUpper() != "IDLE")
                {
                    SetResponse("Your Extention is on break OR Call !!", "1029");
                    return;
                }

                if (lifecycleid != null && func.StringToInt(lifecycleid.ToString()) == 1)
                {
                    // The format puts year, then day, then month. This gives one file name per
                    // calendar day, so every call on the same day reuses the same
                    // File_<pid>_Master row.
                    pbxDidNo = DateTime.Now.ToString("yyyyddMM") + ".ei";
                    // If today's row exists, the batch refreshes Updated_On, clears
                    // Mark_for_Deletion and returns its File_Id. Otherwise it inserts the row and
                    // returns the new identity.
                    string fid = "" +
                        " IF((SELECT Count(File_Id) FROM File_" + primary_key_field + "_Master WHERE File_Name = '" + pbxDidNo + "') > 0) " +
                        "BEGIN  " +
                        "  UPDATE File_" + primary_key_field + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + pbxDidNo + "'  " +
                        "  SELECT File_Id FROM File_" + primary_key_field + "_Master WHERE File_Name = '" + pbxDidNo + "'" +
                        "END " +
                        "ELSE  " +
                        "BEGIN  " +
                        "   INSERT INTO File_" + primary_key_field + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + pbxDidNo + "',GETDATE(),1,0)" +
                        "  SELECT Scope_Identity() " +
                        "END";
                    RejectedProspectCategory = func.ExecuteScalarString(fid);
                }
                // Each row gives a field name in column 0 and a type description in column 1. The
                // loop below matches that description against "Date" and "Decimal".
                DataTable dtMasterMeta = GetFields(primary_key_field, "Master");
                for (int i = 0; i < dataCount; i++)
                {
                    string valueObject = string.Empty;
                    // The pattern matches any single digit, so IsMatch only requires at least one
                    // digit somewhere in the value.
                    var regex = new System.Text.RegularExpressions.Regex("[\\d]");
                    if (!string.IsNullOrEmpty(dataPost["data"][i]["PhoneNo"].ToString()))
                    {
                        valueObject = dataPost["data"][i]["PhoneNo"].ToString();
                        if (!func.IsPhoneNo(valueObject))
                        {
                            SetResponse("Invalid Phone Number!!", "1022");
                            return;
                        }

                        if (!regex.IsMatch(valueObject))
                        {
                            SetResponse("Phone Number should be numeric", "1022");
                            return;
                        }
                        phonenos = "" + valueObject ?? "";
                    }
                    else
                    {
                        SetResponse("Phone Number required!!", "1021");
                        return;
                    }
                    // Values of up to 10 characters are kept whole. Longer ones are cut to the
                    // last 10 characters, so a 12-character number keeps the characters from index
                    // 2 onward.
                    if (("" + phonenos ?? "").Length < 11)
                    {
                        PhoneNo = EscapeSqlText("" + phonenos ?? "");
                    }
                    else
                    {
                        PhoneNo = EscapeSqlText(func.SubString(("" + phonenos ?? ""), ("" + phonenos ?? "").Length - 10, 10));
                    }
                    //Finding Primary key field of Process
                    string column = func.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + primary_key_field);

                    string Pk_Value = string.Empty;
                    // If the process defines its own key field, the key value is read from the
                    // item under that field name. Otherwise the normalized phone number serves as
                    // the key in Phone_No.
                    if (column != "")
                    {
                        Pk_Value = EscapeSqlText(Convert.ToString(dataPost["data"][i][column]));
                    }
                    else
                    {
                        column = "Phone_No";
                        Pk_Value = PhoneNo;
                    }

                    // Every fragment starts with a comma so it can follow the fixed columns in the
                    // INSERT and UPDATE. An empty Date or Decimal field becomes NULL. Any other
                    // empty field, and any missing field, is left out, so an update keeps the
                    // stored value.
                    for (int j = 0; dtMasterMeta.Rows.Count > j; j++)
                    {
                        valueObject = dataPost["data"][i][dtMasterMeta.Rows[j][0]];
                        if (dtMasterMeta.Rows[j][1].ToString().Contains("Date") && valueObject == "")
                        {
                            updates = updates + "," + dtMasterMeta.Rows[j][0] + "=NULL";
                            columns = columns + "," + dtMasterMeta.Rows[j][0];
                            values = values + ",NULL";
                        }
                        else if (dtMasterMeta.Rows[j][1].ToString().Contains("Decimal") && valueObject == "")
                        {
                            updates = updates + "," + dtMasterMeta.Rows[j][0] + "=NULL";
                            columns = columns + "," + dtMasterMeta.Rows[j][0];
                            values = values + ",NULL";
                        }
                        else if (!string.IsNullOrEmpty(valueObject))
                        {
                            updates = updates + "," + dtMasterMeta.Rows[j][0] + "='" + EscapeSqlText(valueObject) + "'";
                            columns = columns + "," + dtMasterMeta.Rows[j][0];
                            values = values + ",'" + EscapeSqlText(valueObject) + "'";
                        }
                    }

                    // Only the first Company_Setup row is consulted, and only when the process has
                    // Check_DNC = 1. A row in that table with Opstype 'A' for this number sets
                    // SAN_DNC to 1.
                    int BlackListed = 0;
                    DataTable dtExternalDB = func.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
                    if (dtExternalDB.Rows.Count > 0 && func.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + primary_key_field) == 1)
                    {
                        if (func.ExecuteScalar("SELECT 1 FROM " + dtExternalDB.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + dtExternalDB.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + PhoneNo + "'") == 1)
                        {
                            BlackListed = 1;
                        }
                    }

                    // A new master row is inserted when no row has the key value. When the key is
                    // Phone_No and the process allows duplicate numbers, a row is inserted every
                    // time. @Master_Id is set in either branch.
                    string Query = "DECLARE @Master_Id Int; " +
                        "IF NOT EXISTS(SELECT " + column + " FROM Process_" + primary_key_field + "_Master WHERE " + column + " = '" + Pk_Value + "') " +
                        (column == "Phone_No" ? " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + primary_key_field + ") = 1" : "") +
                        " BEGIN INSERT INTO Process_" + primary_key_field + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC" + columns +
                        ") VALUES(GETDATE(),'" + filename + "','" + PhoneNo + "'," + BlackListed + "" +
                        "" + values + "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";

                    if (isList == true)
                    {
                        Query += " ELSE " +
                        " BEGIN UPDATE Process_" + primary_key_field + "_Master SET SAN_FileName = '" + filename + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + BlackListed +
                        ",Phone_No='" + PhoneNo + "'" + updates + "" +
                        " WHERE " + column + " = '" + Pk_Value + "';" +
                        " SELECT @Master_Id = Master_Id FROM Process_" + primary_key_field + "_Master WHERE " + column + " = '" + Pk_Value + "'; END";
                    }

                    // phonenos briefly holds the query text. It is reassigned from the next item's
                    // PhoneNo at the top of the loop.
                    phonenos = Query;

                    // A new mapping starts with zero attempts and flags. An existing mapping for
                    // the same campaign, customer and file has Dialed, Do_Not_Call, Call_Connected
                    // and Unique_Id reset, so the customer becomes dialable again.
                    Query = phonenos + "" +
                    " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + primary_key_field + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + campaignid + " AND File_Id = " + func.StringToInt(RejectedProspectCategory) + ") " +
                      " INSERT INTO Campaign_" + primary_key_field + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo) " +
                    " Values(" + campaignid + ",@Master_Id,0,0,0,0," + func.StringToInt(RejectedProspectCategory) + ",'" + PhoneNo + "') " +
                    " ELSE " +
                     " UPDATE Campaign_" + primary_key_field + "_Mapping SET Dialed = 0,Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id = " + campaignid + " AND Customer_Id = @Master_Id " +
                    " AND File_Id = " + func.StringToInt(RejectedProspectCategory) + ";";
                    // The trailing SELECT returns @Master_Id, so a value of 1 or more means a
                    // master row was found or created.
                    int InsertStatus = func.ExecuteScalar(Query + "SELECT @Master_Id");
                    if (InsertStatus >= 1)
                    {
                        if (Extention_No != "")
                        {
                            // The extension's API_NO is set to the phone number with spaces
                            // removed, and State is set to 'Manual'.
                            func.ExecuteCommand("update Admin_Extention_Master set API_NO='" + PhoneNo.Replace(" ", "") + "',State='Manual' where Extention_No='" + EscapeSqlText(Extention_No) + "'");
                        }
                        SetResponse("Success", "200");
                        // The fragments build up with concatenation, so both outcomes clear them.
                        // Without this, the next item's SQL would repeat this item's columns.
                        Query = string.Empty;
                        updates = string.Empty;
                        columns = string.Empty;
                        values = string.Empty;
                    }
                    else
                    {
                        SetResponse("Not-Inserted", "400");
                        updates = string.Empty;
                        columns = string.Empty;
                        values = string.Empty;
                    }
                }


            }
            return;
        }
        catch (Exception ex)
        {
            // Any exception, such as malformed JSON, a missing key or a database error, is
            // reported with its message and code 400.
            SetResponse("" + ex.Message.ToString(), "400");
            return;
        }
    }
}
