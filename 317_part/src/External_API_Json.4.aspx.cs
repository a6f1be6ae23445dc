/*
 * Imports a JSON request of up to 300 records into a process's master table and links each record
 * to a campaign. DATAUPLOAD reads the request body held in content and checks its auth key. It
 * then looks up the process and campaign and gets or creates one file row per day. For each record
 * it builds one SQL batch that inserts or updates the master row and then inserts or updates the
 * campaign mapping row. Outcomes go through SetResponse, and a failed check stops at that record
 * while earlier records stay written.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

public partial class External_API_Json : System.Web.UI.Page
{


    /// <summary>
    /// Nothing is reported when content is empty; otherwise exits go through SetResponse, and any
    /// exception becomes a 400 response carrying its message.
    /// </summary>
    public void DATAUPLOAD()
    {
        try
        {
            if (content != "")
            {
                CLS_DATAUPLOAD req = JsonConvert.DeserializeObject<CLS_DATAUPLOAD>(content);



                // The typed deserialization is used only to reach AuthKey; everything else is read
                // from the dynamic parse below.
                if (!CheckAuthantication(req.AuthKey))
                {
                    SetResponse<string>("Authantication Failed", "AT1001");
                    return;
                }

                // A dynamic parse lets record fields be read by column names that are only known
                // at run time from GetFields.
                dynamic payload = JsonConvert.DeserializeObject(content);

                dynamic data = payload["data"];
                int cnt = data.Count;
                string Process = "";
                string Campaign_name = "";
                // The size limit is checked before any lookup, so 301 records are rejected with
                // 6001 and nothing is written.
                if (cnt > 300) { SetResponse<string>("Data count can't be greater than 300", "6001"); return; }
                if (!string.IsNullOrEmpty(payload["process"].ToString()))
                    Process = payload["process"].ToString();
                else { SetResponse<string>("Process Required", "1001");return; }
                if (!string.IsNullOrEmpty(payload["campaign"].ToString()))
                    Campaign_name = payload["campaign"].ToString();
                else { SetResponse<string>("campaign name Required", "1003"); return; }

                string SAN_FileName = null, Mobno = null;
                bool Upd_Flag = true;
                string LPH = "External Interface";
                // CALLDATE holds SQL text rather than a value: "NULL", "GETDATE()" or a formatted
                // date, spliced unquoted into the query.
                string CALLDATE = "NULL";
                string Field = string.Empty;
                string FieldsName = string.Empty;
                string FieldsPkName = string.Empty;
                string FieldsValue = string.Empty;
                string SetFieldsName = string.Empty;
                // File_Id starts as "1", so the daily file block below runs and replaces it with
                // the id the database returns.
                string File_Id = "1";
                string Pkvalue = string.Empty;
                DateTime Curr;
                string fileid = string.Empty;
                // The process id found here also forms table names such as Process_<pid>_Master,
                // File_<pid>_Master and Campaign_<pid>_Mapping.
                string str_N = func.ExecuteScalarString("Select pid from Process where pid = '" + Process.Replace("'", "''") + "'");
                if (string.IsNullOrEmpty(str_N))
                {
                    SetResponse<string>("Process does not exist!!", "2001"); return;
                }
                // The campaign must belong to the resolved process, not merely exist.
                string str_Campaign_Id = func.ExecuteScalarString("select Campaign_id from Campaign_Master where Campaign_id='" + Campaign_name.Replace("'", "''") + "' and Process_Id='" + str_N + "'");
                if (string.IsNullOrEmpty(str_Campaign_Id))
                {
                    SetResponse<string>("Campaign does not exist or not under the provided Process!!", "2002");
                    return;
                }
                if (File_Id != null && func.StringToInt(File_Id.ToString()) == 1)
                {
                    Curr = DateTime.Now;
                    // The name is built from the current date, so every call on the same day
                    // shares one file row and one File_Id.
                    SAN_FileName = Curr.ToString("yyyyddMM") + ".ei";
                    // An existing row for today has Updated_On refreshed and its deletion mark
                    // cleared before its id is selected. Otherwise a new row is inserted and
                    // SCOPE_IDENTITY is returned.
                    fileid = " IF((SELECT Count(File_Id) FROM File_" + str_N + "_Master WHERE File_Name = '" + SAN_FileName + "') > 0) " +
                        "BEGIN " +
                        "  UPDATE File_" + str_N + "_Master SET Updated_On = GETDATE()," +
                        "Mark_for_Deletion = 0 WHERE File_Name = '" + SAN_FileName + "' " +
                        "  SELECT File_Id FROM File_" + str_N + "_Master WHERE File_Name = '" + SAN_FileName + "'" +
                        " END" +
                        " ELSE " +
                        "   BEGIN " +
                        "    INSERT INTO File_" + str_N + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + SAN_FileName + "',GETDATE(),1,0)   SELECT Scope_Identity()  " +
                        "  END";
                    File_Id = func.ExecuteScalarString(fileid);
                }
                // Each row gives a field name in column 0 and a type text in column 1, which is
                // tested below for "Date" or "Decimal".
                DataTable dtFields = GetFields(str_N, "Master");
              
                for (int i = 0; i < cnt; i++)
                {
                    // Reset per record so one record's callback time does not carry into the next.
                    CALLDATE = "NULL";

                    Regex r = new Regex(@"[\d]");
                    object String = string.Empty;
                    // The number must be present and accepted by IsPhoneNo. The regex only needs
                    // one digit somewhere, not an all-digit string.
                    if (!string.IsNullOrEmpty(data[i].PhoneNo.ToString()))
                    {
                        if (!func.IsPhoneNo(data[i].PhoneNo.ToString()))
                        { SetResponse<string>("Invalid Phone Number!!", "1022"); return; }
                        if (!r.IsMatch(data[i].PhoneNo.ToString()))
                        { SetResponse<string>("Phone Number should be numeric", "1022"); return; }
                        String = data[i].PhoneNo.ToString();
                    }
                    else
                    { SetResponse<string>("Phone Number required!!", "1021");return; }
                    // Numbers of 11 or more characters keep their last 10; for "123456789012" (12
                    // characters) the slice starts at 2 and gives "3456789012".
                    if (String.ToString().Length < 11) Mobno = String.ToString();
                    else Mobno = func.SubString(String.ToString(), String.ToString().Length - 10, 10);

                    // With no primary key configured for the process, the trimmed phone number
                    // becomes the key and Phone_No the key column.
                    FieldsPkName = func.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + str_N); ;
                    Pkvalue = string.Empty;
                    if (FieldsPkName != "")
                    {
                        Pkvalue = data[i][FieldsPkName];
                        if (string.IsNullOrEmpty(Pkvalue))
                        {
                            SetResponse<string>("Primary Key '" + FieldsPkName + "' value not found", "1020");
                            return;
                        }
                    }
                    else { FieldsPkName = "Phone_No"; Pkvalue = Mobno; }
                    // An unparseable CallBackDateTime is ignored. SetCallBack "1" then schedules
                    // the callback at the current server time.
                    if (data[i].CallBackDateTime != null)
                    {
                        if (func.IsDate(data[i].CallBackDateTime.ToString()))
                            CALLDATE = func.DateToMDYWithNull(data[i].CallBackDateTime.ToString());
                    }

                    if (data[i].SetCallBack != null)
                    {
                        if (data[i].SetCallBack.ToString() == "1" && CALLDATE == "NULL") CALLDATE = "GETDATE()";
                    }

                    string AgentId = "NULL";
                    if (data[i]["AgentName"] != null)
                    {
                        // The agent name is quoted with single quotes doubled; without one the
                        // value stays unquoted NULL.
                        AgentId = "'" + data[i]["AgentName"].ToString().Replace("'", "''") + "'";
                    }
                     

                    // Three comma-led fragments are built: SetFieldsName for the UPDATE, and
                    // FieldsName with FieldsValue for the INSERT. Empty Date or Decimal fields
                    // become NULL, while other empty fields are left out, so an update keeps their
                    // stored values.
                    for (int itr = 0; dtFields.Rows.Count > itr; itr++)
                    {

                        Field = data[i][dtFields.Rows[itr][0]];

                        if (dtFields.Rows[itr][1].ToString().Contains("Date") && data[i][dtFields.Rows[itr][0]] == "")
                        {
                            SetFieldsName += "," + dtFields.Rows[itr][0] + "=NULL";
                            FieldsName += "," + dtFields.Rows[itr][0];
                            FieldsValue += ",NULL";
                        }
                        else if (dtFields.Rows[itr][1].ToString().Contains("Decimal") && data[i][dtFields.Rows[itr][0]] == "")
                        {
                            SetFieldsName += "," + dtFields.Rows[itr][0] + "=NULL";
                            FieldsName += "," + dtFields.Rows[itr][0];
                            FieldsValue += ",NULL";
                        }
                        else if (!string.IsNullOrEmpty(Field))
                        {
                            SetFieldsName += "," + dtFields.Rows[itr][0] + "='" + Convert.ToString(data[i][dtFields.Rows[itr][0]]).Replace("'", "''") + "'";
                            FieldsName += "," + dtFields.Rows[itr][0];
                            FieldsValue += ",'" + Convert.ToString(data[i][dtFields.Rows[itr][0]]).Replace("'", "''") + "'";
                        }
                    }

                    int DNC = 0;
                    // The do-not-call check runs only when Company_Setup names a DND table and
                    // phone column and the process has Check_DNC = 1. A row with Opstype 'A' for
                    // the number sets SAN_DNC to 1.
                    DataTable dt = func.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
                    if (dt.Rows.Count > 0)
                    {
                        if (func.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + str_N) == 1)
                        {
                            if (func.ExecuteScalar("SELECT 1 FROM " + dt.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + dt.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + Mobno.Replace("'", "''") + "'") == 1)
                            {
                                DNC = 1;
                            }
                        }
                    }

                    // A new master row is inserted when the key is not found, or, when the key is
                    // Phone_No, when the process allows duplicate numbers. In that case a repeated
                    // number gets another row.
                    string str_Query = "DECLARE @Master_Id Int,@SrNo Int; " +
                        "IF NOT EXISTS(SELECT " + FieldsPkName + " FROM Process_" + str_N + "_Master WHERE " + FieldsPkName + "= '" + Pkvalue.Replace("'", "''") + "') " +
                        (FieldsPkName == "Phone_No" ? " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + str_N + ") = 1" : "") +
                        " BEGIN " +
                        "INSERT INTO Process_" +
                        str_N + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC" + FieldsName + ") " +
                        "VALUES(GETDATE(),'" + LPH + "','" + Mobno.Replace("'", "''") + "'," + DNC + "" + FieldsValue + "); SELECT @Master_Id = SCOPE_IDENTITY(); " +
                        "END ";
                    // Upd_Flag is set to true above, so an existing master row is always
                    // overwritten and its Master_Id is read back for the mapping step.
                    if (Upd_Flag)
                    {
                        str_Query += " ELSE " +
                            "BEGIN " +
                            "UPDATE Process_" + str_N + "_Master SET SAN_FileName = '" + LPH + "'," +
                            "SAN_InsertDate = GETDATE()," +
                            "SAN_DNC = " + DNC + ",Phone_No='" + Mobno.Replace("'", "''") + "'" + SetFieldsName + "" +
                            " WHERE " + FieldsPkName + " = '" + Pkvalue.Replace("'", "''") + "';" +
                            " SELECT @Master_Id = Master_Id FROM Process_" + str_N + "_Master WHERE " + FieldsPkName + " = '" + Pkvalue.Replace("'", "''") + "'; " +
                            "END";
                    }

                    // A mapping row is unique per customer, campaign and file. An existing one is
                    // reset to undialed, and its callback time or agent changes only when this
                    // record supplies them.
                    str_Query += " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + str_N + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + str_Campaign_Id + " AND File_Id = " + func.StringToInt(File_Id) + ")  BEGIN INSERT INTO Campaign_"
                        + str_N + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Agent_Id)  "
                        + "Values(" + str_Campaign_Id + ",@Master_Id,0,0,0,0,"
                        + func.StringToInt(File_Id) + ",'" + Mobno.Replace("'", "''") + "'," + CALLDATE + "," + AgentId + ") SELECT @SrNo=SCOPE_IDENTITY()"
                        + " END ELSE  " +
                       " UPDATE Campaign_" + str_N + "_Mapping SET Dialed = 0,Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL " + (CALLDATE != "NULL" ? ",Call_Again_Time=" + CALLDATE : "") + (AgentId != "NULL" ? ",Agent_Id=" + AgentId : "") + " WHERE Campaign_Id = " + str_Campaign_Id +
                       " AND Customer_Id = @Master_Id  AND File_Id = " + func.StringToInt(File_Id) + "; SELECT @SrNo=SrNo from Campaign_" + str_N + "_Mapping WHERE Campaign_Id = " + str_Campaign_Id + " AND Customer_Id = @Master_Id AND File_Id = " + func.StringToInt(File_Id) + "";
                    // The batch returns @SrNo, or 1 if it stayed NULL, so any value of 1 or more
                    // counts as success.
                    int Data_Insert = func.ExecuteScalar(str_Query + "SELECT ISNULL( @SrNo,'1')");
                    if (Data_Insert >= 1)
                    {

                        SetResponse("200", "success", Data_Insert.ToString());

                        // The fragments are cleared so the next record's column lists do not
                        // contain this record's fields.
                        str_Query = string.Empty;
                        SetFieldsName = string.Empty;
                        FieldsValue = string.Empty;
                        FieldsName = string.Empty;
                    }
                    else
                    {
                        SetResponse<string>("Not-Inserted", "400");

                    }


                }


            }

        }
        catch (Exception ex)
        {
           
            // Errors from parsing, lookups or SQL all end the whole request here, after any
            // records already committed.
            SetResponse<string>(ex.Message.ToString(), "400"); return;
        }


    }









}
