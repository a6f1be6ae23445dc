/*
 * Manages agent breaks over a JSON API: one operation creates a break, one renames and retimes it,
 * one unlinks it from a process, and one lists a process's breaks. Each operation deserializes the
 * shared request body `content` into its own request class. It then runs ordered checks that stop
 * at the first failure with an error code. Next it resolves the process name to a pid, and finally
 * reads or writes the Agent_Break_Master and Process_Break tables through FunctionClassObj. Every
 * outcome is reported through SetResponse, echoing the request's refno.
 */
using System;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;


public partial class API_PAGE1 : API_PAGE
{
    #region ADDBREAK
    /// <summary>
    /// Add Break
    /// </summary>
    public void ADDBREAK()
    {
        ResponseMessage RM = new ResponseMessage();
        // An empty body skips the whole method, so no response is set for it.
        if (content != "")
        {

            CLS_get_ADDBREAK CLS_get_ADDBREAKObj = JsonConvert.DeserializeObject<CLS_get_ADDBREAK>(content);
            int T;
            string ProcessId = string.Empty;

            #region parameter
            // Each check sets a response and returns at once, so only the first failing rule is
            // reported, in the order written here.
            if (string.IsNullOrEmpty(CLS_get_ADDBREAKObj.operation))
            {
                SetResponse<string>("operation name should not be empty!!!", "BR002", CLS_get_ADDBREAKObj.refno);
                return;
            }
            if (string.IsNullOrEmpty(CLS_get_ADDBREAKObj.Process_name))
            {
                SetResponse<string>("Process can not be blank!!!", "1001", CLS_get_ADDBREAKObj.refno);
                return;
            }
            if (!string.IsNullOrEmpty(CLS_get_ADDBREAKObj.Process_name))
            {
                // Single quotes are doubled so the name stays inside the SQL string literal; for
                // example, O'Neil becomes O''Neil. The pid found here is reused by every later
                // query in this method.
                ProcessId = FunctionClassObj.ExecuteScalarString("Select pid from Process where Process_name = '" + CLS_get_ADDBREAKObj.Process_name.Replace("'", "''") + "'");
            }
            // An empty result from the lookup means no Process row has that name, so the request
            // is rejected with BR007.
            if (string.IsNullOrEmpty(ProcessId))
            {
                SetResponse<string>("Process does not Exists!!!", "BR007", CLS_get_ADDBREAKObj.refno);
                return;
            }        
            if (string.IsNullOrEmpty(CLS_get_ADDBREAKObj.break_name))
            {
                SetResponse<string>("Break Name can not be blank!!!", "BR003", CLS_get_ADDBREAKObj.refno);
                return;
            }
            if (string.IsNullOrEmpty(CLS_get_ADDBREAKObj.break_time))
            {
                SetResponse<string>("Break Time can not be blank!!!", "BR003", CLS_get_ADDBREAKObj.refno);
                return;
            }
            // The time must parse as a whole number: "15" passes, but "15.5" or "abc" gives BR004.
            // int.TryParse also accepts surrounding whitespace, and the raw string, not the parsed
            // value, is what gets written to the table.
            if (!int.TryParse(CLS_get_ADDBREAKObj.break_time.ToString(), out T))
            {

                SetResponse<string>("Break Time Is not Valid", "BR004", CLS_get_ADDBREAKObj.refno);
                return;
            }
            #endregion
            // The query yields 1 or 0; Convert.ToBoolean turns a nonzero value into true. A
            // missing break name takes the create branch, and an existing one takes the branch
            // that reuses its id.
            if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Agent_Break_Master where Break_Name='" + @CLS_get_ADDBREAKObj.break_name.Trim().Replace("'", "''") + "') select 1 else select 0")))
            {

                if (!string.IsNullOrEmpty(CLS_get_ADDBREAKObj.break_time))
                {
                    // Add_To_Staff_Time is always stored as 0, and Scope_Identity returns the
                    // identity of the row just inserted, which becomes Id for the link below.
                    string insert_into_breaklist = "insert into Agent_Break_Master(Break_Name,Break_Time,Add_To_Staff_Time) values ('" + CLS_get_ADDBREAKObj.break_name.ToString().Replace("'", "''") + "','" + CLS_get_ADDBREAKObj.break_time.ToString() + "','0');Select Scope_Identity();";
                    int Id = FunctionClassObj.ExecuteScalar(insert_into_breaklist);


                    // The flag is matched case-insensitively, so "y" and "Y" both link the break
                    // to the process. Any other value or an empty value keeps the break unlinked
                    // and still reports BR000.
                    if (!string.IsNullOrEmpty(CLS_get_ADDBREAKObj.assigned_to_process) && CLS_get_ADDBREAKObj.assigned_to_process.ToUpper() == "Y")
                    {

                        // This guards against a duplicate pid/Break_Id pair in Process_Break; if
                        // the pair already exists, BR005 is returned even though the break row
                        // itself was just created.
                        if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Process_Break where pid='" + @ProcessId.Trim().Replace("'", "''") + "' and Break_Id='" + @Id + "') select 1 else select 0")))
                        {
                            FunctionClassObj.ExecuteCommand("insert into process_Break(pid,Break_Id) values('" + @ProcessId.Trim().Replace("'", "''") + "','" + @Id + "')");
                            SetResponse<string>("BREAK ADDED Successfully!!!", "BR000", CLS_get_ADDBREAKObj.refno);
                            return;
                        }
                        else
                        {
                            SetResponse<string>("Process Break Already Exists to '" + CLS_get_ADDBREAKObj.Process_name + "'!!!", "BR005", CLS_get_ADDBREAKObj.refno);
                            return;
                        }
                    }
                    SetResponse<string>("BREAK ADDED Successfully!!!", "BR000", CLS_get_ADDBREAKObj.refno);
                }
                else
                {
                    SetResponse<string>("Break Time Required!!!", "BR003", CLS_get_ADDBREAKObj.refno);
                    return;
                }

            }

            else
            {
                // The break already exists, so its id is fetched by the trimmed name and only the
                // process link can be added.
                string  exist_break_id = "select Break_Id from Agent_Break_Master where Break_Name='" + CLS_get_ADDBREAKObj.break_name.Trim().Replace("'", "''") + "'";
                int Break_Id = FunctionClassObj.ExecuteScalar(exist_break_id);
                // When the flag is not Y in this branch, none of the SetResponse calls below is
                // reached.
                if (!string.IsNullOrEmpty(CLS_get_ADDBREAKObj.assigned_to_process) && CLS_get_ADDBREAKObj.assigned_to_process.ToUpper() == "Y")
                {
                    if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Process_Break where pid='" + @ProcessId.Trim().Replace("'", "''") + "' and Break_Id='" + @Break_Id + "') select 1 else select 0")))
                    {
                        FunctionClassObj.ExecuteCommand("insert into process_Break(pid,Break_Id) values('" + @ProcessId.Trim().Replace("'", "''") + "','" + @Break_Id + "')");
                        SetResponse<string>("BREAK ADDED Successfully!!!", "BR000", CLS_get_ADDBREAKObj.refno);
                        return;
                    }
                    else
                    {
                        SetResponse<string>("Process Break Already Exists to '" + CLS_get_ADDBREAKObj.Process_name + "'!!!", "BR005", CLS_get_ADDBREAKObj.refno);
                        return;
                    }
                }
            }
        }
    }
    #endregion

