/*
 * Takes a JSON body of lead records for a named process, queue and batch, and loads each record
 * into that process's master table and campaign mapping. The process, the active campaign and the
 * batch's file row are resolved once. Each record is then checked for phone number, agent and
 * callback date. Its field values are turned into SQL column and value lists, it is checked
 * against the do-not-call table, and it is written in one SQL batch. The first failed check
 * returns at once, so records before it stay inserted.
 */
using Newtonsoft.Json;
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Text.RegularExpressions;
using System.Net.Mail;

public partial class API_PAGE1 : API_PAGE, IRequiresSessionState
{
    public void DATAUPLOAD()
    {
        ResponseMessage RResultObj = new ResponseMessage();
        // An empty body returns without setting any response.
        if (content == "") { return; }
        dynamic Request = JsonConvert.DeserializeObject(content);
        dynamic files = Request["data"];
        // The count of the "data" array bounds the per-record loop below.
        int file_count = files.Count;
        string refno = string.Empty;
        string process = string.Empty;
        refno = Request["refno"].ToString();
        if (!string.IsNullOrEmpty(Request["process"].ToString()))
        {
            process = Request["process"].ToString();
        }
        else
        { SetResponse("Process Required", "1001", refno); return; }

        string campaign_name = string.Empty;
        if (!string.IsNullOrEmpty(Request["queue_name"].ToString()))
        {
            campaign_name = Request["queue_name"].ToString();
        }
        else
        { SetResponse("queue name Required", "1003", refno); return; }

        string file_id = "1";
        string file_name = "External Interface";

        string QSCriteria = string.Empty;
        string field_seq = string.Empty;
        string all_field_seq = string.Empty;

        string actid = "1";
        string BatchId = string.Empty;

        bool clear_cb = true;
        if (!string.IsNullOrEmpty(Request["batch_id"].ToString()))
        {
            BatchId = Request["batch_id"].ToString();
        }
        else
        { SetResponse("Batch Id required", "1031", refno); return; }
        // Single quotes are doubled before concatenation, and the returned pid is then put
        // unquoted into table names such as File_{pid}_Master and Process_{pid}_Master.
        string Pid = FunctionClassObj.ExecuteScalarString("Select pid from Process where Process_name = '" + process.Replace("'", "''") + "'");
        if (string.IsNullOrEmpty(Pid)) { SetResponse("Process does not exist!!", "U001", refno); return; }
        // Only campaigns with Status '1' match, and if several share the name, top 1 picks one.
        string CamId = FunctionClassObj.ExecuteScalarString("select top 1 Campaign_id from Campaign_Master where Process_Id='" + Pid + "' and Campaign_Name='" + campaign_name.Replace("'", "''") + "' and Status='1' ");
        if (string.IsNullOrEmpty(CamId)) { SetResponse("Campaign Not found under this process!!", "2002", refno); return; }

        if (actid != null && FunctionClassObj.StringToInt(actid.ToString()) == 1)
        {
            // The file name is the batch id plus ".ei", so batch "B7" maps to file "B7.ei". The
            // SQL returns the existing File_Id for that name or inserts a row and returns its new
            // identity, so repeated uploads of one batch share a File_Id.
            BatchId = Request["batch_id"].ToString() + ".ei";
            file_id = FunctionClassObj.ExecuteScalarString(" IF((SELECT Count(File_Id) FROM File_" + Pid + "_Master WHERE File_Name = '" + BatchId.Replace("'", "''") + "') > 0) BEGIN    SELECT File_Id FROM File_" + Pid + "_Master WHERE File_Name = '" + BatchId.Replace("'", "''") + "'  END  ELSE    BEGIN     INSERT INTO File_" + Pid + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + BatchId.Replace("'", "''") + "',GETDATE(),1,0)    SELECT Scope_Identity()   END");
        }

        // The loop below reads each returned row's column 0 as a field name and column 1 as a type
        // name.
        DataTable dtProcessFields = GetFields(Pid, "Master");
        for (int i = 0; i < file_count; i++)
        {
            string ph_no = string.Empty;
            string cust_id = string.Empty;
            string to_be_called = string.Empty;
            string map_to_agent = null;
            Regex regex1 = new Regex(@"[\d]");
            // The mobile value must be present, pass IsPhoneNo and contain at least one digit,
            // because the regex matches any single digit anywhere.
            if (!string.IsNullOrEmpty(Request["data"][i]["mobile"].ToString()))
            {

                if (!IsPhoneNo(Request["data"][i]["mobile"].ToString()))
                {
                    SetResponse("Invalid Phone Number!!", "DU004", refno);
                    return;
                }

                if (!regex1.IsMatch(Request["data"][i]["mobile"].ToString().ToString()))
                {
                    SetResponse("Phone Number should be numeric", "DU004", refno);
                    return;
                }
                ph_no = Request["data"][i]["mobile"].ToString();
            }
            else
            {
                SetResponse("Phone Number required!!", "DU004", refno);
                return;
            }


            string agent_id = string.Empty;
            // Converting through object turns a missing agent_id into an empty string instead of a
            // null.
            if (!string.IsNullOrEmpty(Convert.ToString((object)Request["data"][i]["agent_id"])))
            {
                agent_id = Request["data"][i]["agent_id"].ToString();
                // The employee code is replaced by the agent's name, and that name is what goes
                // into the mapping's Agent_Id column.
                agent_id = FunctionClassObj.ExecuteScalarString("select Agent_Name from Admin_Agent_Master where Emp_Code='" + agent_id.Replace("'", "''") + "'");
                if (string.IsNullOrEmpty(agent_id))
                {
                    SetResponse("Invalid Agent!!", "DU008", refno);
                    return;
                }
                // When no agent is given, map_to_agent stays null and is concatenated into the SQL
                // as an empty quoted string.
                map_to_agent = "1";
            }

            if (!string.IsNullOrEmpty(Convert.ToString((object)Request["data"][i]["to_be_called"])))
            {
                to_be_called = Request["data"][i]["to_be_called"].ToString();
            }
            else
            {
                to_be_called = "";
            }
            // The literal text "NULL" is treated the same as no callback date.
            if (!string.IsNullOrEmpty(to_be_called) && to_be_called != "NULL")
            {
                DateTime todaydate = DateTime.Now.Date;
                // The date is parsed day-first with the en-GB culture. An earlier day is rejected,
                // and today is accepted.
                DateTime to_be_calleddate = Convert.ToDateTime(Request["data"][i]["to_be_called"].ToString("dd/MM/yyyy"), new System.Globalization.CultureInfo("en-GB"));
                if (todaydate > to_be_calleddate)
                {
                    SetResponse("To be dialled Date cannot be past date", "CB003", refno);
                    return;
                }
            }


            // Numbers of 11 or more characters keep their last 10, so "919876543210" (12 chars)
            // starts at index 2 and gives "9876543210". Shorter numbers are kept whole.
            if (ph_no.ToString().Length < 11)
            {
                cust_id = ph_no.ToString();
            }
            else
            {
                cust_id = FunctionClassObj.SubString(ph_no.ToString(), ph_no.ToString().Length - 10, 10);
            }
            // The process's Primary_Key_Field picks the column that identifies an existing
            // customer. When it is empty, the key is Phone_No matched against cust_id.
            string ph_no_field = FunctionClassObj.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + Pid + "");
            string customid = string.Empty;
            if (ph_no_field != "")
            {
                customid = Request["data"][i][ph_no_field.ToString()].ToString();
            }
            else
            {
                ph_no_field = "Phone_No";
                customid = cust_id;
            }

            // Three lists are built, each item led by a comma so it can follow the fixed columns:
            // column names, values, and col=value pairs for the log. For fields Name and DOB (a
            // Date) with {Name:"Ann", DOB:""}, the result is ",Name,DOB" and ",'Ann',NULL". Other
            // empty values are left out entirely.
            for (int j = 0; dtProcessFields.Rows.Count > j; j++)
            {
                string proValue = Request["data"][i][dtProcessFields.Rows[j][0]];
                if ((dtProcessFields.Rows[j][1].ToString().Contains("Date") && proValue == "") || (dtProcessFields.Rows[j][1].ToString().Contains("Decimal") && proValue == ""))
                {
                    all_field_seq = all_field_seq + "," + dtProcessFields.Rows[j][0] + "=NULL";
                    QSCriteria = QSCriteria + "," + dtProcessFields.Rows[j][0];
                    field_seq = field_seq + ",NULL";
                }
                else
                {
                    if (!string.IsNullOrEmpty(proValue))
                    {
                        all_field_seq = all_field_seq + "," + dtProcessFields.Rows[j][0] + "='" + proValue.Replace("'", "''") + "'";
                        QSCriteria = QSCriteria + "," + dtProcessFields.Rows[j][0];
                        field_seq = field_seq + ",'" + proValue.Replace("'", "''") + "'";
                    }
                }
            }


            // The log adds a Phone column holding cust_id after the field lists.
            string QSCriteralog = QSCriteria.ToString() + ",Phone"; string field_seqlog = field_seq.ToString() + "," + cust_id.ToString();
            API_LOG("Insert Record", QSCriteralog, field_seqlog, MyIpaddress, all_field_seq.ToString());

            int do_not_call = 0;
            // Only the first configured DND table is used. It is checked only when the process has
            // Check_DNC = 1, and a row with Opstype 'A' matching cust_id sets SAN_DNC to 1 on
            // insert.
            DataTable dtDnCTables = FunctionClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
            if (dtDnCTables.Rows.Count > 0)
            {
                if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + Pid) == 1)
                {
                    if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM " + dtDnCTables.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + dtDnCTables.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + cust_id.Replace("'", "''") + "'") == 1)
                    {
                        do_not_call = 1;
                    }
                }
            }

            // A master row is inserted when the key value is not found. For the Phone_No key, it
            // is also inserted when the process allows duplicate numbers. @Master_Id then holds
            // the new identity.
            string strSQL = "DECLARE @Master_Id Int; IF NOT EXISTS(SELECT " + ph_no_field + " FROM Process_" + Pid + "_Master WHERE " + ph_no_field + "= '" + customid.Replace("'", "''") + "') " + (ph_no_field == "Phone_No" ? " OR (SELECT Duplicate_No_In_Process FROM Process WHERE Pid = " + Pid + ") = 1" : "") + " BEGIN INSERT INTO Process_" + Pid + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC" + QSCriteria + ") VALUES(GETDATE(),'" + file_name + "','" + cust_id.Replace("'", "''") + "'," + do_not_call + field_seq + "); SELECT @Master_Id = SCOPE_IDENTITY(); END ";
            if (clear_cb)
            {
                // When the customer already exists, its Master_Id is taken, so the campaign
                // mapping can still be added for it.
                strSQL += " ELSE BEGIN SELECT @Master_Id = Master_Id FROM Process_" + Pid + "_Master WHERE " + ph_no_field + " = '" + customid.Replace("'", "''") + "'; END";

            }
            // A mapping is added only if this customer has none yet for the same campaign and
            // file. Do_Not_Call is always written as 0, and Call_Again_Time is NULL when no
            // callback date was given.
            string strSQLFinal = strSQL + " IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + Pid + "_Mapping WHERE Customer_Id = @Master_Id AND Campaign_Id = " + CamId + " AND File_Id = " + FunctionClassObj.StringToInt(file_id) + ")  INSERT INTO Campaign_" + Pid + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Agent_Id,map_to_agent)  Values(" + CamId + ",@Master_Id,0,0,0,0," + FunctionClassObj.StringToInt(file_id) + ",'" + cust_id.Replace("'", "''") + "'," + (to_be_called.Trim() == "" ? "NULL" : ("'" + to_be_called.Trim().Replace("'", "''") + "'")) + ",'" + @agent_id.Replace("'", "''") + "','" + map_to_agent + "')";
            // The batch ends by selecting @Master_Id, so a positive result means a master row was
            // inserted or found.
            int MainTableInsert = FunctionClassObj.ExecuteScalar(strSQLFinal + " SELECT @Master_Id");

            API_LOG("Insert Record Result", strSQLFinal, Convert.ToString(MainTableInsert), MyIpaddress, "");

            if (MainTableInsert >= 1)
            {
                SetResponse("Lead Inserted Successfully.", "DU000", refno);
                // The lists build up across iterations, so both branches clear them before the
                // next record. Otherwise one record's columns would carry into the next insert.
                strSQLFinal = string.Empty;
                all_field_seq = string.Empty;
                QSCriteria = string.Empty;
                field_seq = string.Empty;
            }
            else
            {
                SetResponse("Not-Inserted", "400", refno);
                all_field_seq = string.Empty;
                QSCriteria = string.Empty;
                field_seq = string.Empty;
            }
        }


    }

}
