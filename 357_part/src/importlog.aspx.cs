/*
 * Imports call-log rows from an uploaded Excel or CSV sheet into a per-process log table. Choosing
 * a process builds a mapping grid of log fields, and uploading a file reads it into Session and
 * fills in the matching file columns. Saving pushes grid edits into the mapping, cleans and
 * de-duplicates the rows, and bulk-copies them into a temporary table. Set-based updates there
 * link each row to a master record and serial number before the rows are inserted into the log
 * table and the campaign mapping table is updated. The mapping table (dtSchema) and the file's
 * column list (dtFileFields) are kept in ViewState between postbacks and reloaded into the fields
 * at the start of each handler.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class ImportLog : MyDataPage
{
    /// <summary>
    /// Shared scratch row: it holds the last appended schema row in the process handler and the log
    /// row being built in importData.
    /// </summary>
    private DataRow dr;
    /// <summary>
    /// Mapping grid source with one row per log field, holding the target name, the chosen file
    /// column or constant, the type and length, and the NoMapping/dataFilter flags as strings. It
    /// is rebuilt from ViewState["Schema"] on each postback that needs it.
    /// </summary>
    private DataTable dtSchema = new DataTable();
    /// <summary>
    /// Single-column table (valueField) of the uploaded file's column names, lowercased, used to
    /// fill each grid row's file-field dropdown.
    /// </summary>
    private DataTable dtFileFields = new DataTable();

    public ImportLog()
    {
    }

    /// <summary>
    /// The error, message and duplicates-link panels are hidden on every request, so a message
    /// shows only for the postback that set it. Rights checks, the process list and the empty
    /// ViewState tables are set up only on the first GET.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        ShowError.Visible = false;
        ShowMessage.Visible = false;
        LinkButton2.Visible = false;
        if (!IsPostBack)
        {
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            // Lists only active processes that this user holds rights for and that are flagged for
            // data import.
            FunctionClassObj.BindDropDown(ref ddlProcessName, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE  Process.Process_Status = 1 AND User_Id = '" + Convert.ToInt32(Session["UserID"]) + "' AND Import_Data = 'True' ORDER BY Process_Name");
            // Column names here must match those read by the grid binding, importData and
            // UpdateDtWithGridView.
            dtSchema.Columns.Add("NoMapping");
            dtSchema.Columns.Add("tableFieldName");
            dtSchema.Columns.Add("fileFieldName");
            dtSchema.Columns.Add("constantValue");
            dtSchema.Columns.Add("Field_Type");
            dtSchema.Columns.Add("Field_Length");
            dtSchema.Columns.Add("dataFilter");
            dtFileFields.Columns.Add("valueField");
            ViewState["Schema"] = dtSchema;
            ViewState["FileFields"] = dtFileFields;
        }
        // Runs on every request, including postbacks, and appends the first company name to the
        // page title.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
    }

    /// <summary>
    /// Rebuilds the mapping grid for the chosen process: the process's own log fields (I-Frame
    /// fields excluded) followed by six fixed call columns. It also rebinds the campaign and file
    /// dropdowns, which depend on the process id.
    /// </summary>
    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            string processId = FunctionClassObj.StringToInt(ddlProcessName.SelectedValue).ToString();
            // The File dropdown is rebound even when the placeholder is chosen, using the
            // converted id in the per-process table names.
            FunctionClassObj.BindDropDown(ref File_Name, "SELECT DISTINCT File_" + processId + "_Master.File_Id,File_Name FROM File_" + processId + "_Master JOIN Campaign_" + processId + "_Mapping C1 ON C1.File_id = File_" + processId + "_Master.File_Id WHERE Mark_For_Deletion = 0 ORDER BY File_Name");
            if (ddlProcessName.SelectedValue != "--Select--")
            {
                // Shows the name of the per-process log table the import will write to, e.g.
                // process 7 gives Process_7_Log.
                processname.Text = "Process_" + processId + "_Log";
                FunctionClassObj.BindDropDown(ref ddlCampaign, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id = " + processId + " AND Status = 0 ORDER BY Campaign_Name");
                dtSchema = (DataTable)ViewState["Schema"];
                dtSchema.Rows.Clear();
                dtTemp = FunctionClassObj.GetData("SELECT Field_Name,Field_Length,Field_Type FROM Process_Log WHERE Pid = " + processId + " AND Field_Type <> 'I-Frame'");

                // The six fixed columns (phone_no, agent_name, callstatus, SAN_Sub_Disposition,
                // start_time, end_time) are appended after the process fields, so they always
                // appear in the grid and can be mapped.
                dr = dtTemp.NewRow();
                dr["Field_Name"] = "phone_no";
                dr["Field_Length"] = 16;
                dr["Field_Type"] = "Phone No";
                dtTemp.Rows.Add(dr);
                dr = dtTemp.NewRow();
                dr["Field_Name"] = "agent_name";
                dr["Field_Length"] = 30;
                dr["Field_Type"] = "Varchar";
                dtTemp.Rows.Add(dr);
                dr = dtTemp.NewRow();
                dr["Field_Name"] = "callstatus";
                dr["Field_Length"] = 30;
                dr["Field_Type"] = "Varchar";
                dtTemp.Rows.Add(dr);
                dr = dtTemp.NewRow();
                dr["Field_Name"] = "SAN_Sub_Disposition";
                dr["Field_Length"] = 30;
                dr["Field_Type"] = "Varchar";
                dtTemp.Rows.Add(dr);
                dr = dtTemp.NewRow();
                dr["Field_Name"] = "start_time";
                dr["Field_Length"] = 19;
                dr["Field_Type"] = "Date Time";
                dtTemp.Rows.Add(dr);
                dr = dtTemp.NewRow();
                dr["Field_Name"] = "end_time";
                dr["Field_Length"] = 19;
                dr["Field_Type"] = "Date Time";
                dtTemp.Rows.Add(dr);

                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    string fieldType = dtTemp.Rows[i]["Field_Type"].ToString();
                    // A schema row at the same index is reused and overwritten, and a new row is
                    // created and appended only when the index is past the current row count.
                    bool isNewRow = i >= dtSchema.Rows.Count;
                    DataRow schemaRow = isNewRow ? dtSchema.NewRow() : dtSchema.Rows[i];
                    schemaRow["tableFieldName"] = dtTemp.Rows[i]["Field_Name"].ToString().ToLower();
                    if (fieldType == "Phone No")
                    {
                        schemaRow["Field_Length"] = 16;
                    }
                    else if (fieldType == "Date Time")
                    {
                        // Date Time fields get length 25 when a new row is created and 19 when an
                        // existing row is overwritten. Phone No is always 16, and other types take
                        // the length stored for the field.
                        schemaRow["Field_Length"] = isNewRow ? 25 : 19;
                    }
                    else
                    {
                        schemaRow["Field_Length"] = dtTemp.Rows[i]["Field_Length"].ToString();
                    }
                    schemaRow["Field_Type"] = fieldType;
                    if (isNewRow)
                    {
                        dr = schemaRow;
                        dtSchema.Rows.Add(schemaRow);
                    }
                }
                gvDatabaseTable.DataSource = dtSchema;
                gvDatabaseTable.DataBind();
                // Written back so later postbacks (upload, grid edits, save) see the same rows.
                ViewState["Schema"] = dtSchema;
            }
        }
        catch (Exception ex)
        {
            DisplayError(ex.Message);
        }
    }

    protected void ddlCampaign_SelectedIndexChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Only the .xls and .csv choices open the upload popup; any other choice does nothing here.
    /// </summary>
    protected void ImportFromType_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ImportFromType.SelectedValue == ".xls" || ImportFromType.SelectedValue == ".csv")
        {
            ModalPopupExtender1.Show();
        }
    }

    /// <summary>
    /// Reads the uploaded sheet into a DataTable kept in Session["dataFile"] and marks schema rows
    /// whose field name matches a file column. The file must contain a Phone_No column, compared
    /// case-insensitively.
    /// </summary>
    protected void btnUploadOk_Click(object sender, EventArgs e)
    {
        try
        {
            if (FileToUpload.HasFile)
            {
                string extension = Path.GetExtension(FileToUpload.PostedFile.FileName).ToLower();
                // Created empty so the finally block can close and dispose it even when failure
                // comes before the real connection is assigned.
                OleDbConnection connection = new OleDbConnection();
                if (extension == ".xls" || extension == ".xlsx" || extension == ".csv")
                {
                    // Single quotes are removed from the display name because it is later written
                    // into the Import_Log insert text.
                    lblFileName.Text = Path.GetFileName(FileToUpload.PostedFile.FileName).Replace("'", "");
                    lblInsertDate.Text = DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss");
                    // Timestamp name (two-digit year, month, day, minutes, seconds,
                    // ten-thousandths of a second) keeps uploads from overwriting each other in
                    // ~/temp, and the original extension picks the reader below.
                    string tempFileName = DateTime.Now.ToString("yyMMddmmssffff") + extension;
                    string tempFolder = Server.MapPath("~/temp");
                    FileToUpload.SaveAs(tempFolder + "\\" + tempFileName);
                    try
                    {
                        string connectionString;
                        string selectQuery;
                        if (extension == ".xls")
                        {
                            connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + tempFolder + "\\" + tempFileName + ";Mode=12;Extended Properties='Excel 8.0;HDR=Yes'";
                            OleDbConnection schemaConnection = new OleDbConnection(connectionString);
                            schemaConnection.Open();
                            // The sheet list is read through a separate connection, and only the
                            // first table it returns (Rows[0]) is imported.
                            DataTable sheets = schemaConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                            schemaConnection.Close();
                            selectQuery = "SELECT * FROM [" + sheets.Rows[0]["TABLE_NAME"].ToString() + "]";
                        }
                        else if (extension == ".xlsx")
                        {
                            connectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + tempFolder + "\\" + tempFileName + ";Extended Properties='Excel 12.0 Xml;HDR=YES'";
                            OleDbConnection schemaConnection = new OleDbConnection(connectionString);
                            schemaConnection.Open();
                            DataTable sheets = schemaConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                            schemaConnection.Close();
                            selectQuery = "SELECT * FROM [" + sheets.Rows[0]["TABLE_NAME"].ToString() + "]";
                        }
                        else
                        {
                            // For CSV the text driver treats the folder as the database and the
                            // file name as the table, so the data source is the folder and the
                            // query names the file.
                            connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + tempFolder + ";Extended Properties='text;HDR=Yes'";
                            selectQuery = "SELECT * FROM " + tempFileName;
                        }
                        connection = new OleDbConnection(connectionString);
                        OleDbDataAdapter adapter = new OleDbDataAdapter(selectQuery, connection);
                        DataTable dataFile = new DataTable();
                        connection.Open();
                        adapter.Fill(dataFile);
                        // Kept in Session, not ViewState, because the whole file's rows are needed
                        // again when Save is clicked.
                        Session["dataFile"] = dataFile;
                        dtSchema = (DataTable)ViewState["Schema"];
                        dtFileFields = (DataTable)ViewState["FileFields"];
                        // Clears columns from any earlier upload so the dropdowns list only this
                        // file's columns.
                        dtFileFields.Rows.Clear();

                        bool hasPhoneNo = false;
                        foreach (DataColumn column in dataFile.Columns)
                        {
                            if (column.ColumnName.ToLower() == "phone_no")
                            {
                                hasPhoneNo = true;
                                break;
                            }
                        }

                        // Without a phone column nothing is mapped and the file-column list stays
                        // empty, but the grid is still rebound and state saved below.
                        if (hasPhoneNo)
                        {
                            foreach (DataRow schemaRow in dtSchema.Rows)
                            {
                                foreach (DataColumn column in dataFile.Columns)
                                {
                                    // The first file column whose name matches the log field name,
                                    // ignoring case, becomes that row's file field.
                                    if (schemaRow["tableFieldName"].ToString().ToLower() == column.ColumnName.ToLower())
                                    {
                                        schemaRow["fileFieldName"] = column.ColumnName.ToLower();
                                        break;
                                    }
                                }
                            }
                            foreach (DataColumn column in dataFile.Columns)
                            {
                                DataRow fieldRow = dtFileFields.NewRow();
                                fieldRow[0] = column.ColumnName.ToLower();
                                dtFileFields.Rows.Add(fieldRow);
                            }
                        }
                        else
                        {
                            DisplayError("Field Phone_No not found in Excel file.");
                        }
                        gvDatabaseTable.DataSource = dtSchema;
                        gvDatabaseTable.DataBind();
                        ViewState["FileFields"] = dtFileFields;
                        ViewState["Schema"] = dtSchema;
                        // Set to the Session key name the file was stored under.
                        Label4.Text = "dataFile";
                    }
                    catch (Exception ex)
                    {
                        DisplayError(ex.Message);
                    }
                    finally
                    {
                        // Runs on success and failure, so the temporary upload is always deleted
                        // from disk once it has been read.
                        connection.Close();
                        connection.Dispose();
                        if (File.Exists(tempFolder + "\\" + tempFileName))
                        {
                            File.Delete(tempFolder + "\\" + tempFileName);
                        }
                    }
                }
                else
                {
                    DisplayError("Only Excel or CSV Files are allowed.");
                }
            }
        }
        catch (Exception ex)
        {
            DisplayError(ex.Message);
        }
    }

    /// <summary>
    /// Runs the import using the current mapping and Session["dataFile"]. The steps are: drop
    /// unmapped rows, fill phone numbers from alternate phone columns, remove blank and duplicate
    /// numbers, build typed log rows, bulk-copy them to a temp table, link rows to master and
    /// serial numbers, then insert and update in SQL. A bad phone value stops the import before
    /// anything is written to the database.
    /// </summary>
    protected void importData()
    {
        try
        {
            dtSchema = (DataTable)ViewState["Schema"];
            // Walks backwards so RemoveAt does not shift rows that are still to be checked.
            for (int i = dtSchema.Rows.Count - 1; i >= 0; i--)
            {
                string fileFieldName = dtSchema.Rows[i]["fileFieldName"].ToString();
                string constantValue = dtSchema.Rows[i]["constantValue"].ToString();
                // A row is dropped when No Mapping is ticked, when no file column is set, or when
                // "No Mapping" is chosen without a real constant value.
                if (dtSchema.Rows[i]["NoMapping"].ToString() == "True" || fileFieldName == string.Empty || (fileFieldName == "No Mapping" && (constantValue == "--Select--" || constantValue == string.Empty)))
                {
                    dtSchema.Rows.RemoveAt(i);
                    dtSchema.AcceptChanges();
                }
            }
            ViewState["Schema"] = dtSchema;

            string processId = FunctionClassObj.StringToInt(ddlProcessName.SelectedValue).ToString();
            string logTable = "Process_" + processId + "_Log";
            string mappingTable = "Campaign_" + processId + "_Mapping";
            // Log table structure from the helper; its columns are filled per file row and later
            // mapped by name for the bulk copy.
            DataTable logData = FunctionClassObj.GetSchema(logTable);
            DataTable dataFile = (DataTable)Session["dataFile"];
            // Same columns as the file and starts empty; it collects rows removed as repeated
            // phone numbers.
            DataTable duplicates = dataFile.Clone();
            DataTable phoneFields = FunctionClassObj.GetData("SELECT Field_Name FROM Process_Log WHERE Field_Type = 'Phone No' AND Pid = " + processId);

            // Turns each Phone No field of the process into the file column it is mapped to, and
            // drops those with no mapping. What remains is the list of alternate columns to take a
            // number from.
            for (int i = phoneFields.Rows.Count - 1; i >= 0; i--)
            {
                bool mapped = false;
                foreach (DataRow schemaRow in dtSchema.Rows)
                {
                    if (schemaRow["tableFieldName"].ToString().ToLower() == phoneFields.Rows[i][0].ToString().ToLower())
                    {
                        phoneFields.Rows[i][0] = schemaRow["FileFieldName"].ToString();
                        mapped = true;
                        break;
                    }
                }
                if (!mapped)
                {
                    phoneFields.Rows.RemoveAt(i);
                }
                phoneFields.AcceptChanges();
            }

            // Walks the file backwards because rows are removed during the loop.
            for (int k = dataFile.Rows.Count - 1; k >= 0; k--)
            {
                // A blank Phone_No takes the first non-blank alternate phone column in order. That
                // column is then cleared so the number is not stored twice.
                if (string.IsNullOrEmpty(dataFile.Rows[k]["Phone_No"].ToString()) && phoneFields.Rows.Count > 0)
                {
                    foreach (DataRow phoneField in phoneFields.Rows)
                    {
                        string phoneColumn = phoneField[0].ToString();
                        if (!string.IsNullOrEmpty(dataFile.Rows[k][phoneColumn].ToString()))
                        {
                            dataFile.Rows[k]["Phone_No"] = dataFile.Rows[k][phoneColumn].ToString();
                            dataFile.Rows[k][phoneColumn] = DBNull.Value;
                            dataFile.AcceptChanges();
                            break;
                        }
                    }
                }
                string phoneNo = dataFile.Rows[k]["Phone_No"].ToString();
                if (string.IsNullOrEmpty(phoneNo))
                {
                    dataFile.Rows.Remove(dataFile.Rows[k]);
                    dataFile.AcceptChanges();
                }
                else
                {
                    // Counts rows with the same number, including this one, with quotes doubled
                    // for the filter syntax. Walking backwards, later copies are moved out first.
                    // With three rows sharing a number at indexes 0, 1 and 2, index 2 sees 3
                    // matches and index 1 sees 2, so both are moved, while index 0 sees 1 and
                    // stays.
                    DataRow[] samePhone = dataFile.Select("Phone_No='" + phoneNo.Replace("'", "''") + "'");
                    if (samePhone.Length > 1)
                    {
                        duplicates.ImportRow(dataFile.Rows[k]);
                        dataFile.Rows.Remove(dataFile.Rows[k]);
                        duplicates.AcceptChanges();
                        dataFile.AcceptChanges();
                    }
                }
            }

            bool hasAgentColumn = false;
            foreach (DataColumn column in logData.Columns)
            {
                if (column.ColumnName.ToLower().Trim() == "agent_name")
                {
                    hasAgentColumn = true;
                    break;
                }
            }
            // Agent_Name is added if the log table lacks it, so the fallback assignment below
            // always has a column to write to.
            if (!hasAgentColumn)
            {
                logData.Columns.Add("Agent_Name");
            }

            // When no grid row targets agent_name, every imported row gets the logged-in user's
            // name instead.
            bool agentMapped = false;
            foreach (DataRow schemaRow in dtSchema.Rows)
            {
                if (schemaRow["tableFieldName"].ToString().ToLower() == "agent_name")
                {
                    agentMapped = true;
                    break;
                }
            }
            // Extra column carried into the temp table so the file-based serial-number lookup can
            // join on it.
            logData.Columns.Add("File_Id");

            for (int rowIndex = 0; rowIndex < dataFile.Rows.Count; rowIndex++)
            {
                // One-based position for error messages. It counts rows left after blank and
                // duplicate numbers were removed, not rows in the original sheet.
                int rowNo = rowIndex + 1;
                dr = logData.NewRow();
                foreach (DataRow schemaRow in dtSchema.Rows)
                {
                    string tableFieldName = schemaRow["tableFieldName"].ToString();
                    string fileFieldName = schemaRow["fileFieldName"].ToString();
                    string fieldType = schemaRow["Field_Type"].ToString();
                    string fieldValue;
                    // Survivors marked "No Mapping" have a real constant, which is used for every
                    // row. Otherwise the file value is used with quotes and semicolons stripped.
                    if (fileFieldName == "No Mapping" && schemaRow["constantValue"].ToString() != "--Select--")
                    {
                        fieldValue = schemaRow["constantValue"].ToString();
                    }
                    else
                    {
                        // Reads the row by position rowIndex, which indexes the de-duplicated
                        // dataFile that this loop walks in order.
                        fieldValue = dataFile.Rows[rowIndex][fileFieldName].ToString().Replace("'", "").Replace(";", "");
                    }
                    int fieldLength = FunctionClassObj.StringToInt(schemaRow["Field_Length"].ToString());

                    // Empty values become NULL whatever the field type, so the type checks below
                    // only see non-empty text.
                    if (fieldValue == string.Empty)
                    {
                        dr[tableFieldName] = DBNull.Value;
                    }
                    else if (fieldType == "Decimal")
                    {
                        dr[tableFieldName] = FunctionClassObj.StringToDecimal(fieldValue).ToString();
                    }
                    else if (fieldType == "Bool")
                    {
                        dr[tableFieldName] = FunctionClassObj.StringToBool(fieldValue).ToString();
                    }
                    else if (fieldType == "Phone No")
                    {
                        // After the helper's normalisation, leading zeros are trimmed, so
                        // "00919876543210" is stored as "919876543210". More than 16 characters
                        // left ends the whole import with this row's number.
                        fieldValue = FunctionClassObj.StringToPhoneNo(fieldValue);
                        if (fieldValue != string.Empty)
                        {
                            fieldValue = fieldValue.TrimStart('0');
                            if (fieldValue.Length > 16)
                            {
                                ShowError.Visible = true;
                                ErrorMessage.Text = "Error : " + tableFieldName + " in Row no. " + rowNo + " can not be more than 16 charcters.(not a valid phone no)";
                                return;
                            }
                            dr[tableFieldName] = fieldValue;
                        }
                        else if (tableFieldName != "phone_no")
                        {
                            dr[tableFieldName] = DBNull.Value;
                        }
                        else
                        {
                            ShowError.Visible = true;
                            ErrorMessage.Text = "Error : " + tableFieldName + " in Row no. " + rowNo + " is not in valid format.(not a valid phone no)";
                            return;
                        }
                    }
                    else if (fieldType == "Date Time")
                    {
                        // Dates the helper accepts are converted with ConvertMdy, and anything
                        // else becomes NULL instead of failing the import.
                        if (FunctionClassObj.IsDate(fieldValue))
                        {
                            dr[tableFieldName] = FunctionClassObj.ConvertMdy(fieldValue);
                        }
                        else
                        {
                            dr[tableFieldName] = DBNull.Value;
                        }
                    }
                    else if (fieldLength >= fieldValue.Length)
                    {
                        dr[tableFieldName] = fieldValue;
                    }
                    else
                    {
                        dr[tableFieldName] = fieldValue.Substring(0, fieldLength);
                    }
                }
                // Campaign and file ids come from the dropdowns for every row. Master_Id starts at
                // 0 and is filled in SQL after the bulk copy.
                dr["Campaign_Id"] = FunctionClassObj.StringToInt(ddlCampaign.SelectedValue);
                dr["File_Id"] = FunctionClassObj.StringToInt(File_Name.SelectedValue);
                if (!agentMapped)
                {
                    dr["Agent_Name"] = Convert.ToString(Session["UserName"]);
                }
                dr["Master_Id"] = "0";
                logData.Rows.Add(dr);
                logData.AcceptChanges();
            }

            // Timestamped name so imports running at the same time use separate temp tables; the
            // finally block drops it.
            string tempTable = "TempLog" + DateTime.Now.ToString("yyMMddmmssffff");
            try
            {
                // Starts with a comma so it can follow the fixed column list in both the INSERT
                // column list and its SELECT.
                string columnList = ",Master_Id,Campaign_Id,SrNo";
                foreach (DataRow schemaRow in dtSchema.Rows)
                {
                    columnList = columnList + ",[" + schemaRow["tableFieldName"].ToString() + "]";
                }

                // Builds an IN filter of the process's allowed call statuses, e.g. statuses A and
                // B give " AND CallStatus IN ('A','B')". No statuses leave the filter empty, so
                // nothing is filtered.
                DataTable callStatuses = FunctionClassObj.GetData("SELECT Call_Status FROM CallStatus WHERE Pid = " + FunctionClassObj.StringToInt(ddlProcessName.SelectedValue));
                string callStatusFilter = string.Empty;
                foreach (DataRow callStatus in callStatuses.Rows)
                {
                    string status = callStatus[0].ToString().Replace("'", "''");
                    if (string.IsNullOrEmpty(callStatusFilter))
                    {
                        callStatusFilter = " AND CallStatus IN ('" + status + "'";
                    }
                    else
                    {
                        callStatusFilter = callStatusFilter + ",'" + status + "'";
                    }
                }
                if (!string.IsNullOrEmpty(callStatusFilter))
                {
                    callStatusFilter += ")";
                }

                // WHERE 1 = 2 copies only the log table's columns, plus File_Id and an empty
                // LogId, giving an empty staging table that matches logData.
                FunctionClassObj.ExecuteCommand("SELECT *,0 File_Id,NULL LogId INTO " + tempTable + " FROM " + logTable + " WHERE 1 = 2");

                using (SqlConnection sqlConnection = new SqlConnection(FunctionClassObj.GetConnectionString()))
                {
                    sqlConnection.Open();
                    using (SqlBulkCopy bulkCopy = new SqlBulkCopy(sqlConnection))
                    {
                        bulkCopy.DestinationTableName = tempTable;
                        foreach (DataColumn column in logData.Columns)
                        {
                            // Columns are mapped by name, so each logData column must exist in the
                            // temp table; File_Id and Agent_Name were added for this.
                            bulkCopy.ColumnMappings.Add(new SqlBulkCopyColumnMapping(column.ColumnName, column.ColumnName));
                        }
                        bulkCopy.WriteToServer(logData);
                    }
                }

                // Links each staged row to the process master record with the same phone number.
                // Rows with no match keep Master_Id 0.
                FunctionClassObj.ExecuteCommand("UPDATE " + tempTable + " SET Master_Id = t1.Master_Id FROM Process_" + processId + "_Master t1 WHERE t1.Phone_No = " + tempTable + ".Phone_No");

                // The serial number is resolved in one of three ways. With a file selected, the
                // SrNo of the same customer, campaign and file is used. With only a campaign
                // selected, the highest SrNo for that customer and campaign is used. Otherwise the
                // customer's latest log entry supplies both campaign and SrNo.
                if (File_Name.SelectedIndex > 0)
                {
                    FunctionClassObj.ExecuteCommand("UPDATE " + tempTable + " SET SrNo = " + mappingTable + ".SrNo FROM " + tempTable + "," + mappingTable + " WHERE " + tempTable + ".Master_Id = " + mappingTable + ".Customer_Id AND " + tempTable + ".Campaign_Id = " + mappingTable + ".Campaign_Id AND " + tempTable + ".File_Id = " + mappingTable + ".File_Id ");
                }
                else if (ddlCampaign.SelectedIndex > 0)
                {
                    FunctionClassObj.ExecuteCommand("UPDATE " + tempTable + " SET SrNo = MaxSrNo FROM " + tempTable + ",(SELECT Master_Id," + mappingTable + ".Campaign_Id,MAX(" + mappingTable + ".SrNo) MaxSrNo FROM " + tempTable + "," + mappingTable + " WHERE " + tempTable + ".Master_Id = " + mappingTable + ".Customer_Id AND " + tempTable + ".Campaign_Id = " + mappingTable + ".Campaign_Id  GROUP BY Master_Id," + mappingTable + ".Campaign_Id) t1 WHERE " + tempTable + ".Master_Id = t1.Master_Id AND " + tempTable + ".Campaign_Id = t1.Campaign_Id");
                }
                else
                {
                    FunctionClassObj.ExecuteCommand("UPDATE " + tempTable + " SET LogId = MAX_Log_Id FROM " + tempTable + ",( SELECT " + tempTable + ".Master_Id,MAX(" + logTable + ".Log_Id) MAX_Log_id FROM " + tempTable + "," + logTable + " WHERE " + tempTable + ".Master_Id = " + logTable + ".Master_Id GROUP BY " + tempTable + ".Master_Id) as t1 WHERE " + tempTable + ".Master_Id = t1.Master_Id ");
                    FunctionClassObj.ExecuteCommand("UPDATE " + tempTable + " SET Campaign_Id = " + logTable + ".Campaign_Id,SrNo = " + logTable + ".SrNo  FROM " + tempTable + "," + logTable + "  WHERE " + tempTable + ".logId = " + logTable + ".Log_Id");
                }

                int recordsUpdated = 0;
                int recordsInserted = 0;
                int campaignUpdated = 0;
                int campaignInserted = 0;

                // Only staged rows with a non-zero, non-null SrNo (and an allowed call status when
                // statuses are defined) are inserted. Call-specific columns get fixed defaults and
                // CallType marks the rows as imported.
                string insertQuery = "INSERT INTO " + logTable + "(CallType,Extention_No,Team_Leader_Id,Duration,Unique_Id,Call_Connected,Call_Count,isAlternateNo,CallBack_Dialed_PhoneNo,CallBack_Dial_Time,HangupCause_Code" + columnList + ") SELECT 'Imported Log Data',0,0,0,NULL,0,0,0,NULL,NULL,NULL" + columnList + " FROM " + tempTable + " WHERE (Master_Id <> 0 OR Master_Id IS NOT NULL) AND (SrNo <> 0 AND SrNo IS NOT NULL) " + callStatusFilter;
                recordsInserted = FunctionClassObj.ExecuteCommand(insertQuery);

                // Copies each staged row's call status onto the mapping row with the same SrNo,
                // using the same status filter.
                campaignUpdated = FunctionClassObj.ExecuteCommand("UPDATE " + mappingTable + " SET Disposition = CallStatus FROM  " + tempTable + " WHERE  " + tempTable + ".SrNo = " + mappingTable + ".SrNo " + callStatusFilter);

                // Points each affected mapping row at its newest log entry after the insert.
                FunctionClassObj.ExecuteCommand("UPDATE " + mappingTable + " SET Last_Log_Id = Max_Log_Id FROM (SELECT " + logTable + ".SrNo,MAX(" + logTable + ".Log_Id) Max_Log_Id FROM " + tempTable + "," + logTable + " WHERE " + tempTable + ".SrNo = " + logTable + ".SrNo GROUP BY " + logTable + ".SrNo) t1 WHERE t1.SrNo = " + mappingTable + ".SrNo");

                DisplayMessage(" Data Import Summery <br/> " + logData.Rows.Count + " Records processed succesfully from excel file.<br/>" + duplicates.Rows.Count.ToString() + " duplicate records found in your excel file.<br/>" + recordsInserted.ToString() + " Record(s) inserted and " + recordsUpdated.ToString() + " Record(s) updated from file to database.");

                // Records the import in Import_Log: file name, user, campaign, processed count,
                // duplicate count and the insert and update counters.
                FunctionClassObj.ExecuteCommand("INSERT INTO Import_Log(Log_Date,File_Name,User_Id,Campaign_Id,Branch_Id,Record_Updated,Duplicate_Record,Process_Id,Master_Insert,Master_Update,Campaign_Insert,Campaign_Update) Values(GETDATE(),'" + lblFileName.Text + "','" + Convert.ToInt32(Session["UserID"]) + "','" + FunctionClassObj.StringToInt(ddlCampaign.SelectedValue) + "','0','" + logData.Rows.Count + "','" + duplicates.Rows.Count.ToString() + "','" + processId + "'," + recordsInserted + "," + recordsUpdated + "," + campaignInserted + "," + campaignUpdated + ")");

                // Duplicates are kept in Session for the duplicateData page that LinkButton2
                // opens.
                if (duplicates.Rows.Count > 0)
                {
                    Session["duplicateData"] = duplicates;
                    LinkButton2.Visible = true;
                }
                else
                {
                    LinkButton2.Visible = false;
                }
            }
            catch (Exception ex)
            {
                DisplayError("Error :" + ex.Message);
            }
            finally
            {
                // Runs on success or failure so the staging table does not persist. The existence
                // check covers a failure before the table was created.
                FunctionClassObj.ExecuteCommand("IF OBJECT_ID('" + tempTable + "') IS NOT NULL DROP TABLE " + tempTable);
            }
        }
        catch (Exception ex)
        {
            DisplayError("Error :" + ex.Message);
        }
    }

    /// <summary>
    /// Returns the three selectors to their placeholder and empties the mapping grid. The uploaded
    /// file in Session is left as it is.
    /// </summary>
    protected void reset()
    {
        ImportFromType.SelectedValue = "--Select--";
        ddlProcessName.SelectedValue = "--Select--";
        ddlCampaign.SelectedValue = "--Select--";
        dtSchema = (DataTable)ViewState["Schema"];
        dtSchema.Rows.Clear();
        gvDatabaseTable.DataSource = dtSchema;
        gvDatabaseTable.DataBind();
    }

    /// <summary>
    /// Copies grid edits into the schema table and saves it, so the selections survive the next
    /// postback and reach importData.
    /// </summary>
    protected void ddlFieldsName_SelectedIndexChanged(object sender, EventArgs e)
    {
        dtSchema = (DataTable)ViewState["Schema"];
        UpdateDtWithGridView(gvDatabaseTable, dtSchema);
        ViewState["Schema"] = dtSchema;
    }

    protected void dataFilter_CheckedChanged(object sender, EventArgs e)
    {
        dtSchema = (DataTable)ViewState["Schema"];
        UpdateDtWithGridView(gvDatabaseTable, dtSchema);
        ViewState["Schema"] = dtSchema;
    }

    protected void btnUploadCancel_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Fills each grid row's controls from the dtSchema row at the same index. This works because
    /// the grid is bound to dtSchema right after the field is set.
    /// </summary>
    protected void gvDatabaseTable_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList constantValue = (DropDownList)e.Row.FindControl("constantValue");
            if (constantValue != null)
            {
                // A field with a Combo_Value list gets a constant dropdown, e.g. "Yes,No" becomes
                // --Select--, Yes, No. Fields without a list hide the dropdown.
                string comboValues = FunctionClassObj.ExecuteScalarString("SELECT Combo_Value FROM Process_Master WHERE Field_Name = '" + dtSchema.Rows[e.Row.RowIndex]["tableFieldName"].ToString().Replace("'", "''") + "'");
                if (!string.IsNullOrEmpty(comboValues))
                {
                    comboValues = "--Select--," + comboValues;
                    string[] values = comboValues.Split(',');
                    if (values.Length > 0)
                    {
                        constantValue.DataSource = values;
                        constantValue.DataBind();
                        // Restores the previously saved constant so it survives rebinding.
                        constantValue.SelectedValue = dtSchema.Rows[e.Row.RowIndex]["constantValue"].ToString();
                    }
                    constantValue.Visible = true;
                }
                else
                {
                    constantValue.Visible = false;
                }
            }

            DropDownList fileFieldName = (DropDownList)e.Row.FindControl("fileFieldName");
            if (fileFieldName != null && ViewState["FileFields"] != null)
            {
                dtFileFields = (DataTable)ViewState["FileFields"];
                fileFieldName.DataSource = dtFileFields;
                fileFieldName.DataTextField = "valueField";
                fileFieldName.DataValueField = "valueField";
                fileFieldName.DataBind();
                // "No Mapping" is always the first option, so a field can be left unmapped or
                // given a constant.
                fileFieldName.Items.Insert(0, "No Mapping");
                fileFieldName.Items[0].Value = "No Mapping";
                try
                {
                    bool found = false;
                    string tableFieldName = dtSchema.Rows[e.Row.RowIndex]["tableFieldName"].ToString();
                    foreach (DataRow fieldRow in dtFileFields.Rows)
                    {
                        // The comparison trims and ignores case, while SelectedValue below needs
                        // an exact item value. If that fails, the catch falls back to "No
                        // Mapping".
                        if (fieldRow["valueField"].ToString().ToLower().Trim() == tableFieldName.ToLower().Trim())
                        {
                            found = true;
                            break;
                        }
                    }
                    if (found)
                    {
                        fileFieldName.SelectedValue = tableFieldName;
                    }
                    else
                    {
                        fileFieldName.SelectedValue = "No Mapping";
                    }
                }
                catch
                {
                    fileFieldName.SelectedValue = "No Mapping";
                }
            }

            CheckBox dataFilter = (CheckBox)e.Row.FindControl("dataFilter");
            // Flags are stored as the strings "True" or "False", so only an exact "True" ticks the
            // box.
            if (dataFilter != null && dtSchema.Rows[e.Row.RowIndex]["dataFilter"].ToString() == "True")
            {
                dataFilter.Checked = true;
            }
            CheckBox noMapping = (CheckBox)e.Row.FindControl("NoMapping");
            if (noMapping != null && dtSchema.Rows[e.Row.RowIndex]["NoMapping"].ToString() == "True")
            {
                noMapping.Checked = true;
            }
        }
    }

    protected void chkShowMapping_CheckedChanged(object sender, EventArgs e)
    {
        // Only hides or shows the mapping grid; the mapping data is unaffected.
        gvDatabaseTable.Visible = chkShowMapping.Checked;
    }

    protected void LinkButton1_Click(object sender, EventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('samplefileLog.aspx','samplefile','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes,width=750,height=250')", true);
    }

    public void DisplayError(string error)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = error;
    }

    public override void DisplayMessage(string message)
    {
        ShowMessage.Visible = true;
        lblMessage.Text = message;
    }

    protected void LinkButton2_Click(object sender, EventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('duplicateData.aspx','samplefile','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes,width=750,height=250')", true);
    }

    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        reset();
    }

    /// <summary>
    /// Saving needs a process. Grid edits are always copied into the schema first, and the import
    /// runs only when an import type other than the placeholder is chosen.
    /// </summary>
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        if (ddlProcessName.SelectedIndex > 0)
        {
            dtSchema = (DataTable)ViewState["Schema"];
            UpdateDtWithGridView(gvDatabaseTable, dtSchema);
            ViewState["Schema"] = dtSchema;
            if (ImportFromType.SelectedValue != "--Select--")
            {
                importData();
            }
        }
        else
        {
            DisplayError("Process name required.");
        }
    }

    /// <summary>
    /// Narrows the file list to files linked to the selected campaign within the chosen process.
    /// </summary>
    protected void ddlCampaign_SelectedIndexChanged1(object sender, EventArgs e)
    {
        if (ddlProcessName.SelectedIndex > 0)
        {
            string processId = FunctionClassObj.StringToInt(ddlProcessName.SelectedValue).ToString();
            FunctionClassObj.BindDropDown(ref File_Name, "SELECT DISTINCT File_" + processId + "_Master.File_Id,File_Name FROM File_" + processId + "_Master JOIN Campaign_" + processId + "_Mapping C1 ON C1.File_id = File_" + processId + "_Master.File_Id JOIN Campaign_Master C2 ON C2.Campaign_Id = C1.Campaign_Id WHERE Mark_For_Deletion = 0 AND C1.Campaign_Id = " + FunctionClassObj.StringToInt(ddlCampaign.SelectedValue) + " ORDER BY File_Name");
        }
    }
}