    #region UPDATEBREAK
    /// <summary>
    /// Update Break
    /// </summary>
    public void UPDATEBREAK()
    {
        ResponseMessage RM = new ResponseMessage();
        if (content != "")
        {

            CLS_get_UPDATEBREAK CLS_get_UPDATEBREAKObj = JsonConvert.DeserializeObject<CLS_get_UPDATEBREAK>(content);
            string ProcessId = string.Empty;
            int T;
            #region parameter
            // The checks run in order: operation, then the new process and its pid, then both
            // names, then the old break's existence, then the time. Only the first failure is
            // reported.
            if (string.IsNullOrEmpty(CLS_get_UPDATEBREAKObj.operation))
            {
                SetResponse<string>("operation name should not be empty!!!", "BR002", CLS_get_UPDATEBREAKObj.refno);
                return;
            }
            if (string.IsNullOrEmpty(CLS_get_UPDATEBREAKObj.new_process))
            {
                SetResponse<string>("New Process can not be blank!!!", "BR006", CLS_get_UPDATEBREAKObj.refno);
                return;
            }
            if (!string.IsNullOrEmpty(CLS_get_UPDATEBREAKObj.new_process))
            {
                // The break is linked to new_process; no process is looked up for the break's
                // current assignment.
                ProcessId = FunctionClassObj.ExecuteScalarString("Select pid from Process where Process_name = '" + CLS_get_UPDATEBREAKObj.new_process.Replace("'", "''") + "'");
            }
            if (string.IsNullOrEmpty(ProcessId))
            {
                SetResponse<string>("New Process does not Exists!!!", "BR007", CLS_get_UPDATEBREAKObj.refno);
                return;
            }
            if (string.IsNullOrEmpty(CLS_get_UPDATEBREAKObj.break_name))
            {
                SetResponse<string>("Break Name can not be blank!!!", "BR003", CLS_get_UPDATEBREAKObj.refno);
                return;
            }
            if (string.IsNullOrEmpty(CLS_get_UPDATEBREAKObj.new_break))
            {
                SetResponse<string>("New Break Name can not be blank!!!", "BR006", CLS_get_UPDATEBREAKObj.refno);
                return;
            }
            // The old name must exist in Agent_Break_Master, otherwise BR009 is returned before
            // the time is checked.
            if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select Break_Name from Agent_Break_Master where Break_Name = '" + CLS_get_UPDATEBREAKObj.break_name.ToString().Replace("'", "''") + "') select 1 else select 0")))
            {
                SetResponse<string>("Break Name Not Exists!!!", "BR009", CLS_get_UPDATEBREAKObj.refno);
                return;
            }
            if (string.IsNullOrEmpty(CLS_get_UPDATEBREAKObj.break_time))
            {
                SetResponse<string>("Break Time can not be blank!!!", "BR003", CLS_get_UPDATEBREAKObj.refno);
                return;
            }
            // The time rule matches the add operation: the value must parse as an integer, but the
            // original string is stored.
            if (!int.TryParse(CLS_get_UPDATEBREAKObj.break_time.ToString(), out T))
            {

                SetResponse<string>("Break Time Is not Valid", "BR004", CLS_get_UPDATEBREAKObj.refno);
                return;
            }
            #endregion
            // The id has to be read before the update, because the update changes Break_Name and
            // the old name would no longer match afterwards.
            string exist_BreakId = "select Break_Id from Agent_Break_Master where Break_Name = '" + CLS_get_UPDATEBREAKObj.break_name.ToString().Replace("'", "''") + "'";
            string BreakId = FunctionClassObj.ExecuteScalarString(exist_BreakId);
            // The row is matched by the old name. The update sets the new name and time, and
            // resets Add_To_Staff_Time to 0.
            string update_Breaklist = "update Agent_Break_Master set Break_Name = '" + CLS_get_UPDATEBREAKObj.new_break.ToString().Replace("'", "''") + "', Break_Time = '" + CLS_get_UPDATEBREAKObj.break_time.ToString() + "',ADD_To_Staff_Time = '0' where Break_Name ='" + CLS_get_UPDATEBREAKObj.break_name.ToString().Replace("'", "''") + "' ";
            FunctionClassObj.ExecuteCommand(update_Breaklist);
            // A link to the new process is added only when the flag is Y and the pair is not
            // already present. Existing links to other processes are left as they are.
            if (!string.IsNullOrEmpty(CLS_get_UPDATEBREAKObj.assigned_to_process) && CLS_get_UPDATEBREAKObj.assigned_to_process.ToUpper() == "Y")
            {
                if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Process_Break where pid='" + @ProcessId.Trim().Replace("'", "''") + "' and Break_Id='" + @BreakId + "') select 1 else select 0")))
                {
                    FunctionClassObj.ExecuteCommand("insert into process_Break(pid,Break_Id) values('" + @ProcessId.Trim().Replace("'", "''") + "','" + @BreakId + "')");
                }
            }
            // Once validation passes, success is reported whether or not a link was inserted.
            SetResponse<string>("Break Updated Successfully", "BR000", CLS_get_UPDATEBREAKObj.refno);
        }
    }

