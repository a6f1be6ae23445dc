/*
 * Takes a JSON body that pushes phone-number records for an agent into a process's master table
 * and campaign mapping, then marks the agent's extension for a manual call. The body is read once
 * and parsed twice: into a typed request for AuthKey and TmsCallKey, and into an untyped object
 * for process, Agent_name and the "data" array. Checks run in a fixed order (authentication,
 * process, agent, campaign, process existence, campaign under process, idle extension), and each
 * failure calls SetResponse and returns. After that, one file row for the current day is found or
 * created. Each record is then validated, turned into a single SQL batch for its master and
 * mapping rows, and executed.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Mail;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public partial class external_api_json1 : System.Web.UI.Page
{
    
    /// <summary>
    /// Out Bound Integration
    /// </summary>
    public void TMS_DATAUPLOADOPENCRM()
    {
        string Input = "";
        // Any exception in here is reported by the catch at the bottom, with its message and code
        // 400. That includes a parse failure of the body or a lookup on a key the JSON lacks.
        try { 
            ResponseMessage result1 = new ResponseMessage(); 
            // Read the content
            using (StreamReader stream = new StreamReader(HttpContext.Current.Request.InputStream))
            {
                Input = stream.ReadToEnd();

                 
                // An empty body writes no response at all; the method just leaves the using block
                // and returns.
                if (Input != "")
                {
                    // The typed object is used only for AuthKey here and TmsCallKey later; all
                    // other fields are read from the untyped parse below.
                    TMS_CLS_DATAUPLOAD_OPENCRM Request = JsonConvert.DeserializeObject<TMS_CLS_DATAUPLOAD_OPENCRM>(Input);
                                         
                    // Authentication is checked before any other field is read, so a bad key gets
                    // AT1001 whatever else the body holds.
                    if (!CheckAuthantication(Request.AuthKey))
                    {
                        this.SetResponse("Authantication Failed", "AT1001");
                        return;
                    }

                    // Parsing to object with Newtonsoft yields a JObject. Indexers such as
                    // Data["process"] and member access such as .PhoneNo are therefore resolved at
                    // run time against the JSON property names.
                    dynamic Data = JsonConvert.DeserializeObject(Input, typeof(object));
                  
                    // Count is the number of elements in the "data" array and bounds the record
                    // loop below.
                    int Count = Data["data"].Count;

                    string process_name = string.Empty;

                    string extention_no = string.Empty, Campaign_Id = string.Empty,
                        process_Id = string.Empty;
                    string Set_Phone_No_value = string.Empty;
                    string file_name1 = string.Empty;
                    string Phone_No_Value = null;
                    string insert_Sql_Final = string.Empty;
                    string Agentname = string.Empty;
                    string Phone_No_Column = string.Empty;
                    // Outbound_Duplicate is fixed at "1" here, so the file-row block guarded by it
                    // runs on every request that gets that far.
                    string Outbound_Duplicate = "1";
                    // An empty process value stops the request with code 1001 before any database
                    // lookup.
                    if (!string.IsNullOrEmpty(Data["process"].ToString()))
                    {
                        process_name = Convert.ToString(Data["process"]);
                    }
                    else
                    {
                        this.SetResponse("Process Required", "1001");

                        return;
                    }


                    if (!string.IsNullOrEmpty(Data["Agent_name"].ToString()))
                    {
                        Agentname = Convert.ToString(Data["Agent_name"]);
                    }
                    else
                    {
                        this.SetResponse("Agent Name Required", "1012");

                        return;
                    }

                 
                    if (!string.IsNullOrEmpty(Agentname))
                    {
                        // Extension and campaign come from the first matching row for the agent.
                        // If there is no row, both stay empty and the campaign check below rejects
                        // the request with 1003.
                        DataTable dt_CampaignId = func.GetData("SELECT Extention_no,Campaign_Id FROM Admin_Extention_Master WHERE Agent_Name='" + Agentname.Replace("'", "''") + "'");


                        if (dt_CampaignId.Rows.Count > 0)
                        {
                            extention_no = dt_CampaignId.Rows[0]["Extention_no"].ToString();
                            Campaign_Id = dt_CampaignId.Rows[0]["Campaign_Id"].ToString();
                        }
                    }
                    else
                    {
                        this.SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014");

                        return;
                    }


                    if (string.IsNullOrEmpty(Campaign_Id))
                    {
                        this.SetResponse("campaign name Required", "1003");

                        return;
                    }
                  
                    // With isBlend true, the ELSE branch that updates an existing master row is
                    // always appended to the batch.
                    Boolean isBlend = true;

                    // The fixed file_name is what gets written into SAN_FileName on every inserted
                    // or updated master row.
                    string file_name = "External Interface";

                    string Insert_Cols = string.Empty;

                    string Insert_Vals = string.Empty;
                    string Update_Values = string.Empty;

                    // The default of "1" is replaced by the id returned from the file master batch
                    // further down.
                    string file_Id = "1";

                    // The JSON "process" value is matched against pid, so callers pass the process
                    // id itself; an empty result means no such process.
                    process_Id = func.ExecuteScalarString("Select pid from Process where pid = '" + process_name.Replace("'", "''") + "'");

                    if (string.IsNullOrEmpty(process_Id))
                    {
                        this.SetResponse("Process does not exist!!", "2001");

                        return;
                    }

                    // Campaign_id (lower-case d) holds the confirmed value and is the one used in
                    // the mapping SQL.
                    string Campaign_id = func.ExecuteScalarString("select Campaign_id from Campaign_Master where Campaign_id='" + Campaign_Id + "' and Process_Id='" + process_Id + "'");

                    if (string.IsNullOrEmpty(Campaign_id))
                    {
                        this.SetResponse("Campaign does not exist or not under the provided Process!!", "2002");

                        return;
                    }

                    string cmpExtStat = func.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + extention_no + "'");
                    // Only an extension whose CRM_STATE reads IDLE, in any letter case, may
                    // receive a record.
                    if (cmpExtStat.ToUpper() != "IDLE")
                    {
                        this.SetResponse("Your Extention is on break OR Call !!", "1029");

                        return;
                    }

                    if (Outbound_Duplicate != null && func.StringToInt(Outbound_Duplicate.ToString()) == 1)
                    {
                        DateTime Curtime = DateTime.Now;
                        // The format puts day before month, so the 7th of March gives a name
                        // ending in 0703.ei after the four-digit year.
                        file_name1 = Curtime.ToString("yyyyddMM") + ".ei";

                        // The batch either refreshes the row for today's name, clearing
                        // Mark_for_Deletion, and returns its File_Id, or inserts a new row and
                        // returns SCOPE_IDENTITY. Every request on the same day therefore shares
                        // one file id.
                        string Insert_File_Sql = " " +
                                                " IF((SELECT Count(File_Id) " +
                                                "   FROM File_" + process_Id + "_Master" +
                                                "   WHERE File_Name = '" + file_name1 + "') > 0) " +
                                                "  BEGIN " +
                                                "   UPDATE File_" + process_Id + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + file_name1 + "' " +
                                                "   SELECT File_Id FROM File_" + process_Id + "_Master WHERE File_Name = '" + file_name1 + "' " +
                                                "  END " +
                                                "  ELSE " +
                                                "    BEGIN " +
                                                "     INSERT INTO File_" + process_Id + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + file_name1 + "',GETDATE(),1,0) " +
                                                "   SELECT Scope_Identity() " +
                                                "   END";

                        file_Id = func.ExecuteScalarString(Insert_File_Sql);
                    }
                    // Each row of this table is read as a column name in position 0 and a type
                    // name in position 1 by the field loop below.
                    DataTable campaigntable = GetFields(process_Id, "Master");
                    // Each record is validated and written on its own. A failing record returns at
                    // once, and any records before it have already been committed.
                    for (int i = 0; i < Count; i++) //json count
                    {
                        string Phone_No_Input = string.Empty;
                        // The pattern matches when the string contains at least one digit anywhere
                        // in it.
                        Regex Digit_Regex = new Regex("[\\d]");
                      
                        if (!string.IsNullOrEmpty(Data["data"][i].PhoneNo.ToString()))
                        {
                            if (!func.IsPhoneNo(Data["data"][i].PhoneNo.ToString()))
                            {
                                this.SetResponse("Invalid Phone Number!!", "1022");

                                return;
                            }

                            if (!Digit_Regex.IsMatch(Data["data"][i].PhoneNo.ToString()))
                            {
                                this.SetResponse("Phone Number should be numeric", "1022");

                                return;
                            }

                            Phone_No_Input = Data["data"][i].PhoneNo.ToString();
                        }
                        else
                        {
                            this.SetResponse("Phone Number required!!", "1021");

                            return;
                        }

                        // Numbers shorter than 11 characters are kept whole. Longer ones keep 10
                        // characters starting at Length-10, so "919876543210" (12 characters)
                        // starts at 2 and becomes "9876543210".
                        if (Phone_No_Input.ToString().Length < 11)
                        {
                            Phone_No_Value = Phone_No_Input.ToString().Replace("'", "''");
                        }
                        else
                        {
                            Phone_No_Value = func.SubString(Phone_No_Input.ToString(), Phone_No_Input.ToString().Length - 10, 10).Replace("'", "''"); // 10
                        }
                                
                        // If the process names a key field, the record's value for that field is
                        // used to find an existing master row. Otherwise matching is on Phone_No
                        // with the trimmed number.
                        Phone_No_Column = func.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + process_Id);

                        if (Phone_No_Column != "")
                        {
                            Set_Phone_No_value = Convert.ToString(Data["data"][i][Phone_No_Column]).Replace("'", "''");
                        }
                        else
                        {
                            Phone_No_Column = "Phone_No";

                            Set_Phone_No_value = Phone_No_Value;
                        }

                        // An empty Date or Decimal field becomes NULL. A non-empty value is
                        // quoted, with single quotes doubled. Any other empty or absent field is
                        // left out of both the insert and update lists, so an update keeps the
                        // stored value.
                        for (int k = 0; campaigntable.Rows.Count > k; k++)
                        {
                            string Field_Value = Data["data"][i][campaigntable.Rows[k][0]];

                            // Each fragment starts with a comma because it is appended after the
                            // fixed columns in the SQL built below.
                            if (campaigntable.Rows[k][1].ToString().Contains("Date") && Data["data"][i][campaigntable.Rows[k][0]] == "")
                            {
                                Update_Values += "," + campaigntable.Rows[k][0] + "=NULL";

                                Insert_Cols += "," + campaigntable.Rows[k][0];
                                Insert_Vals += ",NULL";
                            }
                            else if (campaigntable.Rows[k][1].ToString().Contains("Decimal") && Data["data"][i][campaigntable.Rows[k][0]] == "")
                            {
                                Update_Values += "," + campaigntable.Rows[k][0] + "=NULL";

                                Insert_Cols += "," + campaigntable.Rows[k][0];
                                Insert_Vals += ",NULL";
                            }
                            else if (!string.IsNullOrEmpty(Field_Value))
                            {
                                Update_Values += "," + campaigntable.Rows[k][0] + "='" + Convert.ToString(Data["data"][i][campaigntable.Rows[k][0]]).Replace("'", "''") + "'"; 

                                Insert_Cols += "," + campaigntable.Rows[k][0];
                                Insert_Vals += ",'" + Convert.ToString(Data["data"][i][campaigntable.Rows[k][0]]).Replace("'", "''") + "'"; 
                            }
                        }
                        // DND_No becomes 1 only when Company_Setup names a DND table and field,
                        // the process has Check_DNC = 1, and the trimmed number is in that table
                        // with Opstype 'A'.
                        int DND_No = 0;

                        DataTable dt_DNDDetails = func.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name " +
                                                                "FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND " +
                                                                "DND_Table_Name !='' AND " +
                                                                "DND_Phone_No_Field_Name IS NOT NULL AND " +
                                                                "DND_Phone_No_Field_Name != ''");

                        if (dt_DNDDetails.Rows.Count > 0 && func.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + process_Id) == 1)
                        {
                            if (func.ExecuteScalar("SELECT 1 FROM " + dt_DNDDetails.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A'" +
                                " AND " + dt_DNDDetails.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + Phone_No_Value + "'") == 1)
                            {
                                DND_No = 1;
                            }
                        }


                        // A new master row is inserted when no row has this key value. When the
                        // key column is Phone_No, it is also inserted if the process sets
                        // Duplicate_No_In_Process to 1. In either case @Master_Id takes the new
                        // identity.
                        insert_Sql_Final = "DECLARE @Master_Id Int;" +
                                        " IF NOT EXISTS(SELECT " + Phone_No_Column + 
                                        " FROM Process_" + process_Id + "_Master " +
                                        "   WHERE " + Phone_No_Column + "= '" + Set_Phone_No_value + "') " +
                        (Phone_No_Column== "Phone_No" ? (" OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + process_Id + ") = 1") : "") +
                                        "  BEGIN " +
                                        "  INSERT INTO Process_" + process_Id + "_Master " +
                                        "   (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC" + Insert_Cols +
                                        "  ) VALUES(GETDATE(),'" + file_name + "','" + Phone_No_Value + "'," + DND_No.ToString() + "" + Insert_Vals +
                                        "  ); SELECT @Master_Id = SCOPE_IDENTITY(); END ";

                        if (isBlend == true)
                        {
                            // If the key value already exists, that row is overwritten with the
                            // new file name, time, DNC flag, number and field values, and
                            // @Master_Id is read back from it.
                            insert_Sql_Final = insert_Sql_Final + " ELSE " +
                                            " BEGIN UPDATE Process_" + process_Id + "_Master SET SAN_FileName = '" + file_name + "'," +
                                            "SAN_InsertDate = GETDATE(),SAN_DNC = " + DND_No.ToString() + ",Phone_No='" + Phone_No_Value + "'" + Update_Values +
                                            "   WHERE " + Phone_No_Column + " = '" + Set_Phone_No_value + "';" +
                                            " SELECT @Master_Id = Master_Id FROM Process_" + process_Id + "_Master " +
                                            "   WHERE " + Phone_No_Column + " = '" + Set_Phone_No_value + "'; END";
                        }

                        // A mapping row for this campaign, customer and file is added if missing.
                        // Otherwise it is reset to undialled, with Do_Not_Call, Call_Connected and
                        // Unique_Id cleared, so the number is offered for dialling again.
                        insert_Sql_Final = insert_Sql_Final +
                            " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + process_Id +
                            "_Mapping WHERE Customer_Id = @Master_Id" +
                            "  AND Campaign_Id = " + Campaign_id + " AND File_Id = " + func.StringToInt(file_Id) + ")" +
                            "  INSERT INTO Campaign_" + process_Id + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call," +
                            "Stop_Calling,File_Id,Call_Again_PhoneNo)" +
                            "  Values(" + Campaign_id + ",@Master_Id,0,0,0,0," + func.StringToInt(file_Id) + ",'" + Phone_No_Value + "') ELSE" +
                            "  UPDATE Campaign_" + process_Id + "_Mapping SET Dialed = 0" +
                            ",Do_Not_Call = NULL, Call_Connected = NULL, Unique_Id = NULL" +
                            " WHERE Campaign_Id = " + Campaign_id + " AND Customer_Id = @Master_Id " +
                            " AND File_Id = " + func.StringToInt(file_Id) + ";";

                        // SELECT @Master_Id is appended so the scalar result is the master id; a
                        // value below 1 is reported as Not-Inserted.
                        int Master_Id = func.ExecuteScalar(insert_Sql_Final + "SELECT @Master_Id");                       

                        if (Master_Id >= 1)
                        {
                            if (!string.IsNullOrEmpty(extention_no))
                            {
                                // The agent's extension gets the request's TmsCallKey, the number
                                // without spaces and State 'Manual'. With several records, the
                                // last successful one is what remains on the extension.
                                func.ExecuteCommand("update Admin_Extention_Master set TmsCallKey='" + Request.TmsCallKey.Trim().Replace("'", "''") + "',API_NO='" + Phone_No_Value.Replace(" ", "") + "',State='Manual' where Extention_No='" + extention_no + "'");
                            }
                            else
                            {

                                this.SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014");

                                return;
                            }

                            this.SetResponse("Success", "200");

                            // The SQL and column builders are cleared so the next record starts
                            // empty; without this, fragments from earlier records would be
                            // appended to later ones.
                            insert_Sql_Final = string.Empty;
                            Update_Values = string.Empty;
                            Insert_Cols = string.Empty;
                            Insert_Vals = string.Empty;

                        }
                        else
                        {
                            this.SetResponse("Not-Inserted", "400");

                            // Cleared on failure as well, for the same reason, since the loop goes
                            // on to the next record.
                            insert_Sql_Final = string.Empty;
                            Update_Values = string.Empty;
                            Insert_Cols = string.Empty;
                            Insert_Vals = string.Empty;

                        }
                    }
                }
                
            }
        }
        catch (Exception ex)
        {
            // The exception text itself is sent back with code 400. This covers a missing JSON
            // key, a null lookup result or a database error.
            this.SetResponse(ex.Message.ToString(), "400");

        }

    }
}
