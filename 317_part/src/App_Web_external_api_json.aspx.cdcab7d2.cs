/*
 * Reads a JSON request body, checks its auth key, and turns each entry of its "data" array into a
 * customer row in a per-process master table plus a campaign mapping row, then hands the number to
 * an agent's extension. Process, campaign and agent extension are checked in that order against
 * lookup tables, and the first failure returns with a coded response. After that a daily file
 * record is found or created, and each entry is turned into one batched SQL statement. That
 * statement is built from the process's master field definitions and a do-not-call check. Any
 * exception becomes a "400" response carrying the exception message.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using Newtonsoft.Json;
using System.Text.RegularExpressions;

public partial class External_API_Json : System.Web.UI.Page
{
    
    /// <summary>
    /// Reports only through SetResponse, which is called once per processed entry. A validation
    /// failure partway through the array returns at once, so entries already written stay in the
    /// database.
    /// </summary>
    public void DATAUPLOADOPENCRM()
    {
      
        try
        {

            if (content != "")
            {
                // The typed model is used only to read AuthKey; the body is parsed again below as
                // dynamic so fields can be looked up by names held in the database.
                CLS_DATAUPLOAD_OPENCRM classdata = JsonConvert.DeserializeObject<CLS_DATAUPLOAD_OPENCRM>(content);

                if(CheckAuthantication(classdata.AuthKey) == false)
                {
                    SetResponse("Authantication Failed", "AT1001");
                    return;
                }



                dynamic dyData = JsonConvert.DeserializeObject(content); 
                // If "data" is missing this access throws, and the request ends in the catch block
                // with a 400.
                int arrayCount = dyData["data"].Count;

                string _process = string.Empty;
                string _campaign = string.Empty;
                string _AgentExtensionNo = string.Empty;

                if (!string.IsNullOrEmpty(dyData["process"].ToString()))
                {
                    _process = dyData["process"].ToString();
                }
                else
                {
                    SetResponse("Process Required", "1001");
                    return; 
                } 

                // Convert.ToString turns a missing key into an empty string, so an absent campaign
                // gets code 1003 rather than an exception.
                if (!string.IsNullOrEmpty(Convert.ToString(dyData["campaign"])))
                {
                    _campaign = dyData["campaign"].ToString();
                }
                else
                {
                    SetResponse("campaign name Required", "1003");
                    return;
                }

               

                if (string.IsNullOrEmpty(Convert.ToString(dyData["Extention_No"])) && string.IsNullOrEmpty(Convert.ToString(dyData["Agent_Name"])))
                {
                    SetResponse("Either Agent_Name or Extention_No Required", "1012");
                    return;
                }
                // When both Extention_No and Agent_Name are sent, the extension wins and the agent
                // name is not looked up.
                if (!string.IsNullOrEmpty(Convert.ToString(dyData["Extention_No"])))
                {
                    _AgentExtensionNo = dyData["Extention_No"].ToString().Replace("'", "''");

                }
                else if (!string.IsNullOrEmpty(Convert.ToString(dyData["Agent_Name"])))
                {
                    _AgentExtensionNo = func.ExecuteScalarString("select Extention_No from Admin_Extention_Master where Agent_Name='"+ dyData["Agent_Name"].ToString().Replace("'", "''") +"'");
                }

                // _File_Id starts as "1" so the daily file lookup below always runs. _Source is
                // stored as SAN_FileName on every row written.
                string _File_Id = "1", _Source = "External Interface", _Master_IUP_Fields = "" , _Master_IUP_FieldValues = "" , _Process_IUP_FieldsValues = "" , _Unique_Key_Field_value = "";

                // This flag is never changed, so every upsert also gets the ELSE UPDATE branch for
                // existing keys.
                bool _IfPhoneNumExists = true;
                // The pid is selected back from the table; an empty result means no such process.
                string _Process_Id = func.ExecuteScalarString("Select pid from Process where pid = '" + _process.Replace("'", "''") + "'");
                
                if (string.IsNullOrEmpty(_Process_Id))
                {
                    SetResponse(_AgentExtensionNo + "Process does not exist!!", "2001");
                    return; 
                } 
                // The campaign must belong to the process just found, not merely exist.
                string _Campaign_Id = func.ExecuteScalarString("select Campaign_id from Campaign_Master where Campaign_id='" + _campaign.Replace("'", "''") + "' and Process_Id='" + _Process_Id + "'");
                
                if (string.IsNullOrEmpty(_Campaign_Id))
                {
                    SetResponse("Campaign does not exist or not under the provided Process!!", "2002");
                    return; 
                }




                if (func.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + _AgentExtensionNo + "'") == "")
                {
                    SetResponse("Agent not login on this extention !!", "1024");
                    return;
                }

                // The comparison is upper-cased, so "idle" or "Idle" also pass.
                if (func.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + _AgentExtensionNo + "'").ToUpper() != "IDLE")
                {
                    SetResponse("Your Extention is on break OR Call !!", "1029");
                    return;
                }


                if (_File_Id != null && func.StringToInt(_File_Id.ToString()) == 1)
                {
                    // The format is year, then day, then month, giving one file name per calendar
                    // day, so all uploads on the same day share one file record.
                    string FileName = System.DateTime.Now.ToString("yyyyddMM") + ".ei";
                    // The query targets the File_ table for this process. If today's name already
                    // exists, it clears Mark_for_Deletion and returns that File_Id; otherwise it
                    // inserts a row and returns the new identity.
                    string FileQuery = " IF((SELECT Count(File_Id) FROM File_"+ _Process_Id + "_Master WHERE File_Name = '"+ FileName +"') > 0) "+
                        "BEGIN    UPDATE File_"+ _Process_Id + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '"+ FileName +"' "+
                        "  SELECT File_Id FROM File_"+ _Process_Id + "_Master WHERE File_Name = '"+ FileName +"'  END  "+
                        "ELSE    BEGIN     INSERT INTO File_"+ _Process_Id + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) "+
                        "VALUES('"+ FileName +"',GETDATE(),1,0)    SELECT Scope_Identity()   END";

                    _File_Id = func.ExecuteScalarString(FileQuery);
                }

                // Below, column 0 of each row is used both as the JSON key and as the table
                // column, and column 1 is text checked for "Date" or "Decimal".
                DataTable masterFields = GetFields(_Process_Id, "Master");
                for (int i = 0; i < arrayCount; i++)
                {
                    object phone_num = string.Empty;

                    // IsMatch with a single-digit pattern succeeds if any digit appears anywhere,
                    // so only strings with no digit at all get this error.
                    Regex objPhoneNumberRegEx = new Regex("[\\d]");

                    if (!string.IsNullOrEmpty(dyData["data"][i].PhoneNo.ToString()))
                    {
                        if (!func.IsPhoneNo(dyData["data"][i].PhoneNo.ToString()))
                        {
                            SetResponse("Invalid Phone Number!!", "1022");
                            return;
                        }

                        if (!objPhoneNumberRegEx.IsMatch(dyData["data"][i].PhoneNo.ToString()))
                        {
                            SetResponse("Phone Number should be numeric", "1022");
                            return;
                        }

                        phone_num = dyData["data"][i].PhoneNo.ToString().Replace("'", "''");
                    }
                    else
                    {
                        SetResponse("Phone Number required!!", "1021");
                        return; 
                    } 

                    // Numbers of 11 or more characters keep their final ten. For example, a
                    // 12-character number passes start 2 and length 10 to SubString.
                    if (phone_num.ToString().Length < 11)
                    {
                        _Unique_Key_Field_value = phone_num.ToString();
                    }
                    else
                    {
                        _Unique_Key_Field_value = func.SubString(phone_num.ToString(), phone_num.ToString().Length - 10, 10);
                    }

                    // When the process defines no key column, Phone_No with the shortened number
                    // is used as the key instead.
                    string _Unique_Key_Field_Name = func.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + _Process_Id);
                    string _Primary_Key_Field_Value = string.Empty;
                    if (_Unique_Key_Field_Name != "")
                    {
                        _Primary_Key_Field_Value = Convert.ToString(dyData["data"][i][_Unique_Key_Field_Name]).Replace("'", "''");
                    }

                    else
                    {
                        _Unique_Key_Field_Name = "Phone_No";
                        _Primary_Key_Field_Value = _Unique_Key_Field_value;

                    }

                    // Three strings grow in step, each piece with a leading comma to follow the
                    // fixed columns. The first is the column list, the second the insert values in
                    // the same order, and the third the SET pairs. An empty Date or Decimal field
                    // becomes an explicit NULL. An empty field of any other type is left out, so
                    // the update leaves it unchanged and the insert uses the column default.
                    for (int j = 0; masterFields.Rows.Count > j; j++)
                    {
                        string ProcessFielsValues = dyData["data"][i][masterFields.Rows[j][0]];

                        if (masterFields.Rows[j][1].ToString().Contains("Date") && dyData["data"][i][masterFields.Rows[j][0]] == "")
                        {
                            _Master_IUP_FieldValues = _Master_IUP_FieldValues + "," + masterFields.Rows[j][0] + "=NULL";
                            _Master_IUP_Fields = _Master_IUP_Fields + "," + masterFields.Rows[j][0];
                            _Process_IUP_FieldsValues += ",NULL";
                        }
                        else if (masterFields.Rows[j][1].ToString().Contains("Decimal") && dyData["data"][i][masterFields.Rows[j][0]] == "")
                        {
                            _Master_IUP_FieldValues = _Master_IUP_FieldValues + "," + masterFields.Rows[j][0] + "=NULL";
                            _Master_IUP_Fields = _Master_IUP_Fields + "," + masterFields.Rows[j][0];
                            _Process_IUP_FieldsValues += ",NULL";
                        }
                        else if (!string.IsNullOrEmpty(ProcessFielsValues))
                        {
                            _Master_IUP_FieldValues += "," + masterFields.Rows[j][0] + "='" + dyData["data"][i][masterFields.Rows[j][0]].ToString().Replace("'", "''") + "'";
                            _Master_IUP_Fields = _Master_IUP_Fields + "," + masterFields.Rows[j][0];
                            _Process_IUP_FieldsValues += ",'" + dyData["data"][i][masterFields.Rows[j][0]].ToString().Replace("'", "''") + "'";
                        }

                    }

                    int _IsDNC = 0;
                    // Only the first Company_Setup row is used. The check runs only if the process
                    // has Check_DNC = 1, and a match needs Opstype 'A' and the shortened phone
                    // number.
                    DataTable _DNC_Fields = func.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
                    if (_DNC_Fields.Rows.Count > 0 && func.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + _Process_Id) == 1)
                    {
                        if (func.ExecuteScalar("SELECT 1 FROM " + _DNC_Fields.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + _DNC_Fields.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + _Unique_Key_Field_value + "'") == 1)
                        {
                            _IsDNC = 1;
                        }
                    }

                    // A row is inserted when the key is not found. When the key is Phone_No and
                    // the process has Duplicate_No_In_Process = 1, a row is inserted even if the
                    // number already exists. @Master_Id then takes the new identity.
                    string procesUpsertQuery = "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT "+ _Unique_Key_Field_Name +" FROM Process_"+ _Process_Id +"_Master WHERE "+ _Unique_Key_Field_Name + "= '"+ _Primary_Key_Field_Value + "') "
                        + (_Unique_Key_Field_Name == "Phone_No" ? " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = "+ _Process_Id +") = 1" : "")
                        + " BEGIN INSERT INTO Process_"+ _Process_Id +"_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC" + _Master_IUP_Fields + 
                                    ") VALUES(GETDATE(),'"+ _Source +"','"+ _Unique_Key_Field_value +"',"+ _IsDNC.ToString() +"" + _Process_IUP_FieldsValues + 
                                                "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";
                    if (_IfPhoneNumExists)
                    {
                        // Otherwise the existing row is updated by its key and its Master_Id is
                        // read back into @Master_Id.
                        procesUpsertQuery += " ELSE ";
                        procesUpsertQuery = procesUpsertQuery +
                        " BEGIN UPDATE Process_"+ _Process_Id +"_Master SET SAN_FileName = '"+ _Source +"',SAN_InsertDate = GETDATE(),SAN_DNC = "+ _IsDNC.ToString() + ",Phone_No='"+ _Unique_Key_Field_value +"'"+
                        _Master_IUP_FieldValues;
                        procesUpsertQuery = procesUpsertQuery + " WHERE "+ _Unique_Key_Field_Name +" = '"+ _Primary_Key_Field_Value +"';"+
                                            " SELECT @Master_Id = Master_Id FROM Process_"+ _Process_Id +"_Master WHERE "+ _Unique_Key_Field_Name +" = '"+ _Primary_Key_Field_Value +"'; END";
                    }

                    // A mapping for this campaign, customer and file is added with zeroed
                    // counters. If it already exists, Dialed and the call outcome columns are
                    // reset instead.
                    string masterUpsert = procesUpsertQuery + " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_"+ _Process_Id +"_Mapping WHERE Customer_Id = @Master_Id "+
                                "AND Campaign_Id = "+ _Campaign_Id +" AND File_Id = "+ func.StringToInt(_File_Id) +")  "+
                                "INSERT INTO Campaign_"+ _Process_Id +"_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo) " +
                                " Values("+ _Campaign_Id +",@Master_Id,0,0,0,0,"+ func.StringToInt(_File_Id) + ",'"+ _Unique_Key_Field_value + "') " +
                                "ELSE  UPDATE Campaign_"+ _Process_Id +"_Mapping SET Dialed = 0,Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id = "+ _Campaign_Id +
                                " AND Customer_Id = @Master_Id " +
                                " AND File_Id = "+ func.StringToInt(_File_Id) + ";"; 
                    // The trailing SELECT returns @Master_Id, so a value of 1 or more means a
                    // master row was inserted or found.
                    int attemptId = func.ExecuteScalar(masterUpsert+"SELECT @Master_Id");
                    if (attemptId >= 1)
                    {
                        if (_AgentExtensionNo != "")
                        {
                            // Spaces are removed from the number before it is written to API_NO,
                            // and the extension's State becomes 'Manual'.
                            func.ExecuteCommand("update Admin_Extention_Master set API_NO='" + _Unique_Key_Field_value.Replace(" ", "") + "',State='Manual' where Extention_No='" + _AgentExtensionNo + "'");
                            
                        }

                        SetResponse("Success", "200"); 
                        procesUpsertQuery = string.Empty;
                        // The field lists live outside the loop and are only appended to, so they
                        // must be emptied here. Otherwise the next entry would repeat this entry's
                        // columns and the SQL would break.
                        _Process_IUP_FieldsValues = string.Empty;
                        _Master_IUP_Fields = string.Empty;
                        _Master_IUP_FieldValues = string.Empty;
                        
                    }
                    else
                    {
                        SetResponse("Not-Inserted", "400");
                        _Process_IUP_FieldsValues = string.Empty;
                        _Master_IUP_Fields = string.Empty;
                        _Master_IUP_FieldValues = string.Empty;
                    } 

                }                         

               }
            

        }
         catch (Exception ex)
        {
            // This includes database errors and missing keys in the dynamic JSON; the exception
            // message is returned as the response text.
            SetResponse(ex.Message.ToString(), "400");
        }
        

    }

}
