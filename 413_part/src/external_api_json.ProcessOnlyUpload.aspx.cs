/*
 * Reads a JSON body from the request and upserts each record in its "data" array into the
 * Process_<pid>_Master table of the named process. First it checks the AuthKey and that the
 * process exists. It then touches a dated row in File_<pid>_Master. For each record it validates
 * the phone number, picks the key column and builds column, value and update lists from the
 * process's field table. It flags do-not-call numbers and runs one SQL batch that inserts or
 * updates the row. Each outcome or failure is reported through SetResponse, and a failing record
 * stops the loop.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Newtonsoft.Json;
using System.IO;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

public partial class external_api_json1 : System.Web.UI.Page
{
    public void DATAUPLOAD_ProcessOnly()
    {
        // Declared outside the try so the raw body stays in scope for the whole method.
        string PostData = "";
        try
        {
            ResponseMessage RM = new ResponseMessage();
            using (StreamReader reader = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                PostData = reader.ReadToEnd();
                if (PostData != "")
                {
                    // The typed object is used only for the AuthKey check; the same text is parsed
                    // again below as a dynamic tree for the other fields.
                    CLS_DATAUPLOAD_ProcessOnly C = JsonConvert.DeserializeObject<CLS_DATAUPLOAD_ProcessOnly>(PostData);

                    if (!CheckAuthantication(C.AuthKey))
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }

                    dynamic PrimaryData = JsonConvert.DeserializeObject(PostData, typeof(object));
                    // If "data" is absent, reading its Count throws, and the catch reports that
                    // message with code 400.
                    dynamic data = PrimaryData["data"];
                    int Count = data.Count;

                    string process = string.Empty;

                    // A missing "process" key makes the ToString call throw, which also ends in
                    // the catch.
                    if (!string.IsNullOrEmpty(PrimaryData["process"].ToString()))
                    {
                        process = PrimaryData["process"].ToString();
                    }
                    else
                    {
                        SetResponse("Process Required", "1001");
                        return;
                    }


                    string input_source = "External Interface";
                    string strsub = string.Empty;
                    string pFields = string.Empty;
                    string pVals = string.Empty;
                    string pUpdate = string.Empty;
                    string Str1 = string.Empty;

                    string append = "1";
                    string file_name = string.Empty;

                    Boolean Update_Existing = true;

                    // The lookup both confirms the process exists and gives the pid that names the
                    // per-process tables.
                    string pid = func.ExecuteScalarString("Select pid from Process where pid = '" + process.Replace("'", "''") + "'");

                    if (string.IsNullOrEmpty(pid))
                    {
                        SetResponse("Process does not exist!!", "2001");
                        return;
                    }

                    // append is fixed at "1", so this block runs on every request.
                    if (append != null && func.StringToInt(append.ToString()) == 1)
                    {
                        DateTime todayDate = System.DateTime.Now;

                        // The format puts the year first, then the day, then the month, followed
                        // by ".ei".
                        file_name = todayDate.ToString("yyyyddMM") + ".ei";

                        // The batch updates the row with this file name if it exists, clearing
                        // Mark_for_Deletion. Otherwise it inserts one, and either way it selects
                        // the File_Id.
                        string query = " IF((SELECT Count(File_Id) FROM File_" + pid + "_Master WHERE File_Name = '" + file_name + "') > 0) BEGIN "
                        + " UPDATE File_" + pid + "_Master SET Updated_On = GETDATE()"
                        + ",Mark_for_Deletion = 0"
                        + " WHERE File_Name = '" + file_name + "'"
                        + " SELECT File_Id FROM File_" + pid + "_Master WHERE File_Name = '" + file_name + "'"
                        + " "
                        + " END "
                        + " ELSE "
                        + " BEGIN "
                        + "  INSERT INTO File_" + pid + "_Master(File_Name,Inserted_On"
                        + ",IsActive,Mark_For_Deletion)"
                        + " VALUES('" + file_name + "',GETDATE()"
                        + ",1,0)"
                        + " SELECT Scope_Identity() "
                        + " END";

                        // The File_Id the batch returns is not kept; records below are stamped
                        // with input_source instead.
                        func.ExecuteScalarString(query);
                    }

                    DataTable dt_flds = GetFields(pid, "Master");

                    // Records run in order, and a validation failure returns at once, so records
                    // before it have already been written.
                    for (int i = 0; i < Count; i++)
                    {
                        //Getting Phone No
                        string phoneNo = string.Empty;
                        // IsMatch succeeds when at least one digit appears anywhere, not only when
                        // every character is a digit.
                        Regex reg = new Regex(@"[\d]");
                        if (!string.IsNullOrEmpty(data[i].PhoneNo.ToString()))
                        {
                            if (!func.IsPhoneNo(data[i].PhoneNo.ToString()))
                            {
                                SetResponse("Invalid Phone Number!!", "1022");
                                return;
                            }
                            if (!(reg.IsMatch(data[i].PhoneNo.ToString())))
                            {
                                SetResponse("Phone Number should be numeric", "1022");
                                return;
                            }
                            phoneNo = data[i].PhoneNo.ToString();
                        }
                        else
                        {
                            SetResponse("Phone Number required!!", "1021");
                            return;
                        }

                        // Numbers up to 10 characters are kept whole. Longer ones pass
                        // func.SubString a start of Length - 10 and a length of 10, so a
                        // 12-character number starts at index 2.
                        if (phoneNo.ToString().Length < 11)
                        {
                            Str1 = phoneNo.ToString();
                        }
                        else
                        {
                            Str1 = func.SubString(phoneNo.ToString(), phoneNo.ToString().Length - 10, 10);
                        }
                        Str1 = Str1.Replace("'", "''");

                        // The key column is fetched again for every record. An empty result makes
                        // Phone_No the key, with the trimmed phone number as its value.
                        string primaryKeyField = func.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + pid);
                        string primaryKeyValue = string.Empty;

                        if (primaryKeyField != "")
                        {
                            primaryKeyValue = data[i][primaryKeyField];
                            if (string.IsNullOrEmpty(primaryKeyValue))
                            {
                                SetResponse("Primary Key '" + primaryKeyField + "' value not found", "1020");
                                return;
                            }
                            primaryKeyValue = primaryKeyValue.Replace("'", "''");
                        }
                        else
                        {
                            primaryKeyField = "Phone_No";
                            primaryKeyValue = Str1;
                        }

                        // Each row of dt_flds gives a column name in column 0 and a type text in
                        // column 1. An empty Date or Decimal value becomes NULL. Other empty or
                        // missing values are left out, so an update does not overwrite that
                        // column. Every fragment starts with a comma because it is appended after
                        // the fixed columns.
                        for (int j = 0; dt_flds.Rows.Count > j; j++)

                        {
                            string strY = data[i][dt_flds.Rows[j][0]];

                            if ((dt_flds.Rows[j][1]).ToString().Contains("Date") && data[i][dt_flds.Rows[j][0]] == "")
                            {
                                pUpdate = pUpdate + "," + dt_flds.Rows[j][0] + "=NULL";
                                pFields = pFields + "," + dt_flds.Rows[j][0];
                                pVals = pVals + ",NULL";
                            }
                            else if ((dt_flds.Rows[j][1]).ToString().Contains("Decimal") && data[i][dt_flds.Rows[j][0]] == "")
                            {
                                pUpdate = pUpdate + "," + dt_flds.Rows[j][0] + "=NULL";
                                pFields = pFields + "," + dt_flds.Rows[j][0];
                                pVals = pVals + ",NULL";
                            }
                            else if (!string.IsNullOrEmpty(strY))
                            {
                                pUpdate = pUpdate + "," + dt_flds.Rows[j][0] + "='" + data[i][dt_flds.Rows[j][0]].ToString().Replace("'", "''") + "'";
                                pFields = pFields + "," + dt_flds.Rows[j][0] + "";
                                pVals = pVals + ",'" + data[i][dt_flds.Rows[j][0]].ToString().Replace("'", "''") + "'";
                            }
                        }

                        int isDND = 0;

                        DataTable dtdnd = func.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");

                        // The check runs only when Company_Setup names a DND table and phone
                        // column and the process has Check_DNC = 1. Only the first setup row is
                        // used.
                        if (dtdnd.Rows.Count > 0 && func.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + pid) == 1)
                        {
                            if (func.ExecuteScalar("SELECT 1 FROM " + dtdnd.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + dtdnd.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + Str1 + "'") == 1)
                            {
                                isDND = 1;
                            }
                        }

                        // A new row is inserted when the key value is not found. When the key is
                        // Phone_No and the process has Duplicate_No_In_Process = 1, it is inserted
                        // even if the number exists. Otherwise the ELSE branch below updates the
                        // row.
                        strsub = "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT " + primaryKeyField + " FROM Process_" + pid + "_Master WHERE " + primaryKeyField + "= '" + primaryKeyValue + "') " + (primaryKeyField == "Phone_No" ? (" OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + pid + ") = 1") : "") + " BEGIN INSERT INTO Process_" + pid
                        + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC" + pFields
                        + ") VALUES(GETDATE(),'"
                          + input_source + "','"
                        + Str1 + "'," + isDND
                        + "" + pVals + "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";
                        // Update_Existing is always true, so the update branch is always added.
                        if (Update_Existing == true)
                        {
                            strsub = strsub + " ELSE " + "BEGIN UPDATE Process_" + pid + "_Master SET SAN_FileName = '" + input_source + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + isDND + ",Phone_No='" + Str1 + "'" + pUpdate + "";
                            strsub = strsub + " WHERE " + primaryKeyField + " = '" + primaryKeyValue + "';";
                            // On update, @Master_Id is read back from the matched row; on insert
                            // it comes from SCOPE_IDENTITY.
                            strsub = strsub + " SELECT @Master_Id = Master_Id FROM Process_" + pid + "_Master WHERE " + primaryKeyField + " = '" + primaryKeyValue + "'; END";
                        }

                        // ISNULL yields 1 when neither branch set @Master_Id, so any result of 1
                        // or more counts as success.
                        int isInserted = func.ExecuteScalar(strsub + "SELECT ISNULL( @Master_Id,'1')");

                        if (isInserted >= 1)
                        {
                            SetResponse("Success", "200");
                            // The lists are cleared here so the next record builds its own columns
                            // and values instead of appending to these.
                            strsub = string.Empty;
                            pUpdate = string.Empty;
                            pFields = string.Empty;
                            pVals = string.Empty;
                        }
                        else
                        {
                            SetResponse("Not-Inserted", "400");
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Any exception, including one from parsing or a failed query, is reported with its
            // message and code 400.
            SetResponse(e.Message.ToString(), "400");
        }
    }
}
