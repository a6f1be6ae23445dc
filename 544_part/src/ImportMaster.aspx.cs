/*
 * Imports contact rows into a process's master table (Process_{Pid}_Master) and its campaign
 * mapping table, taking them from an uploaded Excel or CSV file or from a select query. Choosing a
 * process builds a field-mapping schema that is kept in ViewState. An upload reads the source into
 * Session["dataFile"] and matches its columns to schema fields, and grid edits are copied back
 * into the schema. Saving runs importData, which validates and deduplicates rows, bulk copies them
 * into a staging table, links them to existing master rows, inserts and updates records, adds
 * campaign mapping rows, optionally filters numbers through a DND HTTP API, and logs the result.
 * The steps must run in this order: process, then upload, then save.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc;
using System.IO;
using System.Net;
using System.Collections.Generic;
using System.Net.Mail;
using System.Threading;
using Newtonsoft.Json;
using System.Linq;

public partial class ImportMaster : MyDataPage
{
    /// <summary>
    /// Working copy of the mapping schema. Each handler reloads it from ViewState["Schema"] and
    /// stores it back, so the ViewState copy is the one that lasts between requests.
    /// gvDatabaseTable_RowDataBound reads this field by row index, so it must hold the bound table
    /// before any DataBind.
    /// </summary>
    DataTable dtSchema = new DataTable();
    /// <summary>
    /// One-column list (valueField) of the lowercased source column names from the last upload or
    /// query. It feeds every fileFieldName dropdown in the grid.
    /// </summary>
    DataTable dtFileFields = new DataTable();
    /// <summary>
    /// Scratch row that several methods reuse when they build rows for dtTemp, dtSchema,
    /// dtFileFields and the import table. It carries nothing from one step to the next.
    /// </summary>
    DataRow dr;


    /// <summary>
    /// The panels and the duplicate-data link are hidden on every request, so a message appears
    /// only on the response whose handler sets it. The schema tables are created only on the first
    /// GET. Every postback handler depends on the ViewState copies made here.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        ShowError.Visible = false;
        ShowMessage.Visible = false;
        LinkButton2.Visible = false;

        if (!IsPostBack)
        {
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);

            // User id 1 sees every active process. Any other user sees only active processes
            // granted to them with Import_Data in Process_Rights.
            if (Convert.ToString(Session["UserID"]) == "1")
                FunctionClassObj.BindDropDown(ref ddlProcessName, "SELECT Process.Pid,Process.Process_Name FROM Process WHERE  Process.Process_Status = 1 ORDER BY Process_Name");
            else
                FunctionClassObj.BindDropDown(ref ddlProcessName, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE  Process.Process_Status = 1 AND User_Id = '" + Convert.ToInt32(Session["UserID"]) + "' AND Import_Data = 'True' ORDER BY Process_Name");

            FunctionClassObj.BindDropDown(ref Branch_Name, "SELECT Branch_Id,Branch_Name FROM Branch_Master ORDER BY Branch_Name");

            // Column order matters: NoMapping is ordinal 0 and tableFieldName is ordinal 1, and
            // the upload code reads tableFieldName as Rows[j][1].
            dtSchema.Columns.Add("NoMapping");
            dtSchema.Columns.Add("tableFieldName");
            dtSchema.Columns.Add("fileFieldName");
            dtSchema.Columns.Add("constantValue");
            dtSchema.Columns.Add("Field_Type");
            dtSchema.Columns.Add("Field_Length");
            dtSchema.Columns.Add("dataFilter");

            dtFileFields.Columns.Add("valueField");

            // Storing the empty tables lets later postbacks cast ViewState["Schema"] and
            // ViewState["FileFields"] back to DataTable. The other handlers assume both keys are
            // present.
            this.ViewState["Schema"] = dtSchema;
            this.ViewState["FileFields"] = dtFileFields;
        }

        // Runs on every request, postbacks included, and appends the first Company_Setup company
        // name to the page title.
        this.Title = this.Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
    }

    /// <summary>
    /// Rebuilds the schema for the chosen process. It takes the process's Process_Master fields
    /// except I-Frame ones, followed by six fixed system fields. Field i is written onto existing
    /// schema row i, and rows are appended once i passes the current row count. Columns a reused
    /// row already holds, such as fileFieldName, constantValue and NoMapping, are not touched here.
    /// </summary>
    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            if (ddlProcessName.SelectedValue != "--Select--")
            {
                // Shows the master table name for the process; for example, Pid 7 gives
                // Process_7_Master.
                processname.Text = "Process_" + ddlProcessName.SelectedValue + "_Master";
                // The campaign list is limited to active campaigns of this process whose ids
                // appear in the list held in Session["UserCampaignId"].
                FunctionClassObj.BindDropDown(ref ddlCampaign, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id = " + ddlProcessName.SelectedValue + " AND Status = 1 AND Campaign_Id IN(" + Session["UserCampaignId"] + ") ORDER BY Campaign_Name");
                dtSchema = (DataTable)this.ViewState["Schema"];
                dtTemp = FunctionClassObj.GetData("SELECT Field_Name,Field_Length,Field_Type FROM Process_Master WHERE Pid = " + ddlProcessName.SelectedValue + " AND Field_Type <> 'I-Frame'");
                // datafilter holds the process's Primary_Key_Field. The schema row with that name
                // is flagged, and importData later uses the flagged row as the import table's
                // primary key and as a MasterId match field.
                string datafilter = FunctionClassObj.ExecuteScalarString("SELECT Primary_Key_Field FROM Process WHERE Pid = " + ddlProcessName.SelectedValue);

                // These six rows follow the process fields in a fixed order, so they take the last
                // six schema positions: phone_no (Phone No, 16), agent_name, call_again_time (Date
                // Time), branch_id (Decimal), SAN_Unique_Id and SAN_Caller_Name.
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
                dr["Field_Name"] = "call_again_time";
                dr["Field_Length"] = 30;
                dr["Field_Type"] = "Date Time";
                dtTemp.Rows.Add(dr);
                dr = dtTemp.NewRow();
                dr["Field_Name"] = "branch_id";
                dr["Field_Length"] = 30;
                dr["Field_Type"] = "Decimal";
                dtTemp.Rows.Add(dr);
                dr = dtTemp.NewRow();
                dr["Field_Name"] = "SAN_Unique_Id";
                dr["Field_Length"] = 50;
                dr["Field_Type"] = "Varchar";
                dtTemp.Rows.Add(dr);
                dr = dtTemp.NewRow();
                dr["Field_Name"] = "SAN_Caller_Name";
                dr["Field_Length"] = 30;
                dr["Field_Type"] = "Varchar";
                dtTemp.Rows.Add(dr);

                // Phone No fields get length 16, and Date or Date Time fields get a fixed length:
                // 19 on a reused row and 25 on a new one. Other types keep their Process_Master
                // length. Names are lowercased so they can be compared with the source column
                // names, which are lowercased too.
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    if (i < dtSchema.Rows.Count)
                    {
                        if (dtTemp.Rows[i]["Field_Type"].ToString() != "Phone No" && dtTemp.Rows[i]["Field_Type"].ToString() != "Date Time" && dtTemp.Rows[i]["Field_Type"].ToString() != "Date")
                        {
                            dtSchema.Rows[i]["tableFieldName"] = dtTemp.Rows[i]["Field_Name"].ToString().ToLower();
                            dtSchema.Rows[i]["Field_Length"] = dtTemp.Rows[i]["Field_Length"].ToString();
                        }
                        else if (dtTemp.Rows[i]["Field_Type"].ToString() == "Phone No")
                        {
                            dtSchema.Rows[i]["tableFieldName"] = dtTemp.Rows[i]["Field_Name"].ToString().ToLower();
                            dtSchema.Rows[i]["Field_Length"] = 16;
                        }
                        else if (dtTemp.Rows[i]["Field_Type"].ToString() == "Date Time" || dtTemp.Rows[i]["Field_Type"].ToString() == "Date")
                        {
                            dtSchema.Rows[i]["tableFieldName"] = dtTemp.Rows[i]["Field_Name"].ToString().ToLower();
                            dtSchema.Rows[i]["Field_Length"] = 19;
                        }

                        dtSchema.Rows[i]["Field_Type"] = dtTemp.Rows[i]["Field_Type"].ToString();

                        // The comparison ignores case; for example, Primary_Key_Field 'Mobile'
                        // flags field 'mobile'.
                        if (dtTemp.Rows[i]["Field_Name"].ToString().ToLower() == datafilter.ToLower())
                        {
                            dtSchema.Rows[i]["dataFilter"] = "True";
                        }
                        else
                        {
                            dtSchema.Rows[i]["dataFilter"] = "False";
                        }

                        dtSchema.AcceptChanges();
                    }
                    else
                    {
                        // A new row sets dataFilter only when it is the key field. Otherwise the
                        // column stays null, which later checks treat like False because they
                        // compare against the string True.
                        dr = dtSchema.NewRow();

                        if (dtTemp.Rows[i]["Field_Type"].ToString() != "Phone No" && dtTemp.Rows[i]["Field_Type"].ToString() != "Date Time" && dtTemp.Rows[i]["Field_Type"].ToString() != "Date")
                        {
                            dr["tableFieldName"] = dtTemp.Rows[i]["Field_Name"].ToString().ToLower();
                            dr["Field_Length"] = dtTemp.Rows[i]["Field_Length"].ToString();
                        }
                        else if (dtTemp.Rows[i]["Field_Type"].ToString() == "Phone No")
                        {
                            dr["tableFieldName"] = dtTemp.Rows[i]["Field_Name"].ToString().ToLower();
                            dr["Field_Length"] = 16;
                        }
                        else if (dtTemp.Rows[i]["Field_Type"].ToString() == "Date Time" || dtTemp.Rows[i]["Field_Type"].ToString() == "Date")
                        {
                            dr["tableFieldName"] = dtTemp.Rows[i]["Field_Name"].ToString().ToLower();
                            dr["Field_Length"] = 25;
                        }

                        dr["Field_Type"] = dtTemp.Rows[i]["Field_Type"].ToString();

                        if (dtTemp.Rows[i]["Field_Name"].ToString().ToLower() == datafilter.ToLower())
                        {
                            dr["dataFilter"] = "True";
                        }

                        dtSchema.Rows.Add(dr);
                        dtSchema.AcceptChanges();
                    }
                }

                // Binding happens while dtSchema holds the table, which RowDataBound reads row by
                // row.
                gvDatabaseTable.DataSource = dtSchema;
                gvDatabaseTable.DataBind();
                this.ViewState["Schema"] = dtSchema;
            }
        }
        catch (Exception er)
        {
            // The error is shown on the page, and BindExternalLinks still runs afterwards, so the
            // links follow the current selections.
            DisplayError(er.Message);
        }

        BindExternalLinks();
    }
    protected void ddlCampaign_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// .xls and .csv open the file upload popup, and the fourth item (index 3) opens the query
    /// popup. Any other selection opens nothing.
    /// </summary>
    protected void ImportFromType_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ImportFromType.SelectedValue == ".xls" || ImportFromType.SelectedValue == ".csv")
            ModalPopupExtender1.Show();
        else if (ImportFromType.SelectedIndex == 3)
            ModalPopupExtender2.Show();
    }

    /// <summary>
    /// Loads source data from a posted file or, when no file is posted and the fourth import type
    /// is chosen, from a select query. Both paths register a File_{Pid}_Master row and put the rows
    /// into Session["dataFile"]. They also prefill fileFieldName on schema rows whose table field
    /// matches a source column. The button is disabled for the duration and re-enabled in finally.
    /// </summary>
    protected void btnUploadOk_Click(object sender, EventArgs e)
    {
        btnUploadOk.Enabled = false;

        try
        {
            if (FileToUpload.HasFile)
            {
                // The extension is lowercased, so '.XLSX' and '.Csv' are accepted.
                string fileExt = System.IO.Path.GetExtension(FileToUpload.PostedFile.FileName).ToLower();
                // Both connections are created up front so that the catch and finally blocks can
                // close and dispose them whichever reader was used.
                OleDbConnection myConnection = new OleDbConnection();
                OdbcConnection myConnection1 = new OdbcConnection();

                if (fileExt == ".xls" || fileExt == ".xlsx" || fileExt == ".csv")
                {
                    // Single quotes are stripped from the name because it is embedded in SQL
                    // string literals here and again in importData.
                    lblFileName.Text = Path.GetFileName(FileToUpload.PostedFile.FileName).Replace("'", "");
                    // Upsert keyed on file name. If the name exists, that row is revived
                    // (Updated_On set, Mark_for_Deletion = 0) and its File_Id returned. Otherwise
                    // a row is inserted with IsActive from the checkbox and SCOPE_IDENTITY
                    // returned. Uploading the same name twice therefore reuses one File_Id.
                    string sqlString = (" IF((SELECT Count(File_Id) FROM File_" + ddlProcessName.SelectedValue + "_Master WHERE File_Name = '" + lblFileName.Text + "') > 0) BEGIN    UPDATE File_" + ddlProcessName.SelectedValue + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + lblFileName.Text + "'   SELECT File_Id FROM File_" + ddlProcessName.SelectedValue + "_Master WHERE File_Name = '" + lblFileName.Text + "'  END  ELSE    BEGIN     INSERT INTO File_" + ddlProcessName.SelectedValue + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + lblFileName.Text + "',GETDATE(),'" + IsActiveFile.Checked + "',0)    SELECT Scope_Identity()   END");
                    lblFile_Id.Text = FunctionClassObj.ExecuteScalarString(sqlString);
                    lblInsertDate.Text = DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss");

                    // The saved copy is named from the time (two-digit year, month, day, minutes,
                    // seconds, four fraction digits) plus the original extension. The ODBC text
                    // driver then queries that name as a table.
                    string newFileName = DateTime.Now.ToString("yyMMddmmssffff") + fileExt;
                    string OutputPath = this.Server.MapPath("~/temp");
                    FileToUpload.SaveAs(OutputPath + "\\" + newFileName);

                    try
                    {
                        DataTable dt1 = new DataTable();
                        string connectionString;

                        // .xls uses Jet and .xlsx uses ACE, both with HDR=Yes so the first row
                        // supplies column names. CSV goes through the ODBC text driver, where Dbq
                        // is the temp folder and the file name is the table.
                        if (fileExt == ".xls")
                            connectionString = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + OutputPath + @"\" + newFileName + ";Mode=12;Extended Properties='Excel 8.0;HDR=Yes'";
                        else if (fileExt == ".xlsx")
                            connectionString = @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + OutputPath + @"\" + newFileName + ";Extended Properties='Excel 12.0 Xml;HDR=YES'";
                        else
                        {
                            connectionString = @"Driver={Microsoft Text Driver (*.txt; *.csv)};Dbq=" + OutputPath + @";Extensions=asc,csv,tab,txt;";
                            sqlString = @"SELECT * FROM " + newFileName;
                            myConnection1 = new OdbcConnection(connectionString);
                            myConnection1.Open();
                            OdbcDataAdapter myCommand1 = new OdbcDataAdapter(sqlString, myConnection1);
                            myCommand1.Fill(dt1);
                            myCommand1.Dispose();
                        }

                        if (fileExt == ".xls" || fileExt == ".xlsx")
                        {
                            myConnection = new OleDbConnection(connectionString);
                            myConnection.Open();
                            // Only the first table listed by the OLE DB schema is read, so other
                            // sheets in the workbook are ignored.
                            DataTable dtSheets = myConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);

                            sqlString = "SELECT * FROM [" + dtSheets.Rows[0]["TABLE_NAME"].ToString() + "]";
                            OleDbDataAdapter myCommand = new OleDbDataAdapter(sqlString, myConnection);
                            myCommand.Fill(dt1);
                            myCommand.Dispose();
                        }

                        // The whole source table stays in Session until importData copies it, and
                        // a later upload replaces it.
                        Session["dataFile"] = dt1;

                        dtSchema = (DataTable)this.ViewState["Schema"];
                        dtFileFields = (DataTable)this.ViewState["FileFields"];
                        // Clearing keeps the table's column but drops the names left from an
                        // earlier upload.
                        dtFileFields.Rows.Clear();
                        bool phone_FieldFound = false;

                        // The source needs a column named phone_no, in any case. Without one an
                        // error is shown, but the schema and grid are still rebound below, with an
                        // empty file-field list.
                        for (int j = 0; j < dt1.Columns.Count; j++)
                        {
                            if (dt1.Columns[j].ColumnName.ToString().ToLower() == "phone_no")
                            {
                                phone_FieldFound = true;
                                break;
                            }
                        }

                        if (phone_FieldFound)
                        {
                            // Each schema row takes the first source column whose name, lowercased
                            // with spaces turned into underscores, equals tableFieldName. The
                            // stored name is lowercased but keeps its spaces; for example, column
                            // 'Agent Name' matches agent_name and stores 'agent name'. That name
                            // still indexes the data later because DataTable column lookup by name
                            // falls back to a case-insensitive match. Rows with no match keep
                            // their earlier fileFieldName.
                            for (int j = 0; j < dtSchema.Rows.Count; j++)
                            {
                                for (int i = 0; i < dt1.Columns.Count; i++)
                                {
                                    string fieldName = dt1.Columns[i].ColumnName.ToString().ToLower().Replace(" ", "_").Trim();
                                    if (dtSchema.Rows[j][1].ToString().ToLower() == fieldName)
                                    {
                                        dtSchema.Rows[j]["fileFieldName"] = dt1.Columns[i].ColumnName.ToString().ToLower();
                                        break;
                                    }
                                }
                            }
                            for (int i = 0; i < dt1.Columns.Count; i++)
                            {
                                dr = dtFileFields.NewRow();
                                dr[0] = dt1.Columns[i].ColumnName.ToString().ToLower();
                                dtFileFields.Rows.Add(dr);
                            }
                        }
                        else
                        {
                            DisplayError("Field Phone_No not found in Excel file.");
                        }

                        gvDatabaseTable.DataSource = dtSchema;
                        gvDatabaseTable.DataBind();
                        this.ViewState["FileFields"] = dtFileFields;
                        this.ViewState["Schema"] = dtSchema;
                        Label4.Text = "dataFile";
                    }
                    catch (Exception er)
                    {
                        // The error is shown and the connections are closed here. finally still
                        // runs afterwards, closing them again and deleting the saved file.
                        DisplayError(er.Message);
                        if (myConnection.State != ConnectionState.Closed) myConnection.Close();
                        myConnection.Dispose();
                        if (myConnection1.State != ConnectionState.Closed) myConnection1.Close();
                        myConnection1.Dispose();
                        return;
                    }
                    finally
                    {
                        if (myConnection.State != ConnectionState.Closed) myConnection.Close();
                        myConnection.Dispose();

                        if (myConnection1.State != ConnectionState.Closed) myConnection1.Close();
                        myConnection1.Dispose();

                        // The saved copy is deleted whether the read succeeded or failed.
                        if (File.Exists(OutputPath + "\\" + newFileName))
                            File.Delete(OutputPath + "\\" + newFileName);
                    }
                }
                else
                {
                    // Other extensions are rejected before anything is saved or registered.
                    DisplayError("Only Excel or CSV Files are allowed.");
                }
            }
            else if (ImportFromType.SelectedIndex == 3)
            {
                if (!string.IsNullOrEmpty(txtFileName.Text.Trim()) && !string.IsNullOrEmpty(txtSQLQuery.Text.Trim()))
                {
                    // The query is refused when any listed keyword is followed by whitespace,
                    // ignoring case. The keywords are not bounded on the left, so text such as
                    // 'last_update ' also matches, while 'created' does not because 'create' must
                    // be followed by whitespace.
                    if (System.Text.RegularExpressions.Regex.IsMatch(txtSQLQuery.Text, @"(insert|update|delete|drop|truncate|alter|exec|execute|merge|create|grant|revoke|deny)\s", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                    {
                        DisplayError("Only select statements are allowed in report query.");
                        txtSQLQuery.Focus();
                        return;
                    }

                    // Quotes are doubled, and the file is registered under the typed name plus
                    // '.sql', so a query import and a file import with the same name keep separate
                    // File_Id rows.
                    string queryFileName = txtFileName.Text.Trim().Replace("'", "''");
                    string sqlString = (" IF((SELECT Count(File_Id) FROM File_" + ddlProcessName.SelectedValue + "_Master WHERE File_Name = '" + queryFileName + ".sql') > 0) BEGIN    UPDATE File_" + ddlProcessName.SelectedValue + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + queryFileName + ".sql'   SELECT File_Id FROM File_" + ddlProcessName.SelectedValue + "_Master WHERE File_Name = '" + queryFileName + ".sql'  END  ELSE    BEGIN     INSERT INTO File_" + ddlProcessName.SelectedValue + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + queryFileName + ".sql',GETDATE(),'" + IsActiveFile.Checked + "',0)    SELECT Scope_Identity() END");
                    lblFile_Id.Text = FunctionClassObj.ExecuteScalarString(sqlString);

                    // The query text runs as typed, and its result plays the same role as a parsed
                    // file.
                    DataTable dt1 = FunctionClassObj.GetData(txtSQLQuery.Text);
                    Session["dataFile"] = dt1;

                    dtSchema = (DataTable)this.ViewState["Schema"];
                    dtFileFields = (DataTable)this.ViewState["FileFields"];
                    dtFileFields.Rows.Clear();
                    bool phone_FieldFound = false;

                    for (int j = 0; j < dt1.Columns.Count; j++)
                    {
                        if (dt1.Columns[j].ColumnName.ToString().ToLower() == "phone_no")
                        {
                            phone_FieldFound = true;
                            break;
                        }
                    }

                    if (phone_FieldFound)
                    {
                        // Unlike the file path, this path matches column names only after
                        // lowercasing; spaces are not turned into underscores.
                        for (int j = 0; j < dtSchema.Rows.Count; j++)
                        {
                            for (int i = 0; i < dt1.Columns.Count; i++)
                            {
                                if (dtSchema.Rows[j][1].ToString().ToLower() == dt1.Columns[i].ColumnName.ToString().ToLower())
                                {
                                    dtSchema.Rows[j]["fileFieldName"] = dt1.Columns[i].ColumnName.ToString().ToLower();
                                    break;
                                }
                            }
                        }
                        for (int i = 0; i < dt1.Columns.Count; i++)
                        {
                            dr = dtFileFields.NewRow();
                            dr[0] = dt1.Columns[i].ColumnName.ToString().ToLower();
                            dtFileFields.Rows.Add(dr);
                        }
                    }
                    else
                    {
                        DisplayError("Field Phone_No not found in sql query.");
                    }

                    gvDatabaseTable.DataSource = dtSchema;
                    gvDatabaseTable.DataBind();
                    this.ViewState["FileFields"] = dtFileFields;
                    this.ViewState["Schema"] = dtSchema;
                    Label4.Text = "dataFile";
                }
            }
        }
        catch (Exception er)
        {
            DisplayError(er.Message);
            btnUploadOk.Enabled = true;
        }
        finally
        {
            btnUploadOk.Enabled = true;
        }
    }

    /// <summary>
    /// Imports Session["dataFile"] using the current schema. It prunes unmapped schema rows, cleans
    /// and deduplicates source rows, and converts each row into a table shaped like the master
    /// table. It then bulk copies that table into a staging table, links staged rows to master rows
    /// through MasterId, updates and inserts master rows, adds campaign mapping rows, optionally
    /// runs DND filtering, and logs. Every exception is caught and displayed here, so the caller
    /// always sees a normal return.
    /// </summary>
    protected void importData()
    {
        try
        {
            // Duplicate_No_In_Process chooses the rule. When true, rows are deduplicated on
            // Primary_Key_Field if one is set. When false, rows are deduplicated and matched on
            // Phone_No.
            bool Duplicate_No_In_Process = Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT Duplicate_No_In_Process FROM Process WHERE Pid ='" + ddlProcessName.SelectedValue + "'"));
            string PrimaryKeyField = FunctionClassObj.ExecuteScalarString("SELECT Primary_Key_Field FROM Process WHERE Pid=" + ddlProcessName.SelectedValue);

            dtSchema = (DataTable)this.ViewState["Schema"];

            // The loop walks backwards so that RemoveAt does not skip the following row. A row is
            // removed when NoMapping is ticked, when it has no file column, or when it is set to
            // No Mapping with no constant chosen. The pruned schema is saved back, so a later
            // import on the same page starts from it.
            for (int i = dtSchema.Rows.Count - 1; i >= 0; i--)
            {
                if (dtSchema.Rows[i]["NoMapping"].ToString() == "True")
                {
                    dtSchema.Rows.RemoveAt(i);
                    dtSchema.AcceptChanges();
                }
                else if (dtSchema.Rows[i]["fileFieldName"].ToString() == string.Empty ||
                    (dtSchema.Rows[i]["fileFieldName"].ToString() == "No Mapping" && dtSchema.Rows[i]["constantValue"].ToString() == "--Select--") ||
                    (dtSchema.Rows[i]["fileFieldName"].ToString() == "No Mapping" && dtSchema.Rows[i]["constantValue"].ToString() == string.Empty))
                {
                    dtSchema.Rows.RemoveAt(i);
                    dtSchema.AcceptChanges();
                }

            }
            this.ViewState["Schema"] = dtSchema;

            string TableName = "Process_" + ddlProcessName.SelectedValue + "_Master";
            string TableName1 = "Campaign_" + ddlProcessName.SelectedValue + "_Mapping";


            // dt takes the column layout returned for the master table. Rows built below are
            // addressed by its column names, and further columns are added before the bulk copy.
            DataTable dt = FunctionClassObj.GetSchema(TableName);

            // Data filter columns become dt's primary key, filled from the end of the array: with
            // flagged rows A then B, B lands in slot 0 and A in slot 1. Once the key is set, a row
            // that repeats earlier key values, or leaves a key column null, throws when added. The
            // row loop's catch then reports the error and stops the import.
            int no = 0;
            for (int i = 0; i < dtSchema.Rows.Count; i++)
            {
                if (dtSchema.Rows[i]["dataFilter"].ToString() == "True")
                    no = no + 1;
            }
            DataColumn[] dataColumn = new DataColumn[no];
            for (int i = 0; i < dtSchema.Rows.Count; i++)
            {
                if (dtSchema.Rows[i]["dataFilter"].ToString() == "True" && no > 0)
                {
                    dataColumn[no - 1] = dt.Columns[dtSchema.Rows[i]["tableFieldName"].ToString()];
                    no = no - 1;
                }
            }
            dt.PrimaryKey = dataColumn;

            // Copying means removals and edits leave the Session table intact. dtDuplicate is an
            // empty clone with the same columns.
            DataTable myData1 = ((DataTable)Session["dataFile"]).Copy();
            DataTable dtDuplicate = myData1.Clone();
            // Alternate Phone No fields of the process are replaced by the file columns mapped to
            // them. Fields with no mapping are removed from the list, again walking backwards.
            DataTable dtPhoneNoField = FunctionClassObj.GetData("SELECT Field_Name FROM Process_Master WHERE Field_Type = 'Phone No' AND Pid = " + ddlProcessName.SelectedValue);

            for (int i = dtPhoneNoField.Rows.Count - 1; i >= 0; i--)
            {
                bool fieldIsRemoved = true;
                for (int j = 0; j < dtSchema.Rows.Count; j++)
                {
                    if (dtSchema.Rows[j]["tableFieldName"].ToString().ToLower() == dtPhoneNoField.Rows[i][0].ToString().ToLower())
                    {
                        dtPhoneNoField.Rows[i][0] = dtSchema.Rows[j]["FileFieldName"].ToString();
                        dtPhoneNoField.AcceptChanges();
                        fieldIsRemoved = false;
                        break;
                    }
                }

                if (fieldIsRemoved)
                {
                    dtPhoneNoField.Rows.RemoveAt(i);
                    dtPhoneNoField.AcceptChanges();
                }
            }



            // Rows with an empty key are dropped. A row whose key value occurs more than once
            // moves to dtDuplicate, and because the loop runs upward from the last row, the
            // earliest occurrence stays. Example: key K at rows 2 and 5; row 5 finds two matches
            // and moves, then row 2 finds one and stays. When the flag is set but no key field
            // exists, neither branch runs and all rows are kept.
            if (Duplicate_No_In_Process && !string.IsNullOrEmpty(PrimaryKeyField.Trim()))
            {
                for (int i = myData1.Rows.Count - 1; i >= 0; i--)
                {
                    string PrimaryKeyValue1 = myData1.Rows[i][PrimaryKeyField].ToString();
                    if (string.IsNullOrEmpty(PrimaryKeyValue1))
                    {
                        myData1.Rows.Remove(myData1.Rows[i]);
                        myData1.AcceptChanges();
                    }
                    else
                    {
                        DataRow[] drFiter = myData1.Select(PrimaryKeyField + "='" + PrimaryKeyValue1.Replace("'", "''") + "'");
                        if (drFiter.Length > 1)
                        {
                            dtDuplicate.ImportRow(myData1.Rows[i]);
                            myData1.Rows.Remove(myData1.Rows[i]);
                            dtDuplicate.AcceptChanges();
                            myData1.AcceptChanges();
                        }
                    }
                }
            }
            else if (!Duplicate_No_In_Process)
            {
                // When Phone_No is empty, the first alternate phone column with a value is moved
                // into Phone_No and cleared at its source, so the number is not stored twice.
                for (int i = myData1.Rows.Count - 1; i >= 0; i--)
                {
                    if (string.IsNullOrEmpty(myData1.Rows[i]["Phone_No"].ToString()) && dtPhoneNoField.Rows.Count > 0)
                    {
                        for (int j = 0; j < dtPhoneNoField.Rows.Count; j++)
                        {
                            if (!string.IsNullOrEmpty(myData1.Rows[i][dtPhoneNoField.Rows[j][0].ToString()].ToString()))
                            {
                                myData1.Rows[i]["Phone_No"] = myData1.Rows[i][dtPhoneNoField.Rows[j][0].ToString()].ToString();
                                myData1.Rows[i][dtPhoneNoField.Rows[j][0].ToString()] = DBNull.Value;
                                myData1.AcceptChanges();
                                break;
                            }
                        }
                    }


                    // Rows whose Phone_No is empty or exactly '0' are dropped, and repeated
                    // numbers are split off as above, keeping the earliest row. The comparison
                    // uses the raw text before the row loop cleans it, so '0987' and '987' count
                    // as different.
                    string PrimaryKeyValue1 = myData1.Rows[i]["Phone_No"].ToString();
                    if (string.IsNullOrEmpty(PrimaryKeyValue1) || PrimaryKeyValue1 == "0")
                    {
                        myData1.Rows.Remove(myData1.Rows[i]);
                        myData1.AcceptChanges();
                    }
                    else
                    {
                        DataRow[] drFiter = myData1.Select("Phone_No='" + PrimaryKeyValue1.Replace("'", "''") + "'");
                        if (drFiter.Length > 1)
                        {
                            dtDuplicate.ImportRow(myData1.Rows[i]);
                            myData1.Rows.Remove(myData1.Rows[i]);
                            dtDuplicate.AcceptChanges();
                            myData1.AcceptChanges();
                        }
                    }
                }
            }

            //Get Agent_Name,Call_Again_Time column if exist in Session DataTable else don't import these fields.
            bool Agent_Name_Exist = false, Call_Again_Time_Exist = false, BranchName_Exist = false, BranchID_Exist = false;

            #region Add Additional Columns

            #region Agent_Name
            // Agent_Name and Call_Again_Time join dt only when the source has such a column. They
            // feed the campaign mapping table later, not the master table. Cells left unset
            // default to the text NULL.
            for (int i = 0; i < myData1.Columns.Count; i++)
            {
                if (myData1.Columns[i].ColumnName.ToLower().Trim() == "agent_name")
                {
                    Agent_Name_Exist = true;
                    break;
                }
            }


            if (Agent_Name_Exist)
            {
                dt.Columns.Add("Agent_Name");
                dt.Columns["Agent_Name"].DefaultValue = "NULL";
            }
            #endregion

            #region Call_Again_Time
            for (int i = 0; i < myData1.Columns.Count; i++)
            {
                if (myData1.Columns[i].ColumnName.ToLower().Trim() == "call_again_time")
                {
                    Call_Again_Time_Exist = true;
                    break;
                }
            }
            if (Call_Again_Time_Exist)
            {
                dt.Columns.Add("Call_Again_Time");
                dt.Columns["Call_Again_Time"].DefaultValue = "NULL";
            }
            #endregion

            #region Create Branch Column if not exsist
            // BranchName_Exist is set when the schema maps branch_id. If it does not, a schema row
            // reading the source column branch_id is added.
            for (int i = 0; i < dtSchema.Rows.Count; i++)
            {
                if (dtSchema.Rows[i]["tableFieldName"].ToString().ToLower().Trim() == "branch_id")
                {
                    BranchName_Exist = true;
                    break;
                }
            }

            if (!BranchName_Exist)
            {
                dr = dtSchema.NewRow();
                dr["tableFieldName"] = "branch_id";
                dr["fileFieldName"] = "branch_id";
                dr["field_type"] = "Decimal";
                dtSchema.Rows.Add(dr);
            }
            #endregion

            #region Check Branch_Id in file
            // BranchID_Exist records whether the source has a branch_id column. If it does not, an
            // empty one is added so that the schema row above has a column to read.
            for (int i = 0; i < myData1.Columns.Count; i++)
            {
                if (myData1.Columns[i].ColumnName.ToLower().Trim() == "branch_id")
                {
                    BranchID_Exist = true;
                    break;
                }
            }

            if (!BranchID_Exist)
                myData1.Columns.Add("branch_id");
            #endregion


            #region Add Branch_Id value if it is selected from drop down
            // Branch_Id decides where branch values come from. A dropdown choice overwrites every
            // row with that id. No choice, with neither the mapping nor the source column present,
            // gives 0 for every row. Otherwise it stays -1 and source values are kept; for
            // example, no choice, source has branch_id, schema maps branch_id: -1.
            int Branch_Id = -1;
            if (Branch_Name.SelectedValue != "--Select--")
                Branch_Id = FunctionClassObj.StringToInt(Branch_Name.SelectedValue);
            else if (!(BranchName_Exist) && !(BranchID_Exist) && Branch_Name.SelectedValue == "--Select--")
                Branch_Id = 0;

            if (Branch_Id >= 0)
                for (int i = 0; i < myData1.Rows.Count; i++)
                    myData1.Rows[i]["Branch_Id"] = Branch_Id;
            #endregion

            #region Add extra row in dtSchema if Branch_Id is not mapped and Branch_Name is found in Source(File)
            // When no branch id was fixed and both the mapping and the source column exist, the
            // source branch_id values are also copied into Branch_Name. After staging, Branch_Id
            // is looked up in Branch_Master by that name.
            if (Branch_Id <= 0)
                if (BranchID_Exist)
                    if (BranchName_Exist)
                    {
                        dr = dtSchema.NewRow();
                        dr["NoMapping"] = "False";
                        dr["tableFieldName"] = "Branch_Name";
                        dr["fileFieldName"] = "Branch_Id";
                        dr["constantValue"] = "";
                        dr["Field_Type"] = "Varchar";
                        dr["Field_Length"] = "30";
                        dr["dataFilter"] = "False";
                        dtSchema.Rows.Add(dr);

                        dt.Columns.Add("Branch_Name");
                    }
            #endregion

            #region Set System Columns

            // Every row fills these columns below. A MasterId of 0 means the row is not yet linked
            // to a master row.
            dt.Columns.Add("Campaign_Id");
            dt.Columns.Add("File_Id");
            dt.Columns.Add("MasterId");
            #endregion

            #endregion

            string SQLString = "";

            int CntC = 0;
            int CntCU = 0;

            try
            {
                // One server timestamp is read once and written to every row as SAN_InsertDate, so
                // all rows of an import share it.
                string InsertDate = FunctionClassObj.ExecuteScalarString("SELECT GETDATE()");
                for (int i = 0; i < myData1.Rows.Count; i++)
                {
                    // RowId is the 1-based position in myData1 after removals, which is the number
                    // shown in phone errors. It can differ from the row number in the original
                    // file.
                    int RowId = i + 1;
                    dr = dt.NewRow();

                    for (int schemaCount = 0; schemaCount < dtSchema.Rows.Count; schemaCount++)
                    {
                        string value1 = string.Empty;
                        // A No Mapping row with a chosen constant uses that constant for every
                        // row. Other rows read the mapped source column, with single quotes and
                        // semicolons removed.
                        if (dtSchema.Rows[schemaCount]["fileFieldName"].ToString() == "No Mapping" && dtSchema.Rows[schemaCount]["constantValue"].ToString() != "--Select--")
                            value1 = dtSchema.Rows[schemaCount]["constantValue"].ToString();
                        else
                            value1 = myData1.Rows[i][dtSchema.Rows[schemaCount]["fileFieldName"].ToString()].ToString().Replace("'", "").Replace(";", "");

                        // Field_Length is the truncation limit for the default text branch below.
                        int Length = FunctionClassObj.StringToInt(dtSchema.Rows[schemaCount]["Field_Length"].ToString());


                        if (value1 != string.Empty)
                        {
                            //Decimal checking
                            if (dtSchema.Rows[schemaCount]["Field_Type"].ToString() == "Decimal")
                            {
                                // Decimal and Bool values go through the conversion helpers and
                                // are stored as their text form.
                                dr[dtSchema.Rows[schemaCount]["tableFieldName"].ToString()] = FunctionClassObj.StringToDecimal(value1).ToString();
                            }
                            else if (dtSchema.Rows[schemaCount]["Field_Type"].ToString() == "Bool")
                            {
                                dr[dtSchema.Rows[schemaCount]["tableFieldName"].ToString()] = FunctionClassObj.StringToBool(value1).ToString();
                            }
                            //PhoneNo Checking
                            else if (dtSchema.Rows[schemaCount]["Field_Type"].ToString() == "Phone No")
                            {
                                // After StringToPhoneNo, leading zeros are counted and cut; for
                                // example, '0098765' gives RemovedZeroNo 2 and '98765'. An
                                // all-zero number becomes an empty string, which passes the
                                // 16-character check and is stored as empty.
                                value1 = FunctionClassObj.StringToPhoneNo(value1);
                                if (value1 != string.Empty)
                                {
                                    int RemovedZeroNo = 0;
                                    foreach (char c in value1)
                                    {
                                        if (c != '0')
                                        {
                                            break;
                                        }
                                        RemovedZeroNo = RemovedZeroNo + 1;
                                    }

                                    value1 = value1.Substring(RemovedZeroNo);

                                    // A number longer than 16 characters aborts the whole import
                                    // with the row number, before anything is written to the
                                    // database.
                                    if (value1.Length <= 16)
                                    {
                                        dr[dtSchema.Rows[schemaCount]["tableFieldName"].ToString()] = value1;
                                    }
                                    else
                                    {
                                        ShowError.Visible = true;
                                        ErrorMessage.Text = "Error : " + dtSchema.Rows[schemaCount]["tableFieldName"].ToString() + " in Row no. " + RowId + " can not be more than 16 charcters.(not a valid phone no)";
                                        return;
                                    }
                                }
                                else if (dtSchema.Rows[schemaCount]["tableFieldName"].ToString().ToLower() != "phone_no")
                                {
                                    // An empty cleaned number nulls an alternate phone field, but
                                    // for phone_no itself the branch below aborts the import.
                                    dr[dtSchema.Rows[schemaCount]["tableFieldName"].ToString()] = DBNull.Value;
                                }
                                else
                                {
                                    ShowError.Visible = true;
                                    ErrorMessage.Text = "Error : " + dtSchema.Rows[schemaCount]["tableFieldName"].ToString() + " in Row no. " + RowId + " is not in valid format.(not a valid phone no)";
                                    return;
                                }
                            }
                            //Date Checking
                            else if (dtSchema.Rows[schemaCount]["Field_Type"].ToString() == "Date Time" || dtSchema.Rows[schemaCount]["Field_Type"].ToString() == "Date")
                            {
                                // Dates must be month/day/year, optionally followed by a time
                                // after a space. Any other value is stored as null instead of
                                // being rejected.
                                if (IsDate(value1))
                                    dr[dtSchema.Rows[schemaCount]["tableFieldName"].ToString()] = ConvertMdy(value1);
                                else
                                    dr[dtSchema.Rows[schemaCount]["tableFieldName"].ToString()] = DBNull.Value;
                            }
                            //EmailId Checking
                            else if (dtSchema.Rows[schemaCount]["Field_Type"].ToString() == "EMail")
                            {
                                // E-mail values of up to 200 characters are kept whole.
                                if (200 >= value1.Length)
                                    dr[dtSchema.Rows[schemaCount]["tableFieldName"].ToString()] = value1;
                                else
                                    dr[dtSchema.Rows[schemaCount]["tableFieldName"].ToString()] = value1.Substring(0, Length);
                            }
                            // Other then above ones
                            else
                            {
                                // Other types are cut to Field_Length; for example, length 30 and
                                // a 45-character value keep the first 30 characters.
                                if (Length >= value1.Length)
                                    dr[dtSchema.Rows[schemaCount]["tableFieldName"].ToString()] = value1;
                                else
                                    dr[dtSchema.Rows[schemaCount]["tableFieldName"].ToString()] = value1.Substring(0, Length);
                            }
                        }
                        else
                        {
                            // An empty value, whether from the source or from the constant, is
                            // stored as DBNull.
                            dr[dtSchema.Rows[schemaCount]["tableFieldName"].ToString()] = DBNull.Value;
                        }

                    }

                    // SAN_FileName and SAN_InsertDate are addressed by name, so dt must already
                    // contain them from the master table layout.
                    dr["Campaign_Id"] = FunctionClassObj.StringToInt(ddlCampaign.SelectedValue);
                    dr["File_Id"] = lblFile_Id.Text;
                    dr["MasterId"] = 0;
                    dr["SAN_FileName"] = lblFileName.Text.Replace("'", "");
                    dr["SAN_InsertDate"] = InsertDate;

                    dt.Rows.Add(dr);
                }
            }
            catch (Exception er)
            {
                // Any conversion or key error stops the import here, before the staging table
                // exists.
                DisplayError("Error Message :" + er.Message);
                return;
            }

            #region for duplicate data

            // UpdatePhoneNo comes from Duplicate_No_In_File and is forced to true by MoveData.
            // UnqCols comes from Duplicate_No_In_Campaign, and Retain from the campaign's
            // Retain_CallBack. All three only shape the campaign mapping step.
            bool UpdatePhoneNo = Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT Duplicate_No_In_File FROM Process WHERE Pid ='" + ddlProcessName.SelectedValue + "'"));
            bool UnqCols = Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT Duplicate_No_In_Campaign FROM Process WHERE Pid ='" + ddlProcessName.SelectedValue + "'"));
            if (MoveData.Checked)
                UpdatePhoneNo = true;

            bool Retain = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT Retain_CallBack FROM Campaign_Master WHERE Campaign_Id =" + FunctionClassObj.StringToInt(ddlCampaign.SelectedValue)));
            #endregion

            // Staging table names are built from the time (day, month, year, minutes, seconds,
            // four fraction digits). randomNo holds the staged rows and randomNo1 the new mapping
            // rows.
            string randomNo = "Temp" + DateTime.Now.ToString("ddMMyymmssffff");
            string randomNo1 = "TempC" + DateTime.Now.ToString("ddMMyymmssffff");
            try
            {
                FunctionClassObj.AddColumn(TableName, "SAN_Row_Unique_Id", "uniqueidentifier"); // the row key the import inserts; no process table has it yet
                // WHERE 1 = 2 copies the master table's columns with no rows. The row id column is
                // swapped for a Varchar(60) one, and extra columns are added because the bulk copy
                // maps every dt column by name and each must exist in the staging table.
                FunctionClassObj.ExecuteCommand("SELECT * INTO " + randomNo + " FROM " + TableName + " WHERE 1 = 2");
                FunctionClassObj.DropColumn(randomNo, "SAN_Row_Unique_Id");
                FunctionClassObj.AddColumn(randomNo, "SAN_Row_Unique_Id", "Varchar(60)");
                FunctionClassObj.AddColumn(randomNo, "Agent_Name", "Varchar(60)");
                if (Call_Again_Time_Exist)
                {
                    FunctionClassObj.AddColumn(randomNo, "Call_Again_Time", "Datetime");
                }
                FunctionClassObj.AddColumn(randomNo, "Campaign_Id", "INT");
                FunctionClassObj.AddColumn(randomNo, "File_Id", "INT");
                FunctionClassObj.AddColumn(randomNo, "MasterId", "INT");

                if (Branch_Id <= 0)
                    if (BranchID_Exist)
                        if (BranchName_Exist)
                        {
                            FunctionClassObj.AddColumn(randomNo, "Branch_Name", "Varchar(30)");
                        }

                #region Update Checkbox Checking

                // The insert list always carries the four SAN_ columns plus every mapped field.
                // The update list always sets SAN_DNC, adds SAN_InsertDate and SAN_FileName when
                // UpdateSanInsert is ticked, and includes every mapped field except phone_no.
                // agent_name, call_again_time and branch_name stay out of both lists because they
                // do not go to the master table.
                string strSQLInert = "SAN_InsertDate,SAN_FileName,SAN_DNC,SAN_Row_Unique_Id";
                string strSQLUpdate = "SAN_DNC=t1.SAN_DNC";
                if (UpdateSanInsert.Checked)
                {
                    strSQLUpdate += ",SAN_InsertDate = t1.SAN_InsertDate,SAN_FileName = t1.SAN_FileName";
                }

                for (int cnt = 0; cnt < dtSchema.Rows.Count; cnt++)
                {
                    if (dtSchema.Rows[cnt]["tableFieldName"].ToString().ToLower() != "agent_name" && dtSchema.Rows[cnt]["tableFieldName"].ToString().ToLower() != "call_again_time" && dtSchema.Rows[cnt]["tableFieldName"].ToString().ToLower() != "branch_name")
                    {
                        strSQLInert = strSQLInert + ",[" + dtSchema.Rows[cnt]["tableFieldName"].ToString() + "]";
                        if (dtSchema.Rows[cnt]["tableFieldName"].ToString().ToLower() != "phone_no")
                            strSQLUpdate = strSQLUpdate + ",[" + dtSchema.Rows[cnt]["tableFieldName"].ToString() + "] = t1.[" + dtSchema.Rows[cnt]["tableFieldName"].ToString() + "]";
                    }
                }
                #endregion

                using (SqlConnection destinationConnection = new SqlConnection(FunctionClassObj.GetConnectionString()))
                {
                    //open the appropriate connection
                    destinationConnection.Open();

                    //insert the data into SqlServer            
                    using (SqlBulkCopy sqlBulkCopy = new SqlBulkCopy(destinationConnection))
                    {
                        sqlBulkCopy.DestinationTableName = randomNo; // name of your table which you wants to import the data                                

                        // Add Mappings that you need to import                
                        for (int cnt = 0; cnt < dt.Columns.Count; cnt++)
                        {
                            // Each dt column maps to the staging column with the same name.
                            // Staging columns without a dt column stay null, such as SAN_DNC until
                            // the DND step.
                            sqlBulkCopy.ColumnMappings.Add(new SqlBulkCopyColumnMapping(dt.Columns[cnt].ColumnName, dt.Columns[cnt].ColumnName));
                        }

                        sqlBulkCopy.WriteToServer(dt);
                    }
                }

                // After the bulk copy, the row id column is recreated as a uniqueidentifier with
                // DEFAULT newid(), so each staged row gets its own GUID. The insert copies it into
                // the master table, and it is the last way left to link new master rows back to
                // staged rows.
                FunctionClassObj.DropColumn(randomNo, "SAN_Row_Unique_Id");
                FunctionClassObj.AddColumn(randomNo, "SAN_Row_Unique_Id", "uniqueidentifier ROWGUIDCOL NOT NULL DEFAULT (newid())");

                int CntUpdate = 0;
                int CntInsert = 0;
                int CntRep = 0;

                // CntRep counts the staged rows and is reported as the number processed.
                CntRep = FunctionClassObj.ExecuteScalar("SELECT Count(*) Cnt FROM " + randomNo);

                #region Update MasterId

                // UnqFld is the first data filter field in schema order. Only that field is used
                // for matching, even if several are flagged.
                string UnqFld = string.Empty;
                for (int ij = 0; ij < dtSchema.Rows.Count; ij++)
                {
                    if (dtSchema.Rows[ij]["DataFilter"].ToString().ToUpper() == "TRUE")
                    {
                        UnqFld = dtSchema.Rows[ij]["tableFieldName"].ToString();
                        break;
                    }
                }

                FunctionClassObj.ExecuteCommand("CREATE CLUSTERED INDEX IDX_" + randomNo + "_MasterId ON " + randomNo + " (MasterId)");
                // Staged rows are linked to existing master rows by Phone_No when the process
                // disallows duplicate numbers, and otherwise by UnqFld when there is one. A row
                // left at MasterId 0 counts as new. With duplicates allowed and no UnqFld, every
                // staged row counts as new.
                if (!Duplicate_No_In_Process)
                {
                    FunctionClassObj.ExecuteCommand("UPDATE " + randomNo + " SET MasterId = t1.Master_Id FROM " + TableName + " t1 WHERE t1.Phone_No = " + randomNo + ".Phone_No");
                }
                else
                {
                    if (!string.IsNullOrEmpty(UnqFld))
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE " + randomNo + " SET MasterId = t1.Master_Id FROM " + TableName + " t1 WHERE t1." + UnqFld + " = " + randomNo + "." + UnqFld + " AND MasterId = 0");
                    }
                }

                // Staged rows with branch 0 take the branch of an existing master row with the
                // same Phone_No, provided that branch is above 0.
                FunctionClassObj.ExecuteCommand("UPDATE " + randomNo + " SET Branch_Id = t1.Branch_Id FROM " + TableName + " t1 WHERE " + randomNo + ".Branch_Id = 0 AND t1.Branch_Id > 0 AND t1.Phone_No = " + randomNo + ".Phone_No");

                if (Branch_Id <= 0)
                    if (BranchID_Exist)
                        if (BranchName_Exist)
                        {
                            // Resolves Branch_Id from the branch names copied into Branch_Name
                            // earlier.
                            FunctionClassObj.ExecuteCommand("UPDATE " + randomNo + " SET Branch_Id = Branch_Master.Branch_Id FROM Branch_Master WHERE " + randomNo + ".Branch_Name = Branch_Master.Branch_Name");
                        }


                // DNC marking from the company-wide table runs only when Company_Setup names both
                // the table and its phone column and the process has Check_DNC = 1. Staged numbers
                // found there with Opstype 'A' get SAN_DNC = 1.
                DataTable DNDTable = FunctionClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
                if (DNDTable.Rows.Count > 0 && FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + ddlProcessName.SelectedValue) == 1)
                {
                    FunctionClassObj.ExecuteCommand("UPDATE " + randomNo + " SET SAN_DNC = 1 FROM " + DNDTable.Rows[0]["DND_Table_Name"].ToString() + " t2 WHERE t2.Opstype = 'A' AND " + randomNo + ".Phone_No = t2." + DNDTable.Rows[0]["DND_Phone_No_Field_Name"].ToString());
                }

                // With chkUpdate ticked, linked master rows are overwritten from staging using the
                // update list. Without it, existing master rows are left as they are.
                if (chkUpdate.Checked)
                {
                    SQLString = "UPDATE " + TableName + " SET " + strSQLUpdate + " FROM " + randomNo + " t1 WHERE " + TableName + ".Master_Id = t1.MasterId";
                    CntUpdate = FunctionClassObj.ExecuteCommand(SQLString);
                }

                // Only unlinked staged rows are inserted.
                SQLString = "INSERT INTO " + TableName + "(" + strSQLInert + ") SELECT " + strSQLInert + " FROM " + randomNo + " WHERE MasterId = 0 ";
                CntInsert = FunctionClassObj.ExecuteCommand(SQLString);


                // A second linking pass fills MasterId for the rows just inserted. It uses the
                // same rule as the first pass, or the row GUID when duplicates are allowed and no
                // filter field exists, so new rows carry their Master_Id into the mapping step.
                if (!Duplicate_No_In_Process)
                {
                    FunctionClassObj.ExecuteCommand("UPDATE " + randomNo + " SET MasterId = t1.Master_Id FROM " + TableName + " t1 WHERE t1.Phone_No = " + randomNo + ".Phone_No AND MasterId = 0");
                }
                else if (!string.IsNullOrEmpty(UnqFld))
                {
                    FunctionClassObj.ExecuteCommand("UPDATE " + randomNo + " SET MasterId = t1.Master_Id FROM " + TableName + " t1 WHERE t1." + UnqFld + " = " + randomNo + "." + UnqFld + " AND MasterId = 0");
                }
                else if (FunctionClassObj.IsColumnExist(randomNo, "SAN_Row_Unique_Id"))
                {
                    FunctionClassObj.ExecuteCommand("UPDATE " + randomNo + " SET MasterId = t1.Master_Id FROM " + TableName + " t1 WHERE t1.SAN_Row_Unique_Id = " + randomNo + ".SAN_Row_Unique_Id AND MasterId = 0");
                }
                else
                    DisplayError("Unique data filter column required to import duplicate data.");

                #endregion

                #region Add records into Campaign Mapping


                // Runs only when a campaign beyond the first list entry is chosen.
                if (ddlCampaign.SelectedIndex > 0)
                {
                    #region Update Records in Campaign Mapping Table

                    // Resets dialing state on mapping rows of customers in this import. With
                    // UpdateCampaign ticked, those rows also move to the selected campaign and
                    // this file. Without it, only rows already in the same campaign and file are
                    // reset. With Retain set, rows waiting on a callback (not dialed,
                    // Call_Again_Time set) are left alone.
                    if (UpdateCampaignData.Checked)
                    {
                        string CmpIdFIleId = "";
                        if (UpdateCampaign.Checked)
                            CmpIdFIleId = ",Campaign_Id=" + ddlCampaign.SelectedValue + ",File_Id=" + lblFile_Id.Text;
                        SQLString = "UPDATE " + TableName1 + " SET Dialed = 'False',Call_Again_Time = NULL,Last_Call_Time = NULL,Disposition = NULL,No_Of_Attempts = 0,Do_Not_Call = 0,Call_Connected = NULL,Unique_Id = NULL " + CmpIdFIleId + " FROM " + randomNo + " WHERE " + randomNo + ".MasterId =  " + TableName1 + ".Customer_Id ";
                        if (!UpdateCampaign.Checked)
                            SQLString += " AND " + randomNo + ".Campaign_Id =  " + TableName1 + ".Campaign_Id AND " + randomNo + ".File_Id =  " + TableName1 + ".File_Id";


                        if (Retain)
                            SQLString += " AND (" + TableName1 + ".Dialed = 1 OR (" + TableName1 + ".Dialed = 0 AND " + TableName1 + ".Call_Again_Time IS NULL))";

                        CntCU = FunctionClassObj.ExecuteCommand(SQLString);
                    }

                    #endregion
                    #region Updating All records in table not to be updated


                    // randomNo1 collects the mapping rows to add. MaintainExistingData keeps only
                    // customers with no mapping row at all. Otherwise DISTINCT collapses the
                    // repeats the LEFT JOIN yields for customers with several mapping rows, and
                    // the filters below trim the set.
                    string SQLString1 = "";
                    if (MaintainExistingData.Checked)
                    {
                        SQLString = "SELECT " + randomNo + ".Campaign_Id," + randomNo + ".MasterId Customer_Id," + randomNo + ".File_Id,'False' Dialed,0 No_Of_Attempts INTO " + randomNo1 + " FROM " + randomNo + " LEFT JOIN " + TableName1 + " ON " + randomNo + ".MasterId = " + TableName1 + ".Customer_Id WHERE " + TableName1 + ".Customer_Id IS NULL ";
                    }
                    else
                    {
                        SQLString = "SELECT DISTINCT " + randomNo + ".Campaign_Id," + randomNo + ".MasterId Customer_Id," + randomNo + ".File_Id,'False' Dialed,0 No_Of_Attempts "
                                  + " INTO " + randomNo1 + " FROM " + randomNo + " LEFT JOIN " + TableName1 + " ON " + randomNo + ".MasterId = " + TableName1 + ".Customer_Id WHERE 1=1 ";

                        // Unless Duplicate_No_In_Campaign allows it, customers already in the
                        // selected campaign are left out.
                        if (!UnqCols && FunctionClassObj.StringToInt(ddlCampaign.SelectedValue) > 0)
                            SQLString += " AND " + randomNo + ".MasterId NOT IN (SELECT DISTINCT Customer_Id FROM " + TableName1 + " WHERE Campaign_Id = " + FunctionClassObj.StringToInt(ddlCampaign.SelectedValue) + ")";

                        // Without UpdatePhoneNo, rows are limited to the current File_Id. With it
                        // and a campaign id, only customers already mapped to this campaign and
                        // file are left out, so a customer can be added again under a new file.
                        // The EXCEPT branch drops rows identical to existing mapping rows.
                        if (!UpdatePhoneNo)
                        {
                            SQLString += " AND " + randomNo + ".File_Id=" + FunctionClassObj.StringToInt(lblFile_Id.Text);

                        }
                        else if (FunctionClassObj.StringToInt(ddlCampaign.SelectedValue) > 0)
                        {
                            SQLString += " AND " + randomNo + ".MasterId NOT IN (SELECT DISTINCT Customer_Id FROM " + TableName1 + " WHERE Campaign_Id = " + FunctionClassObj.StringToInt(ddlCampaign.SelectedValue) + " AND File_Id =" + FunctionClassObj.StringToInt(lblFile_Id.Text) + ")";

                        }
                        else
                        {
                            SQLString += " EXCEPT SELECT Campaign_Id,Customer_Id,File_Id,'False' Dialed,0 No_Of_Attempts FROM " + TableName1;
                        }
                    }
                    // CntC is the count returned for the SELECT INTO and is reported as the number
                    // of mapping rows inserted.
                    CntC = FunctionClassObj.ExecuteCommand(SQLString);

                    // Runs through ExecuteMyCommand, so a deadlock on this insert is retried
                    // rather than failing the import.
                    ExecuteMyCommand(" INSERT INTO " + TableName1 + " (Campaign_Id,Customer_Id,File_Id,Dialed,No_Of_Attempts) SELECT Campaign_Id,Customer_Id,File_Id,Dialed,No_Of_Attempts FROM " + randomNo1);

                    // Agent_Id is taken from the staged Agent_Name only where the mapping row has
                    // none yet, matching on customer, campaign and file.
                    if (Agent_Name_Exist)
                    {
                        SQLString1 = " UPDATE " + TableName1 + " SET Agent_Id = Agent_Name FROM " + randomNo + " WHERE " + randomNo + ".MasterId =  " + TableName1 + ".Customer_Id AND " + randomNo + ".Campaign_Id =  " + TableName1 + ".Campaign_Id  AND " + randomNo + ".File_Id =  " + TableName1 + ".File_Id AND Agent_Name IS NOT NULL AND Agent_Id IS NULL";
                        FunctionClassObj.ExecuteCommand(SQLString1);
                    }

                    // A staged callback time overwrites the mapping row's time only when it is not
                    // null.
                    if (Call_Again_Time_Exist)
                    {
                        SQLString1 = " UPDATE " + TableName1 + " SET Call_Again_Time = " + randomNo + ".Call_Again_Time FROM " + randomNo + " WHERE " + randomNo + ".MasterId =  " + TableName1 + ".Customer_Id AND " + randomNo + ".Campaign_Id =  " + TableName1 + ".Campaign_Id  AND " + randomNo + ".File_Id =  " + TableName1 + ".File_Id AND " + randomNo + ".Call_Again_Time IS NOT NULL";
                        FunctionClassObj.ExecuteCommand(SQLString1);
                    }

                    // MoveData deletes the customer's mapping rows in any other campaign or file.
                    // It then points that customer's Process_{Pid}_Log rows at the remaining
                    // mapping row's SrNo and the new campaign.
                    if (MoveData.Checked)
                    {
                        FunctionClassObj.ExecuteCommand(" DELETE " + TableName1 + " FROM " + TableName1 + "," + randomNo + " WHERE " + randomNo + ".MasterId = " + TableName1 + ".Customer_Id  AND (" + randomNo + ".Campaign_Id <> " + TableName1 + ".Campaign_Id OR " + randomNo + ".File_Id <> " + TableName1 + ".File_Id);" + "UPDATE Process_" + ddlProcessName.SelectedValue + "_Log SET SrNo = " + TableName1 + ".SrNo,Campaign_Id = " + randomNo + ".Campaign_Id FROM " + TableName1 + "," + randomNo + " WHERE Process_" + ddlProcessName.SelectedValue + "_Log.Master_Id = " + randomNo + ".MasterId AND " + TableName1 + ".Customer_Id = " + randomNo + ".MasterId ");
                    }
                    #endregion
                }
                #endregion

                #region API DND Filterring

                // API filtering runs only when filterdnd is ticked and Company_Setup holds an API
                // URL.
                string APIDNDURL = FunctionClassObj.ExecuteScalarString("SELECT SAN_DND_API FROM Company_Setup");
                int FileDND = 0;
                int DNDRes = 0;

                if (filterdnd.Checked && APIDNDURL != "")
                {
                    // Selects the numbers linked to this file through the mapping table, numbered
                    // from 1 in Master_Id order.
                    DataTable NewData = FunctionClassObj.GetData("SELECT ROW_NUMBER() OVER (ORDER BY Master_Id) SRNo,Phone_No FROM File_" + ddlProcessName.SelectedValue + "_Master FM JOIN Campaign_" + ddlProcessName.SelectedValue + "_Mapping CM ON FM.File_Id=CM.File_Id JOIN Process_" + ddlProcessName.SelectedValue + "_Master PM ON PM.Master_Id=CM.Customer_Id WHERE FM.FILE_ID=" + FunctionClassObj.StringToInt(lblFile_Id.Text) + " ORDER BY FM.File_Id");
                    string SQLResponse2 = "";

                    if (NewData.Rows.Count > 0)
                    {
                        // Larger sets go in SRNo ranges of 5000. Example: 12000 rows gives cnt 2
                        // and ranges [0,5000), [5000,10000) and [10000,15000). Because SRNo starts
                        // at 1, the first batch holds 4999 rows.
                        if (NewData.Rows.Count > 5000)
                        {
                            int cnt = NewData.Rows.Count / 5000;
                            for (int i = 0; i < cnt + 1; i++)
                            {
                                DataTable NewData1 = FunctionClassObj.FilterRecords(NewData, "SRNo>=" + 5000 * i + " AND SRNo<" + 5000 * (i + 1));
                                if (NewData1.Rows.Count > 0)
                                {
                                    FilterRecords(NewData1, out SQLResponse2, out DNDRes);
                                    FileDND += DNDRes;
                                }
                            }
                        }
                        else
                        {
                            FilterRecords(NewData, out SQLResponse2, out DNDRes);
                            FileDND = DNDRes;
                        }

                        // SQLResponse2 holds only the last batch's message, so the success check
                        // and the logged text reflect that batch. FileDND sums the master rows
                        // updated across all batches.
                        if (SQLResponse2.Contains("Success"))
                        {
                            FunctionClassObj.ExecuteCommand("Update File_" + ddlProcessName.SelectedValue + "_Master SET Last_DND_update=GETDATE() WHERE File_Id=" + FunctionClassObj.StringToInt(lblFile_Id.Text));
                            AddUserLog(FileDND + " Record Filter from DND server API Response:" + SQLResponse2);
                        }
                    }
                }

                // The summary says the API is not set when filtering was asked for without a URL,
                // adds the DND total when any numbers were updated, and otherwise shows counts
                // only.
                if (filterdnd.Checked && APIDNDURL == "")
                {
                    DisplayMessage(" Data Import Summary <br/> " + CntRep + " Records processed successfully from excel file.<br/>" + dtDuplicate.Rows.Count.ToString() + " duplicate records found in your excel file.<br/>" + CntC.ToString() + " Record(s) inserted and " + CntCU.ToString() + " Record(s) updated from file to database. AND DND FILTER API not set in company setup");
                }
                else if (FileDND > 0)
                {
                    DisplayMessage(" Data Import Summary <br/> " + CntRep + " Records processed successfully from excel file.<br/>" + dtDuplicate.Rows.Count.ToString() + " duplicate records found in your excel file.<br/>" + CntC.ToString() + " Record(s) inserted and " + CntCU.ToString() + " Record(s) updated from file to database. Total DND Filter " + FileDND);
                }
                else
                {
                    DisplayMessage(" Data Import Summary <br/> " + CntRep + " Records processed successfully from excel file.<br/>" + dtDuplicate.Rows.Count.ToString() + " duplicate records found in your excel file.<br/>" + CntC.ToString() + " Record(s) inserted and " + CntCU.ToString() + " Record(s) updated from file to database. ");
                }
                #endregion

                // Logs the counts for this import: staged rows, duplicates, master inserts and
                // updates, and mapping inserts and updates.
                FunctionClassObj.ExecuteCommand("INSERT INTO Import_Log(Log_Date,File_Name,User_Id,Campaign_Id,Branch_Id,Record_Updated,Duplicate_Record,Process_Id,Master_Insert,Master_Update,Campaign_Insert,Campaign_Update) Values(GETDATE(),'" + lblFileName.Text + "','" + Convert.ToInt32(Session["UserID"]) + "','" + FunctionClassObj.StringToInt(ddlCampaign.SelectedValue) + "','" + FunctionClassObj.StringToInt(Branch_Name.SelectedValue) + "','" + CntRep + "','" + dtDuplicate.Rows.Count.ToString() + "','" + ddlProcessName.SelectedValue + "'," + +CntInsert + "," + CntUpdate + "," + CntC + "," + CntCU + ")");

                // The stored procedure receives the process id, the file id and NULL once the
                // import has finished.
                FunctionClassObj.ExecuteCommand("EXEC AfterImportCampaignUpdate " + FunctionClassObj.StringToInt(ddlProcessName.SelectedValue) + "," + FunctionClassObj.StringToInt(lblFile_Id.Text) + ",NULL");


                // Duplicates are kept in Session for duplicateData.aspx, which LinkButton2 opens.
                if (dtDuplicate.Rows.Count > 0)
                {
                    Session["duplicateData"] = dtDuplicate;
                    LinkButton2.Visible = true;
                }
                else
                    LinkButton2.Visible = false;
            }
            catch (Exception er)
            {
                DisplayError("Error :" + er.Message);
            }
            finally
            {
                // Staging tables are dropped only when Company_Setup has a row with
                // Keep_Temp_Table = 0. Otherwise they stay in the database.
                if (FunctionClassObj.ExecuteScalar("SELECT Count(ISNULL(Company_Id,0)) FROM Company_Setup WHERE Keep_Temp_Table=0") > 0)
                {
                    FunctionClassObj.ExecuteCommand("DROP TABLE " + randomNo);
                    FunctionClassObj.DropTable(randomNo1);
                }
            }
        }
        catch (Exception er)
        {
            DisplayError("Error :" + er.Message);
        }
    }

    /// <summary>
    /// Runs one non-query on the shared connection with no timeout and returns the rows affected. A
    /// deadlock victim error (1205) waits a random 1000–4999 ms and tries again, as often as it
    /// recurs. Any other error is rethrown, wrapped with the SQL text. The connection is closed
    /// after every attempt.
    /// </summary>
    public int ExecuteMyCommand(string sqlString)
    {
        bool success = false;//wether we have been succesful or have done all the retries that we are allowed
        int rowsAffected = -1;
        Random random = new Random();
        SqlCommand command = new SqlCommand();
        while (!success)
        {
            try
            {
                FunctionClassObj.OpenConnection();
                command = new SqlCommand(sqlString, FunctionClassObj.con);
                command.CommandTimeout = 0;
                rowsAffected = Convert.ToInt32(command.ExecuteNonQuery());
                success = true;//no exceptions so all done
            }
            catch (SqlException Database_Error)
            {
                if (Database_Error.Number == 1205)
                {
                    Thread.Sleep(random.Next(1000, 5000));//database delayed by a lot in clearing the resource apparently so we have this      
                }
                else
                {
                    // We repackage all of the exception with our own text as this can give the name of the variable in as well as 
                    //the SQL string
                    throw new Exception("Database Error : " + Database_Error.Number + " " + Database_Error.Message + " in " + sqlString, Database_Error);
                }
            }
            catch (Exception Application_Error)
            {
                //We repackage all of the exception with our own text as this can give the name of the variable in as well as 
                // the SQL string
                throw new Exception("Application Error : " + Application_Error.Message + " in " + sqlString, Application_Error);
            }
            finally
            {
                command.Dispose();
                FunctionClassObj.CloseConnection();
            }
        }
        return rowsAffected;
    }


    protected void reset()
    {
        // Setting SelectedValue to --Select-- assumes each list contains that item.
        ImportFromType.SelectedValue = "--Select--";
        ddlProcessName.SelectedValue = "--Select--";
        ddlCampaign.SelectedValue = "--Select--";
        Branch_Name.SelectedValue = "--Select--";
        // The table fetched from ViewState is the same object that is stored there, so clearing
        // its rows also empties the saved schema.
        dtSchema = (DataTable)this.ViewState["Schema"];
        dtSchema.Rows.Clear();
        gvDatabaseTable.DataSource = dtSchema;
        gvDatabaseTable.DataBind();
    }

    /// <summary>
    /// Copies the grid's current choices into the schema through UpdateDtWithGridView and saves it,
    /// so edits survive the postback.
    /// </summary>
    protected void ddlFieldsName_SelectedIndexChanged(object sender, EventArgs e)
    {
        dtSchema = (DataTable)this.ViewState["Schema"];
        UpdateDtWithGridView(gvDatabaseTable, dtSchema);
        this.ViewState["Schema"] = dtSchema;
    }

    /// <summary>
    /// Same sync as ddlFieldsName_SelectedIndexChanged, run when a data filter box changes.
    /// </summary>
    protected void dataFilter_CheckedChanged(object sender, EventArgs e)
    {
        dtSchema = (DataTable)this.ViewState["Schema"];
        UpdateDtWithGridView(gvDatabaseTable, dtSchema);
        this.ViewState["Schema"] = dtSchema;
    }

    protected void btnUploadCancel_Click(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Fills each grid row's controls from the schema row at the same index, so dtSchema must
    /// already hold the bound table.
    /// </summary>
    protected void gvDatabaseTable_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList drpDwnConstant = (DropDownList)e.Row.FindControl("constantValue");
            if (drpDwnConstant != null)
            {
                // Fields with a Combo_Value list in Process_Master get a constant dropdown of its
                // comma-separated values, with --Select-- first. The lookup filters by field name
                // only.
                string dropValue = FunctionClassObj.ExecuteScalarString("SELECT Combo_Value FROM Process_Master WHERE Field_Name = '" + dtSchema.Rows[e.Row.RowIndex]["tableFieldName"].ToString() + "'");
                if (!string.IsNullOrEmpty(dropValue))
                {
                    dropValue = "--Select--," + dropValue;
                    string[] drpValues = dropValue.Split(',');
                    if (drpValues.Length > 0)
                    {
                        drpDwnConstant.DataSource = drpValues;
                        drpDwnConstant.DataBind();
                        drpDwnConstant.SelectedValue = dtSchema.Rows[e.Row.RowIndex]["constantValue"].ToString();
                    }
                    drpDwnConstant.Visible = true;
                }
                else
                {
                    drpDwnConstant.Visible = false;
                }
            }

            DropDownList DropDownList1 = (DropDownList)e.Row.FindControl("fileFieldName");
            if (DropDownList1 != null)
            {
                if (this.ViewState["FileFields"] != null)
                {
                    dtFileFields = (DataTable)this.ViewState["FileFields"];
                    DropDownList1.DataSource = dtFileFields;
                    DropDownList1.DataTextField = "valueField";
                    DropDownList1.DataValueField = "valueField";
                    DropDownList1.DataBind();
                    // No Mapping is inserted at the top as the fallback. The first file column
                    // whose name, lowercased with spaces turned into underscores, equals the table
                    // field is preselected, and any failure falls back to No Mapping. The choice
                    // is worked out again from names on each bind; it is not read from
                    // fileFieldName.
                    DropDownList1.Items.Insert(0, "No Mapping");
                    DropDownList1.Items[0].Value = "No Mapping";
                    try
                    {
                        bool equalvalue = false;
                        string tableFieldName = dtSchema.Rows[e.Row.RowIndex]["tableFieldName"].ToString();
                        string tmp = string.Empty;
                        for (int i = 0; i < dtFileFields.Rows.Count; i++)
                        {
                            string fileFieldName = dtFileFields.Rows[i]["valueField"].ToString().ToLower().Replace(" ", "_").Trim();
                            if (tableFieldName.ToLower().Trim() == fileFieldName)
                            {
                                equalvalue = true;
                                tmp = dtFileFields.Rows[i]["valueField"].ToString().ToLower().Trim();
                                break;
                            }
                        }
                        if (equalvalue)
                        {
                            DropDownList1.SelectedValue = tmp;
                        }
                        else
                        {
                            DropDownList1.SelectedValue = "No Mapping";
                        }
                    }
                    catch
                    {
                        DropDownList1.SelectedValue = "No Mapping";
                    }
                }
            }

            CheckBox chkbox = (CheckBox)e.Row.FindControl("dataFilter");
            if (chkbox != null)
            {
                // The key field's box is ticked and locked, so the filter set from
                // Primary_Key_Field cannot be cleared from the grid. Other rows stay editable.
                if (dtSchema.Rows[e.Row.RowIndex]["dataFilter"].ToString() == "True")
                {
                    chkbox.Checked = true;
                    chkbox.Enabled = false;
                }
                else
                {
                    chkbox.Checked = false;
                    chkbox.Enabled = true;
                }
            }

            CheckBox chkbox1 = (CheckBox)e.Row.FindControl("NoMapping");
            if (chkbox1 != null)
            {
                // The box is only ever ticked here; a row whose value is not True keeps its
                // default state.
                if (dtSchema.Rows[e.Row.RowIndex]["NoMapping"].ToString() == "True")
                {
                    chkbox1.Checked = true;
                }
            }
        }
    }

    /// <summary>
    /// Shows or hides the mapping grid; the schema is not changed.
    /// </summary>
    protected void chkShowMapping_CheckedChanged(object sender, EventArgs e)
    {
        if (chkShowMapping.Checked)
            gvDatabaseTable.Visible = true;
        else
            gvDatabaseTable.Visible = false;
    }

    /// <summary>
    /// Registers a client script that opens samplefile.aspx in a sized popup window.
    /// </summary>
    protected void LinkButton1_Click(object sender, EventArgs e)
    {
        string OpScript;

        OpScript = "window.open('samplefile.aspx','samplefile','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes,width=750,height=250')";
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", OpScript, true);
    }

    /// <summary>
    /// Shows the error panel with the given text. Page_Load hides it again on the next request.
    /// </summary>
    public void DisplayError(string error)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = error;
    }
    /// <summary>
    /// Shows the message panel with the given text, which may contain HTML line breaks.
    /// </summary>
    public override void DisplayMessage(string message)
    {
        ShowMessage.Visible = true;
        lblMessage.Text = message;
    }
    /// <summary>
    /// Opens duplicateData.aspx in a popup, using the duplicates importData stored in Session.
    /// </summary>
    protected void LinkButton2_Click(object sender, EventArgs e)
    {
        string OpScript;

        OpScript = "window.open('duplicateData.aspx','samplefile','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes,width=750,height=250')";
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", OpScript, true);
    }

    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        reset();
    }

    /// <summary>
    /// Saves the grid's choices, then imports only when an import type is chosen. The campaign is
    /// set to Status 0 for the import and to 1 afterwards, whatever its status was before. Because
    /// importData handles its own errors and always returns normally, the status is restored after
    /// early exits too.
    /// </summary>
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        dtSchema = (DataTable)this.ViewState["Schema"];
        UpdateDtWithGridView(gvDatabaseTable, dtSchema);
        this.ViewState["Schema"] = dtSchema;

        if (ImportFromType.SelectedValue != "--Select--")
        {
            FunctionClassObj.ExecuteCommand("UPDATE Campaign_Master SET Status = 0 WHERE Campaign_Id = " + FunctionClassObj.StringToInt(ddlCampaign.SelectedValue));
            importData();

            FunctionClassObj.ExecuteCommand("UPDATE Campaign_Master SET Status = 1 WHERE Campaign_Id = " + FunctionClassObj.StringToInt(ddlCampaign.SelectedValue));
        }
    }

    /// <summary>
    /// Accepts month/day/year, keeping only the part before the first space. Example: '12/31/2023
    /// 10:00' gives parts 12, 31, 2023, and the DateTime built from them is valid, so it returns
    /// true. In '31/12/2023' the first part is read as the month, so the constructor throws and it
    /// returns false.
    /// </summary>
    public bool IsDate(String sDate)
    {
        string tmpDate = sDate;
        if (tmpDate.Trim() == "")
        {
            return false;
        }

        // Strip time part
        if (tmpDate.IndexOf(' ') > 0)
            tmpDate = tmpDate.Substring(0, tmpDate.IndexOf(' '));

        // Slipt the date, there be 3 part
        string[] TempArr = tmpDate.Split('/');
        // Anything other than exactly three slash-separated parts is rejected; for example,
        // '2023-12-31' gives one part.
        if (TempArr.GetLength(0) != 3)
        {
            return false;
        }

        bool dateOK = true;
        try
        {
            DateTime runDate = new DateTime(FunctionClassObj.StringToInt(TempArr[2]), FunctionClassObj.StringToInt(TempArr[0]), FunctionClassObj.StringToInt(TempArr[1]));
        }
        catch
        {
            dateOK = false;

        }
        return dateOK;
    }

    /// <summary>
    /// Rejoins the first three slash-separated parts. With exactly three parts the input comes back
    /// unchanged, time included; for example, '12/31/2023 10:00' stays as it is. With fewer than
    /// three parts the indexing throws, so it is only called after IsDate passes.
    /// </summary>
    public string ConvertMdy(string dmy)
    {
        if (dmy == "")
        {

            return dmy;
        }
        string[] parts = dmy.Split('/');
        string result = parts[0] + "/" + parts[1] + "/" + parts[2];
        return result;
    }

    /// <summary>
    /// Points the two links at the process and campaign pages with the selected ids.
    /// </summary>
    protected void BindExternalLinks()
    {
        ExternalLinkProcessName.NavigateUrl = "ProcessMaster.aspx?Id=" + FunctionClassObj.StringToInt(ddlProcessName.SelectedValue);
        ExternalLinkCampaignName.NavigateUrl = "CampignMaster.aspx?Id=" + FunctionClassObj.StringToInt(ddlCampaign.SelectedValue);
    }
    protected void ddlCampaign_SelectedIndexChanged1(object sender, EventArgs e)
    {
        BindExternalLinks();
    }

    #region DND Server API Calling

    /// <summary>
    /// Request body. Newtonsoft writes the property names as JSON keys, so the service receives
    /// email, apiKey and phoneNoList.
    /// </summary>
    public class APIRequest
    {
        public string email { get; set; }
        public string apiKey { get; set; }
        public List<string> phoneNoList { get; set; }
    }

    /// <summary>
    /// Status of one number returned by the service. st is turned into the SAN_DNC bit.
    /// </summary>
    public class PhoneNoStatu
    {
        public string no { get; set; }
        public string st { get; set; }
    }
    public class PhoneNo
    {
        public string no { get; set; }
    }

    /// <summary>
    /// Body parsed when the response contains 'Success'; phoneNoStatus lists the status of each
    /// number.
    /// </summary>
    public class APIResponseSucess
    {
        public string status { get; set; }
        public string msg { get; set; }                   //msg return with sucess or fail
        public List<PhoneNoStatu> phoneNoStatus { get; set; }
    }

    /// <summary>
    /// Body parsed for any other response; only msg is used.
    /// </summary>
    public class APIResponseFail
    {
        public string status { get; set; }
        public string msg { get; set; }                   //msg return with sucess or fail
    }

    /// <summary>
    /// Sends dt's Phone_No values to the DND API in one POST and applies the statuses returned:
    /// SAN_DNC on the master table and Do_Not_Call on mapping rows for the same numbers, across all
    /// files. response receives the service's msg and CntUpdate the count of master rows updated.
    /// They stay empty and 0 when no API key is set.
    /// </summary>
    public void FilterRecords(DataTable dt, out string response, out int CntUpdate)
    {
        DataTable dtCompanyMaster = FunctionClassObj.GetData("SELECT SAN_API_EMAIL_ID,SAN_API_KEY,SAN_DND_API FROM Company_Setup");
        // Reads the first Company_Setup row for the account and URL.
        string SAN_API_EMAIL_ID = dtCompanyMaster.Rows[0]["SAN_API_EMAIL_ID"].ToString();
        string SAN_API_KEY = dtCompanyMaster.Rows[0]["SAN_API_KEY"].ToString();
        string URL = dtCompanyMaster.Rows[0]["SAN_DND_API"].ToString();

        CntUpdate = 0;
        response = "";

        if (SAN_API_KEY != "")
        {

            var httpRequest = (HttpWebRequest)WebRequest.Create(URL);

            httpRequest.ContentType = "application/json";
            httpRequest.Method = "POST";
            // SecurityProtocol is process-wide, so this setting also applies to other outgoing
            // HTTPS calls in the application.
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            using (var streamWriter = new StreamWriter(httpRequest.GetRequestStream()))
            {
                APIRequest objAPIRequest = new APIRequest();

                objAPIRequest.apiKey = SAN_API_KEY;
                objAPIRequest.email = SAN_API_EMAIL_ID;
                // Only the Phone_No column is sent, one string per row.
                objAPIRequest.phoneNoList = dt.AsEnumerable().Select(row => row["Phone_No"].ToString()).ToList();

                string json = JsonConvert.SerializeObject(objAPIRequest);

                streamWriter.Write(json);
                streamWriter.Flush();
                streamWriter.Close();
            }

            var httpResponse = (HttpWebResponse)httpRequest.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                string strResponse = streamReader.ReadToEnd();
                // The body counts as success when it contains 'Success' anywhere. Otherwise it is
                // parsed as the failure shape.
                if (strResponse.Contains("Success"))
                {
                    APIResponseSucess obj = JsonConvert.DeserializeObject<APIResponseSucess>(strResponse);
                    response = obj.msg;

                    DataTable dt1 = new DataTable();

                    dt1.Columns.Add("Phone_No", typeof(string));
                    dt1.Columns.Add("SAN_DNC", typeof(bool));

                    // If a success body carries no phoneNoStatus list, this loop throws, and the
                    // error surfaces in importData's catch.
                    foreach (PhoneNoStatu phoneStatus in obj.phoneNoStatus)
                    {
                        DataRow drDataTable = dt1.NewRow();
                        drDataTable["Phone_No"] = phoneStatus.no;
                        drDataTable["SAN_DNC"] = FunctionClassObj.StringToBoolean(phoneStatus.st);
                        dt1.Rows.Add(drDataTable);
                    }

                    dt1.AcceptChanges();

                    using (SqlConnection destinationConnection = new SqlConnection(FunctionClassObj.GetConnectionString()))
                    {
                        destinationConnection.Open();

                        using (SqlCommand command = new SqlCommand())
                        {
                            command.Connection = destinationConnection;
                            // #TEMPDND is a session temp table, so creating it, bulk copying into
                            // it and both updates share this one open connection. The table is
                            // dropped when the connection closes.
                            command.CommandText = "CREATE TABLE #TEMPDND (Phone_No VARCHAR(16),SAN_DNC BIT)";
                            command.ExecuteNonQuery();

                            using (SqlBulkCopy sqlBulkCopy = new SqlBulkCopy(destinationConnection))
                            {
                                // No column mappings are set, so columns copy by position:
                                // Phone_No then SAN_DNC, matching the table's order.
                                sqlBulkCopy.DestinationTableName = "#TEMPDND";// name of your table which you wants to import the data                                

                                sqlBulkCopy.WriteToServer(dt1);
                            }


                            // COLLATE DATABASE_DEFAULT on both sides avoids a collation conflict
                            // between the tempdb table and the process table.
                            string updateString = "UPDATE PROCESS_" + ddlProcessName.SelectedValue + "_Master SET SAN_DNC=#TEMPDND.SAN_DNC FROM #TEMPDND WHERE " +
                               " #TEMPDND.phone_No  COLLATE DATABASE_DEFAULT =Process_" + ddlProcessName.SelectedValue + "_Master.Phone_No  COLLATE DATABASE_DEFAULT ";


                            command.CommandText = updateString;

                            CntUpdate = command.ExecuteNonQuery();

                            // Mapping rows follow their customer's master number, so each campaign
                            // and file entry of a matching number gets the returned status.
                            command.CommandText = "UPDATE CAMPAIGN_" + ddlProcessName.SelectedValue + "_MAPPING" + " SET Do_Not_Call=#TEMPDND.SAN_DNC " + " FROM #TEMPDND,Process_" + ddlProcessName.SelectedValue + "_Master WHERE " + " " +
                            "#TEMPDND.phone_No   COLLATE DATABASE_DEFAULT = Process_" + ddlProcessName.SelectedValue + "_Master.Phone_No COLLATE DATABASE_DEFAULT " +
                            " AND CAMPAIGN_"+ ddlProcessName.SelectedValue + "_MAPPING.Customer_Id = Process_" + ddlProcessName.SelectedValue + "_Master.Master_Id";

                            command.ExecuteNonQuery();

                        }


                    }
                }
                else
                {
                    APIResponseFail obj = JsonConvert.DeserializeObject<APIResponseFail>(strResponse);
                    response = obj.msg;

                }
            }
        }
    }

    #endregion
}
