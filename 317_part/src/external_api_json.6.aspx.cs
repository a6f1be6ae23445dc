/*
 * Takes a JSON upload for one named agent and feeds each entry of its data array into the
 * process's customer master and campaign mapping tables. After the auth key is checked, the
 * agent's extension and campaign are looked up, the process and campaign are checked, and the
 * extension's CRM state must be IDLE. A per-day file row is then fetched or created. Each record
 * becomes one SQL batch that inserts or updates the customer, maps it to the campaign, and on
 * success marks the agent's extension for a manual call. Every outcome is reported through
 * SetResponse, and failing checks return at once.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

public partial class External_API_Json : System.Web.UI.Page
{
    #region DATA UPLOAD API EXTERNAL AGENT

    public void TMS_DATAUPLOADOPENCRM()
    {
        try
        {
            if (content != "")
            {
                // The typed object supplies AuthKey and TmsCallKey. The dynamic parse below
                // supplies process, Agent_name and the data array.
                TMS_CLS_DATAUPLOAD_OPENCRM UploadContentParams = JsonConvert.DeserializeObject<TMS_CLS_DATAUPLOAD_OPENCRM>(content);

                // Authentication runs before any other field is read, so a bad key gets AT1001 and
                // nothing is written.
                if (!CheckAuthantication(UploadContentParams.AuthKey))
                {
                    SetResponse("Authantication Failed", "AT1001");
                    return;
                }

                #region Data

                // deserializing content string to dynamic object
                dynamic json = JsonConvert.DeserializeObject(content);
                // The number of records decides how many times the insertion loop runs. A body
                // with no data key throws here and ends in the catch block.
                int Count = json["data"].Count;
                string ProcessNo = string.Empty;
                string Campaign_Id = string.Empty;
                string Extension = string.Empty;
                string AgentName = string.Empty;
                if (!string.IsNullOrEmpty(json["process"].ToString()))
                {
                    ProcessNo = json["process"].ToString();
                }
                else
                {
                    SetResponse("Process Required", "1001");
                    return;
                }

                if (!string.IsNullOrEmpty(json["Agent_name"].ToString()))
                {
                    AgentName = json["Agent_name"].ToString();
                }
                else
                {
                    SetResponse("Agent Name Required", "1012");
                    return;
                }

                if (!string.IsNullOrEmpty(AgentName))
                {
                    // The extension and campaign both come from the agent's row, not from the
                    // request. If no row matches, Campaign_Id stays empty and the check below
                    // rejects the call with 1003.
                    DataTable dt = func.GetData("SELECT Extention_no,Campaign_Id FROM Admin_Extention_Master WHERE Agent_Name='" + AgentName.Replace("'", "''") + "'");
                    if (dt.Rows.Count > 0)
                    {
                        Extension = dt.Rows[0]["Extention_no"].ToString();
                        Campaign_Id = dt.Rows[0]["Campaign_Id"].ToString();
                    }
                }
                else
                {
                    SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014");
                    return;
                }

                if (string.IsNullOrEmpty(Campaign_Id))
                {
                    SetResponse("campaign name Required", "1003");
                    return;
                }
                // File_Id starts at "1" and is replaced by the real id from the file block. It is
                // converted with StringToInt wherever it goes into SQL.
                string File_Id = "1";
                // Prefix is the value written to SAN_FileName for every record uploaded this way.
                string Prefix = "External Interface";
                string Fields = string.Empty;
                string Values = string.Empty;
                string updateValues = string.Empty;
                string phone_No = string.Empty;
                string Enable_Data_Updation = "1";
                string File_Name = string.Empty;
                // Data_Update adds the ELSE branch that updates an existing customer instead of
                // skipping it.
                bool Data_Update = true;

                #region Process

                // Selecting pid by itself confirms the process exists. The returned id is then
                // used to build the per-process table names.
                string ProcessID = func.ExecuteScalarString("Select pid from Process where pid = '" + ProcessNo.Replace("'", "''") + "'");
                if (string.IsNullOrEmpty(ProcessID))
                {
                    SetResponse("Process does not exist!!", "2001");
                    return;
                }

                #endregion

                #region Campaign

                // The campaign must belong to the resolved process, so an agent mapped to another
                // process's campaign is rejected with 2002.
                string CampaignID = func.ExecuteScalarString("select Campaign_id from Campaign_Master where Campaign_id='" + Campaign_Id + "' and Process_Id='" + ProcessID + "'");
                if (string.IsNullOrEmpty(CampaignID))
                {
                    SetResponse("Campaign does not exist or not under the provided Process!!", "2002");
                    return;
                }


                // Only an IDLE extension may take the upload. ToUpper makes the comparison ignore
                // case.
                if (func.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + Extension + "'").ToUpper() != "IDLE")
                {
                    SetResponse("Your Extention is on break OR Call !!", "1029");
                    return;
                }

                #endregion

                #region File

                if (Enable_Data_Updation != null && func.StringToInt(Enable_Data_Updation.ToString()) == 1)
                {
                    DateTime dt = System.DateTime.Now;
                    // The name is a four-digit year, then day, then month, plus ".ei", so all
                    // uploads on one calendar day share one file row.
                    File_Name = dt.ToString("yyyyddMM") + ".ei";
                    // One batch either refreshes an existing file row and returns its File_Id, or
                    // inserts a new active row and returns SCOPE_IDENTITY. Refreshing sets
                    // Updated_On and clears Mark_for_Deletion.
                    File_Id = func.ExecuteScalarString("IF((SELECT Count(File_Id) FROM File_" + ProcessID + "_Master WHERE File_Name = '" + File_Name + "') > 0) BEGIN"
                    + "    UPDATE File_" + ProcessID + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + File_Name + "' "
                    + "  SELECT File_Id FROM File_" + ProcessID + "_Master WHERE File_Name = '" + File_Name + "'" +
                    "  END" +

                    "  ELSE" +
                    "    BEGIN " +
                    "     INSERT INTO File_" + ProcessID + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + File_Name + "',GETDATE(),1,0)" +
                    "    SELECT Scope_Identity() " +
                    "   END");
                }

                #endregion

                string sqlSrp = "";
                // The loop reads each row of allField as column 0 being the field name and column
                // 1 being a type name, checked for Date or Decimal.
                DataTable allField = GetFields(ProcessID, "Master");

                #region Data Insertion

                for (int j = 0; j < Count; j++)
                {
                    string PhoneNo = string.Empty;
                    // This pattern is true when the value contains at least one digit anywhere.
                    bool IsPhnNumeric = new System.Text.RegularExpressions.Regex("[\\d]").IsMatch(json.data[j]["PhoneNo"].ToString());

                    // An empty or failing phone number on any record returns immediately. Records
                    // handled earlier in the loop stay written.
                    if (!string.IsNullOrEmpty(json.data[j]["PhoneNo"].ToString()))
                    {
                        if (!func.IsPhoneNo(json.data[j]["PhoneNo"].ToString()))
                        {
                            SetResponse("Invalid Phone Number!!", "1022");
                            return;
                        }
                        if (!IsPhnNumeric)
                        {
                            SetResponse("Phone Number should be numeric", "1022");
                            return;
                        }
                        PhoneNo = json.data[j]["PhoneNo"].ToString();
                    }
                    else
                    {
                        SetResponse("Phone Number required!!", "1021");
                        return;
                    }
                    // Numbers of 10 characters or fewer are kept as is. Longer ones keep their
                    // last ten characters: "919876543210" has length 12, so it starts at index 2
                    // and gives "9876543210".
                    if (PhoneNo.ToString().Length < 11)
                    {
                        phone_No = PhoneNo.ToString();
                    }
                    else
                    {
                        phone_No = func.SubString(PhoneNo.ToString(), PhoneNo.ToString().Length - 10, 10);
                    }
                    phone_No = phone_No.Replace("'", "''");
                    // The process may name its own key field. Otherwise the customer is matched on
                    // Phone_No using the trimmed number.
                    string phnnoField = func.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + ProcessID);
                    string phnnoValue = string.Empty;

                    if (phnnoField != "")
                    {
                        // The key value is read from the record's property of that name. A missing
                        // property becomes an empty string.
                        string pkValue = json.data[j][phnnoField];
                        phnnoValue = (pkValue ?? string.Empty).Replace("'", "''");
                    }
                    else
                    {
                        phnnoField = "Phone_No";
                        phnnoValue = phone_No;
                    }

                    // Fields, Values and updateValues collect a leading-comma fragment for each
                    // field. They are appended after the fixed columns of the INSERT and UPDATE
                    // below.
                    for (int i = 0; allField.Rows.Count > i; i++)
                    {
                        string singleValue = json.data[j][allField.Rows[i][0]];

                        #region Value NULL

                        // An empty Date or Decimal value is written as NULL rather than as an
                        // empty string.
                        if (allField.Rows[i][1].ToString().Contains("Date") && json.data[j][allField.Rows[i][0]] == "")
                        {
                            updateValues += "," + allField.Rows[i][0] + "=NULL";
                            Fields = Fields + "," + allField.Rows[i][0];
                            Values += ",NULL";
                        }
                        #region Decimal

                        else if (allField.Rows[i][1].ToString().Contains("Decimal") && json.data[j][allField.Rows[i][0]] == "")
                        {
                            updateValues += "," + allField.Rows[i][0] + "=NULL";
                            Fields = Fields + "," + allField.Rows[i][0];
                            Values += ",NULL";
                        }

                        #endregion

                        else if (!string.IsNullOrEmpty(singleValue))
                        {
                            updateValues += "," + allField.Rows[i][0] + "='" + json.data[j][allField.Rows[i][0]].ToString().Replace("'", "''") + "'";
                            Fields = Fields + "," + allField.Rows[i][0];
                            Values += ",'" + json.data[j][allField.Rows[i][0]].ToString().Replace("'", "''") + "'";
                        }

                        #endregion

                    }

                    #region DND

                    int Dnc = 0;
                    // Only the first Company_Setup row that names both a DND table and its phone
                    // column is used.
                    DataTable dtDnd = func.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
                    if (dtDnd.Rows.Count > 0)
                    {
                        // The DND lookup runs only for processes with Check_DNC = 1. A match on an
                        // active row (Opstype 'A') stores SAN_DNC = 1 for the customer.
                        if (func.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + ProcessID) == 1)
                        {
                            if (func.ExecuteScalar("SELECT 1 FROM " + dtDnd.Rows[0]["DND_Table_Name"].ToString()
                                                            + " WHERE Opstype = 'A' AND " + dtDnd.Rows[0]["DND_Phone_No_Field_Name"].ToString()
                                                            + " = '" + phone_No + "'") == 1)
                            {
                                Dnc = 1;
                            }
                        }
                    }


                    #endregion

                    // A new customer row is inserted when the key value is not yet in the master
                    // table. When the key is Phone_No and the process allows duplicate numbers, it
                    // is inserted even if the number exists. @Master_Id takes the new identity.
                    sqlSrp = "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT " + phnnoField + " FROM Process_" + ProcessID + "_Master WHERE " + phnnoField + "= '" + phnnoValue + "') " + (phnnoField == "Phone_No" ? " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + ProcessID + ") = 1" : "") + " BEGIN INSERT INTO Process_" + ProcessID + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC" + Fields;

                    string InsertWith = ") VALUES(GETDATE(),'" + Prefix + "','" + phone_No + "'," + Dnc.ToString();
                    sqlSrp += InsertWith + Values + "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";

                    if (Data_Update)
                    {
                        sqlSrp += " ELSE ";
                        // An existing customer gets its file name, insert date, DND flag, phone
                        // and non-empty fields overwritten. Its Master_Id is then read back into
                        // @Master_Id.
                        sqlSrp += " BEGIN UPDATE Process_" + ProcessID + "_Master SET SAN_FileName = '" + Prefix + "',SAN_InsertDate = GETDATE(),SAN_DNC = " + Dnc.ToString() + ",Phone_No='" + phone_No + "'" + updateValues;
                        sqlSrp += " WHERE " + phnnoField + " = '" + phnnoValue + "';";
                        sqlSrp += " SELECT @Master_Id = Master_Id FROM Process_" + ProcessID + "_Master WHERE " + phnnoField + " = '" + phnnoValue + "'; END";
                    }

                    // The customer is mapped to the campaign under this file once. If a mapping
                    // already exists, it is reset (Dialed = 0 and call results cleared) so the
                    // customer is dialed again.
                    sqlSrp += " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + ProcessID + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + CampaignID + " AND File_Id = " + func.StringToInt(File_Id) + ")  INSERT INTO Campaign_" + ProcessID + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo)  Values(" + CampaignID + ",@Master_Id,0,0,0,0," + func.StringToInt(File_Id) + ",'" + phone_No + "') ELSE  UPDATE Campaign_" + ProcessID + "_Mapping SET Dialed = 0,Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id = " + CampaignID + " AND Customer_Id = @Master_Id  AND File_Id = " + func.StringToInt(File_Id) + ";";
                    // The trailing SELECT makes the batch return @Master_Id. A value of 1 or more
                    // means a customer row was inserted or found.
                    int result = func.ExecuteScalar(sqlSrp + "SELECT @Master_Id");

                    if (result >= 1)
                    {

                        if (!string.IsNullOrEmpty(Extension))
                        {
                            // Storing the call key and the number with spaces removed, and setting
                            // State to Manual, hands this number to the agent's extension.
                            func.ExecuteCommand("update Admin_Extention_Master set TmsCallKey='" + UploadContentParams.TmsCallKey.Trim().Replace("'", "''") + "',API_NO='" + phone_No.Replace(" ", "") + "',State='Manual' where Extention_No='" + Extension + "'");
                        }
                        else
                        {
                            SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014");
                            return;
                        }
                        // The response is set once per record, so with several records the last
                        // record's outcome is what remains. The accumulators are cleared so the
                        // next record starts with empty field lists.
                        SetResponse("Success", "200");
                        sqlSrp = string.Empty;
                        updateValues = string.Empty;
                        Fields = string.Empty;
                        Values = string.Empty;
                    }
                    else
                    {
                        // A record with no Master_Id is reported as Not-Inserted. Its accumulators
                        // are cleared and the loop moves on to the next record.
                        SetResponse("Not-Inserted", "400");
                        updateValues = string.Empty;
                        Fields = string.Empty;
                        Values = string.Empty;
                        continue;
                    }
                }
                #endregion

                #endregion

            }
        }
        catch (Exception ex)
        {
            // Any exception, including from parsing or SQL, is returned as its message with code
            // 400.
            SetResponse(ex.Message.ToString(), "400");
        }
    }
    #endregion
}
