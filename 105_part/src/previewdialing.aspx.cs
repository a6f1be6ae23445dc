/*
 * Code-behind for an agent's preview dialing screen. It loads records to call and follow-ups from
 * the sp_PreviewDialing procedure and builds two search forms at run time from Process_Master and
 * Process_Log field definitions. The agent's entries become a WHERE/ORDER BY fragment that is
 * passed back to the same procedure. Page_Load recreates both search tables on every request, so
 * posted values and the cascading combo handler can find their controls by ID. Grid row handlers
 * map each row index back to the DataTable that was bound, to build view and call icons. A static
 * page method picks the URL to open for an incoming call on the agent's extension.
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

using System.Text.RegularExpressions;
using AjaxControlToolkit;
using System.Web.Services;

public partial class PreviewDialing : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// TextBox1, ListBox1, DropDownList1, CheckBox1 and RadioButtonList1 serve as scratch
    /// references while the search tables are built. Each new control overwrites them, so after
    /// Page_Load they point at the last control of that type that was created, not at any
    /// particular search field.
    /// </summary>
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public Label LabelSAN;
    public RadioButtonList RadioButtonList1;
    public Button Button1;
    /// <summary>
    /// Result last bound to gvSearchResults, by getNeedToCall or SearchData.
    /// gvNeedToCall_RowDataBound reads SrNo from it by grid row index, so it has to be the table
    /// being bound when that handler runs.
    /// </summary>
    private DataTable dtNeedToCall;

    /// <summary>
    /// WHERE fragment built by SearchData, with each clause starting with " AND ". It starts empty
    /// on every request because each request gets a new page instance. Timer1_Tick reads it after
    /// SearchData to tell whether any filter was set.
    /// </summary>
    private string search = string.Empty;


    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (Session["Agent_Name"] == null)
            {
                // Passing false lets the response continue, so the rest of Page_Load still runs
                // after the redirect is queued.
                Response.Redirect("login.aspx?Status=Logout", false);
            }

            // One-time settings and the first grid loads happen only on the initial request. On
            // postbacks these grids are not rebound here; SearchData, the timer and the link
            // handlers rebind gvSearchResults.
            if (IsPostBack == false)
            {
                // Copies the session extension number into a hidden field that is rendered into
                // the page for client-side use.
                HiddenField2.Value = Session["Extention_No"].ToString();
                // ISNULL turns a NULL Hide_Phone_No into 0, and Convert.ToBoolean checks the box
                // for any non-zero result.
                Hide_Phone_No.Checked = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid = " + Session["Pid"].ToString()));

                // The color is cached in ViewState with a leading '#', so a stored value such as
                // AABBCC becomes the CSS background #AABBCC.
                if (ViewState["SoftwareBackColor"] != null)
                {
                    SoftwareBackColor.Style.Add("background", ViewState["SoftwareBackColor"].ToString());
                }
                else
                {
                    ViewState["SoftwareBackColor"] = "#" + FunctionClassObj.ExecuteScalarString("SELECT Software_BackColor FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])));
                    SoftwareBackColor.Style.Add("background", ViewState["SoftwareBackColor"].ToString());
                }
                // getNeedToCall runs before getFollowUp. Both read Session Pid, Campaignid and
                // Agent_Name; if any is missing, ToString throws and the message ends up in the
                // error panel.
                getNeedToCall();
                getFollowUp();
            }

            // Both search tables are rebuilt on every request, postbacks included, because ASP.NET
            // does not keep controls added at run time between requests. Without this, FindControl
            // in SearchData would return null, and posted values and the cascading
            // SelectedIndexChanged event would be lost.
            if (Session["Pid"] != null)
            {
                // The latest-viewed grid is rebound on every request, not just the first, and this
                // overwrites dtTemp each time.
                bindLatestView();
                //Get Search Field from Process_Master TABLE
                DataTable dt = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + Session["Pid"].ToString() + " AND Agent_Visible = 1 AND Allow_Filter = 1 ORDER BY Order_No");
                // The 1 is the number of fields per caption/input row pair, so each master field
                // gets its own caption row and input row. The process Font_Size sizes every
                // caption and control.
                GetSearchFields(dt, 1, FunctionClassObj.ExecuteScalar("SELECT Font_Size FROM Process WHERE pid = " + Session["Pid"].ToString()));

                //Get Search Field from Process_Log TABLE
                dt = FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE Pid = " + Session["Pid"].ToString() + " AND Allow_Filter = 1 ORDER BY Order_No");
                // Log fields go into a second table in PlaceHolder2, and SearchData looks them up
                // there rather than in PlaceHolder1.
                GetSearchFieldsLogFields(dt, 1, FunctionClassObj.ExecuteScalar("SELECT Font_Size FROM Process WHERE pid = " + Session["Pid"].ToString()));
            }

            this.Title = this.Title + " " + Convert.ToString(Session["CompanyName"]);
        }
        catch (Exception Err)
        {
            // Any failure above, including a missing session value or a bad field definition, is
            // shown in the page's error panel instead of propagating.
            ShowError.Visible = true;
            ErrorMessage.Text = Err.Message;
        }
    }


    /// <summary>
    /// Loads the records to call for this process, campaign and agent, then rebuilds
    /// gvSearchResults' bound columns to match the columns of the result.
    /// </summary>
    protected void getNeedToCall()
    {

        try
        {
            // The agent name sits inside a quoted procedure argument, so its single quotes are
            // doubled. The last argument passes the session EnableEncryption flag to GetData.
            dtNeedToCall = FunctionClassObj.GetData("sp_PreviewDialing " + Session["Pid"].ToString() + "," + Session["Campaignid"].ToString() + ",'" + Session["Agent_Name"].ToString().Replace("'", "''") + "'," + "'getNeedToCall'", FunctionClassObj.StringToBoolean(Session["EnableEncryption"]));

            // Old columns are cleared only when the result has rows, and only BoundField columns
            // are removed; columns of other kinds defined elsewhere stay in place.
            if (dtNeedToCall.Rows.Count > 0)
            {
                
                // The fields are copied to an array first, so removing them does not change the
                // collection being enumerated.
                BoundField[] columns = gvSearchResults.Columns.OfType<BoundField>().ToArray();
                for(int i=0;i<columns.Length;i++) {
                    gvSearchResults.Columns.Remove(columns[i]);
                }
            }
            foreach (DataColumn dc in dtNeedToCall.Columns)
            {
                // SrNo is not shown as a column but stays in dtNeedToCall, where the row handler
                // reads it.
                if (dc.ColumnName != "SrNo")
                {
                    BoundField bField = new BoundField();
                    bField.DataField = dc.ColumnName;
                    bField.HeaderText = dc.ColumnName;
                    gvSearchResults.Columns.Add(bField);
                }
            }

            gvSearchResults.DataSource = dtNeedToCall;
            gvSearchResults.DataBind();

            // The grid is only ever made visible here, never hidden, so an earlier visible state
            // remains when the result is empty.
            if (dtNeedToCall.Rows.Count > 0)
                gvSearchResults.Visible = true;

        }
        catch (Exception Err)
        {
            DisplayError("Error : " + Err.Message);
        }
    }

    /// <summary>
    /// Same procedure call in mode getFollowUp, bound to gvFollowUp. The result is kept in dtTemp,
    /// which gvFollowUp_RowDataBound indexes by row number.
    /// </summary>
    protected void getFollowUp()
    {
        try
        {
            dtTemp = FunctionClassObj.GetData("sp_PreviewDialing " + Session["Pid"].ToString() + "," + Session["Campaignid"].ToString() + ",'" + Session["Agent_Name"].ToString().Replace("'", "''") + "'," + "'getFollowUp'", FunctionClassObj.StringToBoolean(Session["EnableEncryption"]));

            // Bound columns are appended without clearing earlier ones; Page_Load calls this only
            // on the initial request.
            foreach (DataColumn dc in dtTemp.Columns)
            {
                if (dc.ColumnName != "SrNo")
                {
                    BoundField bField = new BoundField();
                    bField.DataField = dc.ColumnName;
                    bField.HeaderText = dc.ColumnName;
                    gvFollowUp.Columns.Add(bField);
                }
            }
            gvFollowUp.DataSource = dtTemp;
            gvFollowUp.DataBind();
        }
        catch (Exception Err)
        {
            DisplayError("Error : " + Err.Message);
        }
    }


    /// <summary>
    /// Returns the process's filterable master field names as one string with a comma before each
    /// name, so fields Name and City give ",Name,City". FOR XML PATH('') concatenates the rows, and
    /// SUBSTRING from position 1 keeps the whole text, leading comma included, up to 200000
    /// characters.
    /// </summary>
    protected string getAllowFilterFields()
    {

        string lstFieldName = FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' + Field_Name FROM Process_Master WHERE pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " AND Allow_Filter = 1 ORDER BY Order_No FOR XML PATH('')),1,200000) AS CSV");
        return (lstFieldName);
    }

    /// <summary>
    /// Returns the same master list followed by the filterable Process_Log names, joined with no
    /// extra separator because each name already carries its comma. Master Name and City plus log
    /// Remark give ",Name,City,Remark". Agent_Visible is not checked here, unlike in the form
    /// builder.
    /// </summary>
    protected string getAllowFilterFieldsWithLog()
    {

        string lstFieldName = FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' + Field_Name FROM Process_Master WHERE pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " AND Allow_Filter = 1 ORDER BY Order_No FOR XML PATH('')),1,200000) AS CSV") + FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' + Field_Name FROM Process_Log WHERE pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " AND Allow_Filter = 1 ORDER BY Order_No FOR XML PATH('')),1,200000) AS CSV");
        return (lstFieldName);
    }


    /// <summary>
    /// Shows a message in the error panel; SearchData hides the panel again when a search returns
    /// rows.
    /// </summary>
    protected void DisplayError(string Message)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = Message;
    }



    /// <summary>
    /// For data rows, replaces the first cell with a 1-based serial number. On postbacks only, it
    /// also replaces the second cell with an eye icon and a phone icon. ShowOmni reads the eye
    /// icon's OpenFor attribute, and the phone icon opens CallTransfer.aspx in preview-dialing mode
    /// for that row's SrNo.
    /// </summary>
    protected void gvNeedToCall_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            TableCell tc1 = e.Row.Cells[0];
            TableCell tc2 = e.Row.Cells[1];
            tc1.HorizontalAlign = HorizontalAlign.Right;
            // RowIndex is zero-based, so the third data row shows 3.
            tc1.Text = (e.Row.RowIndex + 1).ToString();


            // On the initial request cell 1 is left untouched. The icons appear once the grid is
            // rebound during a postback, by SearchData, the timer or a link handler.
            if (IsPostBack)
            {

                tc2.Text = "";
                HtmlGenericControl hgc = new HtmlGenericControl("i");
                hgc.Attributes.Add("class", "fa fa-eye fa-lg");
                hgc.Attributes.Add("onclick", "ShowOmni(this)");
                hgc.Attributes.Add("style", "cursor:pointer;color:#0486bb;margin-right:10px;margin-left: 5px;");
                // The lookup assumes grid row n is row n of dtNeedToCall. For the blank row
                // SearchData adds on an empty result, SrNo is empty in both links.
                hgc.Attributes.Add("OpenFor", "ViewDetails.aspx?SrNo=" + dtNeedToCall.Rows[e.Row.RowIndex]["SrNo"].ToString());
                tc2.Controls.Add(hgc);

                HtmlGenericControl ic = new HtmlGenericControl("i");
                ic.Attributes.Add("class", "fa fa-phone-square fa-lg");
                ic.Attributes.Add("onclick", "OpenWindow('CallTransfer.aspx?Ofrom=preview&callmode=previewdialing&SrNo=" + dtNeedToCall.Rows[e.Row.RowIndex]["SrNo"].ToString() + "')");
                ic.Attributes.Add("style", "cursor:pointer;color:#218838");
                tc2.Controls.Add(ic);
            }

        }

    }


    /// <summary>
    /// Opens CallTransfer.aspx for the clicked link's record, passing SrNo only when the record is
    /// mapped to the session campaign, then reloads the need-to-call list.
    /// </summary>
    void Lnk1_Click(object sender, EventArgs e)
    {
        LinkButton Lnk_Btn11 = (LinkButton)sender;
        // Both SrNo and the session campaign list go through StringToInt, so the IN list holds a
        // single number. A result above 0 means Campaign_<pid>_Mapping links the record to that
        // campaign.
        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping WHERE SrNo=" + FunctionClassObj.StringToInt(Lnk_Btn11.CommandName) + " AND Campaign_Id IN(" + FunctionClassObj.StringToInt(Convert.ToString(Session["lstCamapignId"])) + ")") > 0)
        {
            //yahan se CommandName => SrNo, CommandArgumet => MasterId
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('CallTransfer.aspx?callmode=previewdialing&SrNo=" + Lnk_Btn11.CommandName + "&MasterId=" + Lnk_Btn11.CommandArgument + "','_blank')", true);
        }
        else
        {
            // When the record is not mapped, SrNo is sent empty and only MasterId identifies the
            // record.
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('CallTransfer.aspx?callmode=previewdialing&SrNo=&MasterId=" + Lnk_Btn11.CommandArgument + "','_blank')", true);
        }

        getNeedToCall();
    }
    /// <summary>
    /// Builds the master search table. It starts with fixed Master ID, Phone No, optional Branch,
    /// Last Disposition and Order By inputs, then adds one input per filterable Process_Master row.
    /// Fields are laid out l per row pair, with a caption row above an input row, and the finished
    /// table is added to PlaceHolder1.
    /// </summary>
    public void GetSearchFields(DataTable paraDt, int l, int Font_Size)
    {
        // Comma-joined IDs of the inputs; each field's ID is appended as the loop runs. The list
        // is written to the table's ctrols attribute at the end, so it is rendered with the table.
        string lstControlIDs = "Search_Master_Id,Search_Phone_No,Search_Branch_Id,Search_Disposition";
       
        int cvStart, cvStop, colSpan;

        Table _ssmTable = new Table();  //Define Search
        _ssmTable.Style["class"] = "Search_Class";
        _ssmTable.CellPadding = 1;
        _ssmTable.CellSpacing = 0;
        _ssmTable.BorderWidth = 0;
        _ssmTable.ID = "SAN_SEARCH_MASTER";


        // Creating Rows
        TableRow _Row_Desc = new TableRow();
        // _Row_Ctrl receives the caption cells and _Row_Desc the input cells. Each pair is added
        // caption row first, so every caption sits above its input.
        TableRow _Row_Ctrl = new TableRow();

        TableCell _Cell_Desc = new TableCell();
        _Cell_Desc.Text = "Master ID :";
        _Cell_Desc.HorizontalAlign = HorizontalAlign.Left;
        _Cell_Desc.Font.Size = Font_Size;
        _Row_Ctrl.Cells.Add(_Cell_Desc);

        //Cell For Values 
        _Cell_Desc = new TableCell();
        _Cell_Desc.HorizontalAlign = HorizontalAlign.Left;
        _Cell_Desc.VerticalAlign = VerticalAlign.Top;

        TextBox1 = new TextBox();
        // IDs must be the same on every request, so that posted values are restored into the
        // recreated boxes; SearchData and imgBtnNewLead_Click look these IDs up.
        TextBox1.ID = "Search_Master_Id";
        TextBox1.CssClass ="Control_Round";
        TextBox1.Style["Position"] = "Static";
        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
        TextBox1.BorderStyle = BorderStyle.Solid;
        TextBox1.Font.Size = Font_Size;
        TextBox1.BorderWidth = 1;

        _Row_Desc.Cells.Add(_Cell_Desc);
        _Cell_Desc.Controls.Add(TextBox1);

        _ssmTable.Rows.Add(_Row_Ctrl);
        _ssmTable.Rows.Add(_Row_Desc);


        _Row_Desc = new TableRow();
        _Row_Ctrl = new TableRow();

        _Cell_Desc = new TableCell();
        _Cell_Desc.Text = "Phone No :";
        _Cell_Desc.HorizontalAlign = HorizontalAlign.Left;
        _Cell_Desc.Font.Size = Font_Size;
        _Row_Ctrl.Cells.Add(_Cell_Desc);

        //Cell For Values 
        _Cell_Desc = new TableCell();
        _Cell_Desc.HorizontalAlign = HorizontalAlign.Left;
        _Cell_Desc.VerticalAlign = VerticalAlign.Top;

        TextBox1 = new TextBox();
        TextBox1.ID = "Search_Phone_No";
        TextBox1.Style["Position"] = "Static";
        TextBox1.CssClass = "Control_Round";
        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
        TextBox1.BorderStyle = BorderStyle.Solid;
        TextBox1.Font.Size = Font_Size;
        TextBox1.BorderWidth = 1;

        _Row_Desc.Cells.Add(_Cell_Desc);
        _Cell_Desc.Controls.Add(TextBox1);

        _ssmTable.Rows.Add(_Row_Ctrl);
        _ssmTable.Rows.Add(_Row_Desc);


        // The branch input exists only when the process's Hide_Branch_At_Agent is 0 or NULL. This
        // is why SearchData checks Search_Branch_Id for null before reading it.
        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE (Hide_Branch_At_Agent = 0 OR Hide_Branch_At_Agent IS NULL) AND pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))) == 1)
        {
            _Row_Desc = new TableRow();
            _Row_Ctrl = new TableRow();

            _Cell_Desc = new TableCell();
            _Cell_Desc.Text = "Branch Name :";
            _Cell_Desc.HorizontalAlign = HorizontalAlign.Left;
            _Cell_Desc.Font.Size = Font_Size;
            _Row_Ctrl.Cells.Add(_Cell_Desc);

            //Cell For Values 
            _Cell_Desc = new TableCell();
            _Cell_Desc.HorizontalAlign = HorizontalAlign.Left;
            _Cell_Desc.VerticalAlign = VerticalAlign.Top;

            DropDownList1 = new DropDownList();
            DropDownList1.ID = "Search_Branch_Id";
            DropDownList1.Style["Position"] = "Static";
            DropDownList1.CssClass = "Control_Round";
            DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
            DropDownList1.BorderStyle = BorderStyle.Solid;
            DropDownList1.BorderWidth = 1;
            DropDownList1.Width = 140;
            DropDownList1.Font.Size = Font_Size;
            // SearchData and imgBtnNewLead_Click filter only on SelectedIndex > 0, so whatever
            // item BindDropDown puts first never becomes a filter.
            FunctionClassObj.BindDropDown(ref DropDownList1, "SELECT Branch_Id,Branch_Name FROM Branch_Master ORDER BY 1");

            _Row_Desc.Cells.Add(_Cell_Desc);
            _Cell_Desc.Controls.Add(DropDownList1);

            _ssmTable.Rows.Add(_Row_Ctrl);
            _ssmTable.Rows.Add(_Row_Desc);
        }

        _Row_Desc = new TableRow();
        _Row_Ctrl = new TableRow();

        _Cell_Desc = new TableCell();
        _Cell_Desc.Text = "Last Disposition :";
        _Cell_Desc.HorizontalAlign = HorizontalAlign.Left;
        _Cell_Desc.Font.Size = Font_Size;
        _Row_Ctrl.Cells.Add(_Cell_Desc);

        //Cell For Values 
        _Cell_Desc = new TableCell();
        _Cell_Desc.HorizontalAlign = HorizontalAlign.Left;
        _Cell_Desc.VerticalAlign = VerticalAlign.Top;

        DropDownList1 = new DropDownList();
        DropDownList1.ID = "Search_Disposition";
        DropDownList1.Style["Position"] = "Static";
        DropDownList1.CssClass = "Control_Round";
        DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
        DropDownList1.BorderStyle = BorderStyle.Solid;
        DropDownList1.BorderWidth = 1;
        DropDownList1.Width = 140;
        DropDownList1.Font.Size = Font_Size;
        // Call_Status serves as both text and value, so the disposition filter compares the status
        // text itself.
        FunctionClassObj.BindDropDown(ref DropDownList1, "SELECT Call_Status,Call_Status FROM CallStatus WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " ORDER BY 1");

        _Row_Desc.Cells.Add(_Cell_Desc);
        _Cell_Desc.Controls.Add(DropDownList1);

        _ssmTable.Rows.Add(_Row_Ctrl);
        _ssmTable.Rows.Add(_Row_Desc);


        _Row_Desc = new TableRow();
        _Row_Ctrl = new TableRow();

        _Cell_Desc = new TableCell();
        _Cell_Desc.Text = "Order By :";
        _Cell_Desc.HorizontalAlign = HorizontalAlign.Left;
        _Cell_Desc.Font.Size = Font_Size;
        _Row_Ctrl.Cells.Add(_Cell_Desc);

        //Cell For Values 
        _Cell_Desc = new TableCell();
        _Cell_Desc.HorizontalAlign = HorizontalAlign.Left;
        _Cell_Desc.VerticalAlign = VerticalAlign.Top;

        DropDownList1 = new DropDownList();
        DropDownList1.ID = "Order_By";
        DropDownList1.Style["Position"] = "Static";
        DropDownList1.CssClass = "Control_Round";
        DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
        DropDownList1.BorderStyle = BorderStyle.Solid;
        DropDownList1.BorderWidth = 1;
        DropDownList1.Width = 110;
        DropDownList1.Font.Size = Font_Size;
        // Offers every filterable master and log field name as a sort column, and the chosen
        // Field_Name goes straight after ORDER BY. UNION ALL keeps a name twice when it is in both
        // tables.
        FunctionClassObj.BindDropDown(ref DropDownList1, "SELECT Field_Name,Field_Name FROM Process_Master WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " AND Agent_Visible = 1 AND Allow_Filter = 1 UNION ALL SELECT Field_Name,Field_Name FROM Process_Log WHERE pid =" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " AND Allow_Filter = 1 ORDER BY 1");

        CheckBox1 = new CheckBox();
        CheckBox1.ID = "OrderByAscDsc";
        CheckBox1.Text = "Asc/Desc";
        CheckBox1.Attributes.Add("style", "color:white;");
        CheckBox1.ToolTip = "if checked then DESC else ASC";

        _Row_Desc.Cells.Add(_Cell_Desc);
        _Cell_Desc.Controls.Add(DropDownList1);
        _Cell_Desc.Controls.Add(CheckBox1);
        // chkMasterDataOnly is a control declared on the page and is moved into this cell. Adding
        // it here takes it out of its earlier parent, and it is moved again each time the table is
        // rebuilt.
        _Cell_Desc.Controls.Add(chkMasterDataOnly);

        _ssmTable.Rows.Add(_Row_Ctrl);
        _ssmTable.Rows.Add(_Row_Desc);



        // colSpan is the number of caption/input row pairs, and [cvStart, cvStop) are the field
        // rows placed in the current pair. With 7 fields and l = 3, colSpan = 7/3 = 2, plus 1 for
        // the remainder, giving 3 pairs that take fields 0–2, 3–5 and 6.
        cvStart = 0;
        if (paraDt.Rows.Count < l)
        {
            // With fewer fields than l, colSpan and cvStop both become the field count. With no
            // fields colSpan is 0 and no pairs are added.
            colSpan = cvStop = paraDt.Rows.Count;
        }
        else
        {
            cvStop = l;
            colSpan = paraDt.Rows.Count / l;
            if (paraDt.Rows.Count % l != 0)
            {
                colSpan++;
            }
        }


        string lblText;
        int cToW;
        int cToL;
        string cType;
        bool bEditable;
        string cDefaultValue;
        string cCombo;
        string cFieldType;
        bool _By_Other_DB;

        for (int i = 0; i < colSpan; i++)
        {
            _Row_Desc = new TableRow();
            _Row_Ctrl = new TableRow();

            for (int j = cvStart; j < cvStop; j++)
            {

                // Captions come from Field_Description. IDs are Field_Name with the Search_
                // prefix, which the search code rebuilds the same way to find each input.
                lblText = paraDt.Rows[j]["Field_Description"].ToString();
                String val_id = "Search_" + paraDt.Rows[j]["Field_Name"].ToString();
                // Only the base Search_ ID is recorded, even for Decimal and date fields, whose
                // inputs are named From_Search_… and To_Search_….
                lstControlIDs =  lstControlIDs + "," + val_id;

                cType = paraDt.Rows[j]["Control_Type"].ToString();
                cToW = FunctionClassObj.StringToInt(paraDt.Rows[j]["Control_Width"].ToString());
                cToL = FunctionClassObj.StringToInt(paraDt.Rows[j]["Control_Lines"].ToString());
                // Agent_Editable and By_Other_DB go through Convert.ToBoolean, which throws on
                // NULL (an empty string or DBNull), so every filterable row needs both set. The
                // exception ends in Page_Load's catch, and the table is then never added to
                // PlaceHolder1.
                bEditable = Convert.ToBoolean(paraDt.Rows[j]["Agent_Editable"].ToString());
                cDefaultValue = paraDt.Rows[j]["Default_Value"].ToString();
                cCombo = paraDt.Rows[j]["Combo_Value"].ToString();
                cFieldType = paraDt.Rows[j]["Field_Type"].ToString();
                _By_Other_DB = Convert.ToBoolean(paraDt.Rows[j]["By_Other_DB"]);

                _Cell_Desc = new TableCell();
                _Cell_Desc.Text = lblText + ":";
                _Cell_Desc.Font.Size = Font_Size;
                _Cell_Desc.HorizontalAlign = HorizontalAlign.Left;
                _Row_Ctrl.Cells.Add(_Cell_Desc);

                _Cell_Desc = new TableCell();
                _Cell_Desc.HorizontalAlign = HorizontalAlign.Left;
                _Cell_Desc.VerticalAlign = VerticalAlign.Top;
                // Every master search input is 150 wide regardless of Control_Width; the value
                // read above is replaced.
                cToW = 150;  


                // Field_Type Decimal takes precedence over Control_Type. Such a field always gets
                // a From/To pair of 50-wide boxes, which SearchData turns into BETWEEN, equality
                // or <= filters.
                if (cFieldType == "Decimal")
                {
                    TextBox1 = new TextBox();
                    TextBox1.ID = "From_" + val_id;
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.CssClass = "Control_Round";
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = "From";
                    TextBox1.Font.Size = Font_Size;
                    _Cell_Desc.Controls.Add(TextBox1);

                    TextBox1 = new TextBox();
                    TextBox1.ID = "To_" + val_id;
                    TextBox1.CssClass = "Control_Round";
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = "To";
                    TextBox1.Font.Size = Font_Size;
                    _Cell_Desc.Controls.Add(TextBox1);

                }
                else if (cType == "Text Box")
                {

                    TextBox1 = new TextBox();
                    TextBox1.ID = val_id;
                    TextBox1.Style["Position"] = "Static";
                    TextBox1.CssClass = "Control_Round";
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = cToW;
                    TextBox1.Font.Size = Font_Size;

                    _Cell_Desc.Controls.Add(TextBox1);
                }

                else if (cType == "Combo Box")
                {
                    DropDownList1 = new DropDownList();
                    DropDownList1.ID = val_id;
                    DropDownList1.Style["Position"] = "Static";
                    DropDownList1.CssClass = "Control_Round";
                    DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                    DropDownList1.BorderStyle = BorderStyle.Solid;
                    DropDownList1.BorderWidth = 1;
                    DropDownList1.Width = 150;
                    DropDownList1.Font.Size = Font_Size;
                    // Control_Lines 2 marks a parent combo: it posts back on change, and
                    // DropDownList1_SelectedIndexChanged refills its dependents.
                    if (cToL == 2)
                    {
                        DropDownList1.SelectedIndexChanged += DropDownList1_SelectedIndexChanged;
                        DropDownList1.AutoPostBack = true;
                    }
                    // With By_Other_DB set, Combo_Value holds a SQL query that BindDropDown runs,
                    // instead of a comma list.
                    if (_By_Other_DB)
                    {
                        if (cCombo.Contains("@@"))
                        {
                            // @@Name@@ tokens are replaced with the quoted current value of the
                            // control with that ID. The lazy pattern needs at least one character
                            // between the markers, so "…WHERE c=@@Search_City@@" yields the lookup
                            // ID Search_City.
                            String pattern = "@@.*?.@@";
                            MatchCollection matchList = Regex.Matches(cCombo, pattern);
                            String sBuf;

                            // Page.FindControl sees only controls already in the page tree, and
                            // this table joins PlaceHolder1 only at the end of the method, so its
                            // own inputs cannot be found here. When a lookup returns null, GetType
                            // throws, the empty catch swallows it, and the token stays in the
                            // query.
                            foreach (Match match in matchList)
                            {
                                try
                                {
                                    sBuf = match.Value.Replace("@@", "");
                                    String controlType = Page.FindControl(sBuf).GetType().ToString();
                                    if (controlType == "System.Web.UI.WebControls.TextBox")
                                    {
                                        TextBox TxtBu = (TextBox)Page.FindControl(sBuf);
                                        if (TxtBu != null)
                                        {
                                            // Text box values have their single quotes doubled and
                                            // are wrapped in quotes.
                                            cCombo = cCombo.Replace(match.Value, "'" + TxtBu.Text.Replace("'", "''") + "'");
                                        }
                                    }
                                    else
                                    {
                                        DropDownList DdlBu = (DropDownList)Page.FindControl(sBuf);
                                        // Any control that is not a TextBox is cast to
                                        // DropDownList, and the selected item's text, not its
                                        // value, is used. A control of another type throws and is
                                        // skipped by the catch.
                                        cCombo = cCombo.Replace(match.Value, "'" + DdlBu.SelectedItem.Text + "'");
                                    }
                                }
                                catch (Exception) { }

                            }
                        }
                        

                        // A '#' marks a dependent combo. The text between the first and second '#'
                        // is the query, and [Condition] becomes N''. For example, "Region#SELECT
                        // Id,Name FROM City WHERE Region=[Condition]" runs with Region=N'' when
                        // the table is first built.
                        if (cCombo.Contains("#"))
                        {
                            var cTo = cCombo.Split('#');
                            string strIds;
                            strIds = "";
                            cCombo = cTo[1].Replace("[Condition]", "N'" + strIds + "'");
                        }

                        FunctionClassObj.BindDropDown(ref DropDownList1, cCombo);
                    }
                    else
                    {
                        // Static lists start with a --Select-- item whose value is empty, which
                        // SearchData treats as no filter. Entries are trimmed, so "A, B" gives A
                        // and B.
                        var cTo = cCombo.Split(',');
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items[0].Value = "";
                        foreach (var Value in cTo)
                        {
                            DropDownList1.Items.Add(Value.Trim());
                        }
                    }
                    _Cell_Desc.Controls.Add(DropDownList1);
                }

                else if (cType == "List Box")
                {

                    ListBox1 = new ListBox();
                    ListBox1.ID = val_id;
                    ListBox1.Style["Position"] = "Static";
                    ListBox1.CssClass = "Control_Round";
                    ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    ListBox1.BorderStyle = BorderStyle.Solid;
                    ListBox1.BorderWidth = 1;
                    ListBox1.Font.Size = Font_Size;
                    ListBox1.Width = cToW;
                    if (_By_Other_DB)
                    {
                        FunctionClassObj.BindListBox(ref ListBox1, cCombo);
                    }
                    else
                    {
                        // List boxes get no placeholder item; SearchData treats a list with
                        // nothing selected as no filter.
                        var cTo = cCombo.Split(',');
                        foreach (var Value in cTo)
                        {
                            ListBox1.Items.Add(Value);
                        }
                    }
                    _Cell_Desc.Controls.Add(ListBox1);
                }

                else if (cType == "Radio Button")
                {

                    RadioButtonList1 = new RadioButtonList();
                    RadioButtonList1.ID = val_id;
                    RadioButtonList1.Style["Position"] = "Static";
                    RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
                    RadioButtonList1.BorderStyle = BorderStyle.Solid;
                    RadioButtonList1.BorderWidth = 1;
                    RadioButtonList1.Font.Size = Font_Size;
                    RadioButtonList1.Width = cToW;

                    var cTo = cCombo.Split(',');
                    foreach (var Value in cTo)
                    {
                        RadioButtonList1.Items.Add(Value);
                    }

                    // The first option is preselected, so SearchData always adds an equality
                    // filter for every radio field. An empty Combo_Value still yields one blank
                    // option.
                    RadioButtonList1.Items[0].Selected = true;
                    _Cell_Desc.Controls.Add(RadioButtonList1);
                }

                else if (cType == "Check Box")
                {

                    CheckBox searchCheckBox = new CheckBox();
                    searchCheckBox.ID = val_id;
                    searchCheckBox.Style["Position"] = "Static";
                    searchCheckBox.Font.Size = Font_Size;
                    searchCheckBox.Width = cToW;
                    // An unchecked box is still a filter: SearchData adds ='False' for it.
                    _Cell_Desc.Controls.Add(searchCheckBox);

                }
                else if (cType == "Date Time Picker")
                {
                    TextBox1 = new TextBox();
                    TextBox1.ID = "From_" + val_id;
                    TextBox1.CssClass = "Control_Round";
                    TextBox1.ToolTip = "From " + lblText;
                    TextBox1.Style["Position"] = "Static";
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Font.Size = Font_Size;
                    TextBox1.Width = cToW;

                    _Cell_Desc.Controls.Add(TextBox1);

                    CalendarExtender _Cal1 = new CalendarExtender();
                    _Cal1.ID = "From_Calender_" + val_id;
                    _Cal1.Enabled = true;
                    // Each date box gets a CalendarExtender whose TargetControlID repeats that
                    // box's ID. The dd/MM/yyyy text it fills in is what SearchData passes to
                    // ConvertMdy.
                    _Cal1.Format = "dd/MM/yyyy";
                    _Cal1.TargetControlID = "From_" + val_id;
                    _Cell_Desc.Controls.Add(_Cal1);

                    Label lbl = new Label();
                    // A one-space label separates the From and To boxes.
                    lbl.Text = " ";
                    _Cell_Desc.Controls.Add(lbl);

                    TextBox1 = new TextBox();
                    TextBox1.ID = "To_" + val_id;

                    TextBox1.CssClass = "Control_Round";
                    TextBox1.ToolTip = "To " + lblText;
                    TextBox1.Style["Position"] = "Static";
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Font.Size = Font_Size;
                    TextBox1.Width = cToW;
                    _Cell_Desc.Controls.Add(TextBox1);

                    CalendarExtender _Cal2 = new CalendarExtender();
                    _Cal2.ID = "To_Calender_" + val_id;
                    _Cal2.Enabled = true;
                    _Cal2.Format = "dd/MM/yyyy";
                    _Cal2.TargetControlID = "To_" + val_id;
                    _Cell_Desc.Controls.Add(_Cal2);

                }
                _Row_Desc.Cells.Add(_Cell_Desc);
            }

            _ssmTable.Rows.Add(_Row_Ctrl);
            _ssmTable.Rows.Add(_Row_Desc);

            // Moves the window forward by l and clips the last window to the field count, so with
            // 7 fields and l = 3, cvStop goes 3, 6, then 7.
            cvStart = cvStart + (l);

            if (cvStop + l <= paraDt.Rows.Count)
            {
                cvStop = cvStop + (l);
            }
            else
            {
                cvStop = paraDt.Rows.Count ;
            }
        }

        // Rendered as an HTML attribute, for example
        // "Search_Master_Id,Search_Phone_No,Search_Branch_Id,Search_Disposition,Search_City".
        // Search_Branch_Id is listed even when the branch input was not created.
        _ssmTable.Attributes.Add("ctrols", lstControlIDs);

        //Place the table for controlling.
        PlaceHolder1.Controls.Add(_ssmTable);
    }




    /// <summary>
    /// Refills the fields that depend on a changed parent combo. The parent's Java_Script column
    /// holds one "ChildField#query" line per dependent. Each child is looked up in PlaceHolder1 and
    /// either gets a scalar value (text box) or a new item list (drop-down).
    /// </summary>
    public void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {

            DropDownList Combo_Box = (DropDownList)sender;
            // The field name is the combo's ID without the Search_ prefix. The parent's
            // By_Other_DB, not the child's, decides below how drop-down children are filled.
            string By_Other_DB = FunctionClassObj.ExecuteScalarString("Select By_Other_DB FROM Process_Master Where Pid = '" + Session["Pid"].ToString() + "' AND Field_Name = '" + Combo_Box.ID.Replace("Search_", "") + "'");
            string Java_Script = FunctionClassObj.ExecuteScalarString("SELECT Java_Script FROM Process_Master WHERE Pid = '" + Session["Pid"].ToString() + "' AND Field_Name = '" + Combo_Box.ID.Replace("Search_", "") + "'");
            // Splitting on both CR and LF with empty entries removed handles either line ending,
            // so "City#q1\r\nArea#q2" gives two lines.
            string[] Java_Arr = Java_Script.Split(System.Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            foreach (String s in Java_Arr)
            {
                var Value = s.Split('#');
                // The child's own Combo_Value is used only on the static-list path.
                string Combo_Value = FunctionClassObj.ExecuteScalarString("SELECT Combo_Value FROM Process_Master WHERE Pid = '" + Session["Pid"].ToString() + "' AND Field_Name = '" + Value[0].ToString() + "'");
                string _ControlId = "Search_" + Value[0].ToString();
                // Only PlaceHolder1 is searched, so dependents must be master search fields. A
                // missing child gives an empty type name and falls through to the drop-down
                // branch.
                Control dependentControl = PlaceHolder1.FindControl(_ControlId);
                string sControlType = dependentControl != null ? dependentControl.GetType().ToString() : "";

                if (sControlType == "System.Web.UI.WebControls.TextBox")
                {
                    TextBox txtBox = (TextBox)PlaceHolder1.FindControl(_ControlId);
                    if (txtBox != null)
                    {
                        // [Condition] becomes N'<selected value>', then every doubled quote in the
                        // whole query collapses to one. For example, "SELECT Name FROM T WHERE
                        // Code=[Condition]" with A1 selected becomes "SELECT Name FROM T WHERE
                        // Code=N'A1'".
                        string strQuery = Value[1].ToString().Replace("[Condition]", "N'" + Combo_Box.SelectedValue + "'").Replace("''", "'");
                        //Check for @@

                        if (strQuery.Contains("@@"))
                        {
                            String pattern = "@@.*?.@@";
                            MatchCollection matchList = Regex.Matches(strQuery, pattern);
                            String sBuf;

                            foreach (Match match in matchList)
                            {
                                sBuf = match.Value.Replace("@@", "");
                                // A failed @@ lookup is not caught locally here, unlike in
                                // GetSearchFields. It throws to the outer catch, which silently
                                // stops processing the remaining dependents.
                                String controlType = Page.FindControl(sBuf).GetType().ToString();
                                if (controlType == "System.Web.UI.WebControls.TextBox")
                                {
                                    TextBox TxtBu = (TextBox)Page.FindControl(sBuf);
                                    if (TxtBu != null)
                                    {
                                        strQuery = strQuery.Replace(match.Value, "'" + TxtBu.Text.Replace("'", "''") + "'");
                                    }
                                }
                                else
                                {
                                    DropDownList DdlBu = (DropDownList)Page.FindControl(sBuf);
                                    strQuery = strQuery.Replace(match.Value, "'" + DdlBu.SelectedItem.Text + "'");
                                }
                            }
                        }

                        // The query's scalar result replaces the box's text.
                        txtBox.Text = FunctionClassObj.ExecuteScalarString(strQuery);

                    }
                }
                else
                {

                    // A missing child leaves ddl null here; its first use throws, and the outer
                    // catch ends the loop.
                    DropDownList ddl = (DropDownList)PlaceHolder1.FindControl("Search_" + Value[0].ToString());


                    // On the static path, the child's Combo_Value is a comma list of Parent-Child
                    // pairs, and only pairs whose parent part matches the selection (trimmed,
                    // case-insensitive) are kept. With "North-Delhi, South-Chennai" and North
                    // selected, the child holds --Select-- and Delhi.
                    if (Convert.ToBoolean(By_Other_DB) == false)
                    {

                        var cTo = Combo_Value.Split(',');
                        while (ddl.Items.Count > 0)
                            ddl.Items.RemoveAt(0);

                        ddl.Items.Add("--Select--");
                        ddl.Items[0].Value = "";
                        foreach (var Value1 in cTo)
                        {
                            // Every entry needs a '-': Values[1] on an entry without one throws
                            // and reaches the outer catch.
                            var Values = Value1.Split('-');
                            if (Values[0].ToLower().Trim() == Combo_Box.SelectedValue.ToLower().Trim())
                            {

                                ddl.Items.Add(Values[1].Trim());
                            }
                        }
                    }
                    else
                    {

                        // Index 0 is the placeholder, so choosing it resets the child instead of
                        // running the query.
                        if (Combo_Box.SelectedIndex != 0)
                        {


                            // The saved value lasts only until the list is cleared again after the
                            // query; the final placeholder's value is --Select--.
                            string Value_Selected = ddl.SelectedValue;
                            ddl.Items.Clear();
                            ddl.AppendDataBoundItems = true;
                            ddl.Items.Add("--Select--");
                            ddl.Items[0].Value = Value_Selected;

                            string strQuery = Value[1].ToString().Replace("[Condition]", "N'" + Combo_Box.SelectedValue + "'").Replace("''", "'");
                            //Check for @@

                            if (strQuery.Contains("@@"))
                            {
                                String pattern = "@@.*?.@@";
                                MatchCollection matchList = Regex.Matches(strQuery, pattern);
                                String sBuf;

                                foreach (Match match in matchList)
                                {
                                    sBuf = match.Value.Replace("@@", "");
                                    String controlType = Page.FindControl(sBuf).GetType().ToString();
                                    if (controlType == "System.Web.UI.WebControls.TextBox")
                                    {
                                        TextBox TxtBu = (TextBox)Page.FindControl(sBuf);
                                        if (TxtBu != null)
                                        {
                                            strQuery = strQuery.Replace(match.Value, "'" + TxtBu.Text.Replace("'", "''") + "'");
                                        }
                                    }
                                    else
                                    {
                                        DropDownList DdlBu = (DropDownList)Page.FindControl(sBuf);
                                        strQuery = strQuery.Replace(match.Value, "'" + DdlBu.SelectedItem.Text + "'");
                                    }
                                }
                            }

                            dtTemp = FunctionClassObj.GetData(strQuery);
                            // The list is cleared, the placeholder inserted, and binding runs with
                            // AppendDataBoundItems set, so --Select-- stays first and the rows
                            // follow. Column 0 gives values and column 1 texts, so the query must
                            // return at least two columns.
                            ddl.Items.Clear();
                            ddl.DataSource = dtTemp;
                            ddl.DataTextField = dtTemp.Columns[1].ToString();
                            ddl.DataValueField = dtTemp.Columns[0].ToString();
                            try
                            {
                                ddl.Items.Insert(0, "--Select--");
                                ddl.Items[0].Value = "--Select--";
                                ddl.DataBind();
                            }
                            catch (Exception) { }
                        }
                        else
                        {
                            // Resets the child to one placeholder with an empty value, which
                            // SearchData ignores.
                            ddl.Items.Clear();
                            ddl.Items.Add("--Select--");
                            ddl.Items[0].Value = "";

                        }
                    }
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Builds the Process_Log search table into PlaceHolder2 with the same l-fields-per-row-pair
    /// layout as GetSearchFields. It has no fixed inputs, no cascading combos and no @@ or # query
    /// handling, and Control_Width is kept up to a cap of 150.
    /// </summary>
    public void GetSearchFieldsLogFields(DataTable paraDt, int l, int Font_Size)
    {
        // Starts empty, so the first ID is added without a leading comma.
        string lstControlIDs = "";

        int cvStart, cvStop, colSpan;

        Table _ssmTable = new Table();  //Define Search
        _ssmTable.Style["class"] = "border";
        _ssmTable.CellPadding = 1;
        _ssmTable.CellSpacing = 0;
        _ssmTable.BorderWidth = 0;
        _ssmTable.ID = "SAN_SEARCH_LOG";

        // Creating Rows
         TableRow _Row_Desc = new TableRow();
        TableRow _Row_Ctrl = new TableRow();

        cvStart = 0;
        // Same window arithmetic as the master table: 4 fields with l = 1 give colSpan 4 and one
        // field per row pair.
        if (paraDt.Rows.Count < l)
        {
            colSpan = cvStop = paraDt.Rows.Count;
        }
        else
        {
            cvStop = l;
            colSpan = paraDt.Rows.Count / l;
            if (paraDt.Rows.Count % l != 0)
            {
                colSpan++;
            }
        }



        string lblText;
        int cToW;
        int cToL;
        string cType;
        bool bEditable;
        string cDefaultValue;
        string cCombo;
        string cFieldType;
        bool _By_Other_DB;

        for (int i = 0; i < colSpan; i++)
        {
            _Row_Desc = new TableRow();
            _Row_Ctrl = new TableRow();

            for (int j = cvStart; j < cvStop; j++)
            {

                lblText = paraDt.Rows[j]["Field_Description"].ToString();
                String val_id = "Search_" + paraDt.Rows[j]["Field_Name"].ToString();
                if (lstControlIDs == "")
                {
                    lstControlIDs += val_id;
                }
                else
                {
                    lstControlIDs = lstControlIDs + "," + val_id;
                }
                cType = paraDt.Rows[j]["Control_Type"].ToString();
                cToW = FunctionClassObj.StringToInt(paraDt.Rows[j]["Control_Width"].ToString());
                cToL = FunctionClassObj.StringToInt(paraDt.Rows[j]["Control_Lines"].ToString());
                bEditable = Convert.ToBoolean(paraDt.Rows[j]["Agent_Editable"].ToString());
                cDefaultValue = paraDt.Rows[j]["Default_Value"].ToString();
                cCombo = paraDt.Rows[j]["Combo_Value"].ToString();
                cFieldType = paraDt.Rows[j]["Field_Type"].ToString();
                _By_Other_DB = Convert.ToBoolean(paraDt.Rows[j]["By_Other_DB"]);

                TableCell _Cell_Desc = new TableCell();
                _Cell_Desc.Text = lblText + ":";
                _Cell_Desc.Font.Size = Font_Size;
                _Cell_Desc.HorizontalAlign = HorizontalAlign.Left;
                _Row_Ctrl.Cells.Add(_Cell_Desc);

                //Cell For Values 
                _Cell_Desc = new TableCell();
                _Cell_Desc.HorizontalAlign = HorizontalAlign.Left;
                _Cell_Desc.VerticalAlign = VerticalAlign.Top;
                // Widths above 150 are capped and smaller Control_Width values are kept, whereas
                // the master table always uses 150.
                if (cToW > 150)
                {
                    cToW = 150;
                }
                // Decimal fields get From/To boxes here too; SearchData finds them as
                // From_Search_… and To_Search_… in PlaceHolder2.
                if (cFieldType == "Decimal")
                {
                    TextBox1 = new TextBox();
                    TextBox1.ID = "From_" + val_id;
                    TextBox1.CssClass = "Control_Round";
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = "From";
                    TextBox1.Font.Size = Font_Size;
                    _Cell_Desc.Controls.Add(TextBox1);

                    TextBox1 = new TextBox();
                    TextBox1.ID = "To_" + val_id;
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = "To";
                    TextBox1.Font.Size = Font_Size;
                    _Cell_Desc.Controls.Add(TextBox1);
                }

                else if (cType == "Text Box")
                {

                    TextBox1 = new TextBox();
                    TextBox1.ID = val_id;
                    TextBox1.Style["Position"] = "Static";
                    TextBox1.CssClass = "Control_Round";
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Font.Size = Font_Size;

                    TextBox1.Width = cToW;

                    _Cell_Desc.Controls.Add(TextBox1);
                }

                else if (cType == "Combo Box")
                {
                    DropDownList1 = new DropDownList();
                    DropDownList1.ID = val_id;
                    DropDownList1.Style["Position"] = "Static";
                    DropDownList1.CssClass = "Control_Round";
                    DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                    DropDownList1.BorderStyle = BorderStyle.Solid;
                    DropDownList1.BorderWidth = 1;
                    DropDownList1.Font.Size = Font_Size;
                    DropDownList1.Width = cToW;

                    if (_By_Other_DB)
                    {
                        // The query in Combo_Value is bound exactly as stored, with no @@
                        // substitution or # split.
                        FunctionClassObj.BindDropDown(ref DropDownList1, cCombo);
                    }
                    else
                    {
                        // Static entries are not trimmed here, so "A, B" gives "A" and " B".
                        // SearchData filters log combos by item text, so the leading space becomes
                        // part of the compared value.
                        var cTo = cCombo.Split(',');
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items[0].Value = "";
                        foreach (var Value in cTo)
                        {
                            DropDownList1.Items.Add(Value);
                        }
                    }

                    _Cell_Desc.Controls.Add(DropDownList1);
                }

                else if (cType == "List Box")
                {

                    ListBox1 = new ListBox();
                    ListBox1.ID = val_id;
                    ListBox1.Style["Position"] = "Static";
                    ListBox1.CssClass = "Control_Round";
                    ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    ListBox1.BorderStyle = BorderStyle.Solid;
                    ListBox1.BorderWidth = 1;
                    ListBox1.Font.Size = Font_Size;
                    ListBox1.Width = cToW;
                    if (_By_Other_DB)
                    {
                        FunctionClassObj.BindListBox(ref ListBox1, cCombo);
                    }
                    else
                    {
                        var cTo = cCombo.Split(',');
                        foreach (var Value in cTo)
                        {
                            ListBox1.Items.Add(Value);
                        }
                    }
                    _Cell_Desc.Controls.Add(ListBox1);
                }

                else if (cType == "Radio Button")
                {

                    RadioButtonList1 = new RadioButtonList();
                    RadioButtonList1.ID = val_id;
                    RadioButtonList1.Style["Position"] = "Static";
                    RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
                    RadioButtonList1.BorderStyle = BorderStyle.Solid;
                    RadioButtonList1.BorderWidth = 1;
                    RadioButtonList1.Font.Size = Font_Size;
                    RadioButtonList1.Width = cToW;
                    var cTo = cCombo.Split(',');
                    foreach (var Value in cTo)
                    {
                        RadioButtonList1.Items.Add(Value);
                    }
                    // The first option is preselected, so every log radio field also always adds a
                    // filter.
                    RadioButtonList1.Items[0].Selected = true;
                    _Cell_Desc.Controls.Add(RadioButtonList1);
                }

                else if (cType == "Check Box")
                {

                    CheckBox searchCheckBox = new CheckBox();
                    searchCheckBox.ID = val_id;
                    searchCheckBox.Style["Position"] = "Static";
                    searchCheckBox.Font.Size = Font_Size;
                    searchCheckBox.Width = cToW;
                    _Cell_Desc.Controls.Add(searchCheckBox);

                }
                else if (cType == "Date Time Picker")
                {
                    TextBox1 = new TextBox();
                    TextBox1.ID = "From_" + val_id;
                    TextBox1.CssClass = "Control_Round";
                    TextBox1.ToolTip = "From " + lblText;
                    TextBox1.Style["Position"] = "Static";

                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Font.Size = Font_Size;
                    TextBox1.Width = cToW;
                    _Cell_Desc.Controls.Add(TextBox1);

                    CalendarExtender _Cal1 = new CalendarExtender();
                    _Cal1.ID = "From_Calender_" + val_id;
                    _Cal1.Enabled = true;
                    _Cal1.Format = "dd/MM/yyyy";
                    _Cal1.TargetControlID = "From_" + val_id;
                    _Cell_Desc.Controls.Add(_Cal1);

                    Label lbl = new Label();
                    lbl.Text = " ";
                    _Cell_Desc.Controls.Add(lbl);

                    TextBox1 = new TextBox();
                    TextBox1.ID = "To_" + val_id;
                    TextBox1.CssClass = "Control_Round";
                    TextBox1.ToolTip = "To " + lblText;
                    TextBox1.Style["Position"] = "Static";
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Font.Size = Font_Size;
                    TextBox1.Width = cToW;
                    _Cell_Desc.Controls.Add(TextBox1);

                    CalendarExtender _Cal2 = new CalendarExtender();
                    _Cal2.ID = "To_Calender_" + val_id;
                    _Cal2.Enabled = true;
                    _Cal2.Format = "dd/MM/yyyy";
                    _Cal2.TargetControlID = "To_" + val_id;
                    _Cell_Desc.Controls.Add(_Cal2);

                }
                _Row_Desc.Cells.Add(_Cell_Desc);
            }

            _ssmTable.Rows.Add(_Row_Ctrl);
            _ssmTable.Rows.Add(_Row_Desc);

            cvStart = cvStart + (l);

            if (cvStop + l <= paraDt.Rows.Count)
            {
                cvStop = cvStop + (l);
            }
            else
            {
                cvStop = paraDt.Rows.Count;
            }
        }

        //Place the table for controlling.
        PlaceHolder2.Controls.Add(_ssmTable);
    }




    protected void btnSearch_Click(object sender, EventArgs e)
    {
        SearchData();
    }

    /// <summary>
    /// Loads the latest-viewed records (mode LatestView) into dgvLatestViewed. No encryption flag
    /// is passed to GetData in this call. Bound columns are always removed first, and Phone_No and
    /// SrNo are kept out of the grid.
    /// </summary>
    void bindLatestView()
    {
        // Assigns dtTemp, the same field the follow-up grid's row handler reads.
        dtTemp = FunctionClassObj.GetData("sp_PreviewDialing " + Session["Pid"].ToString() + "," + Session["Campaignid"].ToString() + ",'" + Session["Agent_Name"].ToString().Replace("'", "''") + "'," + "'LatestView'");

        foreach (BoundField oldField in dgvLatestViewed.Columns.OfType<BoundField>().ToArray())
            dgvLatestViewed.Columns.Remove(oldField);

        foreach (DataColumn dc in dtTemp.Columns)
        {
            if (dc.ColumnName != "Phone_No" && dc.ColumnName != "SrNo")
            {
                BoundField bField = new BoundField();
                bField.DataField = dc.ColumnName;
                bField.HeaderText = dc.ColumnName;
                dgvLatestViewed.Columns.Add(bField);
            }
        }

        dgvLatestViewed.DataSource = dtTemp;
        dgvLatestViewed.DataBind();


    }


    /// <summary>
    /// Reads the same search inputs as SearchData into a local sSQL and sOrderBy, and stores each
    /// chosen master combo value in Session under Field_&lt;name&gt;. It then opens
    /// CallTransfer.aspx in new-record mode (MasterId=0) for the session campaign.
    /// </summary>
    protected void imgBtnNewLead_Click(object sender, EventArgs e)
    {
        string sSQL = string.Empty;
        string sOrderBy = string.Empty;
        DataTable dt = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + Session["Pid"].ToString() + " AND Agent_Visible = 1 AND Allow_Filter = 1 ORDER BY Order_No");


        // Each of the four fixed filters assigns sSQL rather than appending to it. Of Phone No,
        // Master ID, Disposition and Branch, only the last one that is set remains before the
        // per-field clauses are appended.
        if (((TextBox)PlaceHolder1.FindControl("Search_Phone_No")).Text.Trim() != "")
        {
            sSQL = " AND Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.Phone_No = '" + ((TextBox)PlaceHolder1.FindControl("Search_Phone_No")).Text.Trim() + "'";
        }

        if (((TextBox)PlaceHolder1.FindControl("Search_Master_Id")).Text.Trim() != "")
        {
            sSQL = " AND Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.Master_Id = '" + ((TextBox)PlaceHolder1.FindControl("Search_Master_Id")).Text.Trim() + "'";
        }

        if(chkMasterDataOnly.Checked == false) {
            if (((DropDownList)PlaceHolder1.FindControl("Search_Disposition")).SelectedIndex > 0)
            {
                sSQL = " AND Disposition = '" + ((DropDownList)PlaceHolder1.FindControl("Search_Disposition")).SelectedValue + "'";
            }
        }

        DropDownList Search_Branch_Idddl = (DropDownList)PlaceHolder1.FindControl("Search_Branch_Id");
        if (Search_Branch_Idddl != null)
        {
            if (Search_Branch_Idddl.SelectedIndex > 0)
            {
                sSQL = " AND Branch_Master.Branch_Id = '" + Search_Branch_Idddl.SelectedValue + "'";
            }
        }

        if (((DropDownList)PlaceHolder1.FindControl("Order_By")).SelectedIndex > 0)
            sOrderBy = " ORDER BY " + ((DropDownList)PlaceHolder1.FindControl("Order_By")).SelectedValue + ((((CheckBox)PlaceHolder1.FindControl("OrderByAscDsc")).Checked) ? " DESC" : " ASC");



        //For Seraching
        for (int i = 0; i < dt.Rows.Count; i++)
        {

            var lblField = dt.Rows[i]["Field_Name"].ToString();
            var sCType = dt.Rows[i]["Control_Type"].ToString();
            var sType = dt.Rows[i]["Field_Type"].ToString();

            if (sType == "Decimal" || sCType == "Date Time Picker")
            {
                String sFrom = ((TextBox)PlaceHolder1.FindControl("From_Search_" + lblField)).Text.Trim().Replace("'", "");
                String sTo = ((TextBox)PlaceHolder1.FindControl("To_Search_" + lblField)).Text.Trim().Replace("'", "");
                if (sCType == "Date Time Picker" && !string.IsNullOrEmpty(sFrom)) { sFrom = "'" + FunctionClassObj.ConvertMdy(sFrom) + "'"; };
                if (sCType == "Date Time Picker" && !string.IsNullOrEmpty(sTo)) { sTo = "'" + FunctionClassObj.ConvertMdy(sTo) + "'"; };

                if (!string.IsNullOrEmpty(sFrom) && !string.IsNullOrEmpty(sTo))
                    sSQL = sSQL + " AND [" + lblField + "] BETWEEN " + sFrom + " AND " + sTo;
                else if (!string.IsNullOrEmpty(sFrom))
                    sSQL = sSQL + " AND [" + lblField + "] = " + sFrom;
                else if (!string.IsNullOrEmpty(sTo))
                    sSQL = sSQL + " AND [" + lblField + "] <= " + sTo;

            }
            else if (sCType == "Text Box")
            {
                if (((TextBox)PlaceHolder1.FindControl("Search_" + lblField)).Text.Trim() != "")
                    sSQL = sSQL + " AND " + lblField + " LIKE '%" + ((TextBox)PlaceHolder1.FindControl("Search_" + lblField)).Text.Trim().Replace("'", "") + "%'";
            }
            else if (sCType == "Combo Box")
            {
                String strValue = ((DropDownList)PlaceHolder1.FindControl("Search_" + lblField)).SelectedValue;
                if (strValue != "--Select--" && strValue != "")
                {
                    sSQL = sSQL + " AND " + lblField + " = '" + strValue + "'";
                    // The chosen value is kept in Session under Field_<name>; SearchData does the
                    // same.
                    Session["Field_" + lblField] = strValue;
                }
            }
            else if (sCType == "List Box")
            {
                ListItem selListItem = ((ListBox)PlaceHolder1.FindControl("Search_" + lblField)).SelectedItem;
                String strValue = selListItem != null ? selListItem.Text : "--Select--";

                if (strValue != "--Select--")
                    sSQL = sSQL + " AND " + lblField + " = '" + strValue + "'";
            }

            else if (sCType == "Radio Button")
            {
                sSQL = sSQL + " AND " + lblField + " = '" + ((RadioButtonList)PlaceHolder1.FindControl("Search_" + lblField)).SelectedItem.Text + "'";
            }

            else if (sCType == "Check Box")
            {
                sSQL = sSQL + " AND " + lblField + "='" + ((CheckBox)PlaceHolder1.FindControl("Search_" + lblField)).Checked + "'";
            }

            else if (sCType == "Date Time Picker")
            {
                if (((TextBox)PlaceHolder1.FindControl("Search_" + lblField)).Text.Trim() != String.Empty)
                {
                    sSQL = sSQL + " AND " + lblField + "='" + FunctionClassObj.ConvertMdy(((TextBox)PlaceHolder1.FindControl("Search_" + lblField)).Text.Trim().Replace("'", "")) + "'";
                }
            }
        }

        dt = FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE pid = " + Session["Pid"].ToString() + " AND Allow_Filter = 1 ORDER BY Order_No");

        //For Seraching
        for (int i = 0; i < dt.Rows.Count; i++)
        {

            var lblField = dt.Rows[i]["Field_Name"].ToString();
            var sCType = dt.Rows[i]["Control_Type"].ToString();
            var sType = dt.Rows[i]["Field_Type"].ToString();

            if (sType == "Decimal" || sCType == "Date Time Picker")
            {
                String sFrom = ((TextBox)PlaceHolder2.FindControl("From_Search_" + lblField)).Text.Trim().Replace("'", "");
                String sTo = ((TextBox)PlaceHolder2.FindControl("To_Search_" + lblField)).Text.Trim().Replace("'", "");
                if (sCType == "Date Time Picker" && !string.IsNullOrEmpty(sFrom)) { sFrom = "'" + FunctionClassObj.ConvertMdy(sFrom) + "'"; };
                if (sCType == "Date Time Picker" && !string.IsNullOrEmpty(sTo)) { sTo = "'" + FunctionClassObj.ConvertMdy(sTo) + "'"; };

                if (!string.IsNullOrEmpty(sFrom) && !string.IsNullOrEmpty(sTo))
                    sSQL = sSQL + " AND [" + lblField + "] BETWEEN " + sFrom + " AND " + sTo;
                else if (!string.IsNullOrEmpty(sFrom))
                    sSQL = sSQL + " AND [" + lblField + "] = " + sFrom;
                else if (!string.IsNullOrEmpty(sTo))
                    sSQL = sSQL + " AND [" + lblField + "] <= " + sTo;
            }
            else if (sCType == "Text Box")
            {
                if (((TextBox)PlaceHolder2.FindControl("Search_" + lblField)).Text.Trim() != "")
                    sSQL = sSQL + " AND " + lblField + " LIKE '%" + ((TextBox)PlaceHolder2.FindControl("Search_" + lblField)).Text.Trim().Replace("'", "") + "%'";
            }
            else if (sCType == "Combo Box")
            {
                String strText = ((DropDownList)PlaceHolder2.FindControl("Search_" + lblField)).SelectedItem.Text;
                if (strText != "--Select--" && strText != "")
                    sSQL = sSQL + " AND " + lblField + " = '" + strText + "'";
            }
            else if (sCType == "List Box")
            {
                ListItem selLogItem = ((ListBox)PlaceHolder2.FindControl("Search_" + lblField)).SelectedItem;
                String strText = selLogItem != null ? selLogItem.Text : "--Select--";

                if (strText != "--Select--")
                    sSQL = sSQL + " AND " + lblField + " = '" + strText + "'";
            }

            else if (sCType == "Radio Button")
            {
                sSQL = sSQL + " AND " + lblField + " = '" + ((RadioButtonList)PlaceHolder2.FindControl("Search_" + lblField)).SelectedItem.Text + "'";
            }

            else if (sCType == "Check Box")
            {
                sSQL = sSQL + " AND " + lblField + "='" + ((CheckBox)PlaceHolder2.FindControl("Search_" + lblField)).Checked + "'";
            }

            else if (sCType == "Date Time Picker")
            {
                if (((TextBox)PlaceHolder2.FindControl("Search_" + lblField)).Text.Trim() != String.Empty)
                {
                    sSQL = sSQL + " AND " + lblField + "='" + FunctionClassObj.ConvertMdy(((TextBox)PlaceHolder2.FindControl("Search_" + lblField)).Text.Trim().Replace("'", "")) + "'";
                }
            }
        }
        // Session keys are case-insensitive, so CampaignId here reads the same entry as Campaignid
        // elsewhere.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('CallTransfer.aspx?Ofrom=Preview&callmode=new&MasterId=0&Campaign_Id=" + Session["CampaignId"].ToString() + "','Call Transfer')", true);
    }

    /// <summary>
    /// Keeps a range bound only when it parses as a decimal under the invariant culture with Float
    /// style (sign, decimal point, exponent, surrounding spaces); otherwise it returns empty so the
    /// bound is dropped. "12.5" and "-3" pass, while "1,000" and "12abc" give "".
    /// </summary>
    private static string NumericOrEmpty(string value)
    {
        decimal number;
        return decimal.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number) ? value : "";
    }

    /// <summary>
    /// Builds the WHERE fragment in search from the fixed inputs and every master and log field
    /// input, and adds an optional ORDER BY. When any filter was set, it runs sp_PreviewDialing in
    /// SearchData or SearchMasterDataOnly mode and rebinds gvSearchResults with the result held in
    /// dtNeedToCall.
    /// </summary>
    private void SearchData()
    {
        try
        {
            string sOrderBy = string.Empty;
            DataTable dt = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + Session["Pid"].ToString() + " AND Agent_Visible = 1 AND Allow_Filter = 1 ORDER BY Order_No");


            if (((TextBox)PlaceHolder1.FindControl("Search_Phone_No")).Text.Trim() != "")
            {
                // Here every fixed clause is appended and text values have their quotes doubled.
                // For example, phone 98 and disposition Busy with pid 7 give " AND
                // Process_7_Master.Phone_No = '98' AND Disposition = 'Busy'".
                search = " AND Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.Phone_No = '" + ((TextBox)PlaceHolder1.FindControl("Search_Phone_No")).Text.Trim().Replace("'", "''") + "'";
            }

            if (((TextBox)PlaceHolder1.FindControl("Search_Master_Id")).Text.Trim() != "")
            {
                search = search + " AND Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.Master_Id = '" + ((TextBox)PlaceHolder1.FindControl("Search_Master_Id")).Text.Trim().Replace("'", "''") + "'";
            }

            // When Master data only is checked, the disposition filter is skipped and the
            // procedure runs in SearchMasterDataOnly mode.
            if (chkMasterDataOnly.Checked == false)
            {
                if (((DropDownList)PlaceHolder1.FindControl("Search_Disposition")).SelectedIndex > 0)
                {
                    search = search + " AND Disposition = '" + ((DropDownList)PlaceHolder1.FindControl("Search_Disposition")).SelectedValue.Replace("'", "''") + "'";
                }
            }

            DropDownList Search_Branch_Idddl = (DropDownList)PlaceHolder1.FindControl("Search_Branch_Id");
            if (Search_Branch_Idddl != null)
            {
                if (Search_Branch_Idddl.SelectedIndex > 0)
                {
                    search = search + " AND Branch_Master.Branch_Id = '" + Search_Branch_Idddl.SelectedValue.Replace("'", "''") + "'";
                }
            }

            // The selected field name follows ORDER BY directly; a checked OrderByAscDsc adds
            // DESC, otherwise ASC, giving for example " ORDER BY City DESC".
            if (((DropDownList)PlaceHolder1.FindControl("Order_By")).SelectedIndex > 0)
                sOrderBy = " ORDER BY " + ((DropDownList)PlaceHolder1.FindControl("Order_By")).SelectedValue + ((((CheckBox)PlaceHolder1.FindControl("OrderByAscDsc")).Checked) ? " DESC" : " ASC");



            //For Seraching
            for (int i = 0; i < dt.Rows.Count; i++)
            {

                var lblField = dt.Rows[i]["Field_Name"].ToString();
                var sCType = dt.Rows[i]["Control_Type"].ToString();
                var sType = dt.Rows[i]["Field_Type"].ToString();

                // Decimal fields and date pickers both use From/To boxes: both set gives BETWEEN,
                // only From gives equality, and only To gives <=. Amount 10 to 20 gives " AND
                // [Amount] BETWEEN 10 AND 20", and From 10 alone gives " AND [Amount] = 10".
                if (sType == "Decimal" || sCType == "Date Time Picker")
                {
                    String sFrom = ((TextBox)PlaceHolder1.FindControl("From_Search_" + lblField)).Text.Trim().Replace("'", "");
                    String sTo = ((TextBox)PlaceHolder1.FindControl("To_Search_" + lblField)).Text.Trim().Replace("'", "");
                    // Dates go through ConvertMdy and are quoted. Numbers stay unquoted and pass
                    // through NumericOrEmpty, so a non-numeric entry drops only that bound.
                    if (sCType == "Date Time Picker" && !string.IsNullOrEmpty(sFrom)) { sFrom = "'" + FunctionClassObj.ConvertMdy(sFrom) + "'"; };
                    if (sCType == "Date Time Picker" && !string.IsNullOrEmpty(sTo)) { sTo = "'" + FunctionClassObj.ConvertMdy(sTo) + "'"; };
                    if (sCType != "Date Time Picker") { sFrom = NumericOrEmpty(sFrom); sTo = NumericOrEmpty(sTo); }

                    if (!string.IsNullOrEmpty(sFrom) && !string.IsNullOrEmpty(sTo))
                        search = search + " AND [" + lblField + "] BETWEEN " + sFrom + " AND " + sTo;
                    else if (!string.IsNullOrEmpty(sFrom))
                        search = search + " AND [" + lblField + "] = " + sFrom;
                    else if (!string.IsNullOrEmpty(sTo))
                        search = search + " AND [" + lblField + "] <= " + sTo;

                }
                else if (sCType == "Text Box")
                {
                    // Text filters use LIKE '%text%' with single quotes removed, so O'Neil
                    // searches for ONeil.
                    if (((TextBox)PlaceHolder1.FindControl("Search_" + lblField)).Text.Trim() != "")
                        search = search + " AND " + lblField + " LIKE '%" + ((TextBox)PlaceHolder1.FindControl("Search_" + lblField)).Text.Trim().Replace("'", "") + "%'";
                }
                else if (sCType == "Combo Box")
                {
                    // Master combos filter on SelectedValue; both the empty value and --Select--
                    // mean no filter.
                    String strValue = ((DropDownList)PlaceHolder1.FindControl("Search_" + lblField)).SelectedValue;
                    if (strValue != "--Select--" && strValue != "")
                    {
                        search = search + " AND " + lblField + " = '" + strValue.Replace("'", "''") + "'";
                        Session["Field_" + lblField] = strValue;
                    }
                }
                else if (sCType == "List Box")
                {
                    ListItem selListItem = ((ListBox)PlaceHolder1.FindControl("Search_" + lblField)).SelectedItem;
                    String strValue = selListItem != null ? selListItem.Text : "--Select--";

                    if (strValue != "--Select--")
                        search = search + " AND " + lblField + " = '" + strValue.Replace("'", "''") + "'";
                }

                else if (sCType == "Radio Button")
                {
                    // Radio lists always have a selection, so this clause is always added.
                    search = search + " AND " + lblField + " = '" + ((RadioButtonList)PlaceHolder1.FindControl("Search_" + lblField)).SelectedItem.Text.Replace("'", "''") + "'";
                }

                else if (sCType == "Check Box")
                {
                    // Checked renders as True or False, so an unchecked box adds " AND
                    // IsVip='False'" and filters too.
                    search = search + " AND " + lblField + "='" + ((CheckBox)PlaceHolder1.FindControl("Search_" + lblField)).Checked + "'";
                }

                else if (sCType == "Date Time Picker")
                {
                    if (((TextBox)PlaceHolder1.FindControl("Search_" + lblField)).Text.Trim() != String.Empty)
                    {
                        search = search + " AND " + lblField + "='" + FunctionClassObj.ConvertMdy(((TextBox)PlaceHolder1.FindControl("Search_" + lblField)).Text.Trim().Replace("'", "")) + "'";
                    }
                }
            }

            dt = FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE pid = " + Session["Pid"].ToString() + " AND Allow_Filter = 1 ORDER BY Order_No");

            //For Seraching
            for (int i = 0; i < dt.Rows.Count; i++)
            {

                var lblField = dt.Rows[i]["Field_Name"].ToString();
                var sCType = dt.Rows[i]["Control_Type"].ToString();
                var sType = dt.Rows[i]["Field_Type"].ToString();

                if (sType == "Decimal" || sCType == "Date Time Picker")
                {
                    String sFrom = ((TextBox)PlaceHolder2.FindControl("From_Search_" + lblField)).Text.Trim().Replace("'", "");
                    String sTo = ((TextBox)PlaceHolder2.FindControl("To_Search_" + lblField)).Text.Trim().Replace("'", "");
                    if (sCType == "Date Time Picker" && !string.IsNullOrEmpty(sFrom)) { sFrom = "'" + FunctionClassObj.ConvertMdy(sFrom) + "'"; };
                    if (sCType == "Date Time Picker" && !string.IsNullOrEmpty(sTo)) { sTo = "'" + FunctionClassObj.ConvertMdy(sTo) + "'"; };
                    if (sCType != "Date Time Picker") { sFrom = NumericOrEmpty(sFrom); sTo = NumericOrEmpty(sTo); }

                    if (!string.IsNullOrEmpty(sFrom) && !string.IsNullOrEmpty(sTo))
                        search = search + " AND [" + lblField + "] BETWEEN " + sFrom + " AND " + sTo;
                    else if (!string.IsNullOrEmpty(sFrom))
                        search = search + " AND [" + lblField + "] = " + sFrom;
                    else if (!string.IsNullOrEmpty(sTo))
                        search = search + " AND [" + lblField + "] <= " + sTo;
                }
                else if (sCType == "Text Box")
                {
                    if (((TextBox)PlaceHolder2.FindControl("Search_" + lblField)).Text.Trim() != "")
                        search = search + " AND " + lblField + " LIKE '%" + ((TextBox)PlaceHolder2.FindControl("Search_" + lblField)).Text.Trim().Replace("'", "") + "%'";
                }
                else if (sCType == "Combo Box")
                {
                    // Log combos filter on the selected item's text rather than its value.
                    String strText = ((DropDownList)PlaceHolder2.FindControl("Search_" + lblField)).SelectedItem.Text;
                    if (strText != "--Select--" && strText != "")
                        search = search + " AND " + lblField + " = '" + strText.Replace("'", "''") + "'";
                }
                else if (sCType == "List Box")
                {
                    ListItem selLogItem = ((ListBox)PlaceHolder2.FindControl("Search_" + lblField)).SelectedItem;
                    String strText = selLogItem != null ? selLogItem.Text : "--Select--";

                    if (strText != "--Select--")
                        search = search + " AND " + lblField + " = '" + strText.Replace("'", "''") + "'";
                }

                else if (sCType == "Radio Button")
                {
                    search = search + " AND " + lblField + " = '" + ((RadioButtonList)PlaceHolder2.FindControl("Search_" + lblField)).SelectedItem.Text.Replace("'", "''") + "'";
                }

                else if (sCType == "Check Box")
                {
                    search = search + " AND " + lblField + "='" + ((CheckBox)PlaceHolder2.FindControl("Search_" + lblField)).Checked + "'";
                }

                else if (sCType == "Date Time Picker")
                {
                    if (((TextBox)PlaceHolder2.FindControl("Search_" + lblField)).Text.Trim() != String.Empty)
                    {
                        search = search + " AND " + lblField + "='" + FunctionClassObj.ConvertMdy(((TextBox)PlaceHolder2.FindControl("Search_" + lblField)).Text.Trim().Replace("'", "")) + "'";
                    }
                }
            }

            
            // With no filter at all, nothing is queried and the grid keeps its current content;
            // Timer1_Tick then falls back to getNeedToCall.
            if (search != "")
            {
                if (chkMasterDataOnly.Checked)
                {
                    // The fragment and the ORDER BY go to the procedure as one quoted argument, so
                    // their quotes are doubled again. " AND Disposition = 'Busy'" is sent as ' AND
                    // Disposition = ''Busy''' and arrives as the original text.
                    dtNeedToCall = FunctionClassObj.GetData("sp_PreviewDialing " + Session["Pid"].ToString() + "," + Session["Campaignid"].ToString() + ",'" + Session["Agent_Name"].ToString().Replace("'", "''") + "'," + "'SearchMasterDataOnly','" + search.Replace("'", "''") + sOrderBy.Replace("'", "''") + "'", FunctionClassObj.StringToBoolean(Session["EnableEncryption"]));
                }
                else
                {
                    dtNeedToCall = FunctionClassObj.GetData("sp_PreviewDialing " + Session["Pid"].ToString() + "," + Session["Campaignid"].ToString() + ",'" + Session["Agent_Name"].ToString().Replace("'", "''") + "'," + "'SearchData','" + search.Replace("'", "''") + sOrderBy.Replace("'", "''") + "'", FunctionClassObj.StringToBoolean(Session["EnableEncryption"]));
                }
                // Columns are rebuilt only when the grid's column count differs from the result's
                // column count minus 2, the two being PhoneNo and SrNo, which are not shown. For
                // example, 8 result columns leave the columns alone when the grid already has 6.
                if (gvSearchResults.Columns.Count != dtNeedToCall.Columns.Count - 2)
                {

                    // As in getNeedToCall, old bound columns are removed only when the result has
                    // rows.
                    if (dtNeedToCall.Rows.Count > 0)
                    {
                        BoundField[] columns = gvSearchResults.Columns.OfType<BoundField>().ToArray();                        
                        for (int i = 0; i < columns.Length; i++)
                        {
                            gvSearchResults.Columns.Remove(columns[i]);
                        }
                    }
                    foreach (DataColumn dc in dtNeedToCall.Columns)
                    {
                        if (dc.ColumnName != "PhoneNo" && dc.ColumnName != "SrNo")
                        {
                            BoundField bField = new BoundField();
                            bField.DataField = dc.ColumnName;
                            bField.HeaderText = dc.ColumnName;
                            gvSearchResults.Columns.Add(bField);
                        }
                    }
                }

                // An empty result gets one blank row so the grid still renders, and No Records
                // Found is shown. That blank row makes gvSearchResults.Rows.Count 1, which keeps
                // Timer1_Tick from falling back to getNeedToCall.
                if (dtNeedToCall.Rows.Count == 0)
                {
                    DataRow dr = dtNeedToCall.NewRow();
                    dtNeedToCall.Rows.Add(dr);
                    DisplayError("No Records Found");
                }
                else
                {
                    ShowError.Visible = false;
                }

                gvSearchResults.DataSource = dtNeedToCall;
                gvSearchResults.DataBind();
                gvSearchResults.Visible = true;




            }
        }
        catch (Exception Err)
        {
            DisplayError(Err.Message);
        }
    }

    /// <summary>
    /// Reruns the current search on every tick. If it produced no grid rows or no filter was set,
    /// the plain need-to-call list is loaded instead.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        SearchData();
        if (gvSearchResults.Rows.Count <= 0 || search == "")
        {
            getNeedToCall();
        }
    }
    /// <summary>
    /// Turns Timer1 on or off to match the checkbox and reloads the need-to-call list either way.
    /// </summary>
    protected void AutoRefresh_CheckedChanged(object sender, EventArgs e)
    {
        Timer1.Enabled = AutoRefresh.Checked;
        getNeedToCall();
    }

    /// <summary>
    /// Works like Lnk1_Click, except the session campaign list is inserted into IN(...) as text, so
    /// a comma-separated list of campaign ids is matched. The URL also carries Ofrom=preview.
    /// </summary>
    protected void LinkButton2_click(object sender, EventArgs e)
    {
        LinkButton Lnk_Btn11 = (LinkButton)sender;
        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping WHERE SrNo=" + FunctionClassObj.StringToInt(Lnk_Btn11.CommandName) + " AND Campaign_Id IN(" + (Convert.ToString(Session["lstCamapignId"])) + ")") > 0)
        {
            //yahan se CommandName => SrNo, CommandArgumet => MasterId
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('CallTransfer.aspx?Ofrom=preview&callmode=previewdialing&SrNo=" + Lnk_Btn11.CommandName + "&MasterId=" + Lnk_Btn11.CommandArgument + "','_blank')", true);
        }
        else
        {
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('CallTransfer.aspx?Ofrom=preview&callmode=previewdialing&SrNo=&MasterId=" + Lnk_Btn11.CommandArgument + "','_blank')", true);
        }

        getNeedToCall();
    }

    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        SearchData();
    }



    /// <summary>
    /// Page method called from the browser. For the session extension it finds the current caller
    /// in Admin_Extention_Master, records the call as Incoming and stamps Pick_Time and Start_Time.
    /// It returns the URL to open, or an empty string when no row or no caller id is found.
    /// </summary>
    [WebMethod]
    public static string GetIncomingUrl(string Pstate)
    {
        FunciotnClass objCont = new FunciotnClass();
        // Being static, the method creates its own helper objects and reads session through
        // HttpContext.Current instead of through page members.
        MyDataPage objData = new MyDataPage();
        string returnurl = "";
        String lCaller_ID = "";
        DataTable objdt = objCont.GetData("SELECT Caller_Id,API_NO,State,CRM_State,SrNo,ISNULL(Client_Id,'') Client_Id,ACD_Code_Ext,did_no,Unique_Id FROM Admin_Extention_Master WHERE (Caller_Id IS NOT NULL OR (API_NO !='' OR API_NO IS NOT NULL )) AND Extention_No = '" + HttpContext.Current.Session["Extention_No"].ToString() + "'");
        if (objdt.Rows.Count > 0)
        {
            // Only the first matching extension row is used.
            lCaller_ID = objdt.Rows[0]["Caller_Id"].ToString();


            if (lCaller_ID != "")
            {

                string strMasterId = objCont.GetMasterId(HttpContext.Current.Session["pid"].ToString(), lCaller_ID);
                String strCampaignId = objData.getCampaignId(objdt.Rows[0]["ACD_Code_Ext"].ToString().Trim(), HttpContext.Current.Session["pid"].ToString());
                string inoroutbool = "In";
                // A SrNo above 0 on the extension row marks the call Out, otherwise In; the flag
                // is the last argument to UpdateCRMState.
                if (objCont.StringToInt(objdt.Rows[0]["SrNo"].ToString()) > 0)
                {
                    inoroutbool = "Out";
                }


                objCont.ExecuteCommand("UpdateCRMState 'Incoming','" + HttpContext.Current.Session["Extention_No"].ToString() + "','" + lCaller_ID + "','','" + HttpContext.Current.Session["Agent_Name"].ToString().Replace("'", "''") + "'," + HttpContext.Current.Session["pid"].ToString() + "," + HttpContext.Current.Session["CampaignId"].ToString() + ",'',0,'" + inoroutbool + "'");

                // Both session times get the database server's current time formatted as
                // mm/dd/yyyy hh:mi:ss, using styles 101 and 108.
                HttpContext.Current.Session["Pick_Time"] = HttpContext.Current.Session["Start_Time"] = objCont.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");

                // The URL is chosen in order, each step only while returnurl is still empty: the
                // campaign custom URL, then the DID custom URL, then CallTransfer.aspx with or
                // without ClientId.
                string customizeUrlFromCampaign = objData.getCustomURLFromCampaign(objdt.Rows[0]["ACD_Code_Ext"].ToString());
                if (!string.IsNullOrEmpty(customizeUrlFromCampaign) && objData.isOpenCustomizeURLOnly(objdt.Rows[0]["ACD_Code_Ext"].ToString()))
                {
                    // When SrNo is 0 and more than one master record has this phone number, the
                    // intermediate page is returned with the encrypted phone number instead of the
                    // custom URL.
                    if (objCont.StringToInt(objdt.Rows[0]["SrNo"].ToString()) == 0 && objCont.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + HttpContext.Current.Session["pid"].ToString() + "_Master WHERE Phone_No = '" + objCont.StringToPhoneNo(lCaller_ID) + "'") > 1)
                    {
                        returnurl = "CallTransferIntermediate.aspx?Ofrom=Preview&callmode=incomingcall&Caller_Id=" + objCont.EncryptString(objCont.StringToPhoneNo(lCaller_ID.Trim()));
                    }
                    else
                    {
                        // ##Agent_Name##, ##ExtNo## and ##PhoneNo## (the encrypted phone) are
                        // filled in. Further parameters are appended starting with &, so the
                        // stored URL must already contain a query string.
                        returnurl = customizeUrlFromCampaign.Replace("##Agent_Name##", HttpContext.Current.Session["Agent_Name"].ToString()).Replace("##ExtNo##", HttpContext.Current.Session["Extention_No"].ToString()).Replace("##PhoneNo##", objCont.EncryptString(objCont.StringToPhoneNo(objdt.Rows[0]["Caller_Id"].ToString()))) + "&callmode=incomingcall&Ofrom=Preview&Campaign_Id=" + strCampaignId + "&SrNo=" + objCont.StringToInt(objdt.Rows[0]["SrNo"].ToString()) + "&DidNo=" + objdt.Rows[0]["Did_no"].ToString() + "&MasterId=" + strMasterId.Trim() + "&ExtNo=" + HttpContext.Current.Session["Extention_No"].ToString();
                    }
                }

                DataTable objdt2 = objCont.GetData("SELECT DID_Customize_URL,isCustomizeURL FROM DID_Master JOIN Admin_Extention_Master ON DID_Master.DID_No = Admin_Extention_Master.DID_No JOIN Script_Master ON Script_Master.Script_Id = DID_Master.Script_Id WHERE Extention_No = '" + HttpContext.Current.Session["Extention_No"].ToString() + "'");

                if (string.IsNullOrEmpty(returnurl) && objdt2.Rows.Count > 0)
                {
                    // The DID URL is used only when isCustomizeURL does not read True and the URL
                    // is set. Here ##Phone_No## gets the raw trimmed caller id, not the encrypted
                    // one.
                    if (objdt2.Rows[0]["isCustomizeURL"].ToString() != "True")
                    {
                        if (!string.IsNullOrEmpty(objdt2.Rows[0]["DID_Customize_URL"].ToString()))
                        {
                            returnurl = objdt2.Rows[0]["DID_Customize_URL"].ToString().Replace("##Agent_Name##", HttpContext.Current.Session["Agent_Name"].ToString()).Replace("##Phone_No##", lCaller_ID.Trim());
                        }
                    }
                }

                // ISNULL in the query makes Client_Id '' when NULL. With no client id, the same
                // multi-record check picks the intermediate page or CallTransfer.aspx; otherwise
                // CallTransfer.aspx also carries ClientId.
                if (string.IsNullOrEmpty(returnurl) && string.IsNullOrEmpty(objdt.Rows[0]["Client_Id"].ToString()))
                {
                    if (objCont.StringToInt(objdt.Rows[0]["SrNo"].ToString()) == 0 && objCont.ExecuteScalar("SELECT COUNT(Master_Id) FROM Process_" + HttpContext.Current.Session["pid"].ToString() + "_Master WHERE Phone_No = '" + objCont.StringToPhoneNo(lCaller_ID) + "'") > 1)
                    {
                        returnurl = "CallTransferIntermediate.aspx?Ofrom=Preview&callmode=incomingcall&Caller_Id=" + objCont.EncryptString(objCont.StringToPhoneNo(lCaller_ID.Trim()));
                    }
                    else
                    {
                        returnurl = "CallTransfer.aspx?Ofrom=Preview&callmode=incomingcall&Caller_Id=" + objCont.EncryptString(objCont.StringToPhoneNo(lCaller_ID)) + "&Campaign_Id=" + strCampaignId + "&SrNo=" + objCont.StringToInt(objdt.Rows[0]["SrNo"].ToString()) + "&MasterId=" + strMasterId.Trim();
                    }
                }
                else if (string.IsNullOrEmpty(returnurl))
                {
                    returnurl = "CallTransfer.aspx?Ofrom=Preview&callmode=incomingcall&Caller_Id=" + objCont.EncryptString(objCont.StringToPhoneNo(lCaller_ID)) + "&Campaign_Id=" + strCampaignId + "&SrNo=" + objCont.StringToInt(objdt.Rows[0]["SrNo"].ToString()) + "&ClientId=" + objdt.Rows[0]["Client_Id"].ToString() + "&MasterId=" + strMasterId.Trim();

                }
            }
        }
        return returnurl;
    }

    /// <summary>
    /// Differs from LinkButton2_click only by letter case. It opens CallTransfer.aspx for the SrNo
    /// in CommandArgument, with no campaign mapping check and no grid reload.
    /// </summary>
    protected void LinkButton2_Click(object sender, EventArgs e)
    {
        LinkButton lnk = (LinkButton)sender;
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('CallTransfer.aspx?Ofrom=preview&callmode=previewdialing&SrNo=" + lnk.CommandArgument + "','_blank')", true);
    }

    /// <summary>
    /// Same row decoration as gvNeedToCall_RowDataBound, but SrNo is read from dtTemp.
    /// bindLatestView and DropDownList1_SelectedIndexChanged also assign dtTemp, so it must hold
    /// the follow-up result when this grid is bound.
    /// </summary>
    protected void gvFollowUp_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            TableCell tc1 = e.Row.Cells[0];
            TableCell tc2 = e.Row.Cells[1];
            tc1.HorizontalAlign = HorizontalAlign.Right;
            tc1.Text = (e.Row.RowIndex + 1).ToString();
            if (IsPostBack)
            {
                tc2.Text = "";
                HtmlGenericControl hgc = new HtmlGenericControl("i");
                hgc.Attributes.Add("class", "fa fa-eye fa-lg");
                hgc.Attributes.Add("onclick", "ShowOmni(this)");
                hgc.Attributes.Add("style", "cursor:pointer;color:#0486bb;margin-right:10px;margin-left: 5px;");
                hgc.Attributes.Add("OpenFor", "ViewDetails.aspx?SrNo=" + dtTemp.Rows[e.Row.RowIndex]["SrNo"].ToString());
                tc2.Controls.Add(hgc);

                HtmlGenericControl hgc1 = new HtmlGenericControl("i");
                hgc1.Attributes.Add("class", "fa fa-phone-square fa-lg");
                hgc1.Attributes.Add("onclick", "OpenWindow('CallTransfer.aspx?Ofrom=preview&callmode=previewdialing&SrNo=" + dtTemp.Rows[e.Row.RowIndex]["SrNo"].ToString() + "')");
                hgc1.Attributes.Add("style", "cursor:pointer;color:#218838");
                tc2.Controls.Add(hgc1);
            }

        }

    }
}
