/*
 * Shows and edits Process records, limited to the process ids held in Session["UserProcessId"],
 * along with per-row field definitions held in grids. Page_Load builds the table query and reads
 * the current position and mode on every request. On the first request only, it also checks
 * rights, fills the dropdowns, loads a record (by query-string Id when that parses as an int) and
 * displays it. Dropdown handlers inside grid rows adjust sibling controls in the same row. Group
 * and call-status handlers push grid edits into DataTables kept in ViewState so they last across
 * postbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

public partial class cp_ProcessCreation : MyDataPage
{
    private bool MSvalidationCheck;

    protected void Page_Load(object sender, EventArgs e)
    {
        //Assigning Table Name and Field Name to MyDatapage Class
        TableName = "Process";
        TableOrderBy = "Process_Name";

        // row_number over TableOrderBy numbers the rows in Process_Name order as row_no, and
        // time_stamp is exposed as an int row_id. The WHERE clause inlines the session list as is,
        // so Session["UserProcessId"] must be set before this runs, or ToString throws on null.
        TableQuery = "SELECT *,Convert(int, time_stamp) as row_id, row_number() over (order by " + TableOrderBy + ") as row_no from " + TableName + " WHERE PID IN(" + Session["UserProcessId"].ToString() + ")";

        // lblCurrentPosition must hold an integer; empty or non-numeric text makes Convert.ToInt32
        // throw a FormatException.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);

        // Page_Load runs before control event handlers, so a mode change made by a handler only
        // shows in these buttons on the next request.
        if (lblMode.Text == "Edit")
            printMaster.Visible = printLog.Visible = btnCopy.Visible = true;
        else
            printMaster.Visible = printLog.Visible = btnCopy.Visible = false;

        // On postbacks the dropdowns and loaded data are not rebuilt here; they come back from
        // view state.
        if (!IsPostBack)
        {
            //Finding User Rights for current Page
            IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);

            // Bind the DropDown with Script_Name into ddlScript
            FunctionClassObj.BindDropDown(ref ddlScript, "SELECT Script_Id,Script_Name FROM Script_Master ORDER BY Script_Name");

            FunctionClassObj.BindDropDown(ref Agent_Dashboard_Script, "SELECT Script_Id,Script_Name FROM Script_Master ORDER BY Script_Name");

            //Bind the DropDown with ContextName into Context_Value
            FunctionClassObj.BindDropDown(ref Context_Value, "SELECT Context_Desc,Context_Name FROM Context_Master ORDER BY Context_Name");

            // Bind the DropDown with Process_Name into ProcessMasterList
            FunctionClassObj.BindDropDown(ref ProcessMasterList, "SELECT Pid,Process_Name FROM Process WHERE PID  IN(" + Session["UserProcessId"].ToString() + ") ORDER BY Process_Name");

            // Get Data from Process Table and record into DataTable
            int queryPid;
            // Only an Id that parses as an int is used, and it is passed on re-formatted, so
            // "?Id=007" becomes "7". A missing or non-numeric Id falls back to GetData() with no
            // key.
            if (Request.QueryString["Id"] != null && int.TryParse(Request.QueryString["Id"].ToString(), out queryPid))
                GetData("Pid", queryPid.ToString()); //If Pid Exist in Querystring then it will work on Query String
            else
                GetData();

            //Display Data on User Control
            DisplayData();

            // With no rows the mode is blanked, and ButtonEnableDisable at the end of Page_Load
            // receives that blank mode.
            if (dtMain.Rows.Count <= 0)
                lblMode.Text = "";

            // The last column of both grids is shown only when the encryption flag reads true and
            // the user id string is exactly "1"; Session["UserId"] must be non-null here.
            if (Session["EnableEncryption"] != null && FunctionClassObj.StringToBoolean(Session["EnableEncryption"].ToString()) && Session["UserId"].ToString() == "1")
            {
                // Counting from Count - 1 targets whichever column is last, so adding a column
                // after it in markup changes what is revealed.
                gvDetails.Columns[gvDetails.Columns.Count - 1].Visible = true;
                gvLogTable.Columns[gvLogTable.Columns.Count - 1].Visible = true;
            }
        }

        // TOP 1 with no ORDER BY means the chosen Company_Setup row is not fixed when that table
        // holds more than one row.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");

        Master.registerpostback(printExcel);
        Master.registerpostback(printWord);
        // This gets the mode after the no-rows check above may have cleared it.
        ButtonEnableDisable(lblMode.Text);
    }

    protected void ProcessMasterList_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Index 0 is skipped, so choosing it loads nothing and the current record stays on screen.
        if (ProcessMasterList.SelectedIndex > 0) //When user select value other than default
        {
            GetData("Pid", ProcessMasterList.SelectedValue); //It gets data according to the values passed in arguments
            DisplayData();
        }
    }

    //Control Type Select Index Change
    protected void Control_Type_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList ddl = (DropDownList)sender;
        // For a control in a grid template the NamingContainer is its GridViewRow, so the
        // FindControl calls below only reach controls in that same row.
        GridViewRow Row = (GridViewRow)ddl.NamingContainer;

        // Combo_Value is editable only for the three list-style controls; for any other type its
        // text is cleared so no old option list is kept.
        if (((DropDownList)sender).SelectedValue == "Combo Box" || ((DropDownList)sender).SelectedValue == "List Box" || ((DropDownList)sender).SelectedValue == "Radio Button")
        {
            ((TextBox)Row.FindControl("Combo_Value")).Enabled = true;
        }
        else
        {
            ((TextBox)Row.FindControl("Combo_Value")).Text = "";
            ((TextBox)Row.FindControl("Combo_Value")).Enabled = false;
        }

        //Enable The One Lines
        if (((DropDownList)sender).SelectedValue == "Text Box")
        {
            ((DropDownList)Row.FindControl("Control_Lines")).Enabled = true;
            // Only Text Box keeps a choosable line count. Every other type goes to the else
            // branch, which forces Control_Lines to "1" and locks it.
            return;
        }
        else
        {
            ((DropDownList)Row.FindControl("Control_Lines")).SelectedValue = "1";
            ((DropDownList)Row.FindControl("Control_Lines")).Enabled = false;
        }
    }

    //Field Type Select Index Change
    protected void Field_Type_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList ddl = (DropDownList)sender;
        GridViewRow Row = (GridViewRow)ddl.NamingContainer;

        // Tracing the cases: Decimal enables both lengths; Varchar enables Field_Length and resets
        // Decimal_Length to "0"; Text disables both and resets Decimal_Length to "0", but leaves
        // whatever Field_Length text was there.
        if (ddl.SelectedValue == "Decimal" || ddl.SelectedValue == "Varchar" || ddl.SelectedValue == "Text")
        {
            ((TextBox)Row.FindControl("Field_Length")).Enabled = true;
            TextBox DecimalLength = ((TextBox)Row.FindControl("Decimal_Length"));
            if (ddl.SelectedValue == "Decimal")
            {
                DecimalLength.Enabled = true;
            }
            else if (ddl.SelectedValue == "Text")
            {
                ((TextBox)Row.FindControl("Field_Length")).Enabled = false;
                DecimalLength.Text = "0";
                DecimalLength.Enabled = false;
            }
            else
            {
                DecimalLength.Text = "0";
                DecimalLength.Enabled = false;
            }
        }
        else if (ddl.SelectedValue == "Date Time" || ddl.SelectedValue == "Date" || ddl.SelectedValue == "Bool" || ddl.SelectedValue == "Phone No" || ddl.SelectedValue == "I-Frame")
        {
            // These types take no length, so both length boxes are zeroed and locked. Email and
            // Auto Increment match neither branch, so their length boxes are left as they were.
            TextBox FieldLenght = ((TextBox)Row.FindControl("Field_Length"));
            FieldLenght.Text = "0";
            FieldLenght.Enabled = false;

            TextBox DecimalLenght = ((TextBox)Row.FindControl("Decimal_Length"));
            DecimalLenght.Text = "0";
            DecimalLenght.Enabled = false;
        }

        // Rebuilding Items drops the row's previous Control_Type choice. Filling the list from
        // code does not raise Control_Type_SelectedIndexChanged, so Combo_Value is not recomputed
        // here.
        if (ddl.SelectedValue == "Varchar")
        {
            ((DropDownList)Row.FindControl("Control_Type")).Items.Clear();
            ((DropDownList)Row.FindControl("Control_Type")).Items.Add("Text Box");
            ((DropDownList)Row.FindControl("Control_Type")).Items.Add("Label");
            ((DropDownList)Row.FindControl("Control_Type")).Items.Add("List Box");
            ((DropDownList)Row.FindControl("Control_Type")).Items.Add("Combo Box");
            ((DropDownList)Row.FindControl("Control_Type")).Items.Add("Radio Button");
            ((DropDownList)Row.FindControl("Control_Type")).Items.Add("Hyper Link");

            ((DropDownList)Row.FindControl("Control_Lines")).Enabled = true;
        }
        // This is a new if rather than an else-if, so after the Varchar block Varchar is tested
        // again here, matches none of the branches and falls through. Any type named in no branch
        // leaves Control_Type unchanged.
        if (ddl.SelectedValue == "Text")
        {
            ((DropDownList)Row.FindControl("Control_Type")).Items.Clear();
            ((DropDownList)Row.FindControl("Control_Type")).Items.Add("Text Box");
            ((DropDownList)Row.FindControl("Control_Type")).Items.Add("Label");
            ((DropDownList)Row.FindControl("Control_Type")).Items.Add("Html Editor");

            ((DropDownList)Row.FindControl("Control_Lines")).Enabled = true;
        }
        else if (ddl.SelectedValue == "Phone No" || ddl.SelectedValue == "Email")
        {
            ((DropDownList)Row.FindControl("Control_Type")).Items.Clear();
            ((DropDownList)Row.FindControl("Control_Type")).Items.Add("Text Box");
            ((DropDownList)Row.FindControl("Control_Type")).Items.Add("Label");
            ((DropDownList)Row.FindControl("Control_Lines")).Enabled = false;
        }
        else if (ddl.SelectedValue == "I-Frame")
        {
            ((DropDownList)Row.FindControl("Control_Type")).Items.Clear();
            ((DropDownList)Row.FindControl("Control_Type")).Items.Add("I-Frame");
            ((DropDownList)Row.FindControl("Control_Lines")).Enabled = false;
        }
        else if (ddl.SelectedValue == "Decimal")
        {
            ((DropDownList)Row.FindControl("Control_Type")).Items.Clear();
            ((DropDownList)Row.FindControl("Control_Type")).Items.Add("Text Box");
            ((DropDownList)Row.FindControl("Control_Type")).Items.Add("Label");
            ((DropDownList)Row.FindControl("Control_Lines")).Enabled = false;
        }
        else if (ddl.SelectedValue == "Date Time" || ddl.SelectedValue == "Date")
        {
            ((DropDownList)Row.FindControl("Control_Type")).Items.Clear();
            ((DropDownList)Row.FindControl("Control_Type")).Items.Add("Date Time Picker");
            ((DropDownList)Row.FindControl("Control_Type")).Items.Add("Label");
            ((DropDownList)Row.FindControl("Control_Lines")).Enabled = false;
        }
        else if (ddl.SelectedValue == "Bool")
        {
            ((DropDownList)Row.FindControl("Control_Type")).Items.Clear();
            ((DropDownList)Row.FindControl("Control_Type")).Items.Add("Check Box");
            ((DropDownList)Row.FindControl("Control_Lines")).Enabled = false;
        }
        else if (ddl.SelectedValue == "Auto Increment")
        {
            ((DropDownList)Row.FindControl("Control_Type")).Items.Clear();
            ((DropDownList)Row.FindControl("Control_Type")).Items.Add("None");
            ((DropDownList)Row.FindControl("Control_Lines")).Enabled = false;
        }
    }

    //Code for Group Tab
    #region "Code for Group Tab"
    protected void GroupName_TextChanged(object sender, EventArgs e)
    {
        // The table comes out of ViewState, is passed with the grid to UpdateDtWithGridView and is
        // stored back under the same key, so whatever that call changes is kept for later
        // postbacks. dtTemp is a shared field reused by each such handler.
        dtTemp = (DataTable)ViewState["GroupName"];
        UpdateDtWithGridView(gvGroupName, dtTemp);
        ViewState["GroupName"] = dtTemp;
    }

    protected void Default_Open_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The Default_Open choice goes through the same save as a typed group name, so either edit
        // reaches the "GroupName" table.
        dtTemp = (DataTable)ViewState["GroupName"];
        UpdateDtWithGridView(gvGroupName, dtTemp);
        ViewState["GroupName"] = dtTemp;
    }
    //Code for Group Tab
    #endregion

    #region "Code for Call Status"

    protected void CallStatus_TextChanged(object sender, EventArgs e)
    {
        // Same round trip as the group tab, on the "CallStatus" key with gvCallStatus.
        dtTemp = (DataTable)ViewState["CallStatus"];
        UpdateDtWithGridView(gvCallStatus, dtTemp);
        ViewState["CallStatus"] = dtTemp;
    }
    #endregion
}
