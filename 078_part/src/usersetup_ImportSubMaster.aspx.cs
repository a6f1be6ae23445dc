/*
 * Imports rows from an uploaded .xls or .csv file into a per-sub-process table named "SubMaster"
 * plus the sub-process id. The user picks a process and sub-process, which loads the table's field
 * list into a schema table. The upload then adds the file's column names to that same table, row
 * by row, and the user maps columns in a grid. Between postbacks the schema lives in
 * Session["Schema"] and the file contents in Session["dataFile"]; each handler reloads the schema,
 * changes it, and stores it back. Saving converts every file row, checks key columns and phone
 * numbers, and sends all inserts as one SQL transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.IO;

public partial class ImportSubMaster : MyDataPage
{
    /// <summary>
    /// Holds only the current request's copy of Session["Schema"]. Each row pairs one table field
    /// (tableFieldName, Field_Type, Field_Length) with one file column (fileFieldName), plus the
    /// "True"/"False" flags NoMapping and dataFilter.
    /// </summary>
    DataTable dtSchema = new DataTable();
    DataRow dr;

    protected void Page_Load(object sender, EventArgs e)
    {
        ShowError.Visible = false;
        ShowMessage.Visible = false;
        uploadedmsg.Text = "";
        // The schema table is created once, on the first GET. Later postbacks rely on
        // Session["Schema"] already existing.
        if (!IsPostBack)
        {
            IsAuthenticatedUser(Path.GetFileName(Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]),ref lblAddRight,ref lblEditRight,ref lblDelRight);
            // Lists only active processes whose ids appear in the comma-separated
            // Session["UserProcessId"] value, which is placed directly inside the IN clause.
            FunctionClassObj.BindDropDown(ref ddlProcessName, "SELECT Pid,Process_Name FROM Process WHERE Process_Status = 'True' AND Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ") ORDER BY  Process_Name");
            
            dtSchema.Columns.Add("NoMapping");
            dtSchema.Columns.Add("Field_Type");
            dtSchema.Columns.Add("tableFieldName");
            dtSchema.Columns.Add("fileFieldName");
            dtSchema.Columns.Add("Field_Length");
            dtSchema.Columns.Add("dataFilter");
            Session["Schema"] = dtSchema;
        }
        // Runs on every request, postbacks included, so this lookup is made each time.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
    }

    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlProcessName.SelectedValue != "--Select--")
        {
            // Fills the sub-process list for the chosen process only, keyed by Spid.
            FunctionClassObj.BindDropDown(ref ddlSubName, "SELECT Spid,Process_Sub_Name FROM Process_Sub_Master WHERE Pid = " + ddlProcessName.SelectedValue);
        }
    }

    protected void ddlSubName_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlSubName.SelectedValue != "--Select--")
        {
            // Shows the same table name that importData builds to read columns and insert rows.
            Label6.Text = "SubMaster" + ddlSubName.SelectedValue;
            dtSchema = (DataTable)Session["Schema"];
            dtTemp = FunctionClassObj.GetData("SELECT Field_Name,Field_Length,Field_Type FROM Sub_Master_Details WHERE Psid = " + ddlSubName.SelectedValue);
            // The extra Phone_No row has no Field_Type, so its type reads as an empty string. It
            // therefore takes the generic branch below, which copies its length of 16, and
            // importData later treats it as text.
            dr = dtTemp.NewRow();
            dr["Field_Name"] = "Phone_No";
            dr["Field_Length"] = 16;
            dtTemp.Rows.Add(dr);

            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                // Existing schema rows are reused by position, so file column names already loaded
                // by an upload stay in place when the sub-process changes.
                if (i < dtSchema.Rows.Count)
                {
                    // Only ordinary fields get a Field_Length. Phone No and Date Time rows get
                    // just the name, because importData validates them by type rather than
                    // truncating them.
                    if (dtTemp.Rows[i]["Field_Type"].ToString() != "Phone No" && dtTemp.Rows[i]["Field_Type"].ToString() != "Date Time")
                    {
                        dtSchema.Rows[i]["tableFieldName"] = dtTemp.Rows[i]["Field_Name"].ToString();
                        dtSchema.Rows[i]["Field_Length"] = dtTemp.Rows[i]["Field_Length"].ToString();
                    }
                    else if (dtTemp.Rows[i]["Field_Type"].ToString() == "Phone No")
                    {
                        dtSchema.Rows[i]["tableFieldName"] = dtTemp.Rows[i]["Field_Name"].ToString();
                    }
                    else if (dtTemp.Rows[i]["Field_Type"].ToString() == "Date Time")
                    {
                        dtSchema.Rows[i]["tableFieldName"] = dtTemp.Rows[i]["Field_Name"].ToString();
                    }

                    dtSchema.Rows[i]["Field_Type"] = dtTemp.Rows[i]["Field_Type"].ToString();
                }
                else
                {
                    dr = dtSchema.NewRow();
                    if (dtTemp.Rows[i]["Field_Type"].ToString() != "Phone No" && dtTemp.Rows[i]["Field_Type"].ToString() != "Date Time")
                    {
                        dr["tableFieldName"] = dtTemp.Rows[i]["Field_Name"].ToString();
                        dr["Field_Length"] = dtTemp.Rows[i]["Field_Length"].ToString();
                    }
                    else if (dtTemp.Rows[i]["Field_Type"].ToString() == "Phone No")
                    {
                        dr["tableFieldName"] = dtTemp.Rows[i]["Field_Name"].ToString();
                    }
                    else if (dtTemp.Rows[i]["Field_Type"].ToString() == "Date Time")
                    {
                        dr["tableFieldName"] = dtTemp.Rows[i]["Field_Name"].ToString();
                    }

                    dr["Field_Type"] = dtTemp.Rows[i]["Field_Type"].ToString();
                    dtSchema.Rows.Add(dr);
                }
            }
            // Leftover rows from a longer earlier schema lose their table field but keep their
            // file column. Example: 3 fields plus Phone_No gives 4 rows; if 6 rows existed, rows 4
            // and 5 are blanked, and importData drops them because tableFieldName is empty.
            for (int i = dtTemp.Rows.Count; i < dtSchema.Rows.Count; i++)
            {
                dtSchema.Rows[i]["tableFieldName"] = "";
                dtSchema.Rows[i]["Field_Type"] = "";
                dtSchema.Rows[i]["Field_Length"] = "";
            }
            gvDatabaseTable.DataSource = dtSchema;
            gvDatabaseTable.DataBind();

            Session["Schema"] = dtSchema;
        }
    }

    protected void ImportFromType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Any other selection does not open the upload popup.
        if (ImportFromType.SelectedValue == ".xls" || ImportFromType.SelectedValue == ".csv")
        {
            ModalPopupExtender1.Show();
        }
    }

    protected void btnUploadOk_Click(object sender, EventArgs e)
    {
     
        // The extension must equal the selected value exactly, including case, so "DATA.XLS" does
        // not match ".xls". If no file was sent or the extension differs, nothing happens and no
        // message is shown.
        if (FileToUpload.HasFile && Path.GetExtension(FileToUpload.PostedFile.FileName) == ImportFromType.SelectedValue)
        {            
            DateTime dtime = System.DateTime.Now;
            string time = dtime.ToString();
            string debug = Path.GetFileName(FileToUpload.PostedFile.FileName);
            String strfilename;
            // The file is stored under a timestamp-based name plus the original extension; the
            // uploaded file name is not used on disk.
            strfilename = System.DateTime.Now.ToString("yyMMddmmssffff") + Path.GetExtension(FileToUpload.PostedFile.FileName);
            String strMapPath = Server.MapPath("~/temp");            
            FileToUpload.SaveAs(strMapPath + "\\" + strfilename);

            String connectionString;
            String selectCommandText;
            if (ImportFromType.SelectedValue == ".xls")
            {
                // Jet reads only the sheet named Sheet1. HDR=Yes makes its first row the column
                // names.
                connectionString = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + strMapPath + "\\" + strfilename + ";Mode=12;Extended Properties='Excel 8.0;HDR=Yes'";
                selectCommandText = "select * from [Sheet1$]";
            }
            else
            {
                // For text files, Jet treats the folder as the database and each file in it as a
                // table. That is why the query below selects from the file name.
                connectionString = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + "" + strMapPath + ";Extended Properties='text;HDR=Yes'";
                selectCommandText = "select * from " + strfilename + "";
            }

            OleDbConnection oConn = new System.Data.OleDb.OleDbConnection(connectionString);
            
            OleDbCommand oCmd = new System.Data.OleDb.OleDbCommand(selectCommandText, oConn);
            OleDbDataAdapter myData = new System.Data.OleDb.OleDbDataAdapter(selectCommandText, oConn);
            DataTable dtmyData = new DataTable();

            oConn.Open();
            try
            {

                // The whole file is kept in session because importData runs on a later postback,
                // after the temporary file has been deleted.
                myData.Fill(dtmyData);
                Session["dataFile"] = dtmyData;

                dtSchema = (DataTable)Session["Schema"];

                // File columns are matched to schema rows by position. Example: 5 file columns
                // against 3 schema rows fills rows 0 to 2 and adds two rows that have only a
                // fileFieldName; importData drops those unless they get mapped to a table field.
                for (int i = 0; i < dtmyData.Columns.Count; i++)
                {
                    if (i < dtSchema.Rows.Count)
                        dtSchema.Rows[i]["fileFieldName"] = dtmyData.Columns[i].ColumnName.ToString();
                    else
                    {
                        dr = dtSchema.NewRow();
                        dr["fileFieldName"] = dtmyData.Columns[i].ColumnName.ToString();
                        dtSchema.Rows.Add(dr);
                    }
                }

                gvDatabaseTable.DataSource = dtSchema;
                gvDatabaseTable.DataBind();
                Session["Schema"] = dtSchema;
            }
            catch (Exception ex)
            {
                ShowError.Visible = true;
                ErrorMessage.Text = "Error :" + ex.Message;
                // The finally block still runs after this return, so the connection is closed and
                // the file is removed.
                return;
            }
            finally
            {
                oConn.Close();
                oConn.Dispose();
                // Once the finally block runs, the uploaded data exists only in
                // Session["dataFile"].
                if (File.Exists(strMapPath + "\\" + strfilename))
                    File.Delete(strMapPath + "\\" + strfilename);
            }
        }
    }

    protected void btnUploadCancel_Click(object sender, EventArgs e)
    {
        // Copies the grid's current choices into the schema through UpdateDtWithGridView and saves
        // the result back to session.
        dtSchema = (DataTable)Session["Schema"];
        UpdateDtWithGridView(gvDatabaseTable, dtSchema);
        Session["Schema"] = dtSchema;
    }
    
    /// <summary>
    /// Depends on Session["Schema"] holding the mapping from the grid and on Session["dataFile"]
    /// holding the parsed file. Any validation failure sets the error label and returns before any
    /// SQL is sent.
    /// </summary>
    protected void importData()
    {
        try
        {
            dtSchema = (DataTable)Session["Schema"];

            // remove rows marked as no mapping or without a table field
            for (int i = dtSchema.Rows.Count - 1; i >= 0; i--)
            {
                // The loop runs backwards so that RemoveAt does not shift rows that have not been
                // visited yet. These removals are saved to session below, so they stay removed
                // even if the import later fails.
                if (dtSchema.Rows[i]["NoMapping"].ToString() == "True" || dtSchema.Rows[i]["tableFieldName"].ToString() == string.Empty)
                {
                    dtSchema.Rows.RemoveAt(i);
                    dtSchema.AcceptChanges();
                }
            }

            Session["Schema"] = dtSchema;
            gvDatabaseTable.DataSource = dtSchema;
            gvDatabaseTable.DataBind();

            string tablename = "SubMaster" + ddlSubName.SelectedValue;
            // The condition matches no rows, so this query returns only the target table's column
            // structure.
            DataTable dtData = FunctionClassObj.GetData(" SELECT * FROM " + tablename + " WHERE 1 !=  1 ");

            int totalColumn = 0;
            for (int i = 0; i < dtSchema.Rows.Count; i++)
            {
                if (dtSchema.Rows[i]["dataFilter"].ToString() == "True")
                    totalColumn += 1;
            }

            // Array size is the number of rows marked as filters. The loop below fills the array
            // from its last slot to its first: with two flagged rows, the first goes to key[1] and
            // the second to key[0].
            DataColumn[] key = new DataColumn[totalColumn];

            for (int i = 0; i < dtSchema.Rows.Count; i++)
            {
                if (dtSchema.Rows[i]["dataFilter"].ToString() == "True" && totalColumn > 0)
                {
                    key[totalColumn - 1] = dtData.Columns[dtSchema.Rows[i]["tableFieldName"].ToString()];
                    totalColumn -= 1;
                }
            }
            // With a key set, a file row that repeats an earlier row's values in all filter
            // columns makes Rows.Add throw. The outer catch then shows that error and nothing is
            // written. An empty key array leaves the table without a constraint.
            dtData.PrimaryKey = key;

            DataTable dtmyData = (DataTable)Session["dataFile"];

            for (int z = 0; z < dtmyData.Rows.Count; z++)
            {
                // A 1-based row number used in error messages; it counts data rows in the file,
                // not counting the header row.
                int realRowNo=z+1;
                DataRow datarow;                
                datarow = dtData.NewRow();

                for (int i = 0; i < dtSchema.Rows.Count; i++)
                {
                    // Apostrophes and semicolons are stripped from the value. The Decimal and Bool
                    // branches below convert the raw cell instead of this stripped string, and use
                    // the stripped string only to test for emptiness.
                    string str = dtmyData.Rows[z][dtSchema.Rows[i]["fileFieldName"].ToString()].ToString().Replace("'", "").Replace(";", "");
                    int length = FunctionClassObj.StringToInt(dtSchema.Rows[i]["Field_Length"].ToString());
                    if (str != string.Empty)
                    {
                        if (dtSchema.Rows[i]["Field_Type"].ToString() == "Decimal")
                        {
                            datarow[dtSchema.Rows[i]["tableFieldName"].ToString()] = FunctionClassObj.StringToDecimal(dtmyData.Rows[z][dtSchema.Rows[i]["fileFieldName"].ToString()].ToString()).ToString();
                        }
                        else if (dtSchema.Rows[i]["Field_Type"].ToString() == "Bool")
                        {
                            datarow[dtSchema.Rows[i]["tableFieldName"].ToString()] = FunctionClassObj.StringToBool(dtmyData.Rows[z][dtSchema.Rows[i]["fileFieldName"].ToString()].ToString()).ToString();
                        }
                        else 
                        {
                            if (dtSchema.Rows[i]["Field_Type"].ToString() == "Phone No")
                            {
                                // A phone value is kept, unchanged, only if StringToPhoneNo
                                // returns something non-empty and the raw string is at most 16
                                // characters.
                                if (FunctionClassObj.StringToPhoneNo(str) != string.Empty)
                                {
                                    if (str.Length <= 16)
                                    {
                                        datarow[dtSchema.Rows[i]["tableFieldName"].ToString()] = str;                                        
                                    }
                                    else 
                                    {
                                        ShowError.Visible = true;
                                        ErrorMessage.Text = "Error : " + dtSchema.Rows[i]["tableFieldName"].ToString() + " in Row no. " + realRowNo + " can not be more than 16 charcters.(not a valid phone no)";
                                        return;
                                    }
                                }
                                else
                                {
                                    // An unreadable phone becomes NULL in any phone column except
                                    // Phone_No. In Phone_No it stops the whole import.
                                    if (dtSchema.Rows[i]["tableFieldName"].ToString() != "Phone_No")
                                    {
                                        datarow[dtSchema.Rows[i]["tableFieldName"].ToString()] = DBNull.Value;
                                    }
                                    else
                                    {
                                        ShowError.Visible = true;
                                        ErrorMessage.Text = "Error : " + dtSchema.Rows[i]["tableFieldName"].ToString() + " in Row no. " + realRowNo + " is not in valid format.(not a valid phone no)";
                                        return;
                                    }
                                }
                            }
                            else if (dtSchema.Rows[i]["Field_Type"].ToString() == "Date Time")
                            {
                                // Unreadable dates are stored as NULL rather than reported as
                                // errors.
                                if (FunctionClassObj.IsDate(str))
                                {
                                    datarow[dtSchema.Rows[i]["tableFieldName"].ToString()] = FunctionClassObj.ConvertMdy(str);
                                }
                                else
                                {
                                    datarow[dtSchema.Rows[i]["tableFieldName"].ToString()] = DBNull.Value;
                                }
                            }
                            else
                            {
                                // Text is cut to the field's length. Example: length 5 and
                                // "Mumbai12" gives "Mumba".
                                if (length >= str.Length)
                                    datarow[dtSchema.Rows[i]["tableFieldName"].ToString()] = str;
                                else
                                    datarow[dtSchema.Rows[i]["tableFieldName"].ToString()] = str.Substring(0, length);
                            }
                        }
                    }
                    else
                    {
                        // An empty cell, including one that was empty after stripping, is stored
                        // as NULL whatever its type.
                        datarow[dtSchema.Rows[i]["tableFieldName"].ToString()] = DBNull.Value;
                    }
                }

                dtData.Rows.Add(datarow);
            }
            int counter=0;
            foreach (DataRow row in dtData.Rows)
            {
                counter+=1;
                // This second pass checks the Phone_No column of every built row: at most 16
                // characters, and only digits and hyphens. An empty or NULL value passes both
                // checks; "98-765 4321" fails because of the space.
                string strPhoneNo=row["Phone_No"].ToString();
                if (strPhoneNo.Length > 16)
                {

                    ShowError.Visible = true;
                    ErrorMessage.Text = "Error : Row no. " + counter+" phone no. "+strPhoneNo+ " can not be more than 16 charcters";
                    return;
                }
                foreach (Char c in strPhoneNo)
                {
                    if (!((c >= '0' && c <= '9') || c == '-'))
                    {
                        ShowError.Visible = true;
                        ErrorMessage.Text = "Error : Row no. " + counter+" phone no. "+strPhoneNo+ " is not in valid format";
                        return;
                    }

                }
  
               
            }


            // With XACT_ABORT ON, any failing statement rolls back the whole batch. The optional
            // delete and every insert therefore succeed or fail together.
            String strSQL = "SET XACT_ABORT ON; BEGIN TRAN; ";
            if (chkDelete.Checked == true)
            {
                // The existing rows are deleted inside the same transaction, so a failed insert
                // leaves them in place.
                strSQL += " DELETE FROM " + tablename + "; ";
            }
            for (int i = 0; i < dtData.Rows.Count; i++)
            {
                strSQL += " INSERT INTO " + tablename + " (";

                // Every INSERT lists the schema's table fields in the same order, and the values
                // below follow that order.
                for (int j = 0; j < dtSchema.Rows.Count; j++)
                {
                    strSQL += dtSchema.Rows[j]["tableFieldName"].ToString();

                    if (j < dtSchema.Rows.Count - 1)
                        strSQL += ",";
                }
                strSQL += ") VALUES(";

                for (int j = 0; j < dtSchema.Rows.Count; j++)
                {
                    // NULL and empty strings both become SQL NULL, because DBNull converts to an
                    // empty string. Example: fields Name and City with values "A1" and empty give
                    // VALUES('A1',NULL ).
                    if (dtData.Rows[i][dtSchema.Rows[j]["tableFieldName"].ToString()].ToString() == string.Empty)
                    {
                        strSQL += "NULL";
                    }
                    else
                    {
                        strSQL += "'" + dtData.Rows[i][dtSchema.Rows[j]["tableFieldName"].ToString()].ToString() + "'";
                    }

                    if (j < dtSchema.Rows.Count - 1)
                        strSQL += ",";
                }
                strSQL += " ); ";
            }
            strSQL += " COMMIT TRAN;";
            // The whole import is sent to the database as a single command.
            FunctionClassObj.ExecuteCommand(strSQL);
            chkDelete.Checked = false;

            ShowError.Visible = true;
            // The success count is shown in the error panel, because that is the label this page
            // uses for messages.
            ErrorMessage.Text = dtData.Rows.Count + " Records imported Succesfully!!";
            // reset clears the schema in session. A new sub-process selection and a new upload are
            // needed before the next import.
            reset();
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }

    protected void ddlFieldsName_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Records a change of file column in the grid so later postbacks see it.
        dtSchema = (DataTable)Session["Schema"];
        UpdateDtWithGridView(gvDatabaseTable, dtSchema);
        Session["Schema"] = dtSchema;
    }

    /// <summary>
    /// Records a change to a key (filter) checkbox so importData can build the primary key.
    /// </summary>
    protected void dataFilter_CheckedChanged(object sender, EventArgs e)
    {
        dtSchema = (DataTable)Session["Schema"];
        UpdateDtWithGridView(gvDatabaseTable, dtSchema);
        Session["Schema"] = dtSchema;
    }

    protected void gvDatabaseTable_RowDataBound(
      object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {

            DropDownList ddlFilesFields = (DropDownList)(e.Row.FindControl("fileFieldName"));
            if (ddlFilesFields != null)
            {
                

                // This reads the dtSchema field rather than the grid's data source. Every DataBind
                // in this page assigns dtSchema first, so both refer to the same table. Each row's
                // list offers the fileFieldName of every schema row.
                ddlFilesFields.DataSource = dtSchema;
                ddlFilesFields.DataTextField = "fileFieldName";
                ddlFilesFields.DataValueField = "fileFieldName";
                ddlFilesFields.DataBind();
                try
                {
                    // Setting a value that is not in the list throws. The fallback then selects
                    // "No Mapping" instead.
                    ddlFilesFields.SelectedValue = dtSchema.Rows[e.Row.RowIndex]["fileFieldName"].ToString();
                }
                catch
                {
                    ddlFilesFields.SelectedValue = "No Mapping";
                }
            }

            CheckBox dataFilter = (CheckBox)(e.Row.FindControl("dataFilter"));
            if (dataFilter != null)
            {
                // Flags are stored as the strings "True"/"False", so only an exact "True" checks
                // the box.
                if (dtSchema.Rows[e.Row.RowIndex]["dataFilter"].ToString() == "True")
                {
                    dataFilter.Checked = true;
                }
              
            }
            CheckBox NomappingColumn = (CheckBox)(e.Row.FindControl("NoMapping"));
            if (NomappingColumn != null)
            {
                if (dtSchema.Rows[e.Row.RowIndex]["NoMapping"].ToString() == "True")
                {
                    NomappingColumn.Checked = true;
                }

            }
        }
    }

    protected void gvDatabaseTable_RowDeleting(
       object sender, GridViewDeleteEventArgs e)
    {
    }

    protected void reset()
    {
        try
        {
            // Any value missing from its list makes the assignment throw; the catch below then
            // shows the error.
            ImportFromType.SelectedValue = "0";
            ddlProcessName.SelectedValue = "--Select--";
            ddlSubName.SelectedValue = "--Select--";
            dtSchema = (DataTable)Session["Schema"];
            // Clearing the table also empties Session["Schema"], because both refer to the same
            // table object.
            dtSchema.Rows.Clear();
            gvDatabaseTable.DataSource = dtSchema;
            gvDatabaseTable.DataBind();
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }

    }

    public void DisplayErrorMessage(string msg)
    {
        // Uses the same panel and "Error : " prefix as the messages set inside this page.
        ShowError.Visible = true;
        ErrorMessage.Text = "Error : " + msg;
    }

    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {        
        // The grid's edits must be copied into the schema before importData reads
        // Session["Schema"]; otherwise the import would use the previous mapping.
        dtSchema = (DataTable)Session["Schema"];
        UpdateDtWithGridView(gvDatabaseTable, dtSchema);
        Session["Schema"] = dtSchema;
        importData();

    }

    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        // Clears the selections and the schema. Session["dataFile"] is not cleared here.
        reset();
    }
}
