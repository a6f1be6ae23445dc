/*
 * Handles three API actions on this partial page: setting a follow-up callback for a customer, and
 * setting or clearing the do-not-call flags for phone numbers in every process's master table.
 * Each action deserializes the shared request body `content` into its own payload class and
 * validates fields in a fixed order. The first failing check reports through SetResponse, with an
 * error code and the request's refno, and ends the method. SETFOLLOWUP resolves process, agent,
 * disposition and customer from lookup tables before updating the campaign mapping table.
 * IsPhoneNo is the phone check all three actions share.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using System.Data.SqlClient;
using System.Data;
using System.Text.RegularExpressions;
public partial class API_PAGE1 : API_PAGE
{
    /// <summary>
    /// Accepts only a value that is exactly ten ASCII digits after trimming: " 9876543210 " passes,
    /// while "09876543210" (eleven characters) and "98765-4321" fail. Value must not be null,
    /// because Trim is called on it directly.
    /// </summary>
    public bool IsPhoneNo(string Value)
    {
        bool mflag;
        string Number = Value.Trim();


        if (!string.IsNullOrEmpty(Number))
        {
            // The regex asks for ten digits with no digit on either side, and any string that
            // reaches IsMatch already meets that.
            Regex rg = new Regex(@"(?<!\d)\d{10}(?!\d)");
            if (Number.Length >= 10)
            {
                // A string shorter than ten characters returns false further down, and a longer
                // one returns false here, so only length ten goes on.
                if (Number.Length != 10)
                    return false;

                foreach (char c in Number)
                {
                    if (c < '0' || c > '9')
                    {
                        mflag = false;
                        return mflag;
                    }
                }
                if (!rg.IsMatch(Number))
                    return false;
                return true;
            }
            return false;
        }
        return false;
    }

    //SET FOLLOWUP
    public void SETFOLLOWUP()
    {
        API_PAGE.ResponseMessage Resp = new API_PAGE.ResponseMessage();
        string piid = string.Empty;
        // An empty body produces no response at all from this method.
        if (content != "")
        {


            // Later steps call Trim and Replace directly on set_followUp, the callback fields,
            // agent_id and disposition, so the JSON is expected to include them.
            CLS_get_SETFOLLOWUP followupPayload = JsonConvert.DeserializeObject<CLS_get_SETFOLLOWUP>(content);

            //Proccess
            if (string.IsNullOrEmpty(followupPayload.process_name))
            {
                // There is no return here, so piid stays empty and the next check also responds
                // with 1026 and returns.
                SetResponse("Process name Required", "1001", followupPayload.refno);
            }
            else
            {
                // Single quotes are doubled so the name stays inside the quoted SQL literal.
                piid = FunctionClassObj.ExecuteScalarString("Select pid from Process where process_name ='" + followupPayload.process_name.Replace("'", "''") + "'");
            }
            if (string.IsNullOrEmpty(piid))
            {
                SetResponse("Process Name dosn't exist", "1026", followupPayload.refno);
                return;
            }

            //AgentName
            if (string.IsNullOrEmpty(followupPayload.agent_id))
            {
                SetResponse("AgentName Required", "1006", followupPayload.refno);
                return;
            }
            if (string.IsNullOrEmpty(followupPayload.mobile_number))
            {
                SetResponse("PhoneNo Required", "1020", followupPayload.refno);
                return;
            }
            if (!IsPhoneNo(Convert.ToString(followupPayload.mobile_number)))
            {
                SetResponse("Invalid Phone No.", "1022", followupPayload.refno);
                return;
            }
            if (string.IsNullOrEmpty(followupPayload.disposition))
            {
                SetResponse("Disposition Required", "1026", followupPayload.refno);
                return;
            }
            //Checking the Valid Process ID                 
            int processidcounts = FunctionClassObj.ExecuteScalar("SELECT PID FROM process WHERE PID='" + piid + "'");
            // An ExecuteScalar result of 0 is treated as no such process.
            if (processidcounts == 0)
            {
                SetResponse("Invalid Process ID", "2003", followupPayload.refno);
                return;
            }
            string ExtentionNumber = string.Empty;
            string AgentName = string.Empty;
            string CampignId = string.Empty;

            // agent_id is matched as an emp_code to get the agent's name, and that name then finds
            // the extension row; only the first matching row is read.
            string Admin_Agent_Name = FunctionClassObj.ExecuteScalarString("select Agent_Name from Admin_Agent_Master where emp_code ='" + followupPayload.agent_id.Replace("'", "''") + "'");
            DataTable dtAgent = FunctionClassObj.GetData("select Extention_No,Agent_Name,pid,campaign_id from admin_extention_master where Agent_name='" + (Admin_Agent_Name ?? string.Empty).Replace("'", "''") + "'");
            if (dtAgent.Rows.Count > 0)
            {
                ExtentionNumber = dtAgent.Rows[0]["Extention_No"].ToString();
                AgentName = dtAgent.Rows[0]["Agent_Name"].ToString();
                CampignId = dtAgent.Rows[0]["campaign_id"].ToString();
            }
            else
            {
                SetResponse("Process Id or Campaign Id is not assigned to this agent or EMP Code is not given", "1004", followupPayload.refno);
                return;
            }

            //DISPOSITION     
            string DispositionC = followupPayload.disposition.ToString();
            // The disposition must be a Call_Status defined for this same process, and an empty
            // result means it is not.
            string CheckDispositionValid = FunctionClassObj.ExecuteScalarString(" SELECT Call_Status FROM CallStatus WHERE Pid ='" + piid + "'"
                           + "   AND Call_Status='" + DispositionC.Replace("'", "''") + "'");
            if (CheckDispositionValid == "")
            {
                SetResponse(" Invalid Disposition Name", "1047", followupPayload.refno);
                return;
            }
            //CHECKING THE PHONE NO

            string CustomerID = FunctionClassObj.ExecuteScalarString("SELECT Master_Id FROM process_" + piid + "_master WHERE Phone_No='" + followupPayload.mobile_number + "'");

            // The customer is looked up by exact Phone_No in the table named process_<pid>_master,
            // so each process keeps its own customers.
            if (CustomerID == "")
            {

                SetResponse("Invalid Phone No.", "1022", followupPayload.refno);
                return;

            }

            string sfollowDate = string.Empty;
            // A follow-up time is built only when set_followUp equals "Y" in any letter case.
            // Otherwise Call_Again_Time is written as an empty string.
            if (!string.IsNullOrEmpty(followupPayload.set_followUp.Trim()) && followupPayload.set_followUp.ToUpper() == "Y")
            {
                if (string.IsNullOrEmpty(followupPayload.callback_date.Trim()))
                {
                    SetResponse("Followup Date/hour/mins cannot be empty", "1041", followupPayload.refno);
                    return;
                }
                if (string.IsNullOrEmpty(followupPayload.callback_hrs.Trim()))
                {
                    SetResponse("Followup Date/hour/mins cannot be empty", "1041", followupPayload.refno);
                    return;
                }
                if (string.IsNullOrEmpty(followupPayload.callback_mins.Trim()))
                {
                    SetResponse("Followup Date/hour/mins cannot be empty", "1041", followupPayload.refno);
                    return;
                }
                // The parts are joined as they arrive, so callback_hrs "9" and callback_mins "5"
                // give "<date> 9:5", and CheckDate alone decides whether that form is accepted.
                sfollowDate = followupPayload.callback_date + " " + followupPayload.callback_hrs + ":" + followupPayload.callback_mins;

                if (!CheckDate(sfollowDate))
                {
                    SetResponse("Invalid Date Time", "1058", followupPayload.refno);
                    return;
                }
                DateTime dtCurrentDate = DateTime.Now;
                DateTime dtNextDate = ConvertToDateTime(sfollowDate);

                // A time equal to the server's current local time counts as past and is rejected.
                if (dtCurrentDate >= dtNextDate)
                {
                    SetResponse("Followup Date cannot be past date", "CB003", followupPayload.refno);
                    return;
                }

            }
            else
            {
                sfollowDate = "";
            }

            //get primary key
            string Primary_Key_Field = FunctionClassObj.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + piid);
            string constructWhere = string.Empty;
            // The mobile number has already passed both phone checks above, so on the
            // no-primary-key path neither check returns.
            if (Primary_Key_Field != "")
            {
                string sKeys = Primary_Key_Field.ToString();

                #region DynamicQuery
                #endregion

            }
            else
            {
                #region Hardcoded
                if (string.IsNullOrEmpty(followupPayload.mobile_number.Trim()))
                {
                    SetResponse("PhoneNo or Primary Key required for SetCallBack !", "1025", followupPayload.refno);
                    return;
                }
                else if (!IsPhoneNo(Convert.ToString(followupPayload.mobile_number)))
                {
                    SetResponse("Invalid Phone No.", "1022", followupPayload.refno);
                    return;
                }
                else
                {
                    string sNumber = FunctionClassObj.SubString(followupPayload.mobile_number.ToString(), followupPayload.mobile_number.ToString().Length - 10, 10);
                    constructWhere = "Phone_No" + "=" + followupPayload.mobile_number.ToString();
                }



                #endregion
            }


            // The row is matched by the customer and the agent's campaign. It stores the agent's
            // name, not the emp code, in Agent_Id, and resets Dialed to 0 and Map_To_Agent to 1.
            // The table name comes from piid.
            FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + piid + "_Mapping SET " +
                  "Agent_Id='" + AgentName.Replace("'", "''") +
                 "',Customer_Id='" + CustomerID +
                 "',Disposition='" + DispositionC.Replace("'", "''") +
                 "',Call_Again_Time='" + sfollowDate +
                 "',Dialed=0,Map_To_Agent=1 " +
                 " WHERE Customer_Id='" + CustomerID + "' AND Campaign_ID='" + CampignId + "'");

            // Success is reported without checking how many rows the update changed.
            SetResponse("Set FolloUp Successfully.", "EC000", followupPayload.refno);





        }

    }

    //ADD TO DNC

    private void ADDDNC()
    {
        API_PAGE.ResponseMessage Resp = new API_PAGE.ResponseMessage();
        if (content != "")
        {
            // The pattern matches any single digit, so it accepts any string holding at least one
            // digit, which every number that passed IsPhoneNo does.
            Regex objAlphaNa = new Regex("[\\d]");

            object roots = JsonConvert.DeserializeObject<CLS_get_ADDDNC>(content);
            var obj = (CLS_get_ADDDNC)roots;
            if (string.IsNullOrEmpty(obj.phone_number.ToString()))
            {
                SetResponse("PhoneNo Required", "1020", obj.refno);
                return;
            }
            // Splitting "9876543210, 9123456789" yields two entries, and the space is handled by
            // the trims in IsPhoneNo and the update. A trailing comma leaves an empty entry that
            // fails IsPhoneNo and rejects the whole request.
            string[] PhoneNumbers = obj.phone_number.Trim().Split(',');

            // Every number is validated before any update runs, so one bad entry leaves all tables
            // unchanged.
            for (int k = 0; k < PhoneNumbers.Length; k++)
            {
                if (!IsPhoneNo(PhoneNumbers[k].ToString()))
                {
                    SetResponse("invalid phone number.", "DNC005", obj.refno);
                    return;
                }
                if (!objAlphaNa.IsMatch(PhoneNumbers[k].ToString()))
                {
                    SetResponse("Phone Number should be numeric", "DNC002", obj.refno);
                    return;
                }
            }
            int i = 0;
            // Each process has its own master table, so the number of updates is processes times
            // numbers. With 3 processes and 2 numbers that is 6 UPDATE statements, and a number
            // missing from a table simply matches no rows.
            DataTable dtProcess = FunctionClassObj.GetData("SELECT pid FROM process");
            if (dtProcess.Rows.Count > 0)
            {
                for (i = 0; i <= dtProcess.Rows.Count - 1; i++)
                {
                    string pid = dtProcess.Rows[i]["pid"].ToString();
                    for (int k = 0; k < PhoneNumbers.Length; k++)
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE  process_" + pid + "_master  SET IsDNC=1,SAN_DNC=1  WHERE Phone_No='" + PhoneNumbers[k].Trim() + "'");
                    }
                }
                // If the process table is empty, no response is set. The message joins the raw
                // phone_number input directly to "NUMBERS" with no space.
                SetResponse(obj.phone_number + "NUMBERS Inserted Successfully", "DNC000", obj.refno);
            }

        }

    }



    //DELETE FROM DNC
    private void DELETEDNC()
    {
        API_PAGE.ResponseMessage Resp = new API_PAGE.ResponseMessage();
        if (content != "")
        {
            // Follows the same validation and loops as ADDDNC but writes 0 to IsDNC and SAN_DNC.
            object roots = JsonConvert.DeserializeObject<CLS_get_DELETEDNC>(content);
            var obj = (CLS_get_DELETEDNC)roots;
            Regex objAlphaNa = new Regex("[\\d]");
            if (string.IsNullOrEmpty(obj.phone_number.ToString()))
            {
                SetResponse("PhoneNo Required", "1020", obj.refno);
                return;
            }
            string[] PhoneNumbers = obj.phone_number.Trim().Split(',');
            for (int k = 0; k < PhoneNumbers.Length; k++)
            {
                if (!IsPhoneNo(PhoneNumbers[k].ToString()))
                {
                    SetResponse("invalid phone number.", "DNC005", obj.refno);
                    return;
                }
                if (!objAlphaNa.IsMatch(PhoneNumbers[k].ToString()))
                {
                    SetResponse("Phone Number should be numeric", "DNC002", obj.refno);
                    return;
                }
            }

            int i = 0;
            // As in ADDDNC, the list of process ids is read once, and each listed number is
            // cleared in every process's master table.
            DataTable dtProcess = FunctionClassObj.GetData("SELECT pid FROM process");
            if (dtProcess.Rows.Count > 0)
            {
                for (i = 0; i <= dtProcess.Rows.Count - 1; i++)
                {
                    string pid = dtProcess.Rows[i]["pid"].ToString();
                    for (int k = 0; k < PhoneNumbers.Length; k++)
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE process_" + pid + "_master SET IsDNC=0,SAN_DNC=0 " +
                     "WHERE Phone_No='" + PhoneNumbers[k].Trim() + "'");
                    }
                }
                // Reports the same code and wording as ADDDNC, so a caller cannot tell the two
                // actions apart by the response.
                SetResponse(obj.phone_number + "NUMBERS Inserted Successfully", "DNC000", obj.refno);
            }

        }

    }
}
