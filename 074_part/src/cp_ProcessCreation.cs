public partial class cp_ProcessCreation : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected global::System.Web.UI.WebControls.GridView gvProcessBreak;
    protected global::System.Web.UI.WebControls.GridView gvSubMaster;
    private global::System.Data.DataTable dtSubTable1 = new global::System.Data.DataTable();
    private global::System.Data.DataTable dtSMS = new global::System.Data.DataTable();
    private global::System.Data.DataTable dtEmail = new global::System.Data.DataTable();
    /// <summary>
    /// Reads the process-break table from ViewState into the shared dtTemp field, appends one blank
    /// row, stores the table back and rebinds, so the grid grows by one empty row on each click.
    /// </summary>
    protected void LinkButtonAddProcessBreak_Click(object sender, global::System.EventArgs e)
    {
        dtTemp = (global::System.Data.DataTable)(this.ViewState["Process_Break"]);
        // Copies what the user has typed into the grid back into the table first, so those entries
        // survive the rebind below.
        UpdateDtWithGridView(gvProcessBreak, dtTemp);
        global::System.Data.DataRow dr = dtTemp.NewRow();
        dtTemp.Rows.Add(dr);
        this.ViewState["Process_Break"] = dtTemp;
        gvProcessBreak.DataSource = dtTemp;
        gvProcessBreak.DataBind();
    }
    /// <summary>
    /// Fills each data row's Break_ID dropdown with breaks whose id is above zero, sorted by name,
    /// then selects that row's stored Break_Id. This relies on dtTemp being the table that was just
    /// bound, so that grid row index and table row index match.
    /// </summary>
    protected void gvProcessBreak_RowDataBound(object sender, global::System.Web.UI.WebControls.GridViewRowEventArgs e)
    {
        if ((e.Row.RowType == global::System.Web.UI.WebControls.DataControlRowType.DataRow))
        {
            global::System.Web.UI.WebControls.DropDownList ddl = (global::System.Web.UI.WebControls.DropDownList)e.Row.FindControl("Break_ID");
            if ((ddl != null))
            {
                FunctionClassObj.BindDropDown(ref ddl, "SELECT Break_Id,Break_Name FROM Agent_Break_Master WHERE Break_Id > 0 ORDER BY Break_Name");
                if ((dtTemp != null))
                {
                    ddl.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Break_Id"].ToString();
                }
            }
        }
    }
    /// <summary>
    /// Removes the clicked row and renumbers Order_No from 1 upward so the numbers stay contiguous.
    /// For example, deleting the second of four rows leaves orders 1, 2, 3. The up/down handler
    /// depends on Order_No equalling the row position plus one.
    /// </summary>
    protected void gvSubMaster_RowDeleting(object sender, global::System.Web.UI.WebControls.GridViewDeleteEventArgs e)
    {
        dtTemp = (global::System.Data.DataTable)(this.ViewState["Master_Table_Sub"]);
        UpdateDtWithGridView(gvSubMaster, dtTemp);
        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();
        for (int i = 0; i < dtTemp.Rows.Count; i = (i + 1))
        {
            dtTemp.Rows[i]["Order_No"] = (i + 1);
        }
        dtTemp.AcceptChanges();
        gvSubMaster.DataSource = dtTemp;
        gvSubMaster.DataBind();
        this.ViewState["Master_Table_Sub"] = dtTemp;
    }
    /// <summary>
    /// Uses the grid's Edit command to insert a blank row at the clicked index rather than to edit.
    /// Clicking row index 1 of A, B, C gives A, blank, B, C, numbered 1 to 4.
    /// </summary>
    protected void gvSubMaster_RowEditing(object sender, global::System.Web.UI.WebControls.GridViewEditEventArgs e)
    {
        dtTemp = (global::System.Data.DataTable)(this.ViewState["Master_Table_Sub"]);
        UpdateDtWithGridView(gvSubMaster, dtTemp);
        global::System.Data.DataRow dr = dtTemp.NewRow();
        dtTemp.Rows.InsertAt(dr, e.NewEditIndex);
        for (int i = 0; i < dtTemp.Rows.Count; i = (i + 1))
        {
            dtTemp.Rows[i]["Order_No"] = (i + 1);
        }
        dtTemp.AcceptChanges();
        gvSubMaster.DataSource = dtTemp;
        gvSubMaster.DataBind();
        this.ViewState["Master_Table_Sub"] = dtTemp;
        // Cancelling keeps the grid out of edit mode; the inserted row is already shown by the
        // rebind above.
        e.Cancel = true;
    }
    protected void gvSubMaster_RowDataBound(object sender, global::System.Web.UI.WebControls.GridViewRowEventArgs e)
    {
    }
    /// <summary>
    /// CommandArgument carries the row's Order_No. The text "UP" swaps the row with the one before
    /// it; any other text swaps it with the one after. The neighbour is found by table position, so
    /// this needs Order_No to match position, which the renumbering in the add, insert and delete
    /// handlers keeps.
    /// </summary>
    protected void lnkUpDownsubMaster_Click(object sender, global::System.EventArgs e)
    {
        global::System.Web.UI.WebControls.LinkButton lnkBtn = (global::System.Web.UI.WebControls.LinkButton)sender;
        dtTemp = (global::System.Data.DataTable)(this.ViewState["Master_Table_Sub"]);
        UpdateDtWithGridView(gvSubMaster, dtTemp);
        int Order_No = FunctionClassObj.StringToInt(lnkBtn.CommandArgument.ToString());
        if ((lnkBtn.Text == "UP"))
        {
            // The first row cannot move up.
            if ((Order_No <= 1))
            {
                return;
            }
            for (int i = 0; (i < dtTemp.Rows.Count); i = (i + 1))
            {
                if ((FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == Order_No))
                {
                    dtTemp.Rows[i]["Order_No"] = (Order_No - 1);
                    // Example: moving Order_No 3 up sets the row at index 2 to 2 and the row at
                    // index 1 to 3.
                    dtTemp.Rows[(i - 1)]["Order_No"] = Order_No;
                    dtTemp.AcceptChanges();
                    break;
                }
            }
        }
        else
        {
            // Order_No equal to the row count marks the last row, which cannot move down.
            if ((Order_No >= dtTemp.Rows.Count))
            {
                return;
            }
            for (int i = 0; (i < dtTemp.Rows.Count); i = (i + 1))
            {
                if ((FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == Order_No))
                {
                    dtTemp.Rows[i]["Order_No"] = (Order_No + 1);
                    dtTemp.Rows[(i + 1)]["Order_No"] = Order_No;
                    dtTemp.AcceptChanges();
                    break;
                }
            }
        }
        // Sorting puts the rows into the new Order_No order, so ViewState and the grid show the
        // swap.
        dtTemp = FunctionClassObj.SortDataTable(dtTemp, "Order_No");
        this.ViewState["Master_Table_Sub"] = dtTemp;
        gvSubMaster.DataSource = dtTemp;
        gvSubMaster.DataBind();
    }
    /// <summary>
    /// Appends a blank row and renumbers all rows, so the new row gets Order_No equal to the row
    /// count.
    /// </summary>
    protected void LinkButtonAddsubMasterTable_Click(object sender, global::System.EventArgs e)
    {
        dtTemp = (global::System.Data.DataTable)(this.ViewState["Master_Table_Sub"]);
        UpdateDtWithGridView(gvSubMaster, dtTemp);
        global::System.Data.DataRow dr = dtTemp.NewRow();
        dtTemp.Rows.Add(dr);
        for (int i = 0; (i < dtTemp.Rows.Count); i = (i + 1))
        {
            dtTemp.Rows[i]["Order_No"] = (i + 1);
        }
        dtTemp.AcceptChanges();
        gvSubMaster.DataSource = dtTemp;
        gvSubMaster.DataBind();
        this.ViewState["Master_Table_Sub"] = dtTemp;
    }
    /// <summary>
    /// Lowercases the name and returns true only when it exactly equals one of the listed words, so
    /// "LOG" matches but "call_log" does not. A null name throws at ToLower.
    /// </summary>
    public bool FiledNameValidation(string FieldName)
    {
        FieldName = FieldName.ToLower();
        string[] DataField = new string[] {
            "insert",
            "update",
            "delete",
            "truncate",
            "drop",
            "alter",
            "phone_no",
            "branch_id",
            "master",
            "log",
            "campaign_name",
            "agent_name",
            "srno",
            "extention_no",
            "start_time",
            "end_time",
            "pick_time",
            "duration",
            "disposition",
            "callstatus",
            "unique_id",
            "did_no",
            "computer_name",
            "caller_id",
            "state",
            "called_no",
            "state_time",
            "break_name",
            "context",
            "api_no",
            "calltype"};
        if (System.Linq.Enumerable.Contains(DataField, FieldName))
           return true;
        else
           return false;
    }
}
