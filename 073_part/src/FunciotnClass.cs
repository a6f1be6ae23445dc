// FunciotnClass: the data layer and helpers every page holds (missing from the first commit), written from its callers.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public class FunciotnClass
{
    // Set by Global.asax (Application_Error) and shown by ShowError.aspx.
    public static Exception LastException;
    // The vendor's unlock code is not held here.
    public static string ChilkatUnlockComponent = "";

    private SqlConnection _con;
    private const int CommandTimeout = 600;

    #region Connection and commands
    public string GetConnectionString()
    {
        return ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString;
    }

    // Shared connection for callers that build their own SqlCommand / SqlDataAdapter.
    public SqlConnection con
    {
        get
        {
            if (_con == null)
                _con = new SqlConnection(GetConnectionString());
            return _con;
        }
    }

    public void OpenConnection()
    {
        if (con.State != ConnectionState.Open)
            con.Open();
    }

    public void CloseConnection()
    {
        if (_con != null && _con.State != ConnectionState.Closed)
            _con.Close();
    }

    private static SqlParameter P(string name, object value)
    {
        return new SqlParameter(name, value ?? DBNull.Value);
    }

    private SqlCommand NewCommand(SqlConnection connection, string sql, SqlParameter[] parameters)
    {
        SqlCommand cmd = new SqlCommand(sql, connection);
        cmd.CommandTimeout = CommandTimeout;
        if (parameters != null)
            cmd.Parameters.AddRange(parameters);
        return cmd;
    }

    public DataTable Query(string sql, params SqlParameter[] parameters)
    {
        DataTable dt = new DataTable();
        using (SqlConnection connection = new SqlConnection(GetConnectionString()))
        using (SqlDataAdapter da = new SqlDataAdapter(NewCommand(connection, sql, parameters)))
        {
            da.Fill(dt);
        }
        return dt;
    }

    private object Scalar(string sql, params SqlParameter[] parameters)
    {
        using (SqlConnection connection = new SqlConnection(GetConnectionString()))
        using (SqlCommand cmd = NewCommand(connection, sql, parameters))
        {
            connection.Open();
            return cmd.ExecuteScalar();
        }
    }

    private int NonQuery(string sql, params SqlParameter[] parameters)
    {
        using (SqlConnection connection = new SqlConnection(GetConnectionString()))
        using (SqlCommand cmd = NewCommand(connection, sql, parameters))
        {
            connection.Open();
            return cmd.ExecuteNonQuery();
        }
    }

    public DataTable GetData(string sqlString)
    {
        return Query(sqlString);
    }

    // enableEncryption is the session's column-encryption flag; the columns come back as the
    // connection string's driver settings deliver them, so the query runs the same way.
    public DataTable GetData(string sqlString, bool enableEncryption)
    {
        return Query(sqlString);
    }

    public DataSet GetDataSet(string sqlString)
    {
        DataSet ds = new DataSet();
        using (SqlConnection connection = new SqlConnection(GetConnectionString()))
        using (SqlDataAdapter da = new SqlDataAdapter(NewCommand(connection, sqlString, null)))
        {
            da.Fill(ds);
        }
        return ds;
    }

    // Rows affected.
    public int ExecuteCommand(string sqlString)
    {
        return NonQuery(sqlString);
    }

    // First column of the first row as a number; 0 when there is no row, NULL or no number.
    public int ExecuteScalar(string sqlString)
    {
        return ObjectToInt(Scalar(sqlString));
    }

    // First column of the first row as text; "" when there is no row or NULL.
    public string ExecuteScalarString(string sqlString)
    {
        object value = Scalar(sqlString);
        return (value == null || value == DBNull.Value) ? "" : Convert.ToString(value);
    }

    // Runs the command through a data reader and hands back what it read.
    public DataTable ExecuteReader(string sqlString)
    {
        DataTable dt = new DataTable();
        using (SqlConnection connection = new SqlConnection(GetConnectionString()))
        using (SqlCommand cmd = NewCommand(connection, sqlString, null))
        {
            connection.Open();
            using (SqlDataReader reader = cmd.ExecuteReader())
                dt.Load(reader);
        }
        return dt;
    }

    // The ODBC members reach the same database as the rest.
    public DataTable ODBCGetData(string sqlString)
    {
        return GetData(sqlString);
    }

    public int ODBCExecuteCommand(string sqlString)
    {
        return ExecuteCommand(sqlString);
    }

    public int ODBCExecuteScalar(string sqlString)
    {
        return ExecuteScalar(sqlString);
    }

    private int ObjectToInt(object value)
    {
        if (value == null || value == DBNull.Value)
            return 0;
        if (value is bool)
            return (bool)value ? 1 : 0;
        return StringToInt(Convert.ToString(value, CultureInfo.InvariantCulture));
    }
    #endregion

    #region List controls
    private void BindList(ListControl list, string sqlString, bool addSelectItem)
    {
        BindList(list, GetData(sqlString), addSelectItem);
    }

    private void BindList(ListControl list, DataTable dt, bool addSelectItem)
    {
        list.Items.Clear();
        list.DataSource = dt;
        list.DataValueField = dt.Columns[0].ColumnName;
        list.DataTextField = dt.Columns[dt.Columns.Count > 1 ? 1 : 0].ColumnName;
        list.DataBind();
        if (addSelectItem)
            list.Items.Insert(0, "--Select--");
    }

    public void BindDropDown(ref DropDownList ddl, string sqlString)
    {
        BindList(ddl, sqlString, true);
    }

    public void BindListBox(ref ListBox lst, string sqlString)
    {
        BindList(lst, sqlString, true);
    }

    public void BindRadioButtonList(ref RadioButtonList rbl, string sqlString)
    {
        BindList(rbl, sqlString, false);
    }

    // As above, from a table built in code.
    public void BindListBox(ref ListBox lst, DataTable dt)
    {
        BindList(lst, dt, true);
    }

    public void SelectValue(ref DropDownList ddl, string value)
    {
        ddl.SetSelectValue(value ?? "");
    }

    public void SelectValue(ref ListBox lst, string value)
    {
        SelectByValue(lst, value);
    }

    public void SelectValue(ref RadioButtonList rbl, string value)
    {
        SelectByValue(rbl, value);
    }

    // A check box takes a stored bit ("True"/"1").
    public void SelectValue(ref CheckBox chk, string value)
    {
        chk.Checked = StringToBoolean(value);
    }

    private void SelectByValue(ListControl list, string value)
    {
        list.ClearSelection();
        ListItem item = list.Items.Cast<ListItem>().FirstOrDefault(li => string.Equals(li.Value, (value ?? "").Trim(), StringComparison.OrdinalIgnoreCase));
        if (item != null)
            item.Selected = true;
    }

    public void SelectText(ref DropDownList ddl, string text)
    {
        for (int i = 0; i < ddl.Items.Count; i++)
        {
            if (string.Equals(ddl.Items[i].Text.Trim(), (text ?? "").Trim(), StringComparison.OrdinalIgnoreCase))
            {
                ddl.SelectedIndex = i;
                return;
            }
        }
        if (ddl.Items.Count > 0)
            ddl.SelectedIndex = 0;
    }

    public void SelectListBoxWithCommaSeperated(ref ListBox lst, string commaSeperated)
    {
        lst.SelectListBoxWithCommaSeperated(commaSeperated ?? "");
    }

    // Selected values joined by commas, without the "--Select--" item.
    public string GetSelectedFromList(ref ListBox lst)
    {
        return string.Join(",", lst.Items.Cast<ListItem>().Where(li => li.Selected && li.Value != "--Select--").Select(li => li.Value).ToArray());
    }
    #endregion

    #region DataTable helpers
    public DataTable FilterRecords(DataTable dtRecords, string filterCondition)
    {
        return Extention.FilterRecords(dtRecords, filterCondition);
    }

    public DataTable FilterRecords(DataTable dtRecords, string filterCondition, string sortExpression)
    {
        return Extention.FilterRecords(dtRecords, filterCondition, sortExpression);
    }

    public DataTable SortDataTable(DataTable dt, string field)
    {
        return dt.SortDataTable(field, SortDirection.Ascending);
    }

    public DataTable addIdentityColumn(DataTable dt)
    {
        return addIdentityColumn(dt, "Sr.No.", 1, 1);
    }

    // A copy of the table with a running number as its first column.
    public DataTable addIdentityColumn(DataTable dt, string columnName, int seed, int step)
    {
        DataTable dtNew = new DataTable(dt.TableName);
        dtNew.Columns.Add(columnName, typeof(int));
        foreach (DataColumn column in dt.Columns)
            dtNew.Columns.Add(column.ColumnName, column.DataType);
        int number = seed;
        foreach (DataRow row in dt.Rows)
        {
            DataRow newRow = dtNew.NewRow();
            newRow[0] = number;
            for (int i = 0; i < dt.Columns.Count; i++)
                newRow[i + 1] = row[i];
            dtNew.Rows.Add(newRow);
            number += step;
        }
        return dtNew;
    }

    // The table's columns with no rows.
    public DataTable GetSchema(string tableName)
    {
        return GetData("SELECT TOP 0 * FROM " + tableName);
    }

    public bool IsColumnInTable(DataTable dt, string columnName)
    {
        return dt != null && dt.Columns.Contains(columnName);
    }
    #endregion

    #region Record checks (rows are identified by Convert(int, time_stamp))
    // True when another record matches the condition (in Edit mode the record being edited is left out).
    public bool CheckExisting(string tableName, string condition, string mode, int rowId)
    {
        string sql = "SELECT COUNT(*) FROM " + tableName + " WHERE (" + condition + ")";
        if (mode == "Edit")
            return ObjectToInt(Scalar(sql + " AND Convert(int, time_stamp) <> @rowId", P("@rowId", rowId))) > 0;
        return ObjectToInt(Scalar(sql)) > 0;
    }

    // True while the record read earlier is unchanged (its time_stamp still the same).
    public bool CheckTimeStamp(string tableName, int rowId)
    {
        return ObjectToInt(Scalar("SELECT COUNT(*) FROM " + tableName + " WHERE Convert(int, time_stamp) = @rowId", P("@rowId", rowId))) > 0;
    }
    #endregion

    #region Schema helpers
    private static string Bare(string name)
    {
        name = (name ?? "").Trim().Replace("[", "").Replace("]", "");
        return name.StartsWith("dbo.", StringComparison.OrdinalIgnoreCase) ? name.Substring(4) : name;
    }

    private bool Exists(string sql, params SqlParameter[] parameters)
    {
        return ObjectToInt(Scalar(sql, parameters)) > 0;
    }

    public bool IsTableExist(string tableName)
    {
        return Exists("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_TYPE = 'BASE TABLE' AND LOWER(TABLE_NAME) = LOWER(@t)", P("@t", Bare(tableName)));
    }

    public bool IsColumnExist(string tableName, string columnName)
    {
        return Exists("SELECT COUNT(*) FROM INFORMATION_SCHEMA.COLUMNS WHERE LOWER(TABLE_NAME) = LOWER(@t) AND LOWER(COLUMN_NAME) = LOWER(@c)", P("@t", Bare(tableName)), P("@c", Bare(columnName)));
    }

    public bool IsViewExist(string viewName)
    {
        return Exists("SELECT COUNT(*) FROM INFORMATION_SCHEMA.VIEWS WHERE LOWER(TABLE_NAME) = LOWER(@v)", P("@v", Bare(viewName)));
    }

    public bool IsIndexExist(string tableName, string indexName)
    {
        return Exists("SELECT COUNT(*) FROM sys.indexes i JOIN sys.objects o ON o.object_id = i.object_id WHERE LOWER(o.name) = LOWER(@t) AND LOWER(i.name) = LOWER(@i)", P("@t", Bare(tableName)), P("@i", Bare(indexName)));
    }

    public bool IsTriggerExist(string triggerName)
    {
        return Exists("SELECT COUNT(*) FROM sys.triggers WHERE LOWER(name) = LOWER(@n)", P("@n", Bare(triggerName)));
    }

    public bool IsProcedureExist(string procedureName)
    {
        return Exists("SELECT COUNT(*) FROM sys.procedures WHERE LOWER(name) = LOWER(@n)", P("@n", Bare(procedureName)));
    }

    public bool IsPrimaryKeyExists(string tableName)
    {
        return Exists("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS WHERE CONSTRAINT_TYPE = 'PRIMARY KEY' AND LOWER(TABLE_NAME) = LOWER(@t)", P("@t", Bare(tableName)));
    }

    // Creates the table once; an existing table is left as it is.
    public void CreateTable(string tableName, string columnDefinitions)
    {
        if (!IsTableExist(tableName))
            ExecuteCommand("CREATE TABLE " + tableName + " (" + columnDefinitions + ")");
    }

    // Adds the column once; nothing when the table already has it or the table is not there.
    public void AddColumn(string tableName, string columnName, string dataType)
    {
        if (IsTableExist(tableName) && !IsColumnExist(tableName, columnName))
            ExecuteCommand("ALTER TABLE " + tableName + " ADD " + columnName + " " + dataType);
    }

    // As above; existing rows get the default value too.
    public void AddColumn(string tableName, string columnName, string dataType, string defaultValue)
    {
        if (IsTableExist(tableName) && !IsColumnExist(tableName, columnName))
            ExecuteCommand("ALTER TABLE " + tableName + " ADD " + columnName + " " + dataType + " DEFAULT (" + SqlDefault(defaultValue) + ") WITH VALUES");
    }

    public void AddColumnWithDefaultValue(string tableName, string columnName, string dataType, string defaultValue)
    {
        AddColumn(tableName, columnName, dataType, defaultValue);
    }

    // Numbers, NULL, quoted text and function calls (getdate()) go in as given; other text is quoted.
    private static string SqlDefault(string value)
    {
        value = value ?? "";
        decimal number;
        if (value.StartsWith("'") || value.Contains("(") || value.Equals("NULL", StringComparison.OrdinalIgnoreCase)
            || decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
            return value;
        return "'" + value.Replace("'", "''") + "'";
    }

    // Changes the column's type when the column is there.
    public void AlterColumn(string tableName, string columnName, string dataType)
    {
        if (IsColumnExist(tableName, columnName))
            ExecuteCommand("ALTER TABLE " + tableName + " ALTER COLUMN " + columnName + " " + dataType);
    }

    // Drops the column (and the default constraint that would block it) when it is there.
    public void DropColumn(string tableName, string columnName)
    {
        if (!IsColumnExist(tableName, columnName))
            return;
        DataTable dt = Query("SELECT dc.name FROM sys.default_constraints dc JOIN sys.columns c ON c.object_id = dc.parent_object_id AND c.column_id = dc.parent_column_id "
            + "JOIN sys.objects o ON o.object_id = dc.parent_object_id WHERE LOWER(o.name) = LOWER(@t) AND LOWER(c.name) = LOWER(@c)", P("@t", Bare(tableName)), P("@c", Bare(columnName)));
        foreach (DataRow row in dt.Rows)
            ExecuteCommand("ALTER TABLE " + tableName + " DROP CONSTRAINT [" + row[0].ToString().Replace("]", "]]") + "]");
        ExecuteCommand("ALTER TABLE " + tableName + " DROP COLUMN " + columnName);
    }

    public void RenameColumn(string tableName, string oldColumnName, string newColumnName)
    {
        if (IsColumnExist(tableName, oldColumnName) && !IsColumnExist(tableName, newColumnName))
            NonQuery("EXEC sp_rename @old, @new, 'COLUMN'", P("@old", Bare(tableName) + "." + Bare(oldColumnName)), P("@new", Bare(newColumnName)));
    }

    public void RenameTable(string oldTableName, string newTableName)
    {
        if (IsTableExist(oldTableName) && !IsTableExist(newTableName))
            NonQuery("EXEC sp_rename @old, @new", P("@old", Bare(oldTableName)), P("@new", Bare(newTableName)));
    }

    public void DropTable(string tableName)
    {
        if (IsTableExist(tableName))
            ExecuteCommand("DROP TABLE " + tableName);
    }

    public void DropView(string viewName)
    {
        if (IsViewExist(viewName))
            ExecuteCommand("DROP VIEW " + viewName);
    }

    public void CreateIndex(string indexName, string tableName, string columns)
    {
        CreateIndex(indexName, tableName, columns, "");
    }

    public void CreateIndex(string indexName, string tableName, string columns, string includeColumns)
    {
        if (!IsIndexExist(tableName, indexName))
            ExecuteCommand("CREATE NONCLUSTERED INDEX " + indexName + " ON " + tableName + " (" + columns + ")"
                + (string.IsNullOrEmpty(includeColumns) ? "" : " INCLUDE (" + includeColumns + ")"));
    }

    public void DropIndex(string indexName, string tableName)
    {
        if (IsIndexExist(tableName, indexName))
            ExecuteCommand("DROP INDEX " + indexName + " ON " + tableName);
    }

    public void AddPrimaryKey(string tableName, string columnName)
    {
        if (!IsPrimaryKeyExists(tableName))
            ExecuteCommand("ALTER TABLE " + tableName + " ADD CONSTRAINT PK_" + Bare(tableName) + " PRIMARY KEY (" + columnName + ")");
    }

    // The SAN_Unique_Id column that the process master tables carry.
    public void AddUniqueIdColumnInTableName(string tableName)
    {
        AddColumn(tableName, "SAN_Unique_Id", "VARCHAR(30)");
    }

    // A column cannot lose IDENTITY in place: the values move to a plain column of the given type that takes its name.
    public void RemoveIdentityOfColumn(string tableName, string columnName, string dataType)
    {
        if (!Exists("SELECT COUNT(*) FROM sys.identity_columns ic JOIN sys.objects o ON o.object_id = ic.object_id WHERE LOWER(o.name) = LOWER(@t) AND LOWER(ic.name) = LOWER(@c)",
            P("@t", Bare(tableName)), P("@c", Bare(columnName))))
            return;
        string tempColumn = Bare(columnName) + "_Copy";
        AddColumn(tableName, tempColumn, dataType);
        ExecuteCommand("UPDATE " + tableName + " SET " + tempColumn + " = " + columnName);
        DropColumn(tableName, columnName);
        RenameColumn(tableName, tempColumn, Bare(columnName));
    }

    public void CreateProcedure(string procedureName, string parameters, string body)
    {
        ExecuteCommand("CREATE PROCEDURE " + procedureName + " " + parameters + " AS BEGIN " + body + " END");
    }

    public void AlterProcedure(string procedureName, string parameters, string body)
    {
        ExecuteCommand("ALTER PROCEDURE " + procedureName + " " + parameters + " AS BEGIN " + body + " END");
    }

    // Rebuilds the named index (all when empty) online; editions without online rebuild do it offline.
    public void ReindexAllOnline(string indexName, string tableName)
    {
        if (!IsTableExist(tableName) && !IsViewExist(tableName))
            return;
        string sql = "ALTER INDEX " + (string.IsNullOrEmpty(indexName) ? "ALL" : indexName) + " ON " + tableName + " REBUILD";
        try
        {
            ExecuteCommand(sql + " WITH (ONLINE = ON)");
        }
        catch (SqlException)
        {
            ExecuteCommand(sql);
        }
    }
    #endregion

    #region CRM data
    // SrNo of the customer's row in the campaign's mapping table; the row is added when there is none.
    public int getCampaignSrNo(int masterId, int processId, int campaignId, int fileId)
    {
        string mapping = "Campaign_" + processId + "_Mapping";
        int srNo = ObjectToInt(Scalar("SELECT TOP 1 SrNo FROM " + mapping + " WHERE Customer_Id = @m AND Campaign_Id = @c ORDER BY SrNo DESC", P("@m", masterId), P("@c", campaignId)));
        if (srNo > 0 || masterId <= 0)
            return srNo;
        return ObjectToInt(Scalar("INSERT INTO " + mapping + "(Customer_Id,Campaign_Id,File_Id,Dialed) VALUES(@m,@c,@f,'True');SELECT SCOPE_IDENTITY()",
            P("@m", masterId), P("@c", campaignId), P("@f", fileId)));
    }

    // Latest Master_Id of the process's customer with this phone number; "" when there is none.
    public string GetMasterId(string processId, string phoneNo)
    {
        object value = Scalar("SELECT TOP 1 Master_Id FROM Process_" + StringToInt(processId) + "_Master WHERE Phone_No = @p ORDER BY Master_Id DESC", P("@p", (phoneNo ?? "").Trim()));
        return (value == null || value == DBNull.Value) ? "" : Convert.ToString(value);
    }

    // A number the agents have marked Do Not Call in the process.
    public bool IsDNCNumber(string phoneNo, int processId)
    {
        string table = "Process_" + processId + "_Master";
        if (string.IsNullOrEmpty(phoneNo) || !IsColumnExist(table, "IsDNC"))
            return false;
        return Exists("SELECT COUNT(*) FROM " + table + " WHERE Phone_No = @p AND IsDNC = 1", P("@p", phoneNo.Trim()));
    }

    // A number in the DND registry table that Company_Setup names (DND_Table_Name / DND_Phone_No_Field_Name).
    public bool IsDNDNumber(string phoneNo, int processId)
    {
        DataTable dt = GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
        if (dt.Rows.Count == 0 || string.IsNullOrEmpty(phoneNo))
            return false;
        return Exists("SELECT COUNT(*) FROM " + dt.Rows[0][0] + " WHERE Opstype = 'A' AND " + dt.Rows[0][1] + " = @p", P("@p", phoneNo.Trim()));
    }

    // 1 while the campaign is inside its dialling hours (From_Hrs..To_Hrs, or none set), else 0.
    public int CheckCampaignTime(string campaignId)
    {
        DataTable dt = Query("SELECT From_Hrs,To_Hrs FROM Campaign_Master WHERE Campaign_Id = @c", P("@c", StringToInt(campaignId)));
        if (dt.Rows.Count == 0)
            return 0;
        string from = dt.Rows[0][0].ToString(), to = dt.Rows[0][1].ToString();
        if (from.Trim() == "" || to.Trim() == "")
            return 1;
        int now = DateTime.Now.Hour * 60 + DateTime.Now.Minute;
        int fromMin = StringToInt(TimeToHr(from)) * 60 + StringToInt(TimeToMM(from));
        int toMin = StringToInt(TimeToHr(to)) * 60 + StringToInt(TimeToMM(to));
        return (now >= fromMin && now <= toMin) ? 1 : 0;
    }

    public void TicketActionLog(int ticketId, int loginId, string logAction, string actionDetail)
    {
        NonQuery("INSERT INTO TMS_Ticket_Log(Log_Date,Ticket_Id,Login_Id,Log_Action,Action_Detail) VALUES(GETDATE(),@t,@l,@a,@d)",
            P("@t", ticketId), P("@l", loginId), P("@a", logAction), P("@d", actionDetail));
    }

    // Adds a conversation to the ticket and returns its Conversation id.
    public string AddTicketConversation(string sConversationType, string sTicketId, string sPhoneNo, string sAccountId, string sFrom, string sTo, string sCc, string sBcc, string sSubject, string sConversation, string sStatusId, string sPriorityId, string sQueueId, string sLoginId, string sEmailStatus, string sSMSStatus, string sNoOfTry, string sMaxTry)
    {
        object value = Scalar("INSERT INTO TMS_Conversation_Master ([Conversation_Date],[Conversation_Type],[Ticket_Id],[Phone_No],[Email_Uid],[Account_Id],[From],[To],[Cc],[Bcc],[Subject],[Conversation],[Email_RawContent],[Status_Id],[Priority_Id],[Queue_Id],[Login_Id],[Email_Status],[SMS_Status],[No_Of_Try],[Max_Try]) "
            + "VALUES (GETDATE(),@type,@ticket,@phone,NULL,@account,@from,@to,@cc,@bcc,@subject,@conversation,NULL,@status,@priority,@queue,@login,@emailStatus,@smsStatus,@noOfTry,@maxTry);SELECT SCOPE_IDENTITY()",
            P("@type", sConversationType), P("@ticket", StringToInt(sTicketId)), P("@phone", sPhoneNo), P("@account", StringToInt(sAccountId)), P("@from", sFrom), P("@to", sTo),
            P("@cc", sCc), P("@bcc", sBcc), P("@subject", sSubject), P("@conversation", sConversation), P("@status", StringToInt(sStatusId)), P("@priority", StringToInt(sPriorityId)),
            P("@queue", StringToInt(sQueueId)), P("@login", StringToInt(sLoginId)), P("@emailStatus", sEmailStatus), P("@smsStatus", sSMSStatus), P("@noOfTry", StringToInt(sNoOfTry)), P("@maxTry", StringToInt(sMaxTry)));
        return (value == null || value == DBNull.Value) ? "" : Convert.ToString(value);
    }

    // Adds the hang-up cause code once. The three numbers have no column in HangupCause_Master.
    public void InsertHangUpCause(int code, string hangupCause, int value1, int value2, int value3)
    {
        NonQuery("IF NOT EXISTS (SELECT 1 FROM HangupCause_Master WHERE HangupCause_Code = @code) INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) VALUES(@code,@cause)",
            P("@code", code.ToString()), P("@cause", hangupCause));
    }
    #endregion

    #region SMS / e-mail / WhatsApp logs
    private void InsertSMSLog(string phoneNo, string message, string status, string userName, string pid, int campaignId, string scheduleDateTime, int smsStatus, string msgType, string attachment)
    {
        foreach (string phone in (phoneNo ?? "").Split(',').Where(p => p.Trim() != ""))
        {
            string columns = "Log_Date,Phone_No,SMS_Message,Delivery_Status,User_Name,Pid,Campaign_Id,SAN_SMS_STATUS";
            string values = (scheduleDateTime == null ? "GETDATE()" : "@schedule") + ",@phone,@message,@status,@user,@pid,@campaign,@smsStatus";
            List<SqlParameter> parameters = new List<SqlParameter> { P("@phone", phone.Trim()), P("@message", message), P("@status", status), P("@user", userName),
                P("@pid", StringToInt(pid)), P("@campaign", campaignId), P("@smsStatus", smsStatus) };
            if (scheduleDateTime != null)
            {
                columns += ",Schedule_DateTime";
                values += ",@schedule";
                parameters.Add(P("@schedule", DateToMDY(scheduleDateTime)));
            }
            if (msgType != null)
            {
                columns += ",MsgType,WA_Attachement";
                values += ",@msgType,@attachment";
                parameters.Add(P("@msgType", msgType));
                parameters.Add(P("@attachment", attachment));
            }
            NonQuery("INSERT INTO SMS_Log(" + columns + ") VALUES(" + values + ")", parameters.ToArray());
        }
    }

    public void generateSMSLog(string phoneNo, string smsMessage, string deliveryStatus, string userName, string pid)
    {
        InsertSMSLog(phoneNo, smsMessage, deliveryStatus, userName, pid, 0, null, 1, null, null);
    }

    public void generateSMSLog(string phoneNo, string smsMessage, string deliveryStatus, string userName, string pid, int campaignId)
    {
        InsertSMSLog(phoneNo, smsMessage, deliveryStatus, userName, pid, campaignId, null, 1, null, null);
    }

    // A scheduled SMS: logged for its time; sent at once only when Company_Setup.Instant_SMS is set.
    public void generateSMSLog(string phoneNo, string smsMessage, string deliveryStatus, string userName, string pid, string scheduleDateTime, int campaignId)
    {
        int instantSMS = ExecuteScalar("SELECT CASE WHEN Instant_SMS=0 OR Instant_SMS IS NULL THEN 0 ELSE 1 END FROM Company_Setup");
        InsertSMSLog(phoneNo, smsMessage, deliveryStatus, userName, pid, campaignId, scheduleDateTime, instantSMS, null, null);
    }

    public void generateSMSLog(string phoneNo, string smsMessage, string deliveryStatus, string userName, string pid, int campaignId, string msgType, string attachment)
    {
        InsertSMSLog(phoneNo, smsMessage, deliveryStatus, userName, pid, campaignId, null, 1, msgType, attachment);
    }

    // One Email_Log row per recipient.
    public void generateEMailLog(string fromEMail, string toEmail, string emailSubject, string emailMessage, string status, string userName, string accountId)
    {
        foreach (string to in (toEmail ?? "").Split(',').Where(t => t.Trim() != ""))
            NonQuery("INSERT INTO Email_Log(Log_Date,From_Email,To_EMail,Subject,EMail_Message,Status,User_Name,Account_Id,SAN_Email_STATUS) VALUES(GETDATE(),@from,@to,@subject,@message,@status,@user,@account,1)",
                P("@from", fromEMail), P("@to", to.Trim()), P("@subject", emailSubject), P("@message", emailMessage), P("@status", status), P("@user", userName), P("@account", StringToInt(accountId)));
    }

    // Email_Log has no process or customer column, so those two are not stored.
    public void generateEMailLog(string fromEMail, string toEmail, string emailSubject, string emailMessage, string status, string userName, string accountId, string processId, string masterId)
    {
        generateEMailLog(fromEMail, toEmail, emailSubject, emailMessage, status, userName, accountId);
    }
    #endregion

    #region Outside services
    private static string HttpGet(string url)
    {
        using (WebClient client = new WebClient())
        {
            client.Encoding = Encoding.UTF8;
            return client.DownloadString(url);
        }
    }

    // The gateway URL (Process.Authentication_String, WhatsApp_API, ...) holds {0} for the number,
    // {1} for the text and {2} for the schedule time; the gateway's answer is returned.
    public string SendSMS(string authenticationString, string phoneNo, string message)
    {
        return SendSMS(authenticationString, phoneNo, message, "");
    }

    public string SendSMS(string authenticationString, string phoneNo, string message, string scheduleDateTime)
    {
        if (string.IsNullOrEmpty(authenticationString))
            return "Error sending SMS : no SMS gateway is configured.";
        try
        {
            return HttpGet(string.Format(authenticationString, phoneNo, Uri.EscapeDataString(message ?? ""), Uri.EscapeDataString(scheduleDateTime ?? "")));
        }
        catch (Exception ex)
        {
            return "Error sending SMS : " + ex.Message;
        }
    }

    // Posts the file to the WhatsApp API URL ({0} number, {1} caption) and returns the answer.
    public string SendWhatsAppFile(string filePath, string apiUrl, string phoneNo, string message)
    {
        if (string.IsNullOrEmpty(apiUrl))
            return "WhatsApp Api not available.";
        try
        {
            using (WebClient client = new WebClient())
            {
                byte[] response = client.UploadFile(string.Format(apiUrl, phoneNo, Uri.EscapeDataString(message ?? "")), "POST", filePath);
                return Encoding.UTF8.GetString(response);
            }
        }
        catch (Exception ex)
        {
            return "Error sending WhatsApp file : " + ex.Message;
        }
    }

    // Template message through the process's WhatsApp_API ({0} number, {1} text, {2} reference).
    public string SendWhatsAppTemplateMessage(string message, string phoneNo, string processId, string campaignId, string referenceId)
    {
        string apiUrl = Convert.ToString(Scalar("SELECT WhatsApp_API FROM Process WHERE Pid = @p", P("@p", StringToInt(processId))));
        if (string.IsNullOrEmpty(apiUrl))
            return "WhatsApp Api not available.";
        try
        {
            return HttpGet(string.Format(apiUrl, phoneNo, Uri.EscapeDataString(message ?? ""), Uri.EscapeDataString(referenceId ?? "")));
        }
        catch (Exception ex)
        {
            return "Error sending WhatsApp message : " + ex.Message;
        }
    }

    // Starts a GET and returns its answer if it comes within 30 seconds; otherwise "" and the call goes on in the background.
    public string ExecuteURLInBackground(string url)
    {
        Task<string> request = Task.Run(() =>
        {
            try { return HttpGet(url); }
            catch (Exception ex) { return "Error : " + ex.Message; }
        });
        return request.Wait(30000) ? request.Result : "";
    }

    public string SendMail(string toEmail, string ccEmail, string bccEmail, string fromEmail, string subject, string body, string smtpServer, string userName, string password, string port, bool enableSsl)
    {
        return Mail(toEmail, ccEmail, bccEmail, fromEmail, "", subject, body, null, smtpServer, userName, password, port, enableSsl);
    }

    public string SendMail(string toEmail, string ccEmail, string bccEmail, string fromEmail, string subject, string body, string[] attachments, string smtpServer, string userName, string password, string port, bool enableSsl)
    {
        return Mail(toEmail, ccEmail, bccEmail, fromEmail, "", subject, body, attachments, smtpServer, userName, password, port, enableSsl);
    }

    public string SendMail(string toEmail, string displayName, string fromEmail, string subject, string body, string smtpServer, bool isBodyHtml, string userName, string password, string port, bool enableSsl)
    {
        return Mail(toEmail, "", "", fromEmail, displayName, subject, body, null, smtpServer, userName, password, port, enableSsl, isBodyHtml);
    }

    public string SendMail(string toEmail, string fromEmail, string subject, string body, string smtpServer, bool isBodyHtml, string userName, string password, string port, bool enableSsl)
    {
        return Mail(toEmail, "", "", fromEmail, "", subject, body, null, smtpServer, userName, password, port, enableSsl, isBodyHtml);
    }

    private string Mail(string to, string cc, string bcc, string from, string displayName, string subject, string body, string[] attachments,
        string smtpServer, string userName, string password, string port, bool enableSsl, bool isBodyHtml = true)
    {
        try
        {
            using (MailMessage mail = new MailMessage())
            {
                mail.From = string.IsNullOrEmpty(displayName) ? new MailAddress(from) : new MailAddress(from, displayName);
                foreach (string address in (to ?? "").Split(',', ';').Where(a => a.Trim() != ""))
                    mail.To.Add(address.Trim());
                foreach (string address in (cc ?? "").Split(',', ';').Where(a => a.Trim() != ""))
                    mail.CC.Add(address.Trim());
                foreach (string address in (bcc ?? "").Split(',', ';').Where(a => a.Trim() != ""))
                    mail.Bcc.Add(address.Trim());
                mail.Subject = subject;
                mail.Body = body;
                mail.IsBodyHtml = isBodyHtml;
                if (attachments != null)
                    foreach (string path in attachments.Where(p => !string.IsNullOrEmpty(p) && File.Exists(p)))
                        mail.Attachments.Add(new Attachment(path));
                using (SmtpClient smtp = new SmtpClient(smtpServer, StringToInt(port) > 0 ? StringToInt(port) : 25))
                {
                    smtp.EnableSsl = enableSsl;
                    if (!string.IsNullOrEmpty(userName))
                        smtp.Credentials = new NetworkCredential(userName, password);
                    smtp.Send(mail);
                }
            }
            return "E-Mail has been sent successfully.";
        }
        catch (Exception ex)
        {
            return "Error sending email : " + ex.Message;
        }
    }

    public bool isPing(string ipAddress)
    {
        try
        {
            using (Ping ping = new Ping())
                return ping.Send(ipAddress, 2000).Status == IPStatus.Success;
        }
        catch (Exception)
        {
            return false;
        }
    }

    // Stand-in: no directory (Active Directory) sign-in service here, so every check is refused.
    public bool ValidateUserWithActiveDirectory(string userName)
    {
        return false;
    }

    // Stand-in: no directory (Active Directory) sign-in service here, so every check is refused.
    public bool AuthincateAgentWithActiveDirectory(string userName, string password)
    {
        return false;
    }
    #endregion

    #region Licence
    // The registration columns of Company_Setup; null when there is no row or the columns are not there yet.
    private DataRow LicenceRow()
    {
        try
        {
            DataTable dt = GetData("SELECT TOP 1 Software_Key,Max_Agent,SW_Modules,AMC_Upto,isDemo FROM Company_Setup");
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }
        catch (SqlException)
        {
            return null;
        }
    }

    // The maker's software key rule can't be had here: like the online registration check, this refuses
    // every stored key, so the copy stays a demo copy. mode: "1" demo, "2" full, "3" rental.
    public bool isDemoCopyOfSoftware(out string mode)
    {
        mode = "1";
        return true;
    }

    // Days left to Company_Setup.AMC_Upto (negative once past); -1 when no AMC date is registered.
    public int AMCExpiringDays()
    {
        DataRow row = LicenceRow();
        DateTime amcUpto;
        if (row == null || !DateTime.TryParseExact(EncryptString(row["AMC_Upto"].ToString()), new[] { "MM/dd/yyyy", "M/d/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out amcUpto))
            return -1;
        return (amcUpto.Date - DateTime.Today).Days;
    }

    public bool isAMCExpired()
    {
        return AMCExpiringDays() < 0;
    }

    // No master password is handed out: a new random value each call, which no typed password
    // (empty included) can match.
    public string MasterPassword()
    {
        return Guid.NewGuid().ToString("N") + "\u0001";
    }

    // Stand-in for the online licence server, which cannot be reached from here: it always refuses.
    public bool CheckOnlineRegistration(ref string status)
    {
        status = "Record not found !!";
        return false;
    }

    // This machine's registration number: a hash of its name and network adapters' addresses.
    public static string FingerPrint()
    {
        string source = Environment.MachineName + "|" + string.Join("|", NetworkInterface.GetAllNetworkInterfaces()
            .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            .Select(n => n.GetPhysicalAddress().ToString()).Where(a => a != "").OrderBy(a => a).ToArray());
        using (SHA256 sha = SHA256.Create())
            return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(source))).Replace("-", "").Substring(0, 16);
    }

    public string SoftwareVersion()
    {
        return ConfigurationManager.AppSettings["SoftwareVersion"] ?? typeof(FunciotnClass).Assembly.GetName().Version.ToString();
    }

    public string DevelopedBy()
    {
        return ConfigurationManager.AppSettings["DevelopedBy"] ?? "";
    }

    public string DevelopedByWebsite()
    {
        return ConfigurationManager.AppSettings["DevelopedByWebsite"] ?? "";
    }

    // Prefix of the language's column set (e.g. Process.<prefix>Process_Name); the base columns are used.
    public string LanguageTable()
    {
        return "";
    }

    // Fills the top menu from Menu_Master: every entry for the super admin, the entries the user may open
    // (Rights_Master.Form_Open) for others, only About Us once the AMC has expired.
    // The menu control (EO.Web.Menu on the master pages) is bound through its DataSource/DataFields/Bindings.
    public void getTopMenuElements<T>(ref T menu, string userId, bool isSuperAdmin, bool amcExpired) where T : class
    {
        string columns = "Left_Icon_Url,Menu_Type,ISNULL(Convert(Varchar,Sub_Menu_Name),Menu_Name) Sub_Menu_Type,CASE WHEN Sub_Menu_Name IS NULL THEN NULL ELSE Menu_Name END Menu_Name,'../Admin/'+Form_Url Form_Url";
        string order = " ORDER BY CASE WHEN Menu_Type = 'MASTER' THEN 1 WHEN Menu_Type = 'Transaction' THEN 2 WHEN Menu_Type = 'TMSMaster' THEN 3 WHEN Menu_Type = 'CMSMaster' THEN 4 "
            + "WHEN Menu_Type = 'CaseAssignment' THEN 5 WHEN Menu_Type = 'Attendance' THEN 6 WHEN Menu_Type = 'Report' THEN 7 ELSE 8 END,Menu_Master.Sub_Menu_Type,Order_No";
        DataTable dt;
        if (amcExpired && !isSuperAdmin)
            dt = Query("SELECT " + columns + " FROM Menu_Master WHERE Form_Url = 'AboutUs.aspx'");
        else if (isSuperAdmin || userId == "1")
            dt = Query("SELECT " + columns + " FROM Menu_Master WHERE Menu_Type IS NOT NULL" + order);
        else
            dt = Query("SELECT " + columns + " FROM Rights_Master JOIN Menu_Master ON Rights_Master.Form_Id = Menu_Master.Form_Id WHERE Menu_Type IS NOT NULL AND Form_Open = 1 AND User_Id = @u" + order, P("@u", userId));
        DataRow home = dt.NewRow();
        home["Menu_Type"] = "Home";
        home["Left_Icon_Url"] = "~/images/MenuIcons/home.png";
        home["Form_Url"] = "../Admin/QuickLinks.aspx";
        dt.Rows.InsertAt(home, 0);

        dynamic m = menu;
        m.DataSource = dt;
        m.DataFields = "Menu_Type|Sub_Menu_Type|Menu_Name";
        Type bindingType = menu.GetType().Assembly.GetType(menu.GetType().Namespace + ".DataBinding");
        if (bindingType != null)
        {
            dynamic url = Activator.CreateInstance(bindingType);
            url.DataField = "Form_Url";
            url.Property = "NavigateUrl";
            dynamic icon = Activator.CreateInstance(bindingType);
            icon.DataField = "Left_Icon_Url";
            icon.Property = "LeftIcon-Url";
            m.Bindings.Add(url);
            m.Bindings.Add(icon);
        }
        m.DataBind();
    }
    #endregion

    #region Hash and obfuscation
    // One-way password hash (User_Pwd, Agent_Pwd, Password_Log.Password): SHA-256 of the UTF-8 text,
    // upper-case hex, first 30 characters (Password_Log.Password is varchar(30)).
    public string GetHash(string text)
    {
        using (SHA256 sha = SHA256.Create())
            return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? ""))).Replace("-", "").Substring(0, 30);
    }

    // The code's own reversible obfuscation of stored licence fields and URL values: applying it twice
    // gives the text back. Digits and letters are mirrored (0<->9, a<->z, A<->Z); other characters stay.
    public string EncryptString(string text)
    {
        char[] chars = (text ?? "").ToCharArray();
        for (int i = 0; i < chars.Length; i++)
        {
            char c = chars[i];
            if (c >= '0' && c <= '9') chars[i] = (char)('9' - (c - '0'));
            else if (c >= 'a' && c <= 'z') chars[i] = (char)('z' - (c - 'a'));
            else if (c >= 'A' && c <= 'Z') chars[i] = (char)('Z' - (c - 'A'));
        }
        return new string(chars);
    }
    #endregion

    #region Conversions and validation
    public int StringToInt(object value)
    {
        string text = Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
        int number;
        if (int.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            return number;
        decimal dec = StringToDecimal(text);
        return (dec > int.MaxValue || dec < int.MinValue) ? 0 : (int)decimal.Truncate(dec);
    }

    public decimal StringToDecimal(object value)
    {
        decimal number;
        return decimal.TryParse((Convert.ToString(value, CultureInfo.InvariantCulture) ?? "").Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : 0;
    }

    // "1", "true" (any case) or a true bool.
    public bool StringToBoolean(object value)
    {
        if (value is bool)
            return (bool)value;
        string text = (Convert.ToString(value) ?? "").Trim();
        return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
    }

    // "1" for a yes value (1, true, yes, y) and "0" otherwise, as imports and bit fields take it.
    public string StringToBool(string value)
    {
        string text = (value ?? "").Trim().ToLower();
        return (text == "1" || text == "true" || text == "yes" || text == "y") ? "1" : "0";
    }

    // The digits of a phone number; "" when it holds none.
    public string StringToPhoneNo(string value)
    {
        return new string((value ?? "").Where(char.IsDigit).ToArray());
    }

    // A phone number read back from data, where a numeric cell may come as "9876543210.0" or "9.87654321E+09".
    public string StringToStrPhoneNo(string value)
    {
        value = (value ?? "").Trim();
        decimal number;
        if ((value.Contains(".") || value.ToUpper().Contains("E")) && decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            return decimal.Truncate(number).ToString("0", CultureInfo.InvariantCulture);
        return value;
    }

    public bool IsDecimal(string value)
    {
        return (value ?? "").IsDecimal();
    }

    // dd/MM/yyyy (a time after a space is allowed).
    public bool IsDate(string value)
    {
        return value != null && value.IsDate();
    }

    public bool IsPhoneNo(string value)
    {
        return value != null && value.IsPhoneNo();
    }

    // A 10-digit mobile number starting 6-9, optionally with +91, 91 or 0 in front.
    public bool IsMobileNo(string value)
    {
        return Regex.IsMatch((value ?? "").Trim(), @"^(\+?91|0)?[6-9][0-9]{9}$");
    }

    public bool isEmail(string value)
    {
        return value != null && value.isEmail();
    }

    // Swaps day and month (dd/MM/yyyy <-> MM/dd/yyyy), keeping the separator and any time after a space;
    // a yyyy-MM-dd date becomes MM/dd/yyyy. Anything else comes back unchanged.
    private static string SwapDayMonth(string value, bool keepTime)
    {
        value = (value ?? "").Trim();
        int space = value.IndexOf(' ');
        string date = space > 0 ? value.Substring(0, space) : value;
        string time = space > 0 && keepTime ? value.Substring(space) : "";
        char separator = date.Contains("-") ? '-' : '/';
        string[] parts = date.Split(separator);
        if (parts.Length != 3)
            return value;
        if (parts[0].Length == 4)
            return parts[1] + "/" + parts[2] + "/" + parts[0] + time;
        return parts[1] + separator + parts[0] + separator + parts[2] + time;
    }

    public string ConvertMdy(string dmy)
    {
        return SwapDayMonth(dmy, true);
    }

    public string DateToMDY(string date)
    {
        return SwapDayMonth(date, true);
    }

    public string DateToMDYDate(string date)
    {
        return SwapDayMonth(date, false);
    }

    // A quoted MM/dd/yyyy date for SQL, or NULL when the input (dd/MM/yyyy or yyyy-MM-dd) is empty or no date.
    public string DateToMDYWithNull(string date)
    {
        if (IsDate(date) || Regex.IsMatch((date ?? "").Trim(), @"^\d{4}-\d{1,2}-\d{1,2}"))
            return "'" + DateToMDY(date).Replace("'", "''") + "'";
        return "NULL";
    }

    public static DateTime FromUnixTime(long unixTime)
    {
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixTime);
    }

    // Seconds as hh:mm:ss (hours may pass 24).
    public string SecToHour(int seconds)
    {
        string sign = seconds < 0 ? "-" : "";
        seconds = Math.Abs(seconds);
        return sign + (seconds / 3600).ToString("00") + ":" + (seconds % 3600 / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
    }

    public string SecToHHMMSS(string seconds)
    {
        return SecToHour(StringToInt(seconds));
    }

    private static Match TimeMatch(string time)
    {
        return Regex.Match(time ?? "", @"(\d{1,2}):(\d{2})(?::\d{2})?\s*([AaPp][Mm])?");
    }

    // Hour (00-23) of a time such as "09:30", "09:30:00" or "1/1/1900 9:30:00 PM".
    public string TimeToHr(string time)
    {
        Match m = TimeMatch(time);
        if (!m.Success)
            return "00";
        int hour = int.Parse(m.Groups[1].Value) % 24;
        string ampm = m.Groups[3].Value.ToUpper();
        if (ampm == "PM" && hour < 12) hour += 12;
        if (ampm == "AM" && hour == 12) hour = 0;
        return hour.ToString("00");
    }

    public string TimeToMM(string time)
    {
        Match m = TimeMatch(time);
        return m.Success ? m.Groups[2].Value : "00";
    }

    // The number padded with zeros to the given width.
    public string CharSlNo(int number, int width)
    {
        return number.ToString().PadLeft(width, '0');
    }

    public string FirstLetterToUpper(string text)
    {
        if (string.IsNullOrEmpty(text))
            return text ?? "";
        return char.ToUpper(text[0]) + text.Substring(1);
    }

    // Substring that never throws: a start before 0 begins at 0, a length past the end stops there.
    public string SubString(string text, int startIndex, int length)
    {
        text = text ?? "";
        if (startIndex < 0) startIndex = 0;
        if (startIndex >= text.Length) return "";
        return text.Substring(startIndex, Math.Min(length, text.Length - startIndex));
    }

    public Color HexToColor(string hex)
    {
        try
        {
            return ColorTranslator.FromHtml(hex);
        }
        catch (Exception)
        {
            return Color.Empty;
        }
    }

    public string StripTags(string html)
    {
        return HttpUtility.HtmlDecode(Regex.Replace(html ?? "", "<[^>]*>", ""));
    }

    // Shows the first two characters of the name part only: "jo******@example.com".
    public string Emailmasking(string email)
    {
        email = email ?? "";
        int at = email.IndexOf('@');
        string name = at >= 0 ? email.Substring(0, at) : email;
        string visible = name.Length > 2 ? name.Substring(0, 2) : name;
        return visible + new string('*', name.Length - visible.Length) + (at >= 0 ? email.Substring(at) : "");
    }
    #endregion
}
