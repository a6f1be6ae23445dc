/*
 * Three JSON endpoints that add, modify and enable or disable agent rows in Admin_Agent_Master.
 * Each one reads the whole request body, deserializes it into its own request class and checks
 * fields in a fixed order. The first failed check calls SetResponse with a message, a code and the
 * caller's refno, then returns. SQL text is built by concatenating values whose single quotes are
 * doubled. An empty body sends no response at all.
 */
using System;
using System.Security.Cryptography;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.Odbc;
using System.IO;
using Newtonsoft.Json;

public partial class API_PAGE : System.Web.UI.Page
{
    /// <summary>
    /// Doubling each quote lets the value sit inside a quoted SQL literal, so O'Neil becomes
    /// O''Neil; a null passes through and concatenates as nothing, giving ''.
    /// </summary>
    private static string EscapeSqlValue(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Checks run in this order: name, password length, process lookup, then name uniqueness, and
    /// only then the insert.
    /// </summary>
    public void ADDAGENT()
    {
        ResponseMessage rm = new ResponseMessage();
        String result = "";
        using (var inputStream = new System.IO.StreamReader(HttpContext.Current.Request.InputStream))
        {
            result = inputStream.ReadToEnd();
            // An empty body skips all work, so SetResponse is never called for it.
            if (result != "")
            {
                CLS_get_ADDAGENT obj = JsonConvert.DeserializeObject<CLS_get_ADDAGENT>(result);

                if (string.IsNullOrEmpty(obj.agent_name))
                {
                    SetResponse("AgentName Required", "AU002", obj.refno);
                    return;
                }
                // Length is measured after trimming and quote doubling, so the input ab' becomes
                // ab'' and passes the 4-character minimum.
                string passwordlen = obj.password.ToString().Trim().Replace("'", "''");
                if (passwordlen.Length < 4)
                {
                    SetResponse("Minimum 4 characters are required for Password Field", "AU003", obj.refno);
                    return;
                }

                // The process name is resolved to its pid, and an empty result stops the request
                // with AU004.
                string pid = FunctionClassObj.ExecuteScalarString("SELECT pid FROM process where process_name='" + obj.process.ToString().Trim().Replace("'", "''") + "'");
                if (string.IsNullOrEmpty(pid))
                {
                    SetResponse("Process does not exist", "AU004", obj.refno);
                    return;
                }

                // The stored hash covers the trimmed, quote-doubled text, not the raw input.
                passwordlen = FunctionClassObj.GetHash(obj.password.ToString().Trim().Replace("'", "''"));

                string custDetailsQ = "SELECT Agent_Name FROM Admin_Agent_Master WHERE Agent_Name='" + EscapeSqlValue(obj.agent_name) + "'";
                string cusActive = FunctionClassObj.ExecuteScalarString(custDetailsQ);
                // Any non-empty result means a row with this agent name exists, so the request
                // ends with code 1039 before the insert.
                if (cusActive != "")
                {
                    SetResponse("User '" + obj.agent_name + "' already exists.", "1039", obj.refno);
                    return;
                }

                // Emp_code comes from obj.user, and Disable stores obj.active exactly as sent.
                String ADD_USER_QUERY = "INSERT INTO Admin_Agent_Master(Emp_code,Agent_Name,Agent_Pwd,Pid,Disable)VALUES ('" + EscapeSqlValue(obj.user) + "','" + EscapeSqlValue(obj.agent_name) + "','" + EscapeSqlValue(passwordlen) + "','" + EscapeSqlValue(pid) + "','" + EscapeSqlValue(obj.active) + "' )";
                FunctionClassObj.ExecuteScalarString(ADD_USER_QUERY);
                SetResponse("USERAGENT '" + obj.agent_name + "' is CREATED", "AU000", obj.refno);

            }
        }
    }

    /// <summary>
    /// The row is located by agent name plus its current employee code (obj.user), and the same
    /// statement can move it to obj.user_new.
    /// </summary>
    public void MODIFYAGENT()
    {
        ResponseMessage rm = new ResponseMessage();
        String result = "";
        using (var inputStream = new System.IO.StreamReader(HttpContext.Current.Request.InputStream))
        {
            result = inputStream.ReadToEnd();
            if (result != "")
            {
                CLS_get_MODIFYAGENT obj = JsonConvert.DeserializeObject<CLS_get_MODIFYAGENT>(result);

                if (string.IsNullOrEmpty(obj.agent_name))
                {
                    SetResponse("User field should not be empty", "MU001", obj.refno);
                    return;
                }

                // Unlike ADDAGENT, this does not trim, so surrounding spaces count toward the 4
                // characters and go into the hash.
                string passwordlen = obj.password.ToString().Replace("'", "''");
                if (passwordlen.Length < 4)
                {
                    SetResponse("Please give atleast 4 digit for password", "MU003", obj.refno);
                    return;
                }
                string pid = FunctionClassObj.ExecuteScalarString("SELECT pid FROM process where process_name='" + obj.process.ToString().Trim().Replace("'", "''") + "'");
                if (string.IsNullOrEmpty(pid))
                {
                    SetResponse("Process does not exist", "MU004", obj.refno);
                    return;

                }
                passwordlen = FunctionClassObj.GetHash(obj.password.ToString().Replace("'", "''"));

                // Both the name and the current code must match; a matching name under another
                // code gets 2005.
                string cusActive = FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Agent_Master WHERE Agent_Name='" + EscapeSqlValue(obj.agent_name) + "' and Emp_code='" + EscapeSqlValue(obj.user) + "'");
                if (cusActive == "")
                {
                    SetResponse("Invalid Agent Name", "2005", obj.refno);
                    return;
                }
                // The WHERE clause still uses the old obj.user, while SET writes user_new, so the
                // update applies to the row that was just found.
                string updateQ = "UPDATE Admin_Agent_Master SET Agent_Pwd='" + EscapeSqlValue(passwordlen) + "',Pid='" + EscapeSqlValue(pid) + "',Disable='" + EscapeSqlValue(obj.active) + "',Emp_code='" + EscapeSqlValue(obj.user_new) + "' WHERE Agent_Name='" + EscapeSqlValue(obj.agent_name) + "' and Emp_code='" + EscapeSqlValue(obj.user) + "'";
                FunctionClassObj.ExecuteScalarString(updateQ);
                SetResponse("USERAGENT '" + obj.agent_name + "' is updated", "MU000", obj.refno);

            }
        }
    }

    /// <summary>
    /// Here obj.user carries the agent name, and only the Disable column is changed.
    /// </summary>
    public void ACTIVEDEACTIVEAGENT()
    {
        ResponseMessage rm = new ResponseMessage();
        String result = "";
        using (var inputStream = new System.IO.StreamReader(HttpContext.Current.Request.InputStream))
        {
            result = inputStream.ReadToEnd();
            if (result != "")
            {
                CLS_get_ACTIVEDEACTIVEAGENT obj = JsonConvert.DeserializeObject<CLS_get_ACTIVEDEACTIVEAGENT>(result);

                if (string.IsNullOrEmpty(obj.user))
                {
                    SetResponse("AgentName Required", "ADU001", obj.refno);
                    return;
                }

                String cusActive = FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Agent_Master WHERE Agent_Name='" + EscapeSqlValue(obj.user) + "'");

                if (cusActive == "")
                {
                    SetResponse("USERAGENT '" + obj.user + "' does not exist", "ADU002", obj.refno);
                    return;
                }

                // Existence is checked before the active field, so an unknown agent is reported as
                // ADU002 even when active is also empty.
                if (string.IsNullOrEmpty(obj.active))
                {
                    SetResponse("Active field should not be empty", "ADU003", obj.refno);
                    return;
                }

                // The reply text does not read the row back and names no state, so it is the same
                // for either value of active.
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Agent_Master SET Disable='" + EscapeSqlValue(obj.active.ToString()) + "' " +
                "WHERE Agent_Name='" + EscapeSqlValue(obj.user) + "'");
                SetResponse("USERAGENT '" + obj.user + "' is ACTIVE/Inactive.", "ADU000", obj.refno);


            }
        }
    }
}
