/*
 * Imports the rows of an uploaded Excel or CSV file into a per-process master table, and can also
 * link each imported phone number to a chosen campaign. Choosing a process fills a mapping schema
 * with that process's fields. Uploading a file reads it through OLE DB, records it in File_Master
 * and pre-matches file columns to schema rows by name. Saving copies the grid's mapping back into
 * the schema, then importData cleans and converts the rows and sends them as batched T-SQL
 * transactions. The schema and file column list live in ViewState between postbacks; the file rows
 * and the duplicate rows live in Session.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Xml;

public partial class ImportMaster : MyDataPage
{
    /// <summary>
    /// One row per target field, with the columns added in Page_Load. Each handler reloads it from
    /// ViewState["Schema"] because instance fields are rebuilt on every postback, and handlers that
    /// change it store it back.
    /// </summary>
    DataTable dtSchema = new DataTable();
    /// <summary>
    /// One row per column of the uploaded file, holding the lowercased column name in "valueField".
    /// It is the item source for each grid row's file-column dropdown.
    /// </summary>
    DataTable dtFileFields = new DataTable();
    /// <summary>
    /// Shared scratch row, reused by several methods to build rows before adding them.
    /// </summary>
    DataRow dr;
    protected void Page_Load(object sender, EventArgs e)
    {
        // The message panels and the duplicate link are hidden on every request, so they show only
        // on the request that turned them on.
        ShowError.Visible = false;
        ShowMessage.Visible = false;
        LinkButton2.Visible = false;
        if (!IsPostBack)
        {
            string pageName = Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath);
            string fileName=Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath);
            IsAuthenticatedUser(pageName,fileName , Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            // Only active processes for which this user has the Import_Data right are listed.
            FunctionClassObj.BindDropDown(ref ddlProcessName, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE "+
                                                              " Process.Process_Status = 1 AND User_Id = '" + Convert.ToInt32(Session["UserID"]) +"' AND Import_Data = 'True' ORDER BY Process_Name");
            FunctionClassObj.BindDropDown(ref Branch_Name,"SELECT Branch_Id,Branch_Name FROM Branch_Master ORDER BY Branch_Name");
            // The schema columns are looked up by these names in importData, in RowDataBound and
            // in the upload handler; the upload handler also reads tableFieldName by position
            // (index 1), so the order matters.
            dtSchema.Columns.Add("NoMapping");
            dtSchema.Columns.Add("tableFieldName");
            dtSchema.Columns.Add("fileFieldName");
            dtSchema.Columns.Add("constantValue");
            dtSchema.Columns.Add("Field_Type");
            dtSchema.Columns.Add("Field_Length");
            dtSchema.Columns.Add("dataFilter");
            dtFileFields.Columns.Add("valueField");
            // Both tables start empty and are stored so later postbacks can restore them.
            ViewState["Schema"] = dtSchema;
            ViewState["FileFields"] = dtFileFields;            
        }
        // Runs on every request, postbacks included.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
    }        
    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            if (ddlProcessName.SelectedValue != "--Select--")
            {
                // Holds the target table name, built the same way as tableValue in importData.
                processname.Text = "Process_" + ddlProcessName.SelectedValue + "_Master";
                // Lists only the campaigns of this process with Status = 0.
                FunctionClassObj.BindDropDown(ref ddlCampaign, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id = " + ddlProcessName.SelectedValue +" AND Status = 0 ORDER BY Campaign_Name");
                dtSchema = (DataTable)ViewState["Schema"];                
                // I-Frame fields are excluded because they hold no importable value.
                dtTemp=FunctionClassObj.GetData("SELECT Field_Name,Field_Length,Field_Type FROM Process_Master WHERE Pid = " + ddlProcessName.SelectedValue+ " AND Field_Type <> 'I-Frame'");
                // Three fixed fields are added after the process fields, so phone_no, agent_name
                // and branch_id always appear in the mapping grid.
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
                dr["Field_Name"] = "branch_id";
                dr["Field_Length"] = 30;
                dr["Field_Type"] = "Decimal";
                dtTemp.Rows.Add(dr);
                // Schema rows are reused by position. Each existing row gets a new tableFieldName,
                // Field_Length and Field_Type, but its mapping columns (fileFieldName, NoMapping,
                // constantValue, dataFilter) are not reset. Rows beyond the current count are
                // appended.
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    if (i < dtSchema.Rows.Count)
                    {
                        if (dtTemp.Rows[i]["Field_Type"].ToString() != "Phone No" && dtTemp.Rows[i]["Field_Type"].ToString() != "Date Time")
                        {
                            // Field names are lowercased so they match the lowercased file column
                            // names kept by the upload handler.
                            dtSchema.Rows[i]["tableFieldName"] = dtTemp.Rows[i]["Field_Name"].ToString().ToLower();
                            dtSchema.Rows[i]["Field_Length"] = dtTemp.Rows[i]["Field_Length"].ToString();
                        }
                        else if (dtTemp.Rows[i]["Field_Type"].ToString() == "Phone No")
                        {
                            dtSchema.Rows[i]["tableFieldName"] = dtTemp.Rows[i]["Field_Name"].ToString().ToLower();
                            // Phone fields get a length of 16, the same limit importData enforces
                            // after stripping leading zeros.
                            dtSchema.Rows[i]["Field_Length"] = 16;
                        }
                        else if (dtTemp.Rows[i]["Field_Type"].ToString() == "Date Time")
                        {
                            dtSchema.Rows[i]["tableFieldName"] = dtTemp.Rows[i]["Field_Name"].ToString().ToLower();
                            dtSchema.Rows[i]["Field_Length"] = 19;
                        }
                        dtSchema.Rows[i]["Field_Type"] = dtTemp.Rows[i]["Field_Type"].ToString();
                    }
                    else
                    {                        
                        dr= dtSchema.NewRow();
                        if (dtTemp.Rows[i]["Field_Type"].ToString() != "Phone No" && dtTemp.Rows[i]["Field_Type"].ToString() != "Date Time")
                        {
                            dr["tableFieldName"] = dtTemp.Rows[i]["Field_Name"].ToString().ToLower();
                            dr["Field_Length"] = dtTemp.Rows[i]["Field_Length"].ToString();
                        }
                        else if (dtTemp.Rows[i]["Field_Type"].ToString() == "Phone No")
                        {
                            dr["tableFieldName"] = dtTemp.Rows[i]["Field_Name"].ToString().ToLower();
                            dr["Field_Length"] = 16;
                        }
                        else if (dtTemp.Rows[i]["Field_Type"].ToString() == "Date Time")
                        {
                            dr["tableFieldName"] = dtTemp.Rows[i]["Field_Name"].ToString().ToLower();
                            dr["Field_Length"] = 25;
                        }
                        dr["Field_Type"] = dtTemp.Rows[i]["Field_Type"].ToString();                        
                        dtSchema.Rows.Add(dr);                        
                    }                    
                }
                // Rebinding fires gvDatabaseTable_RowDataBound for each row, and that handler
                // reads dtSchema by row index, so dtSchema must already hold this table.
                gvDatabaseTable.DataSource = dtSchema;
                gvDatabaseTable.DataBind();
                ViewState["Schema"] = dtSchema;
            }
        }
        catch (Exception ex)
        {
            // Errors are shown in the page's error panel rather than thrown.
            DisplayError(ex.Message);
        }
    }
    protected void ddlCampaign_SelectedIndexChanged(object sender, EventArgs e)
    {}
    protected void ImportFromType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The upload popup opens only for the ".xls" and ".csv" options of this list. The upload
        // handler itself also accepts ".xlsx".
        if (ImportFromType.SelectedValue == ".xls" || ImportFromType.SelectedValue == ".csv")
        {
            ModalPopupExtender1.Show();
        }
    }
    protected void btnUploadOk_Click(object sender, EventArgs e)
    {
        try
        {
            if (FileToUpload.HasFile)
            {
                // The extension is lowercased, so a name such as DATA.XLS passes the check below.
                String FileExtension = Path.GetExtension(FileToUpload.PostedFile.FileName).ToLower();
                OleDbConnection Econ = new OleDbConnection();
                if (FileExtension == ".xls" || FileExtension == ".xlsx" || FileExtension == ".csv")
                {
                    // Apostrophes are removed because the name is placed inside quoted SQL
                    // literals here, in importData and in the import log.
                    lblFileName.Text = Path.GetFileName(FileToUpload.PostedFile.FileName).Replace("'","");
                    String Query;
                    // Upsert on file name. If the name is already in File_Master, its Updated_On
                    // is refreshed, Mark_for_Deletion is cleared and its existing File_Id is
                    // returned; otherwise a row is inserted and Scope_Identity returns the new id.
                    // importData uses this id as File_Id in Campaign_Mapping.
                    Query = " IF((SELECT Count(File_Id) FROM File_Master WHERE File_Name = '" + lblFileName.Text + "') > 0)"+
                            " BEGIN" +
                            "    UPDATE File_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + lblFileName.Text + "'" +
                            "   SELECT File_Id FROM File_Master WHERE File_Name = '" + lblFileName.Text + "'" +
                            "  END" +
                            "  ELSE" +
                            "    BEGIN" +
                            "     INSERT INTO File_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + lblFileName.Text + "',GETDATE(),0,0)" +
                            "    SELECT Scope_Identity()" +
                            "   END";
                    lblFile_Id.Text = FunctionClassObj.ExecuteScalarString(Query);
                    // This one timestamp becomes SAN_InsertDate on every row inserted or updated
                    // by this import.
                    lblInsertDate.Text = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
                    String newFileName;
                    String serverMapPath;
                    String ConStr;
                    String sTableName = string.Empty;

                    // The format holds a two-digit year, month, day, minutes, seconds and four
                    // fractional digits, with no hour. The name only has to be unique in the temp
                    // folder while the upload is handled, because the file is deleted in the
                    // finally block.
                    newFileName = DateTime.Now.ToString("yyMMddmmssffff") + FileExtension;
                    serverMapPath = Server.MapPath("~\\temp");
                    FileToUpload.SaveAs(serverMapPath + "\\" + newFileName);
                    try
                    {
                        if (FileExtension == ".xls")
                        {
                            // Jet reads .xls files. HDR=Yes makes the first sheet row the column
                            // names.
                            ConStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + serverMapPath + "\\" + newFileName + ";Mode=12;Extended Properties='Excel 8.0;HDR=Yes'";
                            Econ = new OleDbConnection(ConStr);                           
                            Econ.Open();
                            // The provider's table list is read, and the first entry's TABLE_NAME
                            // (a sheet or named range) becomes the table that is selected.
                            DataTable dt = Econ.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);                            
                            Econ.Close();
                            sTableName = "SELECT * FROM [" + dt.Rows[0]["TABLE_NAME"].ToString() + "]";
                        }
                        else if (FileExtension == ".xlsx")
                        {                            
                            // .xlsx needs the ACE provider. The sheet is chosen the same way as
                            // for .xls.
                            ConStr ="Provider=Microsoft.ACE.OLEDB.12.0;Data Source="+serverMapPath + "\\" + newFileName + ";Extended Properties='Excel 12.0 Xml;HDR=YES'";
                            Econ = new OleDbConnection(ConStr);
                            Econ.Open();
                            DataTable dt = Econ.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                            Econ.Close();
                            sTableName = "SELECT * FROM [" + dt.Rows[0]["TABLE_NAME"].ToString() + "]";
                        }
                        else
                        {
                            // The Jet text driver treats the folder as the database and each file
                            // as a table, so Data Source is the temp folder and the query names
                            // the file.
                            ConStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + serverMapPath + ";Extended Properties='text;HDR=Yes'";
                            sTableName = "SELECT * FROM " + newFileName;
                        }

                        // A fresh connection is used for the data read. For Excel files the schema
                        // connection above was already closed.
                        Econ = new OleDbConnection(ConStr);
                        OleDbCommand Ecom = new OleDbCommand(sTableName, Econ);
                        OleDbDataAdapter Eda = new OleDbDataAdapter(sTableName, Econ);
                        
                        DataTable ds = new DataTable();                        
                        Econ.Open();
                        Eda.Fill(ds);
                        // The whole file is kept in Session so importData can read it on the later
                        // save postback.
                        Session["dataFile"] = ds;
                        dtSchema = (DataTable)ViewState["Schema"];
                        dtFileFields = (DataTable)ViewState["FileFields"];
                        // Clears the columns of any earlier upload before this file's columns are
                        // added.
                        dtFileFields.Rows.Clear();
                        bool isPhoneNoPresent = false;
                        // A column named phone_no, in any letter case, is required. Without it the
                        // schema keeps its mapping and the dropdown list stays empty.
                        for (int i = 0; i < ds.Columns.Count; i++)
                        {
                            if (ds.Columns[i].ColumnName.ToString().ToLower() == "phone_no")
                            {
                                isPhoneNoPresent = true;                                
                                break;
                            }
                        }
                        if (isPhoneNoPresent)
                        {
                            // Each schema row whose tableFieldName equals a file column name,
                            // ignoring case, is pre-mapped to that column. For example, a schema
                            // field "city" and a file column "City" give fileFieldName "city".
                            for (int i = 0; i < dtSchema.Rows.Count; i++)
                            {
                                for (int j = 0; j < ds.Columns.Count; j++)
                                {
                                    if (dtSchema.Rows[i][1].ToString().ToLower() == ds.Columns[j].ColumnName.ToString().ToLower())
                                    {
                                        dtSchema.Rows[i]["fileFieldName"] = ds.Columns[j].ColumnName.ToString().ToLower();
                                        break;
                                    }
                                }
                            }
                            for (int i = 0; i < ds.Columns.Count; i++)
                            {
                                dr = dtFileFields.NewRow();
                                dr[0] = ds.Columns[i].ColumnName.ToString().ToLower();
                                dtFileFields.Rows.Add(dr);
                            }
                        }
                        else
                        {
                            DisplayError("Field Phone_No not found in Excel file.");
                        }
                        // The grid is rebound even when phone_no is missing, so it shows the
                        // schema with an empty column list.
                        gvDatabaseTable.DataSource = dtSchema;
                        gvDatabaseTable.DataBind();
                        ViewState["FileFields"] = dtFileFields;
                        ViewState["Schema"] = dtSchema;
                        Label4.Text = "dataFile";
                    }
                    catch (Exception ex)
                    {
                        DisplayError(ex.Message);
                    }
                    finally
                    {
                        // Runs whether or not the read failed. The connection is closed and the
                        // temp copy is deleted, since the rows are already in Session.
                        Econ.Close();
                        Econ.Dispose();
                        if (File.Exists(serverMapPath +"\\"+ newFileName))
                        {
                            File.Delete(serverMapPath + "\\" + newFileName);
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
    protected void importData()
    {
        try
        {
            dtSchema = (DataTable)ViewState["Schema"];
            // Walks backwards so that RemoveAt does not shift rows not yet visited. A row is
            // dropped when NoMapping is checked, when it has no file column, or when it is "No
            // Mapping" with no constant chosen (empty or "--Select--"). What is left is the set of
            // fields that receive a value.
            for (int i = dtSchema.Rows.Count-1; i >= 0; i--)
            {
                if(dtSchema.Rows[i]["NoMapping"].ToString()=="True" || dtSchema.Rows[i]["fileFieldName"].ToString()==string.Empty ||
                    (dtSchema.Rows[i]["fileFieldName"].ToString() == "No Mapping" && dtSchema.Rows[i]["constantValue"].ToString() == "--Select--") ||
                    (dtSchema.Rows[i]["fileFieldName"].ToString() == "No Mapping" && dtSchema.Rows[i]["constantValue"].ToString()==string.Empty))
                {
                    dtSchema.Rows.RemoveAt(i);
                    dtSchema.AcceptChanges();                    
                }
            }
            // The pruned schema is saved, so the grid and any retry see only the mapped fields
            // until reset clears them.
            ViewState["Schema"] = dtSchema;
            string tableValue = "Process_" + ddlProcessName.SelectedValue + "_Master";
            // dtTableSchema serves as an empty table whose columns are named after the target
            // table's fields. The rows built below are added to it.
            DataTable dtTableSchema = FunctionClassObj.GetSchema(tableValue);
            // Counts the rows marked with dataFilter. Those fields become a composite primary key,
            // so Rows.Add later throws for two file rows with the same values in them. The outer
            // catch then shows the error and nothing has been sent yet.
            int pkey = 0;
            for (int i = 0; i < dtSchema.Rows.Count; i++)
            {
                if (dtSchema.Rows[i]["dataFilter"].ToString() == "True")
                {
                    pkey++;
                }                
            }
            DataColumn[] pkeycol = new DataColumn[pkey];
            // pkeycol is filled from its last slot down. With filters on schema rows 2 and 5, pkey
            // starts at 2: row 2 goes to index 1 and row 5 to index 0.
            for (int i = 0; i < dtSchema.Rows.Count; i++)
            {
                if (dtSchema.Rows[i]["dataFilter"].ToString() == "True" && pkey>0)
                {
                    pkeycol[pkey - 1] = dtTableSchema.Columns[dtSchema.Rows[i]["tableFieldName"].ToString()];
                    pkey--;
                }
            }
            dtTableSchema.PrimaryKey = pkeycol;
            DataTable ds = (DataTable)Session["dataFile"];
            // Clone copies only the columns, giving an empty table with the file's shape to
            // collect repeated phone rows.
            DataTable duplicateRecords = ds.Clone();
            DataTable phoneNoColumns = FunctionClassObj.GetData("SELECT Field_Name FROM Process_Master WHERE Field_Type = 'Phone No' AND Pid = " + ddlProcessName.SelectedValue);
            // Replaces each phone-type field name with the file column mapped to it, and removes
            // fields that are no longer in the pruned schema. The index is decremented inside each
            // branch instead of in the loop header. Reading "FileFieldName" works because
            // DataTable column lookup falls back to a case-insensitive match.
            for (int i = phoneNoColumns.Rows.Count-1; i >= 0; )
            {
                bool notfound=true;
                for (int j = 0; j < dtSchema.Rows.Count; j++)
                {
                    if(dtSchema.Rows[j]["tableFieldName"].ToString().ToLower()==phoneNoColumns.Rows[i][0].ToString().ToLower())
                    {
                        phoneNoColumns.Rows[i][0] = dtSchema.Rows[j]["FileFieldName"].ToString();
                        phoneNoColumns.AcceptChanges();
                        i--;
                        notfound = false;
                        break;
                    }
                }
                if (notfound)
                {
                    phoneNoColumns.Rows.RemoveAt(i);
                    phoneNoColumns.AcceptChanges();
                    i--;
                }
            }
            // Walks the file rows backwards because rows are removed during the loop. If Phone_No
            // is empty, the first non-empty mapped phone column is moved into it. For example,
            // with alternates Alt1 empty and Alt2 "5551234", Phone_No becomes "5551234" and Alt2
            // is cleared.
            for (int i = ds.Rows.Count-1; i >=0; i--)
            {
                if(string.IsNullOrEmpty(ds.Rows[i]["Phone_No"].ToString()) && phoneNoColumns.Rows.Count>0)
                {
                    for (int j = 0; j < phoneNoColumns.Rows.Count; j++)
                    {
                        if(!string.IsNullOrEmpty(ds.Rows[i][phoneNoColumns.Rows[j][0].ToString()].ToString()))
                        {
                            ds.Rows[i]["Phone_No"] = ds.Rows[i][phoneNoColumns.Rows[j][0].ToString()].ToString();
                            ds.Rows[i][phoneNoColumns.Rows[j][0].ToString()] = DBNull.Value;
                            ds.AcceptChanges();
                            break;
                        }
                    }
                }
                string Phone_No = ds.Rows[i]["Phone_No"].ToString();
                // Rows that still have no phone number are dropped and are not counted anywhere.
                if(string.IsNullOrEmpty(Phone_No))
                {
                    ds.Rows.Remove(ds.Rows[i]);
                    ds.AcceptChanges();
                }
                else
                {
                    // A row is treated as a repeat when another row has the same Phone_No. Because
                    // the walk goes from the end, for matches at indices 1, 4 and 7: row 7 sees 3
                    // matches and moves, row 4 sees 2 and moves, row 1 sees 1 and stays. So the
                    // first occurrence is imported and later ones are listed as duplicates.
                    DataRow[] dataRows = ds.Select("Phone_No='" + Phone_No + "'");
                    if(dataRows.Length > 1)
                    {
                        duplicateRecords.ImportRow(ds.Rows[i]);
                        ds.Rows.Remove(ds.Rows[i]);
                        duplicateRecords.AcceptChanges();
                        ds.AcceptChanges();
                    }
                }
            }
            bool agentAssigned = false;
            // When the file has an agent_name column, an Agent_Name column is added so each built
            // row can carry the agent. The agent is used only for Campaign_Mapping, not for the
            // master insert.
            for (int i = 0; i < ds.Columns.Count; i++)
            {
                if (ds.Columns[i].ColumnName.ToLower().Trim()== "agent_name")
                {
                    agentAssigned = true;
                    break;
                }
            }
            if (agentAssigned)
            {
                dtTableSchema.Columns.Add("Agent_Name");
            }
            bool blnFound = false;
            // Makes sure branch_id is always imported. If it was not mapped, a schema row reading
            // the file column "branch_id" is added, and that column is created below when the file
            // lacks it.
            for (int i = 0; i < dtSchema.Rows.Count; i++)
            {
                if (dtSchema.Rows[i]["tableFieldName"].ToString().ToLower().Trim()== "branch_id")
                {
                    blnFound = true;
                    break;
                }
            }
            if (!blnFound)
            {
                dr = dtSchema.NewRow();
                dr["tableFieldName"] = "branch_id";
                dr["fileFieldName"] = "branch_id";                
                dr["field_type"] = "Decimal";
                dtSchema.Rows.Add(dr);
            }
            bool blnFileFound = false;
            for (int i = 0; i < ds.Columns.Count; i++)
            {
                if (ds.Columns[i].ColumnName.ToLower().Trim() == "branch_id")
                {
                    blnFileFound = true;
                    break;
                }
            }
            if(!blnFileFound)
            {
                ds.Columns.Add("branch_id");
            }
            // branchId -1 means the file's own branch values are kept. A selected branch
            // overwrites every row. When neither the schema nor the file had branch_id and no
            // branch is selected, 0 is written. "Branch_Id" matches the "branch_id" column because
            // the lookup ignores case.
            int branchId = -1;
            if (Branch_Name.SelectedValue !="--Select--")
            {
                branchId=FunctionClassObj.StringToInt(Branch_Name.SelectedValue);
            }
            else if (!blnFound && !blnFileFound && Branch_Name.SelectedValue == "--Select--")
            {
                branchId = 0;
            }
            if (branchId >= 0)
            {
                for (int i = 0; i < ds.Rows.Count; i++)
                {
                    ds.Rows[i]["Branch_Id"] = branchId;
                }
            }
            for (int j = 0; j < ds.Rows.Count; j++)
            {
                // Row numbers in error messages count the rows left after blank and repeated
                // phones were removed, so they can differ from the file's row numbers.
                int rowId=j+1;
                dr = dtTableSchema.NewRow();
                for (int i = 0; i < dtSchema.Rows.Count; i++)
                {                    
                    string fieldName = string.Empty;
                    // A chosen constant replaces the file value for an unmapped field. Otherwise
                    // the mapped file value is used with apostrophes and semicolons removed.
                    if (dtSchema.Rows[i]["fileFieldName"].ToString() == "No Mapping" && dtSchema.Rows[i]["constantValue"].ToString() != "--Select--")
                    {
                        fieldName = dtSchema.Rows[i]["constantValue"].ToString();
                    }
                    else
                    {
                        fieldName = ds.Rows[j][dtSchema.Rows[i]["fileFieldName"].ToString()].ToString().Replace("'","").Replace(";","");
                    }
                    int fieldlength = FunctionClassObj.StringToInt(dtSchema.Rows[i]["Field_Length"].ToString());
                    if(fieldName!=string.Empty)
                    {
                        // Decimal and Bool values are converted by the helpers and then stored as
                        // their string form.
                        if (dtSchema.Rows[i]["Field_Type"].ToString() == "Decimal")
                        {
                            dr[dtSchema.Rows[i]["tableFieldName"].ToString()] = FunctionClassObj.StringToDecimal(fieldName).ToString();
                        }
                        else if (dtSchema.Rows[i]["Field_Type"].ToString() == "Bool")
                        {
                            dr[dtSchema.Rows[i]["tableFieldName"].ToString()] = FunctionClassObj.StringToBool(fieldName).ToString();
                        }
                        else
                        {
                            if (dtSchema.Rows[i]["Field_Type"].ToString() == "Phone No")
                            {
                                // After StringToPhoneNo, leading zeros are stripped. For example,
                                // "00441234" has zerocnt 2 and becomes "441234". A result longer
                                // than 16 characters stops the import before any SQL is sent,
                                // since sending starts only after every row has been built.
                                fieldName=FunctionClassObj.StringToPhoneNo(fieldName);
                                if (fieldName != string.Empty)
                                {
                                    int zerocnt = 0;
                                    foreach (char chr in fieldName)
                                    {
                                        if (chr != '0')
                                        {
                                            break;
                                        }
                                        zerocnt++; ;
                                    }
                                    fieldName = fieldName.Substring(zerocnt);
                                    if (fieldName.Length <= 16)
                                    {
                                        dr[dtSchema.Rows[i]["tableFieldName"].ToString()] = fieldName;
                                    }
                                    else
                                    {
                                        ShowError.Visible = true;
                                        ErrorMessage.Text = "Error : " + dtSchema.Rows[i]["tableFieldName"].ToString() + " in Row no. " + rowId + " can not be more than 16 charcters.(not a valid phone no)";
                                        return;
                                    }
                                }
                                else
                                {
                                    // An empty converted phone is stored as NULL unless the field
                                    // name is exactly "Phone_No", which stops the import with the
                                    // row number.
                                    if (dtSchema.Rows[i]["tableFieldName"].ToString() != "Phone_No")
                                    {
                                        dr[dtSchema.Rows[i]["tableFieldName"].ToString()] = DBNull.Value;
                                    }
                                    else
                                    {
                                        ShowError.Visible = true;
                                        ErrorMessage.Text = "Error : " + dtSchema.Rows[i]["tableFieldName"].ToString() + " in Row no. " + rowId + " is not in valid format.(not a valid phone no)";
                                        return;
                                    }
                                }
                            }
                            else if (dtSchema.Rows[i]["Field_Type"].ToString() == "Date Time")
                            {
                                // Values that IsDate accepts are converted by ConvertMdy. Any
                                // other value becomes NULL instead of failing the row.
                                if (FunctionClassObj.IsDate(fieldName))
                                {
                                    dr[dtSchema.Rows[i]["tableFieldName"].ToString()] =FunctionClassObj.ConvertMdy(fieldName) ;
                                }
                                else
                                {
                                    dr[dtSchema.Rows[i]["tableFieldName"].ToString()] = DBNull.Value;
                                }
                            }
                            else if (fieldlength >= fieldName.Length)
                            {
                                dr[dtSchema.Rows[i]["tableFieldName"].ToString()] = fieldName;
                            }
                            else
                            {
                                dr[dtSchema.Rows[i]["tableFieldName"].ToString()] = fieldName.Substring(0,fieldlength);
                            }
                        }
                    }
                    else
                    {
                        dr[dtSchema.Rows[i]["tableFieldName"].ToString()]=DBNull.Value;
                    }
                }                
                // The dataFilter primary key, if any, is checked here.
                dtTableSchema.Rows.Add(dr);
            }
            int importDataCount = 0;
            // Duplicate_No_In_File sets the campaign check below: when false, any existing mapping
            // of the phone to the campaign blocks a new one; when true, only a mapping from this
            // same File_Id blocks it.
            bool blnDuplicateDataFlag = Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT Duplicate_No_In_File FROM Process WHERE Pid ='" + ddlProcessName.SelectedValue+"'"));
            // Retain_CallBack for the chosen campaign. StringToInt turns the "--Select--" value
            // into the id used in the query.
            bool updateCampaign = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT Retain_CallBack FROM Campaign_Master WHERE Campaign_Id =" + FunctionClassObj.StringToInt(ddlCampaign.SelectedValue)));
            try
            {
                string finalString = "BEGIN TRANSACTION ";
                for (int i = 0; i < dtTableSchema.Rows.Count; i++)
                {
                    // Rows without Phone_No are skipped. importDataCount counts statements queued,
                    // not rows the database actually inserted.
                    if (dtTableSchema.Rows[i]["Phone_No"].ToString() != "")
                    {
                        importDataCount++;
                        string phoneNo = QuoteSqlText(dtTableSchema.Rows[i]["Phone_No"].ToString());
                        // A master row is inserted only when the phone number is not already in
                        // the table.
                        finalString = finalString + "IF NOT EXISTS(SELECT Phone_No FROM " + tableValue + " WHERE Phone_No = '" + phoneNo + "') ";
                        finalString = finalString + " INSERT INTO " + tableValue + " (SAN_InsertDate,SAN_FileName";
                        // The column loop and the value loop below use the same test, so the
                        // column list and the VALUES list stay aligned one to one. Empty values
                        // are left out, which lets the table's defaults apply.
                        for (int j = 0; j < dtSchema.Rows.Count; j++)
                        {
                            //Agent_Name value cannot be imported to Process_x_Masters table.Thus removed it from query
                            if (dtSchema.Rows[j]["tableFieldName"].ToString().ToLower() != "agent_name" && dtTableSchema.Rows[i][dtSchema.Rows[j]["tableFieldName"].ToString()].ToString().Trim() != "")
                            {
                                finalString += ",[" + dtSchema.Rows[j]["tableFieldName"].ToString()+"]";                                
                            }
                        }
                        finalString = finalString + ") VALUES('" + lblInsertDate.Text + "','" + lblFileName.Text.Replace("'", "") + "'";
                        for (int j = 0; j < dtSchema.Rows.Count; j++)
                        {
                            if (dtSchema.Rows[j]["tableFieldName"].ToString().ToLower() != "agent_name" && dtTableSchema.Rows[i][dtSchema.Rows[j]["tableFieldName"].ToString()].ToString().Trim() != "")
                            {
                                finalString += ",'" + QuoteSqlText(dtTableSchema.Rows[i][dtSchema.Rows[j]["tableFieldName"].ToString()].ToString()) + "'";
                            }
                        }
                        finalString = finalString + " ) ";
                        // With chkUpdate, an existing phone row is updated instead. Phone_No is
                        // left out of SET because it is the key in the WHERE clause.
                        if (chkUpdate.Checked)
                        {
                            finalString = finalString + " ELSE UPDATE " + tableValue + " SET SAN_InsertDate = '" + lblInsertDate.Text + "',SAN_FileName = '" + lblFileName.Text.Replace("'", "") + "'";
                            for (int j = 0; j < dtSchema.Rows.Count; j++)
                            {
                                if (dtSchema.Rows[j]["tableFieldName"].ToString().ToLower() != "agent_name" && dtSchema.Rows[j]["tableFieldName"].ToString().ToLower() != "phone_no" && dtTableSchema.Rows[i][dtSchema.Rows[j]["tableFieldName"].ToString()].ToString().Trim() != "")
                                {
                                    finalString += ",[" + dtSchema.Rows[j]["tableFieldName"].ToString()+"] = '" + QuoteSqlText(dtTableSchema.Rows[i][dtSchema.Rows[j]["tableFieldName"].ToString()].ToString())+"'";
                                }
                            }
                            finalString = finalString + " WHERE Phone_No = '" + phoneNo + "'";
                        }
                        finalString += ";";
                        // Campaign_Mapping statements are added only when a campaign is selected.
                        // Customer_Id comes from the master row found by phone number, which the
                        // statements just before insert or update.
                        if (ddlCampaign.SelectedValue != "--Select--")
                        {
                            // When the row names an agent, Agent_Id is set only if that name
                            // exists in Admin_Agent_Master. Otherwise the mapping is inserted
                            // without an agent.
                            if (agentAssigned && !string.IsNullOrEmpty(Convert.ToString(dtTableSchema.Rows[i]["Agent_Name"])))
                            {
                                string agentName = QuoteSqlText(dtTableSchema.Rows[i]["Agent_Name"].ToString());
                                finalString= finalString + " IF NOT EXISTS(SELECT t1.Customer_Id FROM Campaign_Mapping t1 JOIN " + tableValue + " t2 ON t1.Customer_Id = t2.Master_Id WHERE Phone_No = '" + phoneNo + "' AND Campaign_Id = " + ddlCampaign.SelectedValue;
                                if (!blnDuplicateDataFlag)
                                {
                                    finalString +=")";
                                }
                                else
                                {
                                    finalString = finalString + " AND File_Id = " + lblFile_Id.Text + ")";
                                }
                                finalString += " BEGIN "+
                                                "  IF EXISTS(SELECT Agent_Name FROM Admin_Agent_Master WHERE Agent_Name = '" + agentName + "' )" +
                                                "       INSERT INTO Campaign_Mapping (Campaign_Id,Customer_Id,File_Id,Dialed,No_Of_Attempts,Agent_Id) SELECT " + ddlCampaign.SelectedValue + ",Master_Id," + lblFile_Id.Text + ",'False',0,'" + agentName + "' FROM " + tableValue + " WHERE Phone_No = '" + phoneNo + "'" +
                                                "   ELSE" +
                                                "      INSERT INTO Campaign_Mapping (Campaign_Id,Customer_Id,File_Id,Dialed,No_Of_Attempts) SELECT " + ddlCampaign.SelectedValue + ",Master_Id," + lblFile_Id.Text + ",'False',0 FROM " + tableValue + " WHERE Phone_No = '" + phoneNo + "'" +
                                                " END";
                                // With UpdateCampaignData, an existing mapping for this file is
                                // reset to undialed and its call state cleared. If the campaign
                                // retains callbacks, the reset is skipped while this file's
                                // mapping has been dialed and has a pending Call_Again_Time.
                                if (UpdateCampaignData.Checked)
                                {
                                    finalString += " ELSE ";
                                    if (updateCampaign)
                                    {
                                        finalString += " IF (SELECT COUNT(SrNo) FROM Campaign_Mapping WHERE Dialed = 1 AND Call_Again_Time IS NOT NULL AND Campaign_Id = " + ddlCampaign.SelectedValue + " AND Customer_Id = (SELECT Master_Id FROM " + tableValue + " WHERE Phone_No = '" + phoneNo + "') AND File_Id = " + lblFile_Id.Text + ") = 0";
                                    }
                                    finalString += " BEGIN "+
                                                    "     IF EXISTS(SELECT Agent_Name FROM Admin_Agent_Master WHERE Agent_Name = '" + agentName + "' )" +
                                                    "              UPDATE Campaign_Mapping SET Dialed = 'False',Agent_Id = '" + agentName +"'" +
                                                    "             ,Call_Again_Time = NULL,Last_Call_Time = NULL,Disposition = NULL,No_Of_Attempts = 0,Do_Not_Call = 0,Call_Connected = NULL,Unique_Id = NULL " +
                                                    "             WHERE Campaign_Id = " + ddlCampaign.SelectedValue + " AND Customer_Id = (SELECT Master_Id FROM " + tableValue + " WHERE Phone_No = '" + phoneNo + "') AND File_Id = " + lblFile_Id.Text+
                                                    "         ELSE" +
                                                    "             UPDATE Campaign_Mapping SET Dialed = 'False'," +
                                                    "             Call_Again_Time = NULL,Last_Call_Time = NULL,Disposition =NULL,No_Of_Attempts = 0,Do_Not_Call = 0,Call_Connected = NULL, Unique_Id = NULL " +
                                                    "             WHERE Campaign_Id = " + ddlCampaign.SelectedValue + " AND Customer_Id = (SELECT Master_Id FROM " + tableValue + " WHERE Phone_No = '" + phoneNo + "') AND File_id = " + lblFile_Id.Text +
                                                    "     END";
                                }
                                finalString += ";";
                            }
                            else
                            {
                                // Same as the agent branch above, but the mapping never carries an
                                // Agent_Id.
                                finalString+= " IF NOT EXISTS(SELECT t1.Customer_Id FROM Campaign_Mapping t1 JOIN " + tableValue + " t2 ON t1.Customer_Id = t2.Master_Id WHERE Phone_No = '" + phoneNo + "' AND Campaign_Id = " + ddlCampaign.SelectedValue;
                                if (!blnDuplicateDataFlag)
                                {
                                    finalString +=")";
                                }
                                else
                                {
                                    finalString = finalString + " AND File_Id = " + lblFile_Id.Text + ")";
                                }
                                finalString = finalString + " INSERT INTO Campaign_Mapping (Campaign_Id,Customer_Id,File_Id,Dialed,No_Of_Attempts) SELECT " + ddlCampaign.SelectedValue + ",Master_Id," + lblFile_Id.Text + ",'False',0 FROM " + tableValue + " WHERE Phone_No = '" + phoneNo + "'";
                                
                                if (UpdateCampaignData.Checked)
                                {
                                    finalString += " ELSE";
                                    if (updateCampaign)
                                    {
                                        finalString += " IF (SELECT COUNT(SrNo) FROM Campaign_Mapping WHERE Dialed = 1 AND Call_Again_Time IS NOT NULL AND Campaign_Id = " + ddlCampaign.SelectedValue + " AND Customer_Id = (SELECT Master_Id FROM " + tableValue + " WHERE Phone_No = '" + phoneNo + "') AND File_Id = " + lblFile_Id.Text + ") = 0";
                                    }
                                    finalString += " UPDATE Campaign_Mapping SET Dialed = 'False',Call_Again_Time = NULL,Last_Call_Time = NULL,Disposition = NULL,No_Of_Attempts = 0,Do_Not_Call = 0,Call_Connected = NULL,Unique_Id = NULL WHERE Campaign_Id = " + ddlCampaign.SelectedValue + " AND Customer_Id = (SELECT Master_Id FROM " + tableValue + " WHERE Phone_No = '" + phoneNo + "') AND File_Id =" + lblFile_Id.Text;                                    
                                }
                                finalString += ";";
                            }
                        }
                    }
                    // Once the batch passes 5000 characters it is committed and a new one is
                    // started. Each chunk is its own transaction, so a failure in a later chunk
                    // leaves the earlier chunks committed.
                    if (finalString.Length > 5000)
                    {
                        finalString+=" COMMIT TRANSACTION";
                        FunctionClassObj.ExecuteCommand(finalString);
                        finalString = "BEGIN TRANSACTION ";
                    }
                }
                // finalString always holds at least "BEGIN TRANSACTION " here, so the last chunk
                // is always sent.
                if (finalString.Length > 0)
                {
                    finalString += " COMMIT TRANSACTION";
                    FunctionClassObj.ExecuteCommand(finalString);
                    finalString = "";
                }
            }
            catch (Exception ex)
            {
                DisplayError("Error :" + ex.Message);
                // Returning here skips the summary, the log entry and reset, so the mapping stays
                // on screen.
                return;
            }
            DisplayMessage(" Data Import Summery <br/> " + importDataCount + " Records processed succesfully!!<br/>" + Environment.NewLine + duplicateRecords.Rows.Count.ToString() + " Duplicate records Found!!");
            // Logs the file, user, campaign, branch, queued count and duplicate count. StringToInt
            // turns unselected dropdown values into numbers for the log.
            FunctionClassObj.ExecuteCommand("INSERT INTO Import_Log(Log_Date,File_Name,User_Id,Campaign_Id,Branch_Id,Record_Updated,Duplicate_Record,Process_Id) Values(GETDATE(),'" + lblFileName.Text + "','" + Convert.ToInt32(Session["UserID"])+ "'," +
                                            "'" + FunctionClassObj.StringToInt(ddlCampaign.SelectedValue) + "','" + FunctionClassObj.StringToInt(Branch_Name.SelectedValue) + "','" + importDataCount +  "'," +
                                            "'" + duplicateRecords.Rows.Count.ToString() + "','" + ddlProcessName.SelectedValue + "')");
            if (duplicateRecords.Rows.Count > 0)
            {
                // Duplicate rows are kept in Session for the page opened by LinkButton2_Click.
                Session["duplicateData"] = duplicateRecords;
                LinkButton2.Visible = true;
            }
            else
            {
                LinkButton2.Visible = false;
            }
            reset();
        }
        catch (Exception ex)
        {
            DisplayError("Error :" + ex.Message);
        }
    }
    protected void reset()
    {
        // Each list must contain a "--Select--" value for these assignments.
        ImportFromType.SelectedValue = "--Select--";        
        ddlProcessName.SelectedValue = "--Select--";
        ddlCampaign.SelectedValue = "--Select--";
        Branch_Name.SelectedValue = "--Select--";
        dtSchema = (DataTable)ViewState["Schema"];
        // dtSchema is the same object that ViewState["Schema"] holds, so clearing its rows also
        // empties the stored schema without assigning it again.
        dtSchema.Rows.Clear();
        gvDatabaseTable.DataSource = dtSchema;
        gvDatabaseTable.DataBind();
    }
    protected void ddlFieldsName_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Reloads the schema, passes it with the grid to UpdateDtWithGridView and stores the
        // result, so whatever that call writes persists into later postbacks.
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
    {}
    protected void gvDatabaseTable_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // dtSchema.Rows[e.Row.RowIndex] is read because the grid is always bound to dtSchema, so
        // grid row n shows schema row n. Each bind site sets dtSchema first.
        if (e.Row.RowType == DataControlRowType.DataRow)
        {            
            DropDownList constantValue = (DropDownList)e.Row.FindControl("constantValue");
            if (constantValue != null)
            {
                // Combo_Value is looked up by field name alone, across all processes. It is a
                // comma-separated list of allowed constants.
                string ComboValue = FunctionClassObj.ExecuteScalarString("SELECT Combo_Value FROM Process_Master WHERE Field_Name = '" + dtSchema.Rows[e.Row.RowIndex]["tableFieldName"].ToString() + "'");
                if (!string.IsNullOrEmpty(ComboValue))
                {
                    // "--Select--" is put first to stand for no constant. For example, "Hot,Cold"
                    // gives the items "--Select--", "Hot" and "Cold".
                    ComboValue = "--Select--," + ComboValue;
                    string[] values = ComboValue.Split(',');
                    if (values.Length > 0)
                    {
                        constantValue.DataSource = values;
                        constantValue.DataBind();
                        constantValue.SelectedValue = dtSchema.Rows[e.Row.RowIndex]["constantValue"].ToString();
                    }
                    constantValue.Visible = true;
                }
                else
                {
                    constantValue.Visible = false;
                }
            }
            // The file columns are bound with "No Mapping" inserted at the top. importData treats
            // that value as unmapped unless a constant is chosen.
            DropDownList ddlFields = (DropDownList)e.Row.FindControl("fileFieldName");            
            if (ddlFields != null && ViewState["FileFields"] != null)
            {
                dtFileFields = (DataTable)ViewState["FileFields"];                
                ddlFields.DataSource = dtFileFields;
                ddlFields.DataTextField = "valueField";
                ddlFields.DataValueField = "valueField";
                ddlFields.DataBind();                
                ddlFields.Items.Insert(0, "No Mapping");                
                ddlFields.Items[0].Value = "No Mapping";
                try
                {
                    // Preselects the file column whose name equals the table field, ignoring case
                    // and spaces. Otherwise "No Mapping" is selected, and the catch also falls
                    // back to "No Mapping".
                    bool blnFound = false;
                    string tableField=dtSchema.Rows[e.Row.RowIndex]["tableFieldName"].ToString();
                    for (int i = 0; i < dtFileFields.Rows.Count; i++)
                    {
                        if (dtFileFields.Rows[i]["valueField"].ToString().ToLower().Trim() == tableField.ToLower().Trim())
                        {
                            blnFound = true;
                            break;
                        }
                    }
                    if(blnFound)
                    {
                        ddlFields.SelectedValue = tableField;
                    }
                    else
                    {
                        ddlFields.SelectedValue = "No Mapping";
                    }
                }
                catch
                {
                    ddlFields.SelectedValue = "No Mapping";
                }
            }
            // The checkboxes are only set to checked here, and otherwise keep whatever state they
            // had.
            CheckBox dataFilter = (CheckBox)e.Row.FindControl("dataFilter");
            if (dataFilter != null)
            {
                if (dtSchema.Rows[e.Row.RowIndex]["dataFilter"].ToString() == "True")
                {
                    dataFilter.Checked = true;
                }
            }
            CheckBox NoMapping = (CheckBox)e.Row.FindControl("NoMapping");
            if (NoMapping != null)
            {
                if (dtSchema.Rows[e.Row.RowIndex]["NoMapping"].ToString() == "True")
                {
                    NoMapping.Checked = true;                    
                }
            }
        }
    }
    protected void chkShowMapping_CheckedChanged(object sender, EventArgs e)
    {
        if (chkShowMapping.Checked)
        {
            gvDatabaseTable.Visible = true;
        }
        else
        {
            gvDatabaseTable.Visible = false;
        }
    }
    protected void LinkButton1_Click(object sender, EventArgs e)
    {
        // Opens samplefile.aspx in a new browser window from client script.
        ScriptManager.RegisterClientScriptBlock(Page, GetType(), "", "window.open('samplefile.aspx','samplefile','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes,width=750,height=250')", true);
    }
    public void DisplayError(string error)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = error;
    }
    /// <summary>
    /// Doubles each single quote so the text fits inside a quoted T-SQL literal. For example,
    /// O'Neil becomes O''Neil.
    /// </summary>
    private static string QuoteSqlText(string value)
    {
        return value.Replace("'", "''");
    }
    public override void DisplayMessage(string message)
    {
        ShowMessage.Visible = true;
        lblMessage.Text = message;
    }
    protected void LinkButton2_Click(object sender, EventArgs e)
    {
        // Opens duplicateData.aspx in a new window. The duplicates were stored in
        // Session["duplicateData"] by importData.
        ScriptManager.RegisterClientScriptBlock(Page, GetType(), "", "window.open('duplicateData.aspx','samplefile','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes,width=750,height=250')", true);
    }
    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        reset();
    }
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        // The grid's current selections are written into the schema before importing, so choices
        // made since the last dropdown or checkbox event are included. The import runs only when
        // an import type is chosen.
        dtSchema = (DataTable)ViewState["Schema"];
        UpdateDtWithGridView(gvDatabaseTable, dtSchema);
        ViewState["Schema"] = dtSchema;
        if (ImportFromType.SelectedValue != "--Select--")
        {
            importData();
        }
    }
}
