/*
 * Create, update and enable or disable agent rows in Admin_Agent_Master. Each handler reads the
 * request JSON from the inherited content field and checks fields in a fixed order. The first
 * failed check ends the call with SetResponse, passing a message, a code and the request's refno.
 * Lookups go through FunctionClassObj.ExecuteScalarString, and writes use SQL text with single
 * quotes doubled. When content is empty, a handler calls neither the database nor SetResponse.
 */
using Newtonsoft.Json;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Cryptography;

public partial class API_PAGE1 : API_PAGE
{
    /// <summary>
    /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
    /// becomes O''Neil; a null object gives an empty string.
    /// </summary>
    private static string SqlEscape(object value)
    {
        return Convert.ToString(value).Replace("'", "''");
    }

    /// <summary>
    /// Checks run in this order: agent name, password length, process lookup, duplicate name, then
    /// insert.
    /// </summary>
    public void ADDAGENT()
    {
        ResponseMessage response = new ResponseMessage();
        if (content != string.Empty)
        {
            CLS_get_ADDAGENT getAdd = JsonConvert.DeserializeObject<CLS_get_ADDAGENT>(content);

            if (string.IsNullOrEmpty(getAdd.agent_name))
            {
                SetResponse("AgentName Required", "AU002", getAdd.refno);
                return;
            }
            // Length is measured after trimming and quote doubling, so "ab'" becomes "ab''" and
            // passes with 4 characters.
            string Password = getAdd.password.ToString().Trim().Replace("'", "''");
            if (Password.Length < 4)
            {
                SetResponse("Minimum 4 characters are required for Password Field", "AU003", getAdd.refno);
                return;
            }
            // The process name must match an existing row; its pid is stored on the agent.
            string pid = FunctionClassObj.ExecuteScalarString("SELECT pid FROM process where process_name='" + getAdd.process.ToString().Trim().Replace("'", "''") + "'");
            if (string.IsNullOrEmpty(pid))
            {
                SetResponse("Process does not exist", "AU004", getAdd.refno);
                return;
            }
            // The hash covers the trimmed, quote-doubled text rather than the raw password.
            Password = FunctionClassObj.GetHash(getAdd.password.ToString().Trim().Replace("'", "''"));
            // An empty result means no agent has this name, so an insert is allowed.
            string REF = FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Agent_Master WHERE Agent_Name='" + SqlEscape(getAdd.agent_name) + "'");

            if (REF != "")
            {
                SetResponse(string.Format("User '{0}' already exists.", getAdd.agent_name), "1039", getAdd.refno);
                return;
            }
            else
            {
                // Disable receives active exactly as sent, with no mapping to 0 or 1.
                string query = "INSERT INTO Admin_Agent_Master(Emp_code,Agent_Name,Agent_Pwd,Pid,Disable)" + "VALUES ('" + SqlEscape(getAdd.user) + "','" + SqlEscape(getAdd.agent_name) + "','" + Password + "','" + pid + "','" + SqlEscape(getAdd.active) + "' )";
                FunctionClassObj.ExecuteScalarString(query);
                SetResponse(string.Format("USERAGENT '{0}' is CREATED", getAdd.agent_name), "AU000", getAdd.refno);
            }
        }
    }

    /// <summary>
    /// The agent is found by name together with its current Emp_code (user), and user_new then
    /// replaces that code.
    /// </summary>
    public void MODIFYAGENT()
    {
        ResponseMessage response = new ResponseMessage();
        if (content != string.Empty)
        {
            CLS_get_MODIFYAGENT getModify = JsonConvert.DeserializeObject<CLS_get_MODIFYAGENT>(content);

            if (string.IsNullOrEmpty(getModify.agent_name))
            {
                SetResponse("User field should not be empty", "MU001", getModify.refno);
                return;
            }
            // Unlike ADDAGENT, the password is not trimmed before the length check or the hash.
            string Password = getModify.password.ToString().Replace("'", "''");
            if (Password.Length < 4)
            {
                SetResponse("Please give atleast 4 digit for password", "MU003", getModify.refno);
                return;
            }
            string pid = FunctionClassObj.ExecuteScalarString("SELECT pid FROM process where process_name='" + getModify.process.ToString().Trim().Replace("'", "''") + "'");
            if (string.IsNullOrEmpty(pid))
            {
                SetResponse("Process does not exist", "MU004", getModify.refno);
                return;
            }
            Password = FunctionClassObj.GetHash(getModify.password.ToString().Replace("'", "''"));
            // Both name and current employee code must match, so a right name with the wrong user
            // gives code 2005.
            string REF = FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Agent_Master WHERE Agent_Name='" + SqlEscape(getModify.agent_name) + "' and Emp_code='" + SqlEscape(getModify.user) + "'");

            if (REF == "")
            {
                SetResponse("Invalid Agent Name", "2005", getModify.refno);
                return;
            }
            else
            {
                // WHERE uses the old code in user while SET writes user_new, so one statement can
                // move the agent to a new employee code.
                string Query = "UPDATE Admin_Agent_Master SET Agent_Pwd='" + Password + "',Pid='" + pid + "',Disable='" + SqlEscape(getModify.active) + "',Emp_code='" + SqlEscape(getModify.user_new) + "' WHERE Agent_Name='" + SqlEscape(getModify.agent_name) + "' and Emp_code='" + SqlEscape(getModify.user) + "'";
                FunctionClassObj.ExecuteScalarString(Query);
                SetResponse(string.Format("USERAGENT '{0}' is updated", getModify.agent_name), "MU000", getModify.refno);
            }
        }
    }

    /// <summary>
    /// Looks up the agent by employee code, not by agent name.
    /// </summary>
    public void ACTIVEDEACTIVEAGENT()
    {
        ResponseMessage response = new ResponseMessage();
        if (content != string.Empty)
        {
            CLS_get_ACTIVEDEACTIVEAGENT getAdd = JsonConvert.DeserializeObject<CLS_get_ACTIVEDEACTIVEAGENT>(content);

            if (string.IsNullOrEmpty(getAdd.user))
            {
                SetResponse("AgentName Required", "ADU001", getAdd.refno);
                return;
            }
            // Existence is checked before active is validated, so an unknown user gives ADU002
            // even when active is also empty.
            string Ref = FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Agent_Master WHERE emp_code='" + SqlEscape(getAdd.user) + "'");
            if (Ref == "")
            {
                SetResponse(string.Format("USERAGENT '{0}' does not exist", getAdd.user), "ADU002", getAdd.refno);
                return;
            }
            if (string.IsNullOrEmpty(getAdd.active))
            {
                SetResponse("Active field should not be empty", "ADU003", getAdd.refno);
                return;
            }
            string active = string.Empty;
            // Only the exact, case-sensitive text "Active" stores Disable 0; any other value,
            // including "active", stores 1.
            if (getAdd.active == "Active")
            {
                active = "0";
            }
            else
            {
                active = "1";
            }
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Agent_Master SET Disable='" + active + "' WHERE emp_code='" + SqlEscape(getAdd.user) + "'");
            // The reply echoes the active text as sent, not the stored 0 or 1.
            SetResponse("USERAGENT '" + getAdd.user + "' is " + getAdd.active + ".", "ADU000", getAdd.refno);
        }
    }

}
