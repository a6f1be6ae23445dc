/*
 * Handles JSON API requests that send extension commands and manage agent breaks and their links
 * to processes. Each public method returns at once when `content` is empty. Otherwise it
 * deserializes `content` into its own request type, logs it as "Request" under `forrequest` and
 * `MyIpaddress`, and checks the auth key. It then runs its validations in a fixed order, and the
 * first one that fails sets the response message and code. Past every check, it runs its SQL
 * through `func`, responds with 200 and logs "Success". Any exception is logged with its message
 * and returned as code 400.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

public partial class External_API_Json : System.Web.UI.Page
{
    /// <summary>
    /// Stores the requested command in the PBX_COMMAND column of one extension's row. The extension
    /// comes from the request's ExtNo, or else from the Agent_Name lookup. MUTE and UNMUTE are
    /// saved as HOLD and UNHOLD, and any other `forrequest` value is written unchanged.
    /// </summary>
    public void AGENT_HANGUP_HOLD_UNHOLD()
    {
        // A body of JSON null deserializes to a null object, and the AuthKey read then throws into
        // this catch, giving code 400.
        try
        {
            if (content != "")
            {
                CLS_AGENT_HANGUP_HOLD_UNHOLD_CONF_REDRICT datas = JsonConvert.DeserializeObject<CLS_AGENT_HANGUP_HOLD_UNHOLD_CONF_REDRICT>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);
                if (CheckAuthantication(datas.AuthKey) == false)
                {
                    External_API_Json.SetResponse<string>("Authantication Failed", "AT1001");
                }
                else
                {
                    // Only a null value fails here. An empty ExtNo or AgentName passes and is
                    // dealt with by the lookup and the 1014 check below.
                    if (datas.ExtNo == null && datas.AgentName == null)
                    {
                        External_API_Json.SetResponse<string>("ExtNo or Agent Name Required", "1012");
                    }
                    else
                    {
                        string ExtNo = datas.ExtNo;
                        // A request that names the agent only acts on the agent's extension.
                        if (string.IsNullOrEmpty(ExtNo))
                        {
                            // The agent name is trimmed before the lookup. When several extensions
                            // carry the same name, the first returned row decides the extension.
                            DataTable dtExt = func.Query("select Extention_No from Admin_Extention_Master where Agent_Name=@AgentName", new SqlParameter("@AgentName", (datas.AgentName ?? "").Trim()));
                            ExtNo = dtExt.Rows.Count > 0 ? dtExt.Rows[0]["Extention_No"].ToString() : "";
                        }
                        // The lookup takes both the extension number and the agent name. Either
                        // one alone is enough to pass the earlier null check, and a false result,
                        // or an agent name that no extension carries, ends the request with code
                        // 1014 before any update.
                        if (GetExtNo(datas.ExtNo, datas.AgentName) == false || ExtNo == "")
                        {
                            External_API_Json.SetResponse<string>("Either Agent Not Login OR Not Exists or extention no not exists", "1014");
                            return;
                        }
                        // `forrequest` itself is reassigned, so the success log below records the
                        // mapped name: a MUTE request is logged as HOLD.
                        if (forrequest == "MUTE")
                        {
                            forrequest = "HOLD";
                        }
                        else if (forrequest == "UNMUTE")
                        {
                            forrequest = "UNHOLD";
                        }
                        // Single quotes in both values are doubled so they stay inside their SQL
                        // literals. Every row with this Extention_No gets the command, and
                        // "Success" is sent whatever number of rows matched.
                        func.ExecuteCommand("Update Admin_Extention_Master SET PBX_COMMAND='" + forrequest.Replace("'", "''") + "' WHERE Extention_No='" + (ExtNo ?? "").Replace("'", "''") + "'");
                        External_API_Json.SetResponse<string>("Success", "200");
                        API_LOG(forrequest, content, "Success", MyIpaddress);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            External_API_Json.SetResponse<string>(ex.Message.ToString(), "400");
        }
    }
    /// <summary>
    /// Creates a row in Agent_Break_Master from a name, a time and an optional staff-time flag.
    /// Checks run in order: auth, blank name (1032), blank time (1035), non-integer time (1036),
    /// then an existing name (1037). Only the first failure is reported.
    /// </summary>
    public void ADDBREAK()
    {
        try
        {
            if (content != "")
            {
                CLS_get_ADDBREAK datas = JsonConvert.DeserializeObject<CLS_get_ADDBREAK>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);
                Int32 iBreakTime = 0;
                Int32 iAddtoStaffTime = 0;
                if (CheckAuthantication(datas.AuthKey) == false)
                {
                    External_API_Json.SetResponse<string>("Authantication Failed", "AT1001");
                }
                else if (String.IsNullOrEmpty(datas.Break_name))
                {
                    External_API_Json.SetResponse<string>("Break Name can not be blank!!!", "1032");
                }
                else if (String.IsNullOrEmpty(datas.Break_time))
                {
                    External_API_Json.SetResponse<string>("Break Time can not be blank!!!", "1035");
                }
                else if (Int32.TryParse(datas.Break_time.ToString(), out iBreakTime) == false)
                {
                    External_API_Json.SetResponse<string>("Break Time Is not Valid", "1036");
                }
                else
                {
                    // The existence test compares the trimmed name, so " Lunch" counts as a
                    // duplicate of a stored "Lunch".
                    if (Convert.ToBoolean(func.ExecuteScalar(@"if exists(select 1 from Agent_Break_Master where Break_Name='" + datas.Break_name.Trim().Replace("'", "''") + "') select 1 else select 0")) == false)
                    {
                        // The staff-time flag is reduced to 0 or 1: missing or empty gives 0, "0"
                        // gives 0, and "5" or "-1" gives 1. A non-numeric value makes
                        // Convert.ToInt32 throw, which ends the request with 400.
                        if (!String.IsNullOrEmpty(datas.ADD_To_Staff_Time))
                        {
                            if (Convert.ToInt32(datas.ADD_To_Staff_Time) == 0)
                            {
                                iAddtoStaffTime = 0;
                            }
                            else
                            {
                                iAddtoStaffTime = 1;
                            }
                        }
                        if (!String.IsNullOrEmpty(datas.Break_time))
                        {
                            string InsRecs;
                            // Break_time goes into the SQL as the raw request string. Having
                            // passed TryParse, it holds only digits, an optional sign and
                            // whitespace, so it needs no quote escaping. The name has its quotes
                            // doubled.
                            InsRecs = "insert into Agent_Break_Master(Break_Name,Break_Time,Add_To_Staff_Time) values ('" + datas.Break_name.ToString().Replace("'", "''") + "','" + datas.Break_time.ToString() + "','" + iAddtoStaffTime + "');Select Scope_Identity();";

                            func.ExecuteScalar(InsRecs);

                            External_API_Json.SetResponse<string>("BREAK ADDED Successfully!!!", "200");

                            API_LOG(forrequest, content, "Success", MyIpaddress);
                            return;
                        }
                        else
                        {
                            External_API_Json.SetResponse<string>("Break Time Required!!!", "1035");
                            return;
                        }
                    }
                    else
                    {
                        External_API_Json.SetResponse<string>("Process Break Already Exists!!!", "1037");
                        return;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            External_API_Json.SetResponse<string>(ex.Message.ToString(), "400");
        }
    }
    /// <summary>
    /// Renames a break and sets its time and staff-time flag, looking the break up by its current
    /// name. The order of checks matters. The old name must exist (1033), and its Break_ID is
    /// captured for the next check. Then the new name must not belong to a different break (1037).
    /// Only after that are the time fields validated.
    /// </summary>
    public void UPDATEBREAK()
    {
        try
        {
            if (content != "")
            {
                Int32 iBreakTime = 0;
                Int32 iAddtoStaffTime = 0;
                CLS_get_UPDATEBREAK datas = JsonConvert.DeserializeObject<CLS_get_UPDATEBREAK>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);
                String BreakId = "";
                if (CheckAuthantication(datas.AuthKey) == false)
                {
                    External_API_Json.SetResponse<string>("Authantication Failed", "AT1001");
                }
                else if (String.IsNullOrEmpty(datas.Break_name))
                {
                    External_API_Json.SetResponse<string>("Break Name can not be blank!!!", "1032");
                }
                else if (String.IsNullOrEmpty(datas.New_Break_name))
                {
                    External_API_Json.SetResponse<string>("New Break Name can not be blank!!!", "1032");
                }
                else if (String.IsNullOrEmpty(BreakId = func.ExecuteScalarString(@"select Break_ID from Agent_Break_Master where 
                                                    Break_Name = '" + datas.Break_name.ToString().Replace("'", "''") + "'")))
                {
                    External_API_Json.SetResponse<string>("Break Name Not Exists!!!", "1033");
                }
                else if (func.ExecuteScalar(@"select count(*) from Agent_Break_Master where Break_Name='" + datas.New_Break_name.Replace("'", "''") + @"' and Break_Id!='" + BreakId.Replace("'", "''") + @"'") > 0)
                {
                    External_API_Json.SetResponse<string>("Break Already Exists!!!", "1037");

                }
                else if (String.IsNullOrEmpty(datas.Break_time))
                {
                    External_API_Json.SetResponse<string>("Break Time can not be blank!!!", "1035");
                }

                else if (Int32.TryParse(datas.Break_time.ToString(), out iBreakTime) == false)
                {
                    External_API_Json.SetResponse<string>("Break Time Is not Valid", "1036");
                }
                else
                {
                    // This is the same 0/1 normalization as in ADDBREAK: empty leaves 0, zero
                    // gives 0, any other integer gives 1, and a non-numeric value throws into the
                    // 400 path.
                    if (!String.IsNullOrEmpty(datas.ADD_To_Staff_Time))
                    {
                        if (Convert.ToInt32(datas.ADD_To_Staff_Time) == 0)
                        {
                            iAddtoStaffTime = 0;
                        }
                        else
                        {
                            iAddtoStaffTime = 1;
                        }
                    }

                    string Break_Id = func.ExecuteScalarString(@"select Break_Id from Agent_Break_Master where Break_Name = '" + datas.Break_name.ToString().Replace("'", "''") + "'");

                    // The WHERE clause matches the old name, so every row that carries it is
                    // rewritten. New name and old name both have their quotes doubled, and the
                    // time is the raw string checked by TryParse.
                    string UpdRecs = @"update Agent_Break_Master set Break_Name = '" + datas.New_Break_name.ToString().Replace("'", "''") + @"', Break_Time = '" + datas.Break_time.ToString() + @"',ADD_To_Staff_Time = '" + iAddtoStaffTime + "' where Break_Name ='" + datas.Break_name.ToString().Replace("'", "''") + @"' ";

                    func.ExecuteCommand(UpdRecs);

                    External_API_Json.SetResponse<string>("Break Updated Successfully", "200");
                    API_LOG(forrequest, content, "Success", MyIpaddress);
                }

            }
        }

        catch (Exception ex)
        {
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            External_API_Json.SetResponse<string>(ex.Message.ToString(), "400");
        }
    }
    /// <summary>
    /// Removes the link between a break and a process from Process_Break. The Agent_Break_Master
    /// row itself stays. The Pid must be present and found in Process (1001, 2001), and the break
    /// name must be present and exist (1032, 1033).
    /// </summary>
    public void DELETEBREAK()
    {
        try
        {
            if (content != "")
            {
                CLS_get_DELETEBREAK datas = JsonConvert.DeserializeObject<CLS_get_DELETEBREAK>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);
                string strPId = string.Empty;
                if (CheckAuthantication(datas.AuthKey) == false)
                {
                    External_API_Json.SetResponse<string>("Authantication Failed", "AT1001");
                }

                else if (string.IsNullOrEmpty(datas.Pid))
                {
                    External_API_Json.SetResponse<string>("Process can not be blank!!!", "1001");
                }
                else if (string.IsNullOrEmpty(strPId = func.ExecuteScalarString(@"Select pid from Process where pid = '" + datas.Pid.Replace("'", "''") + "'")))
                {

                    External_API_Json.SetResponse<string>("Process does not Exists!!!", "2001");
                    return;
                }
                else if (string.IsNullOrEmpty(datas.Break_name))
                {
                    External_API_Json.SetResponse<string>("Break Name can not be blank!!!", "1032");
                }
                else if (Convert.ToBoolean(func.ExecuteScalar(@"if exists(select Break_Name from Agent_Break_Master where Break_Name = '" + datas.Break_name.ToString().Replace("'", "''") + "') select 1 else select 0")) == false)
                {
                    External_API_Json.SetResponse<string>("Break Name Not Exists!!!", "1033");

                }
                else if (string.IsNullOrEmpty(strPId))
                {
                    External_API_Json.SetResponse<string>("Pid can not be blank!!!", "1001");
                    return;
                }
                else if (Convert.ToBoolean(func.ExecuteScalar(@"if exists(select 1 from Process where pid='" + strPId.Trim().Replace("'", "''") + "') select 1 else select 0")) == false)
                {
                    External_API_Json.SetResponse<string>("Pid not exists!!!", "2001");
                    return;
                }
                else
                {

                    // The break name and pid are both escaped by doubling quotes before they go
                    // into the nested delete.
                    string delete = @"Delete from Process_Break where Break_Id in (select Break_Id from Agent_Break_Master where Break_Name = '" + datas.Break_name.ToString().Replace("'", "''") + @"' and Pid = '" + strPId.ToString().Replace("'", "''") + @"')";
                    func.ExecuteCommand(delete);
                    External_API_Json.SetResponse<string>("Delete Successfully", "200");
                    API_LOG(forrequest, content, "Success", MyIpaddress);
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            External_API_Json.SetResponse<string>(ex.Message.ToString(), "400");
        }
    }
    /// <summary>
    /// Returns the names of the breaks linked to one process through Process_Break. A missing Pid
    /// is replaced by an empty string before the lookup, so it fails the existence check with 2001
    /// rather than throwing.
    /// </summary>
    public void GETBREAKLIST()
    {
        try
        {
            if (content != "")
            {

                CLS_get_GETBREAKLIST datas = JsonConvert.DeserializeObject<CLS_get_GETBREAKLIST>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);
                String strPid = String.Empty;
                String strQry = String.Empty;
                if (CheckAuthantication(datas.AuthKey) == false)
                {
                    External_API_Json.SetResponse<string>("Authantication Failed", "AT1001");
                }
                else if (string.IsNullOrEmpty(strPid = func.ExecuteScalarString(@"Select pid from Process where pid = '" + (datas.Pid ?? "").Replace("'", "''") + "'")))
                {
                    External_API_Json.SetResponse<string>("Process does not Exists!!!", "2001");
                }

                else
                {
                    if (!string.IsNullOrEmpty(strPid))
                    {
                        // The join keeps only breaks that have a Process_Break row for this pid. A
                        // break with no link to any process never appears in the list.
                        strQry = @"select a.Break_Name from Agent_Break_Master a join Process_Break b on"
                       + " a.Break_Id= b.Break_Id where b.PId='" + strPid.Replace("'", "''") + "'";
                    }
                    else
                    {
                        strQry = "select Break_Name from Agent_Break_Master";
                    }
                    DataTable dt = func.GetData(strQry);
                    List<string> strReqData = new List<string>();
                    // A process with no linked breaks answers 1034 and logs "Notfound" rather than
                    // returning an empty list. A non-empty result sends the List<string> itself as
                    // the 200 payload.
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {

                            strReqData.Add(dt.Rows[i]["Break_Name"].ToString());
                        }
                        External_API_Json.SetResponse<string>(strReqData, "200");

                        API_LOG(forrequest, content, "Success", MyIpaddress);
                    }
                    else
                    {
                        External_API_Json.SetResponse<string>("Break Name not found", "1034");
                        API_LOG(forrequest, content, "Notfound", MyIpaddress);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            External_API_Json.SetResponse<string>(ex.Message.ToString(), "400");
        }
    }
    /// <summary>
    /// Links an existing break, found by name, to an existing process. It inserts a Process_Break
    /// row only when that pid and Break_Id pair is not linked yet. A repeated request answers 1037
    /// and logs "Already Exists" instead of adding a second row.
    /// </summary>
    public void ADD_BREAK_TO_PROCESS()
    {
        try
        {
            if (content != "")
            {
                CLS_ADD_BREAK_TO_PROCESS datas = JsonConvert.DeserializeObject<CLS_ADD_BREAK_TO_PROCESS>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);
                string strPId = string.Empty;

                if (CheckAuthantication(datas.AuthKey) == false)
                {
                    External_API_Json.SetResponse<string>("Authantication Failed", "AT1001");
                }

                else if (string.IsNullOrEmpty(datas.Pid))
                {
                    External_API_Json.SetResponse<string>("Process can not be blank!!!", "1001");
                }
                else if (string.IsNullOrEmpty(strPId = func.ExecuteScalarString(@"Select pid from Process where pid = '" + datas.Pid.Replace("'", "''") + "'")))
                {
                    External_API_Json.SetResponse<string>("Process does not Exists!!!", "2001");
                    return;
                }
                else if (string.IsNullOrEmpty(datas.Break_name))
                {
                    External_API_Json.SetResponse<string>("Break Name can not be blank!!!", "1032");
                }
                else if (string.IsNullOrEmpty(datas.Break_name))
                {
                    External_API_Json.SetResponse<string>("Break Time can not be blank!!!", "1035");
                }
                else
                {
                    // The break name is trimmed and quote-escaped for the lookup. The scalar
                    // result is taken as the integer Break_Id used in the existence test and the
                    // insert.
                    string strQry = "select Break_Id from Agent_Break_Master where Break_Name='" + datas.Break_name.Trim().Replace("'", "''") + "'";
                    int BreakId = func.ExecuteScalar(strQry);
                    // Convert.ToBoolean maps the scalar 1 to true and 0 to false, so false means
                    // this pid has no row for the break yet.
                    if (Convert.ToBoolean(func.ExecuteScalar(@"if exists(select 1 from Process_Break where pid='" + strPId.Trim().Replace("'", "''") + "' and Break_Id='" + BreakId + "') select 1 else select 0")) == false)
                    {
                        func.ExecuteCommand("insert into process_Break(pid,Break_Id) values('" + strPId.Trim().Replace("'", "''") + "','" + BreakId + "')");
                        External_API_Json.SetResponse<string>("BREAK ADDED Successfully!!!", "200");

                        API_LOG(forrequest, content, "Success", MyIpaddress);
                        return;
                    }
                    else
                    {
                        // The message quotes the Pid as sent in the request, not the trimmed value
                        // from Process.
                        External_API_Json.SetResponse<string>("Process Break Already Exists to '" + datas.Pid + "'!!!", "1037");
                        API_LOG(forrequest, content, "Already Exists", MyIpaddress);
                        return;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            External_API_Json.SetResponse<string>(ex.Message.ToString(), "400");
        }
    }
}
