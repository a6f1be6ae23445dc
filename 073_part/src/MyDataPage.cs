/*
 * Serves as a base ASP.NET page for record-by-record data forms, plus shared helpers for rights
 * checks, call-centre state updates, exports and login tracking. GetData wraps TableName (or
 * TableQuery) in a row_number() ordered by TableOrderBy and loads the single row whose row_no
 * equals currentPosition into dtMain, keeping its converted time_stamp in rowId. MyButtonClick
 * moves currentPosition, calls GetData, and then calls the virtual DisplayData, ClearData and
 * MyRefresh hooks that derived pages override to bind controls. Derived pages must set TableName
 * and TableOrderBy before any navigation command runs. Many helpers build SQL from Session values
 * and pass it through FunctionClassObj.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Data;
using System.Web.UI.WebControls;
using System.Text;
using System.Net;
using System.Web.Management;
using System.Net.Mail;
using iTextSharp.text.pdf;
using Microsoft.AspNet.SignalR;

public class MyDataPage : System.Web.UI.Page
{
    /// <summary>
    /// Holds the result of the latest GetData call: either zero rows or the one row at
    /// currentPosition. Navigation uses its row count to detect that it has stepped past either
    /// end.
    /// </summary>
    public DataTable dtMain;
    /// <summary>
    /// Scratch table that Last, Delete, IsAuthenticatedUser, ProcessName and ProcessCode all
    /// overwrite, so its contents do not survive from one of these calls to the next.
    /// </summary>
    public DataTable dtTemp;
    public DataTable dtSubTable;
    public DataTable dtUserRights;
    public DataTable dtUserID;
    /// <summary>
    /// One-based row_no of the record being shown. It starts at 0, which matches no row because
    /// row_number() begins at 1, so the first GetData before First or Last returns an empty dtMain.
    /// </summary>
    public int currentPosition;
    /// <summary>
    /// Integer form of the current row's time_stamp, or 0 when dtMain is empty. Delete acts only
    /// while it is positive, and the DELETE statement identifies the row by this value rather than
    /// by a key.
    /// </summary>
    public int rowId;
    // Table Name and Order BY are required in Keyset Pagination
    public string TableOrderBy;
    /// <summary>
    /// Used both as the source table and as the alias of the derived table in every generated
    /// query.
    /// </summary>
    public string TableName;
    /// <summary>
    /// When set, replaces the generated inner SELECT. It must still yield row_no and row_id
    /// columns, because the outer WHERE filters on row_no and rowId is read from row_id.
    /// </summary>
    public string TableQuery;
    /// <summary>
    /// Re-reads the session value on each get and caches it in pAgentName. When the session key is
    /// missing, it returns the last cached value, which starts as "".
    /// </summary>
    public string pAgent_Name
    {
        get {
            if (Session["Agent_Name"] != null)
            {
                pAgentName = Convert.ToString(Session["Agent_Name"]);
            }
          
            return pAgentName; }
    }
    /// <summary>
    /// Works like pAgent_Name: it refreshes puserName from Session["UserName"] when present and
    /// otherwise keeps the cached value.
    /// </summary>
    public string pUser_Name
    {
        get
        {
            if (Session["UserName"] != null)
            {
                puserName = Convert.ToString(Session["UserName"]);
            }
            
            return puserName;
        }
    }
    public FunciotnClass FunctionClassObj = new FunciotnClass();
    public string pAgentName="";
    public string puserName = "";
    /// <summary>
    /// Starts dtMain and dtTemp as empty tables so that Rows.Count checks before the first query do
    /// not hit null. The other DataTable fields stay null until a derived page assigns them.
    /// </summary>
    public MyDataPage()
    {
        dtMain = new DataTable();
        dtTemp = new DataTable();

    }
    // key set pagination: Generate Query Must include TableName, TableOrderBy And TableQuery 
    public void GetData()
    {

        // Only the empty string is rejected here. A null TableName does not equal "" and goes on
        // into the query text.
        if (TableName == "")
        {
            DisplayMessage("Provide Table Name or Table Query in form design");
            return;
        }

        // With TableName "Emp", TableOrderBy "Name" and currentPosition 3, the built query is
        // SELECT * FROM (SELECT *,Convert(int, time_stamp) as row_id, row_number() over (order by
        // Name) as row_no from Emp) as Emp where row_no = 3.
        string sqlCommand = "SELECT * FROM ";
        sqlCommand = sqlCommand + "(";
        if (!string.IsNullOrEmpty(TableQuery))
        {
            sqlCommand = sqlCommand + TableQuery;
        }
        else
        {
            sqlCommand = sqlCommand + "SELECT *,Convert(int, time_stamp) as row_id, " +
                                       "row_number() over (order by " + TableOrderBy + ") as row_no from " + TableName;
        }
        sqlCommand = sqlCommand + ") as " + TableName + " where row_no = " + currentPosition;
        dtMain = FunctionClassObj.GetData(sqlCommand);
        if (dtMain.Rows.Count > 0)
        {
            // The value goes through ToString and then Convert.ToInt32, so a NULL row_id gives an
            // empty string and the conversion throws.
            rowId = Convert.ToInt32(dtMain.Rows[0]["row_id"].ToString());
        }
        else
        {
            rowId = 0;
        }
    }
    // key set pagination: Generate Query Must include TableName, TableOrderBy And TableQuery 
    public void GetData(string PrimarkKeyName,string PrimaryKeyValue)
    {

        if (TableName == "")
        {
            DisplayMessage("Provide Table Name or Table Query in form design");
            return;
        }
        string sqlCommand = "SELECT * FROM ";
        sqlCommand = sqlCommand + "(";
        if (!string.IsNullOrEmpty(TableQuery))
        {
            sqlCommand = sqlCommand + TableQuery;
        }
        else
        {
            sqlCommand = sqlCommand + "SELECT *,Convert(int, time_stamp) as row_id, " +
                                       "row_number() OVER (ORDER BY " + TableOrderBy + ") as row_no FROM " + TableName;
        }
        // The key value is quoted as a string literal with its quotes doubled by SqlEscape. The
        // column name is inserted as given.
        sqlCommand = sqlCommand + ") as " + TableName + " WHERE " + PrimarkKeyName + " = '" + SqlEscape(PrimaryKeyValue) + "'";
        dtMain = FunctionClassObj.GetData(sqlCommand);
        if (dtMain.Rows.Count > 0)
        {
            rowId = Convert.ToInt32(dtMain.Rows[0]["row_id"].ToString());
        }
        else
        {
            rowId = 0;
        }
    }
    /// <summary>
    /// display data in appropriate controls
    /// </summary>
    public virtual void DisplayData()
    {

    }
    /// <summary>
    /// clear data in appropriate controls
    /// </summary>
    public virtual void ClearData()
    {

    }


    /// <summary>
    /// In this base version only "Delete" does any work. The other cases are empty hooks that
    /// MyButtonClick calls after its own navigation, so an override that still wants delete
    /// behaviour has to call the base method.
    /// </summary>
    public virtual void MyRefresh(string command)
    {
        switch (command)
        {
            case "Add":
                break;
            case "Edit":
                break;
            case "Cancel":
                break;
            case "Delete":
                // delete record unconditionally on click of delete. can override this method in child class
                if (rowId > 0)
                {
                    // check concurrency and delete record if no changes
                    if (FunctionClassObj.CheckTimeStamp(TableName, rowId))
                    {
                        // Runs only when CheckTimeStamp returns true for the current rowId, and it
                        // deletes by the converted time_stamp rather than by a key.
                        FunctionClassObj.ExecuteCommand("delete from " + TableName + " where Convert(int, time_stamp) = " + rowId);
                        // Row numbers are recomputed, so the following record moves into
                        // currentPosition. For example, in rows 1 to 5, deleting row 3 makes the
                        // old row 4 the new row 3 and shows it.
                        GetData();
                        if (dtMain.Rows.Count > 0)
                        {
                            DisplayData();
                        }
                        else // we have deleted last record. so, show previous. 
                        {
                            // max(row_no) equals the remaining row count. It is NULL when the
                            // table is now empty.
                            dtTemp = FunctionClassObj.GetData("select max(row_no) from (select row_number() over (order by " + TableOrderBy + ") as row_no from " + TableName + ") as " + TableName);
                            // NULL is detected by comparing string forms, since DBNull's ToString
                            // is empty. An empty table resets the position to 1 and clears the
                            // controls; otherwise the page shows the new last row.
                            if (dtTemp.Rows[0][0].ToString() == System.DBNull.Value.ToString())
                            {
                                // no more recored found 
                                currentPosition = 1;
                                ClearData();
                            }
                            else
                            {
                                currentPosition = Convert.ToInt32(dtTemp.Rows[0][0].ToString());
                                GetData();
                                DisplayData();
                            }

                        }
                    }
                }
                break;
                
            case "Save":
              
                break;

            case "First":
                break;
            case "Next":
                break;
            case "Previous":
                break;
            case "Last":
            
                break;
        }

    }


    /// <summary>
    /// Handles the toolbar commands. For navigation commands it calls DisplayData before MyRefresh,
    /// so an override of MyRefresh sees controls that are already bound to the new record.
    /// </summary>
    public void MyButtonClick(string command)
    {
        switch (command)
        {
            case "Add":
                // Only the controls are cleared. currentPosition and rowId keep pointing at the
                // previous record, which lets Cancel reload it.
                ClearData();
                this.MyRefresh("Add");
                break;

            case "Edit":
              
                break;

            case "Cancel":
                cancel();
                break;

            case "Delete":
                MyRefresh("Delete");
                break;

            case "Save":
                MyRefresh("Save");
                break;

            case "First":
                // Moves to row_no 1. If the table is empty, dtMain has no rows and DisplayData is
                // still called.
                currentPosition = 1;
                GetData();
                DisplayData();
                this.MyRefresh("First");
                break;

            case "Next":
                // Steps forward and, when no row exists there, steps back and reloads, so the page
                // stays on the last record. For example, with 10 rows at position 10, position 11
                // is empty and the page returns to 10.
                currentPosition = currentPosition + 1;
                GetData();
                if (dtMain.Rows.Count == 0)
                {
                    currentPosition = currentPosition - 1;
                    GetData();
                }
                // Keeps the position from going below 0 after the step-back above.
                if (currentPosition < 0)
                {
                    currentPosition = 0;
                }
                DisplayData();
                this.MyRefresh("Next");
                break;

            case "Previous":
                // Mirrors Next: from position 1, position 0 matches nothing, so the position
                // returns to 1 and that row is reloaded.
                currentPosition = currentPosition - 1;
                GetData();
                if (dtMain.Rows.Count == 0)
                {
                    currentPosition = currentPosition + 1;
                    GetData();
                }
                DisplayData();
                this.MyRefresh("Previous");
                break;

            case "Last":
                // Computes the row count to jump to the last record. On an empty table it only
                // clears the controls, leaves currentPosition alone, and does not call
                // MyRefresh("Last").
                dtTemp = FunctionClassObj.GetData("select max(row_no) from (select row_number() over (order by " + TableOrderBy + ") as row_no from " + TableName + ") as " + TableName);

                if (dtTemp.Rows[0][0].ToString() == System.DBNull.Value.ToString())
                {
                    ClearData();
                }
                else
                {
                    currentPosition = Convert.ToInt32(dtTemp.Rows[0][0].ToString());
                    GetData();
                    DisplayData();
                    this.MyRefresh("Last");
                }
                break;

        }

    }
    /// <summary>
    /// Reloads the record at currentPosition so that values typed into the controls are replaced by
    /// the stored ones.
    /// </summary>
    public void cancel()
    {
        GetData();
        DisplayData();
        this.MyRefresh("Cancel");
    }

    public virtual void DisplayMessage(string msg)
    {
        // The message is placed inside a single-quoted JavaScript string, so single quotes are
        // removed first rather than escaped.
        msg = msg.Replace("'", "");
        // Registers the alert with an empty key. It is emitted as a client script block on the
        // page being rendered.
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "alert('" + msg + "')", true);
    }


    /// <summary>
    /// UpdateDtWithGridView
    /// </summary>
    /// <param name="paraGV"></param>
    /// <param name="paraDt"></param>
    public void UpdateDtWithGridView(GridView paraGV, DataTable paraDt)
    {
        // The table is emptied first, so the check below adds exactly one new row per grid row and
        // index i always exists.
        paraDt.Rows.Clear();
        if (paraGV.Rows.Count > 0)
        {
            for (int i = 0; i < paraGV.Rows.Count; i++)
            {
                // If controls data row count is greater than data table count add 1 more row to data table
                if (paraDt.Rows.Count < paraGV.Rows.Count)
                    paraDt.Rows.Add(paraDt.NewRow());
                // Go to each controls and get control name in Text string and Cal control id and pass control id value to dt.
                for (int j = 0; j < paraGV.Rows[i].Controls.Count; j++)
                {
                    string controlName;
                    string columnName;
                    string dataInControl;
                    string dataType;

                    // Only the short type name is kept. For example,
                    // System.Web.UI.WebControls.TextBox becomes TextBox.
                    controlName = paraGV.Rows[i].Controls[j].Controls[1].GetType().ToString();
                    controlName = controlName.Substring(controlName.LastIndexOf(".") + 1);
                    columnName = paraGV.Rows[i].Controls[j].Controls[1].ID;
                    dataInControl = "";
                    if (controlName == "TextBox")
                    {
                        dataInControl = ((TextBox)paraGV.Rows[i].Controls[j].Controls[1]).Text.Trim().Replace("'", "''");
                    }

                    if (controlName == "DropDownList")
                   {
                       dataInControl = ((DropDownList)paraGV.Rows[i].Controls[j].Controls[1]).SelectedValue;
                   }

                   if (controlName == "CheckBox")
                    {
                        dataInControl = ((CheckBox)paraGV.Rows[i].Controls[j].Controls[1]).Checked.ToString();
                    }
                    dataType = "";
                    try
                    {
                        // In a freshly added row an existing column holds DBNull, so dataType
                        // becomes DBNull and is non-empty. A column name that is not in the table
                        // throws, is caught, and leaves dataType empty, so that control is
                        // skipped.
                        dataType = paraDt.Rows[i][columnName].GetType().ToString();
                        dataType = dataType.Substring(dataType.LastIndexOf(".") + 1);

                    }
                    catch
                    {
                    }

                    if (dataType != "" && dataInControl != "")
                    {
                        try { paraDt.Rows[i][columnName] = dataInControl; }
                        catch
                        {
                        }
                    }



                }
            }
        }
    }
    /// <summary>
    /// Same as UpdateDtWithGridView except that TextBox text is only trimmed, so single quotes are
    /// stored unchanged.
    /// </summary>
    public void UpdateDtWithGridView2(GridView paraGV, DataTable paraDt)
    {
        paraDt.Rows.Clear();
        if (paraGV.Rows.Count > 0)
        {
            for (int i = 0; i < paraGV.Rows.Count; i++)
            {
                // If controls data row count is greater than data table count add 1 more row to data table
                if (paraDt.Rows.Count < paraGV.Rows.Count)
                    paraDt.Rows.Add(paraDt.NewRow());
                // Go to each controls and get control name in Text string and Cal control id and pass control id value to dt.
                for (int j = 0; j < paraGV.Rows[i].Controls.Count; j++)
                {
                    string controlName;
                    string columnName;
                    string dataInControl;
                    string dataType;

                    controlName = paraGV.Rows[i].Controls[j].Controls[1].GetType().ToString();
                    controlName = controlName.Substring(controlName.LastIndexOf(".") + 1);
                    columnName = paraGV.Rows[i].Controls[j].Controls[1].ID;
                    dataInControl = "";
                    if (controlName == "TextBox")
                    {
                        dataInControl = ((TextBox)paraGV.Rows[i].Controls[j].Controls[1]).Text.Trim();
                    }

                    if (controlName == "DropDownList")
                    {
                        dataInControl = ((DropDownList)paraGV.Rows[i].Controls[j].Controls[1]).SelectedValue;
                    }

                    if (controlName == "CheckBox")
                    {
                        dataInControl = ((CheckBox)paraGV.Rows[i].Controls[j].Controls[1]).Checked.ToString();
                    }
                    dataType = "";
                    try
                    {
                        dataType = paraDt.Rows[i][columnName].GetType().ToString();
                        dataType = dataType.Substring(dataType.LastIndexOf(".") + 1);

                    }
                    catch
                    {
                    }

                    if (dataType != "" && dataInControl != "")
                    {
                        try { paraDt.Rows[i][columnName] = dataInControl; }
                        catch
                        {
                        }
                    }



                }
            }
        }
    }
    /// <summary>
    /// Same as UpdateDtWithGridView2 except that the final assignment is not wrapped in try. A
    /// value the column cannot convert throws out of this method.
    /// </summary>
    public void UpdateDtWithGridView1(GridView paraGV, DataTable paraDt)
    {
        paraDt.Rows.Clear();
        if (paraGV.Rows.Count > 0)
        {
            for (int i = 0; i < paraGV.Rows.Count; i++)
            {
                // If controls data row count is greater than data table count add 1 more row to data table
                if (paraDt.Rows.Count < paraGV.Rows.Count)
                    paraDt.Rows.Add(paraDt.NewRow());
                // Go to each controls and get control name in Text string and Cal control id and pass control id value to dt.
                for (int j = 0; j < paraGV.Rows[i].Controls.Count; j++)
                {
                    string controlName;
                    string columnName;
                    string dataInControl;
                    string dataType;

                    controlName = paraGV.Rows[i].Controls[j].Controls[1].GetType().ToString();
                    controlName = controlName.Substring(controlName.LastIndexOf(".") + 1);
                    columnName = paraGV.Rows[i].Controls[j].Controls[1].ID;
                    dataInControl = "";
                    if (controlName == "TextBox")
                    {
                        dataInControl = ((TextBox)paraGV.Rows[i].Controls[j].Controls[1]).Text.Trim();
                    }

                    if (controlName == "DropDownList")
                    {
                        dataInControl = ((DropDownList)paraGV.Rows[i].Controls[j].Controls[1]).SelectedValue;
                    }

                    if (controlName == "CheckBox")
                    {
                        dataInControl = ((CheckBox)paraGV.Rows[i].Controls[j].Controls[1]).Checked.ToString();
                    }

                    dataType = "";
                    try
                    {
                        dataType = paraDt.Rows[i][columnName].GetType().ToString();
                        dataType = dataType.Substring(dataType.LastIndexOf(".") + 1);

                    }
                    catch
                    {
                    }

                    if (dataType != "" && dataInControl != "")
                    {
                        paraDt.Rows[i][columnName] = dataInControl;
                    }

                    

                }
            }
        }
    }

    /// <summary>
    /// Logs the visit, registers the form in Menu_Master on first use, and then fills the three
    /// labels with "True" or "False" rights. User_Id "1" gets all rights without a Rights_Master
    /// lookup. A user with no rights row, or with Form_Open "False", is redirected to
    /// unauthorize.aspx.
    /// </summary>
    public void IsAuthenticatedUser(string Form_Name, string Form_Desc,string User_Id, ref Label lblAddRight, ref Label lblEditRight, ref Label lblDelRight)
    {
        AddUserLog(Form_Name);

        DataTable dtTemp1;
        int Form_Id;
        
        // The code treats a result of 0 as meaning no menu row exists for this form URL yet.
        Form_Id = FunctionClassObj.ExecuteScalar("SELECT Form_Id FROM Menu_Master WHERE Form_Url = '" + SqlEscape(Form_Name) + "'");
        if (Form_Id == 0)
        {
            //First Time Insert
            Form_Id = FunctionClassObj.ExecuteScalar("INSERT INTO Menu_Master(Form_Url,Menu_Name) Values('" + SqlEscape(Form_Name) + "','" + SqlEscape(Form_Desc) + "');SELECT SCOPE_IDENTITY()");
            // Every user with Full_Control = 'True' is given open, insert, update and delete
            // rights on the newly registered form.
            dtTemp = FunctionClassObj.GetData("SELECT User_Id FROM User_Master WHERE Full_Control = 'True'");
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                FunctionClassObj.ExecuteCommand("INSERT INTO Rights_Master(Form_Id,User_Id,Form_Open,Form_Insert,Form_Update,Form_Delete) Values(" + Form_Id + "," + dtTemp.Rows[i][0].ToString() + ", 1, 1, 1, 1)");
            }
        }

        if (User_Id == "1")
        {
            lblAddRight.Text = lblEditRight.Text = lblDelRight.Text = "True";
            // Session["LastPage"] is set only on the paths that grant access, never before a
            // redirect.
            Session["LastPage"] = Form_Name;
        }
        else
        {
            dtTemp1 = FunctionClassObj.GetData("SELECT Form_Open,Form_Insert,Form_Update,Form_Delete FROM Rights_Master WHERE Form_Id = " + Form_Id + " AND User_Id = '" + SqlEscape(User_Id) + "'");
            if (dtTemp1.Rows.Count > 0)
            {
                if (dtTemp1.Rows[0]["Form_Open"].ToString() == "False")
                {
                    // Response.Redirect with one argument ends the response, so the return below
                    // is reached only if the redirect does not end it.
                    Response.Redirect("unauthorize.aspx");
                    return;
                }
                lblAddRight.Text = dtTemp1.Rows[0]["Form_Insert"].ToString();
                lblEditRight.Text = dtTemp1.Rows[0]["Form_Update"].ToString();
                lblDelRight.Text = dtTemp1.Rows[0]["Form_Delete"].ToString();
                Session["LastPage"] = Form_Name;
            }
            else
            {
                Response.Redirect("unauthorize.aspx", true);
            }
        }
    }

    public String ComputerName()
    {
        // Does a reverse DNS lookup of the client address. Dns.GetHostEntry throws when the
        // address cannot be resolved.
        string hostName = Dns.GetHostEntry(Request.ServerVariables["remote_addr"]).HostName;
        return hostName;
    }

    public String ComputerIP()
    {
        // Returns the first address from the lookup, which comes from DNS and not directly from
        // remote_addr.
        string hostIP = Dns.GetHostEntry(Request.ServerVariables["remote_addr"]).AddressList[0].ToString();
        return hostIP;
    }
    public String RequestingComputer()
    {
        // This raw address string is what ProcessName, ProcessId and ExtentionNo compare with the
        // Computer_Name columns.
        string hostSystem = Convert.ToString(Request.ServerVariables["remote_addr"]);
        return hostSystem;
    }

    public String MyIPAddress()
    {
        // Returns a single space, not an empty string, when no address is stored in the session.
        if (Session["IPAddress"] != null)
        {
            return Session["IPAddress"].ToString();
        }
        else
            return " ";
    }

    public String ProcessName()
    {
        // Joins the process assigned to this computer in Admin_Extention_Master. It returns "None"
        // when there is no match and takes only the first row when there are several.
        dtTemp = FunctionClassObj.GetData("SELECT Process_Name FROM Process JOIN Admin_Extention_Master ON Admin_Extention_Master.Pid = Process.Pid WHERE Admin_Extention_Master.Computer_Name = '" + RequestingComputer() + "'");

        if (dtTemp.Rows.Count > 0)
            return dtTemp.Rows[0]["Process_Name"].ToString();
        else
            return "None";
    }



    //add function to get Process Code 

    public String ProcessCode(string Pid)
    {
        // Pid goes through StringToInt before being placed in the query. Only processes with
        // Process_Status = 1 match, and null is returned when there is none.
        dtTemp = FunctionClassObj.GetData("SELECT Process_Code FROM Process WHERE Pid=" + FunctionClassObj.StringToInt(Pid) + " AND Process_Status = 1");

        if (dtTemp.Rows.Count > 0)
            return dtTemp.Rows[0]["Process_Code"].ToString();
        else
            return null;
    }
    //add function to get Process ID from the DB
    public string ProcessId()
    {
        // Returns whatever ExecuteScalarString yields for this computer's address.
        string pid = FunctionClassObj.ExecuteScalarString("SELECT Pid FROM Admin_Extention_Master WHERE Computer_Name = '" + RequestingComputer() + "'");

        return pid;
    }



    public String ExtentionNo()
    {
        // Computer_Master is checked first and Admin_Extention_Master second. A name counts only
        // when exactly one row matches, so zero or duplicate rows fall through, ending at "".
        if (FunctionClassObj.ExecuteScalar("SELECT Count(Extention_No) FROM Computer_Master WHERE Computer_Name = '" + RequestingComputer() + "'") == 1)
        {
            return FunctionClassObj.ExecuteScalarString("SELECT Extention_No FROM Computer_Master WHERE Computer_Name = '" + RequestingComputer() + "'");
        }
        else if (FunctionClassObj.ExecuteScalar("SELECT Count(Extention_No) FROM Admin_Extention_Master WHERE Computer_Name = '" + RequestingComputer() + "'") == 1)
        {
            return FunctionClassObj.ExecuteScalarString("SELECT Extention_No FROM Admin_Extention_Master WHERE Computer_Name = '" + RequestingComputer() + "'");
        }
        else
        {
            return "";
        }
    }

    public string getCampaignId(string ACD_Code, string processId)
    {

        // When the lookup yields no positive id, the campaign stored in the session is returned
        // instead. Convert.ToString turns a missing session value into "".
        string id = FunctionClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Campaign_Master WHERE ACD_Code = '" + SqlEscape(ACD_Code.Trim()) + "' AND Process_Id = " + FunctionClassObj.StringToInt(processId));

        if (FunctionClassObj.StringToInt(id) > 0)
            return id;
        else
            return Convert.ToString(Session["CampaignId"]);
    }

    public string getCampaignId(string ACD_Code)
    {

        // Same lookup without the process filter. If several campaigns share the ACD code, the
        // value returned by ExecuteScalarString decides which one is used.
        string id = FunctionClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Campaign_Master WHERE ACD_Code = '" + SqlEscape(ACD_Code.Trim()) + "'");

        if (FunctionClassObj.StringToInt(id) > 0)
            return id;
        else
            return Convert.ToString(Session["CampaignId"]);
    }

    // csv('Comma Separated Values') , excel, pdf
    public void ExportData(GridView gridViewToExport, string fileName, string fileFormat)
    {
        try
        {
            System.IO.StringWriter stringWrite = new System.IO.StringWriter();
            System.Web.UI.HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);

            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();

            Response.Clear();
            Response.AddHeader("content-disposition", "attachment;filename=" + fileName);
            Response.Charset = "";
            // View state is turned off so that it is not emitted into the exported markup.
            this.Page.EnableViewState = false;
            switch (fileFormat)
            {
                case "Excel":
                    Response.ContentType = "application/vnd.xls";
                    gridViewToExport.RenderControl(htmlWrite);
                    Response.Write(stringWrite.ToString());
                    Response.End();
                    break;
                case "Word":
                    Response.ContentType = "application/vnd.word";
                    gridViewToExport.RenderControl(htmlWrite);
                    Response.Write(stringWrite.ToString());
                    Response.End();
                    break;
                case "Power Point":
                    Response.ContentType = "application/vnd.ms-powerpoint";
                    gridViewToExport.RenderControl(htmlWrite);
                    Response.Write(stringWrite.ToString());
                    Response.End();
                    break;

                case "Text":
                    Response.ContentType = "application/vnd.text";

                    // loop through Header Fields
                    for (int i = 0; i <= gridViewToExport.HeaderRow.Cells.Count - 1; i++)
                    {
                        strBuilder.Append(gridViewToExport.HeaderRow.Cells[i].Text + " ");

                    }

                    strBuilder.Append(htmlWrite.NewLine);

                    for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                    {
                        for (int j = 0; j <= gridViewToExport.Rows[i].Cells.Count - 1; j++)
                        {
                            strBuilder.Append(gridViewToExport.Rows[i].Cells[j].Text.Replace("&nbsp;", " ") + " ");
                        }
                        strBuilder.Append(htmlWrite.NewLine);
                    }
                    // The response receives the contents of strBuilder, wrapped in a new
                    // StringWriter.
                    stringWrite = new System.IO.StringWriter(strBuilder);
                    htmlWrite = new HtmlTextWriter(stringWrite);
                    Response.Write(stringWrite.ToString());
                    Response.End();

                    break;
                case "CSV":
                    Response.ContentType = "application/vnd.text";

                    // CSV header cells are joined with "," while data cells below are joined with
                    // ", ", and neither adds a trailing separator.
                    for (int i = 0; i <= gridViewToExport.HeaderRow.Cells.Count - 1; i++)
                    {
                        strBuilder.Append(gridViewToExport.HeaderRow.Cells[i].Text);

                        // dont append "," in last column
                        if (i != gridViewToExport.HeaderRow.Cells.Count - 1)
                            strBuilder.Append(",");


                    }

                    // add a new line after header row
                    strBuilder.Append(htmlWrite.NewLine);



                    for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                    {
                        for (int j = 0; j <= gridViewToExport.Rows[i].Cells.Count - 1; j++)
                        {
                            strBuilder.Append(gridViewToExport.Rows[i].Cells[j].Text.Replace("&nbsp;", " "));
                            if (j != gridViewToExport.Rows[i].Cells.Count - 1)
                            {
                                strBuilder.Append(", ");
                            }
                        }
                        strBuilder.Append(htmlWrite.NewLine);
                    }

                    htmlWrite = new HtmlTextWriter(stringWrite);
                    stringWrite = new System.IO.StringWriter(strBuilder);
                    Response.Write(stringWrite.ToString());
                    Response.End();

                    break;

                case "PDF":
                    iTextSharp.text.Document pdfDoc = new iTextSharp.text.Document();

                    // The PDF is written to the temp folder under the application root, and the
                    // browser is then redirected to that file.
                    PdfWriter.GetInstance(pdfDoc, new System.IO.FileStream(Server.MapPath("temp") + "\\" + fileName, System.IO.FileMode.Create));
                    pdfDoc.Open();

                    // initialize table with size.
                    iTextSharp.text.Table exportDataTable = new iTextSharp.text.Table(gridViewToExport.Rows[0].Cells.Count,
                        gridViewToExport.Rows.Count);
                    exportDataTable.Padding = 1;
                    exportDataTable.Spacing = 1;



                    for (int i = 0; i <= gridViewToExport.HeaderRow.Cells.Count - 1; i++)
                    {
                        // Header cells are marked as header rows in the PDF table and are added
                        // before the data cells.
                        iTextSharp.text.Cell header = new iTextSharp.text.Cell(gridViewToExport.HeaderRow.Cells[i].Text);
                        header.Header = true;
                        exportDataTable.AddCell(header);
                    }


                    for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                    {
                        for (int j = 0; j <= gridViewToExport.Rows[i].Cells.Count - 1; j++)
                        {
                            iTextSharp.text.Cell data = new iTextSharp.text.Cell(gridViewToExport.Rows[i].Cells[j].Text.Replace("&nbsp;", " "));
                            exportDataTable.AddCell(data);
                        }


                    }

                    // add the table to pdf document
                    pdfDoc.Add(exportDataTable);
                    pdfDoc.Close();

                    Response.Redirect("~/temp//" + fileName);

                    break;

                default:
                    DisplayMessage("No suitable file format found!!");
                    return;
            }

            
        }
        catch (Exception ex)
        {
            DisplayMessage(ex.Message);
        }
    }

    // csv('Comma Separated Values') , excel, pdf
    public void ExportData(DataGrid gridViewToExport, string fileName, string fileFormat)
    {
        try
        {
            System.IO.StringWriter stringWrite = new System.IO.StringWriter();
            System.Web.UI.HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);

            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();

            Response.Clear();
            Response.AddHeader("content-disposition", "attachment;filename=" + fileName);
            Response.Charset = "";
            this.Page.EnableViewState = false;
            switch (fileFormat)
            {
                case "Excel":
                    Response.ContentType = "application/vnd.xls";
                    gridViewToExport.RenderControl(htmlWrite);
                    Response.Write(stringWrite.ToString());
                    Response.End();
                    break;
                case "Word":
                    Response.ContentType = "application/vnd.word";
                    gridViewToExport.RenderControl(htmlWrite);
                    Response.Write(stringWrite.ToString());
                    Response.End();
                    break;
                case "Power Point":
                    Response.ContentType = "application/vnd.ms-powerpoint";
                    gridViewToExport.RenderControl(htmlWrite);
                    Response.Write(stringWrite.ToString());
                    Response.End();
                    break;

                case "Text":
                    Response.ContentType = "application/vnd.text";

                    // loop through Header Fields
                    for (int i = 0; i <= gridViewToExport.Columns.Count - 1; i++)
                    {
                        // Uses the column definitions' HeaderText rather than rendered header
                        // cells, so only declared columns supply headers.
                        strBuilder.Append(gridViewToExport.Columns[i].HeaderText.ToString() + " ");

                    }

                    strBuilder.Append(htmlWrite.NewLine);

                    for (int i = 0; i <= gridViewToExport.Items.Count - 1; i++)
                    {
                        for (int j = 0; j <= gridViewToExport.Items[i].Cells.Count - 1; j++)
                        {
                            strBuilder.Append(gridViewToExport.Items[i].Cells[j].Text.Replace("&nbsp;", " ") + " ");
                        }
                        strBuilder.Append(htmlWrite.NewLine);
                    }
                    stringWrite = new System.IO.StringWriter(strBuilder);
                    htmlWrite = new HtmlTextWriter(stringWrite);
                    Response.Write(stringWrite.ToString());
                    Response.End();

                    break;

                



                case "CSV":
                    Response.ContentType = "application/vnd.text";

                    for (int i = 0; i <= gridViewToExport.Columns.Count - 1; i++)
                    {
                        strBuilder.Append(gridViewToExport.Columns[i].HeaderText.ToString().Replace("&nbsp;", " "));

                        // dont append "," in last column
                        if (i != gridViewToExport.Columns.Count - 1)
                            strBuilder.Append(",");


                    }

                    // add a new line after header row
                    strBuilder.Append(htmlWrite.NewLine);


                    for (int i = 0; i <= gridViewToExport.Items.Count - 1; i++)
                    {
                        for (int j = 0; j <= gridViewToExport.Items[i].Cells.Count - 1; j++)
                        {
                            strBuilder.Append(gridViewToExport.Items[i].Cells[j].Text);
                            if (j != gridViewToExport.Items[i].Cells.Count - 1)
                            {
                                strBuilder.Append(", ");
                            }
                        }
                        strBuilder.Append(htmlWrite.NewLine);
                    }

                    htmlWrite = new HtmlTextWriter(stringWrite);
                    stringWrite = new System.IO.StringWriter(strBuilder);
                    Response.Write(stringWrite.ToString());
                    Response.End();

                    break;

                case "PDF":
                    iTextSharp.text.Document pdfDoc = new iTextSharp.text.Document();

                    PdfWriter.GetInstance(pdfDoc, new System.IO.FileStream(Server.MapPath("temp") + "\\" + fileName, System.IO.FileMode.Create));
                    pdfDoc.Open();

                    // initialize table with size.
                    iTextSharp.text.Table exportDataTable = new iTextSharp.text.Table(gridViewToExport.Items[0].Cells.Count - 1,
                        gridViewToExport.Items.Count);
                    exportDataTable.Padding = 1;
                    exportDataTable.Spacing = 1;



                    for (int i = 0; i <= gridViewToExport.Items.Count - 1; i++)
                    {
                        for (int j = 1; j <= gridViewToExport.Items[i].Cells.Count - 1; j++)
                        {
                            iTextSharp.text.Cell data = new iTextSharp.text.Cell(gridViewToExport.Items[i].Cells[j].Text.Replace("&nbsp;", " "));
                            exportDataTable.AddCell(data);
                        }


                    }

                    // add the table to pdf document
                    pdfDoc.Add(exportDataTable);
                    pdfDoc.Close();

                    Response.Redirect("~/temp//" + fileName);

                    break;

                default:
                    DisplayMessage("No suitable file format found!!");
                    return;
            }


        }
        catch (Exception ex)
        {
            DisplayMessage(ex.Message);
        }
    }

    // sectionName: appsettings(applicationSettings), connectionStrings, configSections, appSettings(local values), 
    // provider: DataProtectionConfigurationProvider, RsaProtectedConfigurationProvider
    public void ProtectConfigSection(string sectionName, string provider)
    {
        System.Configuration.Configuration config = System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration(Request.ApplicationPath);
        System.Configuration.ConfigurationSection section = config.GetSection(sectionName);

        if (section != null && !section.SectionInformation.IsProtected)
        {
            section.SectionInformation.ProtectSection(provider);
            config.Save();
        }

    }
    /// <summary>
    /// Decrypts the named section and saves web.config. Nothing happens when the section is missing
    /// or not protected.
    /// </summary>
    public void UnProtectConfigSection(string sectionName)
    {
        System.Configuration.Configuration config = System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration(Request.ApplicationPath);
        System.Configuration.ConfigurationSection section = config.GetSection(sectionName);

        if (section != null && section.SectionInformation.IsProtected)
        {
            //UnProtect the section
            section.SectionInformation.UnprotectSection();
            config.Save();
        }

    }
    /// <summary>
    /// Each short overload forwards to the five-argument version. Empty phone and unique id are
    /// passed as "", a campaign id of 0 means the session campaign is used, and Out_In defaults to
    /// "".
    /// </summary>
    public void UpdateCRMState(string State)
    {
        UpdateCRMState(State, string.Empty, string.Empty,0,"");
    }
    public void UpdateCRMState(string State,int iCampaignId)
    {
        UpdateCRMState(State, string.Empty, string.Empty, iCampaignId,"");
    }
    public void UpdateCRMState(string State, int iCampaignId,string Out_In)
    {
        UpdateCRMState(State, string.Empty, string.Empty, iCampaignId, Out_In);
    }
    public void UpdateCRMState(string State, string PhoneNo, string uniqueId)
    {
        UpdateCRMState(State, PhoneNo, uniqueId, 0,"");
    }
    public void UpdateCRMState(string State, string PhoneNo, string uniqueId,int iCampaignId)
    {
        UpdateCRMState(State, PhoneNo, uniqueId, iCampaignId,"");
        
    }

    public void UpdateCRMState(string State, string PhoneNo, string uniqueId, int iCampaignId,string Out_In)
    {
        // A stored maximum of 0 or NULL means the default cap of 16 is used. For example, a
        // 20-digit number is cut to its first 16 digits.
        int i = FunctionClassObj.ExecuteScalar("SELECT ISNULL(Max_PhoneNo_Length,0) FROM Company_Setup");
        if (i == 0)
            i = 16; 
        // PhoneNo must not be null, because its Length is read here. The overloads pass
        // string.Empty.
        if (PhoneNo.Length > i)
            PhoneNo = PhoneNo.Substring(0, i);

        // Missing agent and extension values become the text NULL inside quotes. Missing Pid and
        // campaign values are inserted unquoted, so they arrive as SQL NULL, and present values
        // must be numeric text.
        string sAgentName = (Session["Agent_Name"] == null ? "NULL" : Session["Agent_Name"].ToString());
        string sExtNo = (Session["Extention_No"] == null ? "NULL" : Session["Extention_No"].ToString());
        string sPid = (Session["Pid"] == null ? "NULL" : Session["Pid"].ToString());
        string sCampaignId = (Session["CampaignId"] == null ? "NULL" : Session["CampaignId"].ToString());
        if (iCampaignId > 0)
            sCampaignId = iCampaignId.ToString();

        // Calls the UpdateCRMState procedure with ten positional arguments. The break name is
        // empty and the break id is 0 for these call states.
        FunctionClassObj.ExecuteCommand("UpdateCRMState '" + SqlEscape(State) + "','" + SqlEscape(sExtNo) + "','" + SqlEscape(PhoneNo) + "','" + SqlEscape(uniqueId) + "','" + SqlEscape(sAgentName) + "'," + sPid + "," + sCampaignId + ",'',0,'" + SqlEscape(Out_In) + "'");
    }

    /// <summary>
    /// Break-state variant: phone and unique id are empty, the break name and id fill the eighth
    /// and ninth arguments, and no Out_In argument is passed.
    /// </summary>
    public void UpdateCRMState(string State, string sBreakName, int iBreakID)
    {

        
        string sAgentName = (Session["Agent_Name"] == null ? "NULL" : Session["Agent_Name"].ToString());
        string sExtNo = (Session["Extention_No"] == null ? "NULL" : Session["Extention_No"].ToString());
        string sPid = (Session["Pid"] == null ? "NULL" : Session["Pid"].ToString());
        string sCampaignId = (Session["CampaignId"] == null ? "NULL" : Session["CampaignId"].ToString());

        FunctionClassObj.ExecuteCommand("UpdateCRMState '" + SqlEscape(State) + "','" + SqlEscape(sExtNo) + "','','','" + SqlEscape(sAgentName) + "'," + sPid + "," + sCampaignId + ",'" + SqlEscape(sBreakName) + "','" + iBreakID + "'");

    }
    /// <summary>
    /// Same as the break variant, except that a positive iCampaignId replaces the session campaign.
    /// </summary>
    public void UpdateCRMState(string State, string sBreakName, int iBreakID,int iCampaignId)
    {


        string sAgentName = (Session["Agent_Name"] == null ? "NULL" : Session["Agent_Name"].ToString());
        string sExtNo = (Session["Extention_No"] == null ? "NULL" : Session["Extention_No"].ToString());
        string sPid = (Session["Pid"] == null ? "NULL" : Session["Pid"].ToString());
        string sCampaignId = (Session["CampaignId"] == null ? "NULL" : Session["CampaignId"].ToString());
        if (iCampaignId > 0)
            sCampaignId = iCampaignId.ToString();

        FunctionClassObj.ExecuteCommand("UpdateCRMState '" + SqlEscape(State) + "','" + SqlEscape(sExtNo) + "','','','" + SqlEscape(sAgentName) + "'," + sPid + "," + sCampaignId + ",'" + SqlEscape(sBreakName) + "','" + iBreakID + "'");

    }

    public  string getCustomURLFromCampaign(string ACD_Code)
    {
        // The campaign is resolved through getCampaignId, so the session campaign is used when the
        // ACD code matches none.
        return FunctionClassObj.ExecuteScalarString("SELECT Custom_URL FROM Campaign_Master WHERE Campaign_Id = '" + getCampaignId(ACD_Code.Trim()) + "'");
    }
    public bool isOpenCustomizeURLOnly(string ACD_Code)
    {
        // Converts the stored flag with StringToBoolean after the same campaign resolution.
        return FunctionClassObj.StringToBoolean(FunctionClassObj.ExecuteScalarString("SELECT Open_Customize_URL_Only FROM Campaign_Master WHERE Campaign_Id = '" + getCampaignId(ACD_Code.Trim()) + "'"));
    }
    public string getCustomURLFromCampaign(int campaignId)
    {
        return FunctionClassObj.ExecuteScalarString("SELECT Custom_URL FROM Campaign_Master WHERE Campaign_Id = '" + campaignId + "'");
    }
    public bool isOpenCustomizeURLOnly(int campaignId)
    {
        return FunctionClassObj.StringToBoolean(FunctionClassObj.ExecuteScalarString("SELECT Open_Customize_URL_Only FROM Campaign_Master WHERE Campaign_Id = '" + campaignId + "'"));
    }
    /// <summary>
    /// Returns a SQL fragment that starts with " AND" and is meant to be appended to an existing
    /// WHERE clause.
    /// </summary>
    public string BranchCondition(string tableName)
    {

        string sCond = string.Empty;

        if (!string.IsNullOrEmpty(tableName))
        {
            // A non-empty table name becomes a column prefix, for example "E" turns the column
            // into E.Branch_Id.
            tableName = tableName + "."; 
        }
        // With no session branch, only Branch_Id = 0 rows match. An empty session value adds no
        // filter at all.
        if (Session["BranchId"] == null)
            sCond = " AND " + tableName + "Branch_Id = 0";
        else if (Convert.ToString(Session["BranchId"]) == string.Empty)    // Full Control = true 
            sCond = string.Empty;
        else
        {
            string[] branchList = Convert.ToString(Session["BranchId"]).Split(',');
            sCond = " AND ( " + tableName + "Branch_Id = 0 OR " + tableName + "Branch_Id IS NULL";
            // The loop starts at index 1, so the first item of the list is not added. For example,
            // "2,3,5" with table E gives " AND ( E.Branch_Id = 0 OR E.Branch_Id IS NULL OR
            // E.Branch_Id = 3 OR E.Branch_Id = 5)".
            for (int i = 1; i < branchList.Length; i++)
                sCond = sCond + " OR " + tableName + "Branch_Id = " + branchList[i];

            sCond = sCond + ")";
        }
        return sCond;
    }
    public string BranchCondition()
    {
        return BranchCondition(string.Empty);
    }


    public void AddUserLog(string Log)
    {
        // A row is written only when isSuperAdmin is present in the session and evaluates to
        // false, so sessions without that key are not logged.
        if (Session["isSuperAdmin"] != null)
            if (FunctionClassObj.StringToBoolean(Session["isSuperAdmin"].ToString()) == false)
            {
                FunctionClassObj.ExecuteCommand("INSERT INTO User_Log(User_Id,Log_Date,Log_Desc) values('" + Convert.ToString(Session["UserId"]) + "',GetDate(),'" + Log.Replace("'", "''")  + "')");
            }
    }
    /// <summary>
    /// Tracks logged-in users in an application-wide DataTable under Application.Lock. It returns 1
    /// when a login is registered, 2 when the user is already listed, 3 when the user is no longer
    /// listed (or there is no table) on a non-login call, and 0 otherwise.
    /// </summary>
    public int CheckUserAlreadyLogin(string sType, string UserName, string Ip) 
    // sType="Login" is check and Login same user on different computer
    // sType="Update" is update user status and dele no update user
    // other sType is for delete logout user status
    {
        int iResult = 0;
        Application.Lock();
        try
        {
            if (Application["LoginUser"] != null)
            {
                DataTable dtLoginUser = (DataTable)Application["LoginUser"];
                // A second Login for a listed name returns 2 and keeps the existing row, including
                // its IP.
                if (sType == "Login")
                {
                    DataTable dtCheck = FunctionClassObj.FilterRecords(dtLoginUser, "UserName='" + UserName + "'");
                    if (dtCheck.Rows.Count <= 0)
                    {
                        DataRow myRow = dtLoginUser.NewRow();
                        myRow["UserName"] = UserName;
                        myRow["UserIp"] = Ip;
                        myRow["LastUpdate"] = DateTime.Now;
                        dtLoginUser.Rows.Add(myRow);
                        dtLoginUser.AcceptChanges();
                        Application["LoginUser"] = dtLoginUser;
                        iResult = 1;
                        


                    }
                    else
                    {
                            iResult = 2;
                        
                        
                    }
                    
                }
                else if (sType == "Update")
                {
                    // Refreshes this user's LastUpdate. The text form of the date is converted
                    // back into the DateTime column.
                    dtLoginUser.AsEnumerable()
                        .Where(s => Convert.ToString(s["UserName"]).Equals(UserName))
                        .ToList()
                        .ForEach(D => D.SetField("LastUpdate", DateTime.Now.ToString()));
                    dtLoginUser.AcceptChanges();

                    // Removes every entry that has not been refreshed for three minutes or more,
                    // so a client must send Update more often than that to stay listed.
                    DataRow[] result = dtLoginUser.Select("LastUpdate<='" + DateTime.Now.AddMinutes(-3) + "'");
                    foreach (DataRow row in result)
                    {
                        dtLoginUser.Rows.Remove(row);
                    }
                    dtLoginUser.AcceptChanges();
                    Application["LoginUser"] = dtLoginUser;
                    if(FunctionClassObj.FilterRecords(dtLoginUser, "UserName='" + UserName + "'").Rows.Count <= 0)
                    {
                            iResult = 3;
                        
                    }
                    else
                    {
                        iResult = 0;
                    }                    
                }
                else
                {
                    // Any other sType removes only the first matching row for the user.
                    DataRow[] result = dtLoginUser.Select("UserName='" + UserName + "'");
                    if (result.Length > 0)
                    {
                        dtLoginUser.Rows.Remove(result[0]);
                        dtLoginUser.AcceptChanges();
                        Application["LoginUser"] = dtLoginUser;
                        iResult = 0;
                    }
                }
            }
            else
            {
                if (sType == "Login")
                {
                    DataTable dtNew = new DataTable();
                    dtNew.Columns.Add("UserName", typeof(string));
                    dtNew.Columns.Add("UserIp", typeof(string));
                    dtNew.Columns.Add("LastUpdate", typeof(DateTime));
                    dtNew.AcceptChanges();
                    DataRow myRow = dtNew.NewRow();
                    myRow["UserName"] = UserName;
                    myRow["UserIp"] = Ip;
                    myRow["LastUpdate"] = DateTime.Now;
                    dtNew.Rows.Add(myRow);
                    dtNew.AcceptChanges();
                    Application["LoginUser"] = dtNew;
                    iResult = 1;

                }
                else
                {
                    // Non-login calls made before any table exists report the user as not present.
                    iResult = 3;
                }
            }
        }
        catch 
        {
            // On any exception, a Login call rebuilds the table with only this user, dropping
            // every other entry, and still reports success.
            if (sType == "Login")
            {
                Application["LoginUser"] = null;
                DataTable dtNew = new DataTable();
                dtNew.Columns.Add("UserName", typeof(string));
                dtNew.Columns.Add("UserIp", typeof(string));
                dtNew.Columns.Add("LastUpdate", typeof(DateTime));
                dtNew.AcceptChanges();
                DataRow myRow = dtNew.NewRow();
                myRow["UserName"] = UserName;
                myRow["UserIp"] = Ip;
                myRow["LastUpdate"] = DateTime.Now;
                dtNew.Rows.Add(myRow);
                dtNew.AcceptChanges();
                Application["LoginUser"] = dtNew;
                iResult = 1;

            }
            else
            {
                iResult = 3;
            }
        }

        Application.UnLock();
        return iResult;
    }
    /// <summary>
    /// Sets the session flag only when both arguments are true. Otherwise an existing flag is left
    /// as it was, not cleared.
    /// </summary>
    public void SetConnectionString(Boolean EnableMasking,Boolean Enable_Encryption)
    {
        if (Enable_Encryption == true)
            if (EnableMasking == true)
                Session["EncConnectionString"] = "1";
    }

    /// <summary>
    /// Doubles single quotes so the value can sit inside a single-quoted SQL literal. Null becomes
    /// an empty string, so queries then compare against ''.
    /// </summary>
    private static string SqlEscape(string value)
    {
        return value == null ? string.Empty : value.Replace("'", "''");
    }
}
