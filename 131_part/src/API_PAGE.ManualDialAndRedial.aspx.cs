/*
 * Handles two JSON API actions that place an outbound call for an agent: a manual dial, which may
 * first create a lead record for the number, and a redial. Both deserialize the request body held
 * in content and resolve the agent's employee code to an extension, process id and campaign id. At
 * the first failed check they stop with an error status through SetResponse. Otherwise they run
 * the UpdateCRMState procedure and stamp the extension row. Values taken from the request pass
 * through EscapeSqlValue before being joined into SQL text.
 */
using BaseClass;
using CrmService;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class API_PAGE1 : API_PAGE
{
    #region MANUAL DIAL FUNCTION
    /// <summary>
    /// Runs a chain of guard checks, each of which sets an error response and returns, then
    /// optionally creates a lead, then places the call; with an empty content nothing is written at
    /// all.
    /// </summary>
    public void MANUALDIAL()
    {
        var Response = new ResponseMessage();

        if (content != "")
        {
            CLS_get_MANUALDIAL AgentServicingMarketingModel = JsonConvert.DeserializeObject<CLS_get_MANUALDIAL>(content);
            string sPcsId = string.Empty, sCId = string.Empty, sExtentionNo = string.Empty, sAgentName = string.Empty;


            // Both the phone number and the user (an employee code) must be present; a missing one
            // is reported as CL002 before the phone format check runs.
            if (AgentServicingMarketingModel.phone_number == null || AgentServicingMarketingModel.phone_number.ToString() == "" || AgentServicingMarketingModel.user == null || AgentServicingMarketingModel.user.ToString() == "")
            {
                SetResponse("PhoneNo/Agent Name Required", "CL002", AgentServicingMarketingModel.refno);
                return;
            }
            else if (IsPhoneNo(Convert.ToString(AgentServicingMarketingModel.phone_number)) == false)
            {
                SetResponse("Invalid Phone No.", "1022", AgentServicingMarketingModel.refno);
                return;
            }

            // An empty user has already returned above, so this block runs for every request that
            // gets here; the employee code maps to an agent name only through a non-disabled agent
            // row, and only the first matching extension row is used.
            if (!string.IsNullOrEmpty(AgentServicingMarketingModel.user))
            {
                var Agentname = FunctionClassObj.ExecuteScalarString("select agent_name from admin_agent_master where emp_code ='" + EscapeSqlValue(AgentServicingMarketingModel.user.Trim()) + "' and disable =0");
                DataTable gData = FunctionClassObj.GetData("select Agent_Name,pid,Campaign_Id,Extention_No from Admin_Extention_Master where Agent_Name='" + EscapeSqlValue(Agentname) + "'");
                if (gData.Rows.Count > 0)
                {
                    sExtentionNo = gData.Rows[0]["Extention_No"].ToString();
                    sPcsId = gData.Rows[0]["pid"].ToString();
                    sCId = gData.Rows[0]["Campaign_Id"].ToString();
                    sAgentName = gData.Rows[0]["Agent_Name"].ToString();
                }
                else
                {
                    SetResponse("Process Id or Campaign Id is not assigned to this agent or EMP Code is not given or agent is not Login", "1004", AgentServicingMarketingModel.refno);
                    return;
                }
            }

            // GetExtNo decides whether the extension and agent pair is usable; a false result ends
            // the request with 1014.
            if (!GetExtNo(sExtentionNo, sAgentName))
            {
                SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014", AgentServicingMarketingModel.refno);
                return;
            }

            // A manual dial needs the agent in the Idle CRM state; REDIAL does not check this and
            // instead rejects extensions in a dialing or outgoing state.
            if (FunctionClassObj.ExecuteScalar("SELECT count(*) from Admin_Extention_Master where Agent_name ='" + EscapeSqlValue(sAgentName) + "' and CRM_State = 'Idle'") <= 0)
            {
                SetResponse("Requested Agent is not in IDLE state", "CL004", AgentServicingMarketingModel.refno);
                return;
            }

            // An extension row with an empty agent name counts as not logged in (CL005).
            if (FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + EscapeSqlValue(sExtentionNo) + "'") == "")
            {
                SetResponse("Agent not login on this extention !!", "CL005", AgentServicingMarketingModel.refno);
                return;
            }

            // ToUpper makes the Break comparison case-insensitive.
            if (FunctionClassObj.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + EscapeSqlValue(sExtentionNo) + "'").ToUpper() == "BREAK")
            {
                SetResponse("Your Extention is on break !!", "1029", AgentServicingMarketingModel.refno);
                return;
            }

            // Rejects a number that is already the extension's Called_No, so one extension is not
            // sent the same number twice; this reuses status 1029.
            if (FunctionClassObj.ODBCExecuteScalar("select count(1) from admin_extention_Master where Called_No='" + EscapeSqlValue(AgentServicingMarketingModel.phone_number) + "' and Extention_No='" + EscapeSqlValue(sExtentionNo) + "'") > 0)
            {
                SetResponse("This no is already dialed by agent!!", "1029", AgentServicingMarketingModel.refno);
                return;
            }

            // Lead creation is considered only when the request carries no Lead_Id; with a Lead_Id
            // the method goes straight to placing the call.
            if (string.IsNullOrEmpty(AgentServicingMarketingModel.Lead_Id))
            { 

            // Table names are built from the process id, e.g. process 7 reads Process_7_Master; if
            // the number is already there, the else branch below returns 1022 and asks for a
            // Lead_Id.
            string sLeadNo = FunctionClassObj.ExecuteScalarString("Select Phone_no from Process_" + sPcsId + "_Master where Phone_no='" + EscapeSqlValue(AgentServicingMarketingModel.phone_number) + "' ");
            if (string.IsNullOrEmpty(sLeadNo))
            {
                // sFileId starts at 1 and is replaced by the file row id below; sEnabled is fixed
                // at 1, so that branch runs.
                string sFileId = "1";
                string cFileName = "External Interface";
                string sEnabled = "1";
                string sFileNm = string.Empty;
                string sPhoneNumber = AgentServicingMarketingModel.phone_number.ToString();

                if (sEnabled != null)
                {
                    if (FunctionClassObj.StringToInt(sEnabled.ToString()) == 1)
                    {
                        DateTime dtDate = DateTime.Now;
                        // The file name is the current date as four-digit year, then day, then
                        // month, plus .ei, so all leads created on one day share one file row.
                        sFileNm = dtDate.ToString("yyyyddMM") + ".ei";
                        // Upserts the day's file row: an existing row is touched, cleared of its
                        // deletion mark and its File_Id returned; otherwise a new row is inserted
                        // and SCOPE_IDENTITY returns its id.
                        string qry = @" IF((SELECT Count(File_Id) FROM File_" + sPcsId + "_Master WHERE File_Name = '" + sFileNm + "') > 0) BEGIN    UPDATE File_" + sPcsId + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + sFileNm + "'   SELECT File_Id FROM File_" + sPcsId + "_Master WHERE File_Name = '" + sFileNm + "'  END  ELSE    BEGIN     INSERT INTO File_" + sPcsId + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + sFileNm + "',GETDATE(),1,0)    SELECT Scope_Identity()   END";
                        sFileId = FunctionClassObj.ExecuteScalarString(qry);
                    }
                }

                // SAN_DNC becomes 1 only when Company_Setup names a DND table and phone column
                // (first row used), the process has Check_DNC = 1, and that table holds the number
                // with Opstype 'A'; otherwise it stays 0.
                int nSanDNC = 0;
                DataTable dtDNdc = FunctionClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
                if (dtDNdc.Rows.Count > 0)
                {
                    if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + sPcsId) == 1)
                    {
                        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM " + dtDNdc.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + dtDNdc.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + EscapeSqlValue(sPhoneNumber) + "'") == 1)
                        {
                            nSanDNC = 1;
                        }
                    }
                }

                // One batch inserts the master row with an empty Lead_id, captures its identity in
                // @Master_Id and inserts the campaign mapping for it; running both in one batch
                // keeps SCOPE_IDENTITY tied to the master insert.
                string Insert_Query = "DECLARE @Master_Id Int; INSERT INTO Process_" + sPcsId + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC,Lead_id";
                Insert_Query += ") VALUES(GETDATE(),'" + cFileName + "','" + EscapeSqlValue(AgentServicingMarketingModel.phone_number.ToString()) + "'," + nSanDNC.ToString() + ",''";
                Insert_Query += "); SELECT @Master_Id = SCOPE_IDENTITY(); ";
                // The mapping row starts with zero dials and attempts and Stop_Calling = 1,
                // linking the new customer to the agent's campaign and the day's file.
                Insert_Query += "  INSERT INTO Campaign_" + sPcsId + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo)  Values(" + sCId + ",@Master_Id,0,0,0,1," + FunctionClassObj.StringToInt(sFileId) + ",'" + EscapeSqlValue(sPhoneNumber) + "')";
                FunctionClassObj.ExecuteScalar(Insert_Query + "SELECT @Master_Id");
            }
            else
            {
                // Reached when the number already exists in the process master but no Lead_Id was
                // supplied.
                SetResponse("LeadId is required", "1022", AgentServicingMarketingModel.refno);
                return;
            }
        }

            string sUniqueId = "";

            DateTime dtDate2 = DateTime.Now;
            // Date, time and four fractional-second digits joined by hyphens; the value holds no
            // quotes, so the Replace below leaves it unchanged.
            sUniqueId = dtDate2.ToString("yyyyMMdd-HHmmss-ffff");
            

            // For a lead just created above, Lead_Id is null and EscapeSqlValue turns it into an
            // empty string, matching the empty Lead_id the insert wrote; with a supplied Lead_Id
            // the row must match both lead id and phone.
            string LeadId = FunctionClassObj.ExecuteScalarString("select Master_Id from Process_" + sPcsId + "_Master where Lead_id='" + EscapeSqlValue(AgentServicingMarketingModel.Lead_Id) + "' and Phone_No='" + EscapeSqlValue(AgentServicingMarketingModel.phone_number) + "'");
            // Calls UpdateCRMState in Manual mode with the extension, number, unique id, process
            // and campaign; sPcsId and sCId go into the text without quotes.
            FunctionClassObj.ExecuteCommand("UpdateCRMState 'Manual','" + EscapeSqlValue(sExtentionNo) + "','" + EscapeSqlValue(AgentServicingMarketingModel.phone_number) + "','" + sUniqueId.Replace("'", "''") + "',''," + sPcsId + "," + sCId + ",'',0,'OUT'");
            // Stamps the extension with the process id followed by the server time in style 121
            // with its space removed, and links it to the master row found above through
            // san_master_id.
            FunctionClassObj.ExecuteCommand("Update admin_extention_Master set crm_unique_id_ext='" + EscapeSqlValue(sPcsId + FunctionClassObj.ExecuteScalarString("SELECT REPLACE(CONVERT(VARCHAR,GETDATE(),121),' ','')")) + "',san_master_id='" + EscapeSqlValue(LeadId) + "' WHERE Extention_No='" + EscapeSqlValue(sExtentionNo) + "'");



            // Success reports CL000 and echoes the action, lead id and reference number; REDIAL
            // reports IN002 instead.
            ResponseClass respobj = new ResponseClass
            {
                action = AgentServicingMarketingModel.action,
                STATUS = "CL000",
                MESSAGE = "Call Placed",
                PHONE_NUMBER = AgentServicingMarketingModel.phone_number,
                PROCESS = sPcsId,
                LEAD_ID = AgentServicingMarketingModel.Lead_Id,
                refno = AgentServicingMarketingModel.refno
            };

            SetResponse(respobj);

        }
    }
    #endregion

    #region REDIAL FUNCTION
    /// <summary>
    /// Uses the same request checks and agent lookup as MANUALDIAL but never touches lead, file or
    /// DNC tables, and skips the Idle and already-dialed checks.
    /// </summary>
    public void REDIAL()
    {
        var Response = new ResponseMessage();

        if (content != "")
        {
            CLS_get_REDIAL AgentServicingMarketingModel = JsonConvert.DeserializeObject<CLS_get_REDIAL>(content);
            string sPcsId = string.Empty, sCId = string.Empty, sExtentionNo = string.Empty, sAgentName = string.Empty;

            if (AgentServicingMarketingModel.phone_number == null || AgentServicingMarketingModel.phone_number.ToString() == "" || AgentServicingMarketingModel.user == null || AgentServicingMarketingModel.user.ToString() == "")
            {
                SetResponse("PhoneNo/Agent Name Required", "CL002", AgentServicingMarketingModel.refno);
                return;
            }
            else if (IsPhoneNo(Convert.ToString(AgentServicingMarketingModel.phone_number)) == false)
            {
                SetResponse("Invalid Phone No.", "1022", AgentServicingMarketingModel.refno);
                return;
            }

            if (!string.IsNullOrEmpty(AgentServicingMarketingModel.user))
            {
                var Agentname = FunctionClassObj.ExecuteScalarString("select agent_name from admin_agent_master where emp_code ='" + EscapeSqlValue(AgentServicingMarketingModel.user.Trim()) + "' and disable =0");
                DataTable gData = FunctionClassObj.GetData("select Agent_name,pid,Campaign_Id,Extention_No from admin_extention_master where  Agent_Name='" + EscapeSqlValue(Agentname) + "'");
                if (gData.Rows.Count > 0)
                {
                    sExtentionNo = gData.Rows[0]["Extention_No"].ToString();
                    sPcsId = gData.Rows[0]["pid"].ToString();
                    sCId = gData.Rows[0]["Campaign_Id"].ToString();
                    sAgentName = gData.Rows[0]["Agent_Name"].ToString();
                }
                else
                {
                    SetResponse("Process Id or Campaign Id is not assigned to this agent or EMP Code is not given", "1004", AgentServicingMarketingModel.refno);
                    return;
                }
            }


            if (!GetExtNo(sExtentionNo, sAgentName))
            {
                SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014", AgentServicingMarketingModel.refno);
                return;
            }

            if (FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + EscapeSqlValue(sExtentionNo) + "'") == "")
            {
                SetResponse("Agent not login on this extention !!", "CL005", AgentServicingMarketingModel.refno);
                return;
            }

            if (FunctionClassObj.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + EscapeSqlValue(sExtentionNo) + "'").ToUpper() == "BREAK")
            {
                SetResponse("Your Extention is on break !!", "1029", AgentServicingMarketingModel.refno);
                return;
            }
            // A null State also counts as busy here, but only on an extension whose Computer_Name
            // is not empty.
            if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Admin_Extention_Master Where ([State] IN('OUTGOING','DIALING') OR STATE IS NULL) AND Computer_Name <> '' AND  Extention_No = '" + EscapeSqlValue(sExtentionNo) + "'") > 0)
            {
                SetResponse("This Extention Is in Dialing/Outgoing mode can not Redial the Number.", "1029", AgentServicingMarketingModel.refno);
                return;
            }


            string sUniqueId = "";

            DateTime dtDate2 = DateTime.Now;
            sUniqueId = dtDate2.ToString("yyyyMMdd-HHmmss-ffff");
            FunctionClassObj.ExecuteCommand("UpdateCRMState 'Manual','" + EscapeSqlValue(sExtentionNo) + "','" + EscapeSqlValue(AgentServicingMarketingModel.phone_number) + "','" + sUniqueId.Replace("'", "''") + "',''," + sPcsId + "," + sCId + ",'',0,'OUT'");
            // Unlike MANUALDIAL, san_master_id is not written here.
            FunctionClassObj.ExecuteCommand("Update admin_extention_Master set crm_unique_id_ext='" + EscapeSqlValue(sPcsId + FunctionClassObj.ExecuteScalarString("SELECT REPLACE(CONVERT(VARCHAR,GETDATE(),121),' ','')")) + "' WHERE Extention_No='" + EscapeSqlValue(sExtentionNo) + "'");

            // No action or LEAD_ID is set on this response.
            ResponseClass respobj = new ResponseClass();

            respobj.STATUS = "IN002";
            respobj.MESSAGE = "Call Placed";
            respobj.PHONE_NUMBER = AgentServicingMarketingModel.phone_number;
            respobj.PROCESS = sPcsId;
            respobj.refno = AgentServicingMarketingModel.refno;

            SetResponse(respobj);

        }

    }
    #endregion

    /// <summary>
    /// Doubles each single quote so a value can sit inside a quoted SQL literal, e.g. it's becomes
    /// it''s; null becomes an empty string.
    /// </summary>
    private static string EscapeSqlValue(object value)
    {
        return value == null ? "" : value.ToString().Replace("'", "''");
    }
}