    #endregion

    #region DELETEBREAK
    /// <summary>
    /// Delete Break
    /// </summary>
    public void DELETEBREAK()
    {
        ResponseMessage RM = new ResponseMessage();
        if (content != "")
        {

            CLS_get_DELETEBREAK CLS_get_DELETEBREAKObj = JsonConvert.DeserializeObject<CLS_get_DELETEBREAK>(content);
            string ProcessId = string.Empty;

            #region parameter
            if (string.IsNullOrEmpty(CLS_get_DELETEBREAKObj.operation))
            {
                SetResponse<string>("operation name should not be empty!!!", "BR002", CLS_get_DELETEBREAKObj.refno);
                return;
            }
            // The process name is required and resolved to a pid exactly as in the add operation.
            if (string.IsNullOrEmpty(CLS_get_DELETEBREAKObj.process_name))
            {
                SetResponse<string>("Process can not be blank!!!", "1001", CLS_get_DELETEBREAKObj.refno);
                return;
            }
            if (!string.IsNullOrEmpty(CLS_get_DELETEBREAKObj.process_name))
            {
                ProcessId = FunctionClassObj.ExecuteScalarString("Select pid from Process where Process_name = '" + CLS_get_DELETEBREAKObj.process_name.Replace("'", "''") + "'");
            }
            if (string.IsNullOrEmpty(ProcessId))
            {
                SetResponse<string>("Process does not Exists!!!", "BR007", CLS_get_DELETEBREAKObj.refno);
                return;
            }
            if (string.IsNullOrEmpty(CLS_get_DELETEBREAKObj.break_name))
            {
                SetResponse<string>("Break Name can not be blank!!!", "1032", CLS_get_DELETEBREAKObj.refno);
                return;
            }
            // The break name must already exist in Agent_Break_Master, otherwise code 1033 is
            // returned.
            if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select Break_Name from Agent_Break_Master where Break_Name = '" + CLS_get_DELETEBREAKObj.break_name.ToString().Replace("'", "''") + "') select 1 else select 0")))
            {
                SetResponse<string>("Break Name Not Exists!!!", "1033", CLS_get_DELETEBREAKObj.refno);
                return;
            }           
            if (string.IsNullOrEmpty(ProcessId))
            {
                SetResponse<string>("Pid can not be blank!!!", "1001", CLS_get_DELETEBREAKObj.refno);
                return;
            }
            // This checks the resolved pid again against the Process table; a missing pid gives
            // code 2001.
            if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalar("if exists(select 1 from Process where pid='" + @ProcessId.Trim().Replace("'", "''") + "') select 1 else select 0")))
            {
                SetResponse<string>("Pid not exists!!!", "2001", CLS_get_DELETEBREAKObj.refno);
                return;
            }
            #endregion

