/*
 * Handles JSON API requests that move an agent's login to another process, switch a lead batch
 * between active and inactive, and report a batch's lead counts or its status. Each public method
 * deserializes the request body held in content, checks its fields in a fixed order and answers
 * through SetResponse with a message, a code and the request's refno, stopping at the first failed
 * check. When content is empty, no response is set at all. Process names are turned into a PID,
 * and that PID picks the per-process tables: PID 5 selects File_5_Master and Campaign_5_Mapping.
 * Batch ids are matched against File_Name with its last three characters removed.
 */
using System.Data;

public partial class API_PAGE1 : API_PAGE
{
    /// <summary>
    /// Doubles each single quote so that text can sit inside a quoted SQL literal: a'b becomes
    /// a''b. A null input is returned as null.
    /// </summary>
    private static string SqlEscape(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Moves an agent into another process's active campaign on a given station. Each check returns
    /// a distinct code: LI002, LI004, LI005, LI006, LTOP002, 1001, LI007, LI015, LI017, 2001 and
    /// 1003. After the checks it runs a fixed sequence of updates against the extension, ACD and
    /// agent tables.
    /// </summary>
    public void LOGIN_Other_Process_N()
    {
        ResponseMessage ObjResponseMessage = new ResponseMessage();
        if (content != "")
        {
            var ObjLogin_Other_Process = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_get_Login_Other_N>(content);
            if (string.IsNullOrWhiteSpace(ObjLogin_Other_Process.user))
            {
                SetResponse("Username should not be empty !!", "LI002", ObjLogin_Other_Process.refno);
            }
            else
            {
                // The agent must exist with Disable = 0; a disabled or unknown name gives LI004.
                if (FunctionClassObj.ExecuteScalarString("SELECT COUNT(*) FROM Admin_Agent_Master WHERE Agent_Name ='" + SqlEscape(ObjLogin_Other_Process.user.ToString().Trim()) + "' and Disable = 0") == "0")
                {
                    SetResponse("Agent '" + ObjLogin_Other_Process.user.ToString() + "' is not a Active User, Please Contact Administrator", "LI004", ObjLogin_Other_Process.refno);
                }
                else
                {
                    // The count is compared with the string "1", so only exactly one team-leader
                    // row in User_Master blocks the login with LI005.
                    if (FunctionClassObj.ExecuteScalarString("select count(*) from User_Master where User_Name = '" + SqlEscape(ObjLogin_Other_Process.user.ToString().Trim()) + "' and IsTeamLeader=1 ") == "1")
                    {
                        SetResponse("Not Logged In, Because '" + ObjLogin_Other_Process.user.ToString() + "' is SUPERVISOR", "LI005", ObjLogin_Other_Process.refno);
                    } else if (FunctionClassObj.ExecuteScalarString("select count(*) from admin_agent_master where Agent_name= '" + SqlEscape(ObjLogin_Other_Process.user.ToString().Trim()) + "'") == "0")
                    {
                        SetResponse("This User is not Related To This Server Please Login From Respected Web Server.", "LI006", ObjLogin_Other_Process.refno);
                    }
                    else if (FunctionClassObj.ExecuteScalarString("select count(*) from Admin_Extention_Master where Agent_Name='" + SqlEscape(ObjLogin_Other_Process.user) + "' and State not in ('Idle') ") != "0")
                    {
                        SetResponse("You Cannot Login into Other Process in ONCALL / RINGING / DIALING / WRAPUP / MISSED state", "LTOP002", ObjLogin_Other_Process.refno);
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(ObjLogin_Other_Process.new_process_name))
                        {
                            SetResponse("Process Name Rrquired", "1001", ObjLogin_Other_Process.refno);
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(ObjLogin_Other_Process.station))
                            {
                                SetResponse("Station should not be empty", "LI007", ObjLogin_Other_Process.refno);
                            }
                            else
                            {
                                // The station counts as taken only when a row has a non-null
                                // Agent_Name other than this user. Under SQL comparison rules, a
                                // free row with a NULL Agent_Name makes the != test unknown, so
                                // that row is not counted.
                                if (FunctionClassObj.ExecuteScalar("select count(*) from Admin_Extention_Master where Extention_No='" + SqlEscape(ObjLogin_Other_Process.station) + "' and Agent_name !='" + SqlEscape(ObjLogin_Other_Process.user) + "'") > 0)
                                {
                                    SetResponse("Extention '" + ObjLogin_Other_Process.station + "' already in use.", "LI015", ObjLogin_Other_Process.refno);
                                }
                                else
                                {
                                    // A station counts as registered when its number is exactly
                                    // ten characters long or it has a non-empty Computer_Name. A
                                    // four-digit extension with no Computer_Name gives LI017.
                                    if (FunctionClassObj.ExecuteScalar("select count(*) from Admin_Extention_Master where Extention_No='" + SqlEscape(ObjLogin_Other_Process.station) + "' and (LEN(Extention_No)=10 or (Computer_Name is not null and Computer_Name!='')) ") <= 0)
                                    {
                                        SetResponse("Station (X-Lite / Softphone / IP-Phone) is not registered in Asterisk Server ", "LI017", ObjLogin_Other_Process.refno);
                                    }
                                    else
                                    {

                                        string Pid = FunctionClassObj.ExecuteScalarString("Select PID from Process where process_name = '" + SqlEscape(ObjLogin_Other_Process.new_process_name) + "'");
                                        if (string.IsNullOrEmpty(Pid))
                                        {
                                            SetResponse("Invalid Process", "2001", ObjLogin_Other_Process.refno);
                                        }
                                        else
                                        {
                                            // Only campaigns with Status '1' are considered. When
                                            // the process has several, top 1 without ORDER BY
                                            // takes whichever row the server returns first.
                                            string campaign_id = FunctionClassObj.ExecuteScalarString("select top 1 Campaign_Id from Campaign_Master where Process_Id='" + Pid + "' and Status='1'");

                                            if (string.IsNullOrEmpty(campaign_id))
                                            {
                                                SetResponse("Queue Not found under this Process", "2001", ObjLogin_Other_Process.refno);
                                            }
                                            else
                                            {

                                                string ACD_Code = string.Empty;
                                                string extn = SqlEscape(ObjLogin_Other_Process.station);

                                                // The campaign row is read again here to get its
                                                // ACD_Code, filtered by both the campaign id and the
                                                // PID.
                                                DataTable dt = FunctionClassObj.GetData("Select Campaign_id,ACD_Code from Campaign_Master where Campaign_Id = '" + campaign_id + "' and process_id= '" + Pid + "'");
                                                if (dt.Rows.Count > 0)
                                                {
                                                    ACD_Code = dt.Rows[0]["ACD_Code"].ToString();
                                                }
                                                else
                                                {
                                                    SetResponse("Invalid Campaign or campaign is not under the process " + ObjLogin_Other_Process.new_process_name, "1003", ObjLogin_Other_Process.refno);
                                                    return;
                                                }
                                                // Removes any existing ACD mapping for this station,
                                                // so that the insert below leaves the station with
                                                // the new campaign's mapping.
                                                FunctionClassObj.ExecuteCommand("DELETE Extention_ACD WHERE Extention_No = '" + extn + "'");

                                                // Releases every extension the agent currently
                                                // holds. This has to run before the station is bound
                                                // again: if the order were swapped, clearing by
                                                // Agent_Name would also wipe the new binding.
                                                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET crm_unique_id_ext=NULL,Agent_Name = NULL,Campaign_Id = NULL,Caller_Id = NULL,Called_No = NULL,Log_In_Time = NULL,Break_Name = NULL,Manual_On=null WHERE Agent_Name = '" + SqlEscape(ObjLogin_Other_Process.user) + "'");
                                                // Records a Logout CRM state for the station,
                                                // passing the new PID and campaign id as arguments.
                                                FunctionClassObj.ExecuteCommand("UpdateCRMState 'Logout','" + extn + "','','','" + ObjLogin_Other_Process.user.Replace("'", "''") + "'," + Pid + "," + campaign_id + ",'',0,''");
                                                // The value ExecuteScalar returns for this insert
                                                // decides the response at the end: zero gives
                                                // LTOP000, anything else gives "Something went
                                                // wrong".
                                                int insert_Extention_ACD = FunctionClassObj.ExecuteScalar("Insert into Extention_ACD (Extention_No,Campaign_Id,ACD_Code) values ('" + extn + "','" + campaign_id + "','" + ACD_Code + "')");
                                                // Binds the station to the agent under the new PID
                                                // and campaign. It also resets the call fields, the
                                                // counters and the manual mode, and stamps the
                                                // login, last and state times with the server time.
                                                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name='" + ObjLogin_Other_Process.user.Replace("'", "''") + "',pid='" + Pid + "',Campaign_Id='" + campaign_id + "',Caller_Id=NULL,Called_No = NULL,Log_In_Time=GETDATE(),Last_Time=GETDATE(),State_Time=GETDATE(),PBX_Login=1,SrNo=0,san_master_id=Null,Manual_On=0,Take_Next_Call=0 WHERE Extention_No = '" + extn + "'");
                                                // Login and then Idle states are recorded in that
                                                // order, so the station ends in Idle.
                                                FunctionClassObj.ExecuteCommand("UpdateCRMState 'Login','" + extn + "','','','" + ObjLogin_Other_Process.user.Replace("'", "''") + "'," + Pid + ",'" + campaign_id + "','',0,''");
                                                FunctionClassObj.ExecuteCommand("UpdateCRMState 'Idle','" + extn + "','','','" + ObjLogin_Other_Process.user.Replace("'", "''") + "'," + Pid + ",'" + campaign_id + "','',0,''");
                                                // Stores the new PID on the agent record as well as
                                                // on the extension.
                                                FunctionClassObj.ExecuteCommand("update Admin_Agent_Master set pid='" + Pid + "' where Agent_Name='" + SqlEscape(ObjLogin_Other_Process.user) + "';");
                                                if (insert_Extention_ACD == 0)
                                                {
                                                    SetResponse("User Successfully login into other process", "LTOP000", ObjLogin_Other_Process.refno);
                                                }
                                                else
                                                {

                                                    SetResponse("Something went wrong", "LTOP", ObjLogin_Other_Process.refno);

                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets isActive on every File_&lt;PID&gt;_Master row whose trimmed File_Name equals batch_id.
    /// Checks run in this order: operation (ADL002), batch_id (ADL001), process name (1001), PID
    /// lookup (2001) and batch existence (ADL001).
    /// </summary>
    public void Act_Deact_Leads()
    {
        ResponseMessage ObjResponseMessage = new ResponseMessage();
        if (content != "")
        {
            var ObjLead_Status = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_get_Act_Deact_Leads>(content);
            string Status = string.Empty;
            string PID = string.Empty;

            if (string.IsNullOrEmpty(ObjLead_Status.operation))
            {
                SetResponse("Operaion should not be empty", "ADL002", ObjLead_Status.refno);

            }
            else
            {
                if (string.IsNullOrEmpty(ObjLead_Status.batch_id))
                {
                    SetResponse("Batch id should not be empty", "ADL001", ObjLead_Status.refno);
                }
                else
                {
                    if (string.IsNullOrEmpty(ObjLead_Status.Process))
                    {
                        SetResponse("Process Name should not be empty", "1001", ObjLead_Status.refno);
                    }
                    else
                    {
                        // PID becomes part of table names below, so it must resolve before any
                        // batch query runs.
                        PID = FunctionClassObj.ExecuteScalarString("select pid from Process where process_name='" + SqlEscape(ObjLead_Status.Process) + "'");

                        if (string.IsNullOrEmpty(PID))
                        {
                            SetResponse("Process does not exists", "2001", ObjLead_Status.refno);
                        }
                        else
                        {
                            // SUBSTRING up to LEN - 3 drops the last three characters, so a
                            // File_Name of ABC123xyz matches a batch_id of ABC123.
                            if (FunctionClassObj.ExecuteScalar("select count(1) from File_" + PID + "_Master where SUBSTRING(File_Name, 1, LEN(File_Name)-3)='" + SqlEscape(ObjLead_Status.batch_id) + "'") <= 0)
                            {
                                SetResponse("Batch id not found", "ADL001", ObjLead_Status.refno);
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(ObjLead_Status.operation))
                                {
                                    // Only the text ACTIVATE, in any letter case, sets isActive to
                                    // 1. "activate" gives 1, while "deactivate" or any other text
                                    // gives 0.
                                    if (ObjLead_Status.operation.ToUpper() == "ACTIVATE")
                                    {
                                        Status = "1";
                                    }
                                    else
                                    {
                                        Status = "0";
                                    }
                                }
                                if(!string.IsNullOrEmpty(PID))
                                {
                                    // The response is picked by comparing the value ExecuteScalar
                                    // returns for the update with zero: zero gives ADL000,
                                    // anything else gives 2001.
                                    int count = FunctionClassObj.ExecuteScalar("Update file_" + PID + "_master set isActive=" + Status + " where SUBSTRING(File_Name, 1, LEN(File_Name)-3)='" + SqlEscape(ObjLead_Status.batch_id) + "'");

                                    if (count == 0)
                                    {
                                        SetResponse("batch_id:" + ObjLead_Status.batch_id + " leads are " + ObjLead_Status.operation, "ADL000", ObjLead_Status.refno);
                                    }
                                    else
                                    {
                                        SetResponse("No Leads deactivated For this Batch id: " + ObjLead_Status.batch_id + " ", "2001", ObjLead_Status.refno);
                                    }
                                }





                            }

                        }

                    }
                }
            }








        }

    }
    /// <summary>
    /// Reports lead totals for one batch. It resolves the process to a PID, looks up the batch's
    /// file_id in File_&lt;PID&gt;_Master, then aggregates the matching
    /// Campaign_&lt;PID&gt;_Mapping rows.
    /// </summary>
    public void BatchID_Count()
    {
        ResponseMessage ObjResponseMessage = new ResponseMessage();
        if (content != "")
        {
            string File_id = string.Empty;
            var ObjBatchID_Status = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_get_BatchID_Status>(content);
            string PID = string.Empty;


            if (string.IsNullOrEmpty(ObjBatchID_Status.batch_id))
            {
                SetResponse("Batch id should not be empty", "BS001", ObjBatchID_Status.refno);

            }
            else
            {
                if (string.IsNullOrEmpty(ObjBatchID_Status.Process))
                {
                    SetResponse("Process Name should not be empty", "1001", ObjBatchID_Status.refno);
                }
                else
                {
                    // An unknown process name returns 2001 straight away, before any per-process
                    // table is touched.
                    PID = FunctionClassObj.ExecuteScalarString("select pid from Process where process_name='" + SqlEscape(ObjBatchID_Status.Process) + "'");

                    if (string.IsNullOrEmpty(PID))
                    {
                        SetResponse("Process does not exists", "2001", ObjBatchID_Status.refno);
                        return;
                    }
                    // The batch is first counted by its trimmed File_Name and only then read for
                    // its file_id. A missing batch returns ADL001 before the aggregate query runs.
                    if (FunctionClassObj.ExecuteScalar("select count(1) from File_" + PID + "_Master where SUBSTRING(File_Name, 1, LEN(File_Name)-3)='" + SqlEscape(ObjBatchID_Status.batch_id) + "'") > 0)
                    {
                        File_id = FunctionClassObj.ExecuteScalarString("select file_id from File_" + PID + "_Master where SUBSTRING(File_Name, 1, LEN(File_Name)-3)='" + SqlEscape(ObjBatchID_Status.batch_id) + "'");

                    }

                    else
                    {
                        SetResponse("Batch id not found", "ADL001", ObjBatchID_Status.refno);
                        return;
                    }
                    if (string.IsNullOrEmpty(PID))
                    {
                        SetResponse("Process does not exists", "2001", ObjBatchID_Status.refno);
                    }
                    else
                    {
                        // Groups by file and isActive, giving one row per status value. For a
                        // batch of 10 mapped leads with 4 at Dialed = 1 and 6 at Dialed = 0, the
                        // result is total 10, dialed 4 and to_be_dialed 6. A lead whose Dialed is
                        // neither 0 nor 1 adds to total only. Any isActive value other than 1 is
                        // labelled Inactive.
                        DataTable Id = FunctionClassObj.GetData("select Cm.File_Id,Case when isActive=1 then 'Active' else 'Inactive' end batch_status,Count(*)total,Sum(Case when  Dialed=1 then 1 else 0 end )dialed,Sum(Case when Dialed=0 then 1 else 0 end)to_be_dialed from Campaign_" + PID + "_Mapping Cm join File_" + PID + "_Master Fm on Cm.File_Id=Fm.File_Id where Cm.File_Id= '" + File_id + "' Group by Cm.File_Id, isActive");

                        if (Id.Rows.Count > 0)
                        {
                            // This overload sends the DataTable itself as the response payload.
                            SetResponse(Id, "BS002", ObjBatchID_Status.refno);
                        }
                        else
                        {
                            // An existing batch with no mapped leads gives an inner join with no
                            // rows, so it gets a message instead of a table under the same BS002
                            // code.
                            SetResponse("No Leads available For this Batch id: " + ObjBatchID_Status.batch_id + " ", "BS002", ObjBatchID_Status.refno);

                        }


                    }


                }


            }




        }

    }
    /// <summary>
    /// Answers whether a batch is Active or Inactive. It checks batch_id (BC001) and the process
    /// name (1001), then resolves the PID (2001) and reads isActive from File_&lt;PID&gt;_Master.
    /// </summary>
    public void BatchID_Status()
    {
        ResponseMessage ObjResponseMessage = new ResponseMessage();
        if (content != "")
        {
            var ObjBatchID_Status = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_get_BatchIDCount>(content);
            string OPM = string.Empty;
            string PID = string.Empty;


            if (string.IsNullOrEmpty(ObjBatchID_Status.batch_id))
            {
                SetResponse("Batch id should not be empty", "BC001", ObjBatchID_Status.refno);
            }
            else
            {
                if (string.IsNullOrEmpty(ObjBatchID_Status.Process))
                {
                    SetResponse("Process Name should not be empty", "1001", ObjBatchID_Status.refno);
                }
                else
                {
                    PID = FunctionClassObj.ExecuteScalarString("select pid from Process where process_name='" + SqlEscape(ObjBatchID_Status.Process) + "'");

                    if (string.IsNullOrEmpty(PID))
                    {
                        SetResponse("Process does not exists", "2001", ObjBatchID_Status.refno);
                    }

                    else
                    {


                        // The CASE maps isActive 0 to Inactive and 1 to Active. Any other value,
                        // including NULL, yields NULL, which the emptiness check below treats the
                        // same as a missing batch.
                        string LeadStatus = FunctionClassObj.ExecuteScalarString("select case when isActive=0 then 'Inactive' when isActive=1 then 'Active' end[LeadStatus]  from File_" + PID + "_Master where SUBSTRING(File_Name, 1, LEN(File_Name)-3)='" + SqlEscape(ObjBatchID_Status.batch_id) + "'");

                        if (!string.IsNullOrEmpty(LeadStatus))
                        {

                            // With LeadStatus Active and batch_id ABC123, the message reads
                            // "Batch-Id ABC123 is Active" under code BS000.
                            SetResponse("Batch-Id " + ObjBatchID_Status.batch_id + " is " + LeadStatus, "BS000", ObjBatchID_Status.refno);

                        }
                        else
                        {
                            // A batch_id that matches no File_Name row also lands here, so BC002
                            // covers both an unknown batch and an unrecognised isActive value.
                            SetResponse("No Leads available For this Batch id: " + ObjBatchID_Status.batch_id + " ", "BC002", ObjBatchID_Status.refno);
                        }
                    }
                }

            }



        }
    }
}
