/*
 * Maintains which agents are assigned to a QA agent. The user picks a QA agent from a dropdown and
 * builds a grid of agent dropdown rows, and saving writes one QA_Agent_Master row per grid row.
 * The rows being edited live in a DataTable kept in ViewState under "CurrentTable". Every add,
 * delete, load and reset rebuilds that table, rebinds Gridview1 and then restores each row's
 * dropdown selection from the table, because binding refills the dropdowns. A hidden text field
 * holds the QA agent loaded for editing, and a second grid lists each QA agent with its count of
 * assigned agents for edit and delete.
 */
using AjaxControlToolkit;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class QA_Agent_Master : MyDataPage
{
    /// <summary>
    /// Runs on every request. The QA agent dropdown, rights labels and grid reset are set up only
    /// on the first request, while the company name is added to the title each time.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            TableName = "QA_Setup_Master";
            TableOrderBy = "Order_By";
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
            if (!IsPostBack)
            {
                // Lists distinct users in the 'Quality Agent' group whose group has a nonzero
                // View_Process right on at least one process.
                FunctionClassObj.BindDropDown(ref ddlqaAgent, "select distinct user_id,User_Name from User_Master join User_Mastre_Group_Rights  on User_Master.User_Group_Id=User_Mastre_Group_Rights.Group_Id\r\n                                            Join Process_Rights_Group_Rights on User_Master.User_Group_Id = Process_Rights_Group_Rights.Group_Id and isnull(View_Process, 0) > 0\r\n                                            join Process pd on Process_Rights_Group_Rights.Process_Id = pd.pid\r\n                                             where Group_Name = 'Quality Agent'");
                IsAuthenticatedUser("../QA/QA_Agent_Master.aspx", System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            }

            Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");

            if (!Page.IsPostBack)
            {
                hdnqaagentid.Text = "";
                // Starts the editor with one blank row and fills the summary grid.
                SetInitialRow();
                BindList();
            }

        }

        catch (Exception ex)
        {
            throw ex;
        }
    }
    
    /// <summary>
    /// Replaces the ViewState table with a one-column table holding a single empty Agent_Name row,
    /// so the grid shows exactly one dropdown row. It is used on first load, after save, delete and
    /// cancel, and before loading an edit.
    /// </summary>
    private void SetInitialRow()
    {
        DataTable dt = new DataTable();
        DataRow dr = null;
        dt.Columns.Add(new DataColumn("Agent_Name", typeof(string)));
        dr = dt.NewRow();
        dr["Agent_Name"] = string.Empty;
        dt.Rows.Add(dr);

        //store the DataTable in ViewState
        ViewState["CurrentTable"] = dt;

        Gridview1.DataSource = dt;
        Gridview1.DataBind();
    }

    /// <summary>
    /// Appends a blank row. The table gains an empty row first, then each earlier row's Agent_Name
    /// is copied from its dropdown's selected text so that choices made in the browser survive the
    /// rebind. For example, with two rows shown the table grows to three, rows 0 and 1 copy their
    /// selections, and row 2 stays empty.
    /// </summary>
    private void AddNewRowToGrid()
    {

        if (ViewState["CurrentTable"] != null)
        {
            DataTable dtCurrentTable = (DataTable)ViewState["CurrentTable"];
            DataRow drCurrentRow = null;
            if (dtCurrentTable.Rows.Count > 0)
            {
                drCurrentRow = dtCurrentTable.NewRow();

                dtCurrentTable.Rows.Add(drCurrentRow);
                ViewState["CurrentTable"] = dtCurrentTable;

                // Stops one short of the new last row, which has no grid row yet.
                for (int i = 0; i < dtCurrentTable.Rows.Count - 1; i++)
                {

                    DropDownList ddlCurrentCategory = (DropDownList)Gridview1.Rows[i].Cells[1].FindControl("ddlagent");
                    dtCurrentTable.Rows[i]["Agent_Name"] = ddlCurrentCategory.SelectedItem.Text;
                }

                Gridview1.DataSource = dtCurrentTable;
                Gridview1.DataBind();

            }
        }
        else
        {
            Response.Write("ViewState is null");
        }

        //Set Previous Data on Postbacks
        SetPreviousData();
    }
    
    /// <summary>
    /// Validates before add and save. It fails when the QA agent dropdown holds "--Select--" or
    /// when any row's agent dropdown still has the blank placeholder value. The QA agent check sits
    /// inside the loop, so it runs only when the grid has a data row. The first failure shows an
    /// error through the master page and returns false.
    /// </summary>
    public bool savecheck()
    {
        foreach (GridViewRow grow in Gridview1.Rows)
        {
            if (grow.RowType == DataControlRowType.DataRow)
            {

                DropDownList ddlContactCategory = grow.FindControl("ddlagent") as DropDownList;
                if (ddlqaAgent.SelectedValue == "--Select--")
                {
                    Master.DisplayError("QA Agent is Required.");
                    return false;
                }
                // The local BindDropDown gives its placeholder an empty value, so the empty-string
                // test is what catches a row with no agent picked.
                if (ddlContactCategory.SelectedValue == "--select--" || ddlContactCategory.SelectedValue == "")
                {
                    Master.DisplayError("Agent Name Required.");
                    return false;
                }
            }
        }
        return true;
    }

    //To Set Previous State record on Post Backs
    private void SetPreviousData()
    {
        // Rebinds every row's agent dropdown and reselects the stored Agent_Name by text for all
        // rows but the last, leaving the newly added row on the placeholder. Binding clears the
        // list, so the selection has to be set after it.
        int rowIndex = 0;
        if (ViewState["CurrentTable"] != null)
        {
            DataTable dt = (DataTable)ViewState["CurrentTable"];

            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DropDownList ddlagent = (DropDownList)Gridview1.Rows[rowIndex].Cells[1].FindControl("ddlagent");

                    BindDropDown(ref ddlagent, "select Agent_Name, Agent_Name from Admin_Agent_Master order by 1");

                    if (i < dt.Rows.Count - 1)
                    {
                        ddlagent.ClearSelection();
                        ddlagent.Items.FindByText(dt.Rows[i]["Agent_Name"].ToString()).Selected = true;
                    }

                    rowIndex++;
                }
            }
        }
    }

    /// <summary>
    /// Works like SetPreviousData, except that every row including the last is reselected from the
    /// table, because the test below always holds. It is used after a delete or a database load,
    /// where every row carries a name.
    /// </summary>
    private void SetPreviousBindData()
    {
        int rowIndex = 0;
        if (ViewState["CurrentTable"] != null)
        {
            DataTable dt = (DataTable)ViewState["CurrentTable"];

            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DropDownList ddlagent = (DropDownList)Gridview1.Rows[rowIndex].Cells[1].FindControl("ddlagent");

                    BindDropDown(ref ddlagent, "select Agent_Name, Agent_Name from Admin_Agent_Master order by 1");

                    if (i < dt.Rows.Count)
                    {
                        ddlagent.ClearSelection();
                        ddlagent.Items.FindByText(dt.Rows[i]["Agent_Name"].ToString()).Selected = true;
                    }

                    rowIndex++;
                }
            }
        }
    }

    //Event to Add new record 
    protected void ButtonAdd_Click(object sender, EventArgs e)
    {
        // Adding is refused until the current rows are complete, so every row that AddNewRowToGrid
        // copies has a real agent selected.
        if (!savecheck())
        {
            return;
        }
        AddNewRowToGrid();



    }

    /// <summary>
    /// Hides the delete link on the last row when there are several rows, and on the only row when
    /// there is one. This means the grid can never be emptied and the trailing row cannot be
    /// removed. The row count comes from the ViewState table, which must already be set when rows
    /// are created.
    /// </summary>
    protected void Gridview1_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DataTable dt = (DataTable)ViewState["CurrentTable"];

            LinkButton lb = (LinkButton)e.Row.FindControl("LinkButton1");
            if (lb != null)
            {
                if (dt.Rows.Count > 1)
                {
                    if (e.Row.RowIndex == dt.Rows.Count - 1)
                    {
                        lb.Visible = false;
                    }
                }
                else
                {
                    lb.Visible = false;
                }
            }
        }
    }


    //Event to Delete Grid's row
    protected void LinkButton1_Click(object sender, EventArgs e)
    {
        LinkButton lb = (LinkButton)sender;
        GridViewRow gvRow = (GridViewRow)lb.NamingContainer;
        // The clicked row's position in the grid equals its index in the ViewState table, since
        // the grid is always bound from that table.
        int rowID = gvRow.RowIndex;


        if (ViewState["CurrentTable"] != null)
        {
            DataTable dt = (DataTable)ViewState["CurrentTable"];
            // Captures the current selections for all rows before removing one, so the remaining
            // rows keep what the user picked.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DropDownList ddlCurrentAgent = (DropDownList)Gridview1.Rows[i].Cells[1].FindControl("ddlagent");
                dt.Rows[i]["Agent_Name"] = ddlCurrentAgent.SelectedItem.Text;
            }
            if (dt.Rows.Count > 1)
            {
                // A row is removed only when there are at least two rows and it is not the last.
                // For example, with three rows, clicking on row 1 leaves rows 0 and 2.
                if (gvRow.RowIndex < dt.Rows.Count - 1)
                {
                    dt.Rows.Remove(dt.Rows[rowID]);
                }


            }

            ViewState["CurrentTable"] = dt;

            Gridview1.DataSource = dt;
            Gridview1.DataBind();
        }

        // Restores the selections after the rebind, which reset every dropdown to the placeholder.
        SetPreviousBindData();
    }

    protected void Gridview1_RowDataBound(object sender, GridViewRowEventArgs e)
    {


        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList ddlagent = (DropDownList)e.Row.FindControl("ddlagent");
            // Fills each data row's agent dropdown as it binds, so freshly bound rows show the
            // agent list with the placeholder selected.
            BindDropDown(ref ddlagent, "select Agent_Name, Agent_Name from Admin_Agent_Master order by 1");
        }
    }

    // Save Button Event
    protected void btnsave_Click(object sender, EventArgs e)
    {
        try
        {
            if (!savecheck())
            {
                return;
            }

            // Existing assignments for the QA agent in the hidden field are deleted before the
            // grid rows are inserted. When nothing was loaded for editing the field is empty, so
            // the delete matches rows whose Qa_Agent is the empty string.
            string sqlagent = "Delete from QA_Agent_Master where Qa_Agent='" + EscapeSql(hdnqaagentid.Text) + "' ";
            FunctionClassObj.ExecuteCommand(sqlagent);
            foreach (GridViewRow grow in Gridview1.Rows)
            {
                if (grow.RowType == DataControlRowType.DataRow)
                {
                    DropDownList ddlcategory = grow.FindControl("ddlagent") as DropDownList;

                    // Each grid row becomes one row pairing the selected QA agent with that row's
                    // agent name.
                    string sql = "Insert into QA_Agent_Master(Qa_Agent,Agent_Name)\r\n                                values('" + EscapeSql(ddlqaAgent.SelectedValue) + "','" + EscapeSql(ddlcategory.SelectedValue) + "') SELECT SCOPE_IDENTITY();";
                    FunctionClassObj.ExecuteCommand(sql);

                    Master.DisplayMessage("Record saved sucessfully!!");
                }
            }

            // Returns the form to a fresh entry and refreshes the summary grid.
            ddlqaAgent.SelectedIndex = 0;
            hdnqaagentid.Text = "";
            SetInitialRow();
            BindList();
        }
        catch (Exception ex)
        {
            throw;
        }
    }

    //To Display Master Details
    public void BindMaster()
    {
        try
        {
            // Loads the QA agent held in the hidden field and sets the dropdown to its id. If the
            // agent has assignments, its table of agent names replaces the ViewState table and is
            // bound, and each row's dropdown is set to the stored name. With no assignments the
            // grid keeps what SetInitialRow last set up.
            string sql = "select top 1 Qa_Agent from QA_Agent_Master where Qa_Agent='" + EscapeSql(hdnqaagentid.Text) +
                                "' ";

            DataTable dt = FunctionClassObj.GetData(sql);
            if (dt.Rows.Count > 0)
            {
                FunctionClassObj.SelectValue(ref ddlqaAgent, dt.Rows[0]["Qa_Agent"].ToString());

            }

            string sql1 = "select Agent_Name from QA_Agent_Master where Qa_Agent='" + EscapeSql(hdnqaagentid.Text) + "'";

            DataTable dt1 = FunctionClassObj.GetData(sql1);
            if (dt1.Rows.Count > 0)
            {
                ViewState["CurrentTable"] = dt1;
                FillGrid(ref Gridview1, dt1);
                SetPreviousBindData();


            }


        }
        catch (Exception ex)
        {
            throw;
        }
    }

    // To Bind the Grid View
    public void BindList()
    {
        try
        {
            // Summarises assignments per QA agent as its id, its user name and how many Agent_Name
            // rows it has. The inner join means only QA agents with a matching User_Master row
            // appear.
            string sql = "select Qa_Agent [Id],User_Name [QA Agent],count(Agent_Name)[Number of Agent Assign] from QA_Agent_Master\r\n                            join User_Master on User_Master.User_Id = QA_Agent_Master.Qa_Agent group by Qa_Agent,User_Name ";
            DataTable dt = FunctionClassObj.GetData(sql);

            // Both branches bind the same way, so an empty result shows an empty grid.
            if (dt.Rows.Count > 0)
            {
                gvmasterdata.DataSource = dt;
                gvmasterdata.DataBind();

            }
            else
            {
                gvmasterdata.DataSource = dt;
                gvmasterdata.DataBind();
            }
        }
        catch (Exception ex)
        {
            throw;
        }
    }

    /// <summary>
    /// Binds a table to a grid, first adding one blank row when the table is empty so the grid
    /// still shows a row. A null table leaves the grid untouched.
    /// </summary>
    public void FillGrid(ref GridView gvPara, DataTable paraDt)
    {
        try
        {
            if (paraDt != null)
            {
                if (paraDt.Rows.Count > 0)
                {
                    gvPara.DataSource = paraDt;
                    gvPara.DataBind();
                }
                else
                {
                    paraDt.Rows.Add(paraDt.NewRow());
                    gvPara.DataSource = paraDt;
                    gvPara.DataBind();
                }
            }
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
    /// <summary>
    /// Fills a dropdown from a query, using the first column as both value and text. It then
    /// inserts an empty-valued item at the top labelled "--select--", which is what the list shows
    /// as selected. An empty result leaves the list with no items.
    /// </summary>
    public void BindDropDown(ref DropDownList templist, string sql)
    {
        templist.Items.Clear();
        DataTable dtemp = FunctionClassObj.GetData(sql);
        templist.DataSource = dtemp;
        if (dtemp.Rows.Count > 0)
        {
            templist.DataValueField = dtemp.Columns[0].ToString();
            templist.DataTextField = dtemp.Columns[0].ToString();
            templist.DataBind();
            templist.Items.Insert(0, "");
            templist.Items[0].Value = "";
            templist.SelectedItem.Text = "--select--";
        }
        else
        {
            templist.Items.Clear();
        }
    }

    /// <summary>
    /// Removes every assignment of the given QA agent and returns the form to a fresh entry.
    /// </summary>
    public void DeleteRecord(string id)
    {
        string sql = "Delete from QA_Agent_Master Where Qa_Agent='" + EscapeSql(id) + "' ";
        FunctionClassObj.ExecuteCommand(sql);
        ddlqaAgent.SelectedIndex = 0;
        hdnqaagentid.Text = "";
        SetInitialRow();
        BindList();
    }

    // Grid Master Edit And Delete 
    protected void gvmasterdata_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        try
        {
            if (e.CommandName == "Edit")
            {
                // The QA agent id is read from the item's third cell. Edit starts from a blank
                // row, so the grid still shows one empty row when BindMaster finds no assignments.
                hdnqaagentid.Text = e.Item.Cells[2].Text;
                SetInitialRow();
                BindMaster();
            }
            if (e.CommandName == "Delete")
            {
                hdnqaagentid.Text = e.Item.Cells[2].Text;
                DeleteRecord(hdnqaagentid.Text);
                BindList();
            }
        }
        catch (Exception ex)
        {
            throw;
        }
    }

    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        // Cancel discards unsaved grid rows and any loaded QA agent and returns to a fresh entry.
        ddlqaAgent.SelectedIndex = 0;
        hdnqaagentid.Text = "";
        SetInitialRow();
        BindList();
    }

    /// <summary>
    /// Doubles single quotes so that values fit inside the quoted SQL literals built on this page.
    /// A null value becomes an empty string.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }
}