            // Only Process_Break rows are deleted; the break's row in Agent_Break_Master is kept.
            // The subquery picks Break_Id values by the given name and the resolved pid.
            string delete_break_process = "Delete from Process_Break where Break_Id in (select Break_Id from Agent_Break_Master where Break_Name = '" + CLS_get_DELETEBREAKObj.break_name.ToString().Replace("'", "''") + "' and Pid = '" + ProcessId.ToString() + "')";
            FunctionClassObj.ExecuteCommand(delete_break_process);

            // Success is reported even when the delete removed no rows.
            SetResponse<string>("Delete Successfully", "BR000", CLS_get_DELETEBREAKObj.refno);
        }
    }
    #endregion
    #region Get Break
    /// <summary>
    /// Get Break
    /// </summary>
    public void GETBREAKLIST()
    {
        ResponseMessage RM = new ResponseMessage();
        if (content != "")
        {

            CLS_get_GETBREAKLIST CLS_get_GETBREAKObj = JsonConvert.DeserializeObject<CLS_get_GETBREAKLIST>(content);
            string ProcessId = string.Empty;

            #region parameter
            if (string.IsNullOrEmpty(CLS_get_GETBREAKObj.operation))
            {
                SetResponse<string>("operation name should not be empty", "BR002", CLS_get_GETBREAKObj.refno);
                return;
            }            
            // The process name is required and must resolve to a pid, as in the other operations.
            if (string.IsNullOrEmpty(CLS_get_GETBREAKObj.process_name))
            {
                SetResponse<string>("Process can not be blank!!!", "1001", CLS_get_GETBREAKObj.refno);
                return;
            }
            if (!string.IsNullOrEmpty(CLS_get_GETBREAKObj.process_name))
            {
                ProcessId = FunctionClassObj.ExecuteScalarString("Select pid from Process where Process_name = '" + CLS_get_GETBREAKObj.process_name.Replace("'", "''") + "'");
            }
            if (string.IsNullOrEmpty(ProcessId))
            {
                SetResponse<string>("Process does not Exists!!!", "BR007", CLS_get_GETBREAKObj.refno);
                return;
            }
            #endregion
            // The join returns the names of all breaks linked to the pid through Process_Break.
            string sql = "select a.Break_Name from Agent_Break_Master a join Process_Break b on a.Break_Id= b.Break_Id where b.PId='"+ProcessId+"'";
            DataTable dt = FunctionClassObj.GetData(sql);
            string result = string.Empty;
            if (dt.Rows.Count > 0)
            {
                // The names are joined with commas; for example, rows Lunch and Tea build
                // "Lunch,Tea,".
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    result = result + dt.Rows[i]["Break_Name"].ToString()+",";
                }
                // The trailing comma is dropped, so "Lunch,Tea," becomes "Lunch,Tea". At least one
                // row exists here, so the string is never empty at this point.
                result = result.Substring(0, result.Length - 1);
                SetResponse<string>(result, "BR000", CLS_get_GETBREAKObj.refno);
            }
            else
	        {
                // A process that exists but has no linked breaks returns BR014 instead of an empty
                // list.
                SetResponse<string>("No Breaks available for this Process!!", "BR014", CLS_get_GETBREAKObj.refno);
                return;
            }           
        }
    }   

    #endregion


}
