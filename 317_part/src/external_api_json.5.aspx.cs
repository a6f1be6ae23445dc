/*
 * Loads records from the JSON text in content into a per-process master table, inserting new rows
 * or updating existing ones. It first checks the auth key and that the named process exists, then
 * creates or refreshes a date-named file row. It then walks each entry of the "data" array: it
 * validates and trims the phone number, picks the match key, and builds column lists from
 * GetFields. It also sets a do-not-call flag and runs one upsert batch per record. A failing
 * record stops the loop with an error response, and rows already written by earlier records stay
 * in place.
 */
using System;
using System.Data;
using Microsoft.CSharp;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using Newtonsoft.Json;
using System.Text.RegularExpressions;

public partial class External_API_Json : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    public void DATAUPLOAD_ProcessOnly()
    {
        try
        {
            if (content != "")
            {
                // The typed deserialization is used only for AuthKey. The same text is parsed
                // again below as a dynamic object so that arbitrary field names can be read by
                // key.
                CLS_DATAUPLOAD_ProcessOnly objClass = JsonConvert.DeserializeObject<CLS_DATAUPLOAD_ProcessOnly>(content);

                if (!CheckAuthantication(objClass.AuthKey))
                {
                    SetResponse("Authantication Failed", "AT1001");
                    return;
                }
                dynamic result = JsonConvert.DeserializeObject(content, typeof(object));
                dynamic records = result["data"];
                int CountRecord = records.Count;

                string Process_Id = String.Empty;
                // The process id is read from the top-level "process" property. If it is missing
                // or empty, the request ends before any database work.
                if (!String.IsNullOrEmpty(result["process"].ToString()))
                {
                    Process_Id = result["process"].ToString();
                }
                else { SetResponse("Process Required", "1001"); return; }

                string File_Name = "External Interface", insertValues = String.Empty, insertFields = String.Empty, updateFields = String.Empty, Phone_No = String.Empty, DataOrigin = "1", FileName = String.Empty;
                bool isUpdateAvail = true;
                string Pid = func.ExecuteScalarString("Select pid from Process where pid = '" + Process_Id.Replace("'", "''") + "'");
                if (String.IsNullOrEmpty(Pid))
                {
                    SetResponse("Process does not exist!!", "2001");
                    return;
                }
                // DataOrigin is assigned "1" above, so this block runs whenever StringToInt turns
                // it into 1.
                if (DataOrigin != null && func.StringToInt(DataOrigin.ToString()) == 1)
                {
                    FileName = DateTime.Now.ToString("yyyyddMM") + ".ei";
                    // The batch reuses an existing row with this file name: it sets Updated_On and
                    // clears Mark_for_Deletion. Otherwise it inserts a new active row. Either way
                    // it selects the row's File_Id, but that value is discarded.
                    string FileExistChk = " IF((SELECT Count(File_Id) FROM File_" + Pid + "_Master WHERE File_Name = '" + FileName + "') > 0) " +
                        "BEGIN    UPDATE File_" + Pid +
                        "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + FileName + "'   SELECT File_Id FROM File_" + Pid +
                        "_Master WHERE File_Name = '" + FileName +
                        "'  END  ELSE    BEGIN     INSERT INTO File_" + Pid +
                        "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + FileName + "',GETDATE(),1,0)    SELECT Scope_Identity()   END";
                    string FileIdSql = FileExistChk;
                    func.ExecuteScalarString(FileIdSql);
                }
                // Each row pairs a column name (index 0) with a type name (index 1). The loop
                // below reads each record's value under that column name.
                DataTable dt = GetFields(Pid, "Master");
                for (int i = 0; i < CountRecord; i++)
                {
                    string X_Phone_No = string.Empty;
                    // IsMatch succeeds when the value contains at least one digit anywhere, so
                    // this check comes after the separate IsPhoneNo test.
                    Regex valre = new Regex(@"[\d]");
                    if (!string.IsNullOrEmpty(records[i].PhoneNo.ToString()))
                    {
                        if (!func.IsPhoneNo(records[i].PhoneNo.ToString()))
                        {
                            SetResponse("Invalid Phone Number!!", "1022");
                            return;
                        }
                        if (!valre.IsMatch(records[i].PhoneNo.ToString()))
                        {
                            SetResponse("Phone Number should be numeric", "1022");
                            return;
                        }
                        X_Phone_No = records[i].PhoneNo.ToString();
                    }
                    else { SetResponse("Phone Number required!!", "1021"); return; }

                    // Numbers up to 10 characters are kept as they are. Longer ones are cut by
                    // SubString with start Length - 10 and count 10. For example, a 12-character
                    // number starts at index 2.
                    if (X_Phone_No.ToString().Length < 11)
                    {
                        Phone_No = X_Phone_No.ToString();
                    }
                    else
                    {
                        Phone_No = func.SubString(X_Phone_No.ToString(), X_Phone_No.ToString().Length - 10, 10);
                    }

                    string PrimaryKeyField = func.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + Pid);
                    string PrimaryKeyValue = String.Empty;
                    // When the process has no Primary_Key_Field configured, the normalized phone
                    // number becomes the match key.
                    if (PrimaryKeyField != "")
                    {
                        PrimaryKeyValue = records[i][PrimaryKeyField];
                        if (String.IsNullOrEmpty(PrimaryKeyValue))
                        {
                            SetResponse("Primary Key '" + PrimaryKeyField + "' value not found", "1020");
                            return;
                        }
                    }
                    else
                    {
                        PrimaryKeyField = "Phone_No";
                        PrimaryKeyValue = Phone_No;
                    }

                    #region "INSERT MASTER COLUMNS"
                    for (int j = 0; j < dt.Rows.Count; j++)
                    {
                        // Empty values for Date or Decimal typed columns are written as NULL.
                        // Other empty or missing values are left out entirely: an insert then
                        // takes the column default and an update leaves the column as it is.
                        string fieldValue = records[i][dt.Rows[j][0]];
                        if (dt.Rows[j][1].ToString().Contains("Date") && records[i][dt.Rows[j][0]] == "")
                        {
                            updateFields += "," + dt.Rows[j][0] + "=NULL";
                            insertFields += "," + dt.Rows[j][0];
                            insertValues += ",NULL";
                        }
                        else if (dt.Rows[j][1].ToString().Contains("Decimal") && records[i][dt.Rows[j][0]] == "")
                        {
                            updateFields += "," + dt.Rows[j][0] + "=NULL";
                            insertFields += "," + dt.Rows[j][0];
                            insertValues += ",NULL";
                        }
                        else if (!String.IsNullOrEmpty(fieldValue))
                        {
                            // Every list entry starts with a comma, because the lists are appended
                            // after the fixed columns of the insert and update statements.
                            updateFields += "," + dt.Rows[j][0] + "='" + records[i][dt.Rows[j][0]].ToString().Replace("'", "''") + "'";
                            insertFields += "," + dt.Rows[j][0];
                            insertValues += ",'" + records[i][dt.Rows[j][0]].ToString().Replace("'", "''") + "'";
                        }
                    }
                    #endregion

                    #region "INSERT MASTER DATA"
                    int IsDNC = 0;
                    DataTable dtDNC = func.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
                    // The flag is checked only when Company_Setup names a DND table and phone
                    // column and the process has Check_DNC = 1. Only the first matching setup row
                    // is used, and only entries with Opstype 'A' count.
                    if (dtDNC.Rows.Count > 0 && func.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + Pid) == 1)
                    {
                        if (func.ExecuteScalar("SELECT 1 FROM " + dtDNC.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + dtDNC.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + Phone_No.Replace("'", "''") + "'") == 1)
                        {
                            IsDNC = 1;
                        }
                    }

                    // A new row is inserted when no row has this key value. When the key is
                    // Phone_No and Duplicate_No_In_Process is 1, the OR makes every record insert
                    // a new row, even one whose number already exists.
                    string InsertMasterSql = "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT " + PrimaryKeyField + " FROM Process_" + Pid + "_Master WHERE " + PrimaryKeyField + "= '" + PrimaryKeyValue.Replace("'", "''") + "') " +
                        (PrimaryKeyField == "Phone_No" ? " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + Pid + ") = 1" : "") +
                        " BEGIN INSERT INTO Process_" + Pid + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC" + insertFields;
                    string InsertMasterValues = ") VALUES(GETDATE(),'" + File_Name + "','" + Phone_No.Replace("'", "''") + "'," + IsDNC.ToString();
                    InsertMasterSql = InsertMasterSql + InsertMasterValues + insertValues + "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";
                    // isUpdateAvail is always true here, so an existing row gets an ELSE branch.
                    // It overwrites the file name, timestamp, DNC flag, phone and supplied fields,
                    // and captures that row's Master_Id.
                    if (isUpdateAvail)
                    {
                        InsertMasterSql += " ELSE ";
                        InsertMasterSql += "BEGIN UPDATE Process_" + Pid + "_Master SET SAN_FileName = '" + File_Name + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + IsDNC.ToString() + ",Phone_No='" + Phone_No.Replace("'", "''") + "'" + updateFields;
                        InsertMasterSql += " WHERE " + PrimaryKeyField + " = '" + PrimaryKeyValue.Replace("'", "''") + "';";
                        InsertMasterSql += " SELECT @Master_Id = Master_Id FROM Process_" + Pid + "_Master WHERE " + PrimaryKeyField + " = '" + PrimaryKeyValue.Replace("'", "''") + "'; END";
                    }

                    // ISNULL returns 1 when @Master_Id was never set. A batch that finishes
                    // without capturing an id still counts as success.
                    int execute = func.ExecuteScalar(InsertMasterSql + "SELECT ISNULL( @Master_Id,'1')");
                    if (execute >= 1)
                    {
                        SetResponse("Success", "200");
                        // The column lists are cleared after a successful record so the next
                        // record starts with empty lists.
                        InsertMasterSql = String.Empty;
                        updateFields = String.Empty;
                        insertFields = String.Empty;
                        insertValues = String.Empty;
                    }
                    else
                    {
                        SetResponse("Not-Inserted", "400");
                    }
                    #endregion
                }
            }
        }
        catch (Exception Ex)
        {
            // Any exception, including a property missing from the JSON or a failed query, ends
            // processing with its message and code 400.
            SetResponse(Ex.Message.ToString(), "400");
        }
    }
}
