/*
 * Lets the signed-in user build an ordered list of favourite menu forms and store it in
 * User_favorite_Menu. The working list is a DataTable of Form_Id and Order_No kept in
 * Session["FavoriteFrom"]. BindGrid loads it on the first request, and each add, insert, delete or
 * move handler reads it back, changes it, renumbers Order_No, stores it again and rebinds
 * gvDetails. Every row's drop-down is filled during row binding and preselected from the session
 * row at the same index. Saving rejects duplicate forms, then replaces all of the user's stored
 * favourites and reloads the menu frame.
 */
using System;
using System.Data;
using System.Web.Security;
using System.Web.Services;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.IO;
using System.Web.UI.WebControls.WebParts;
using AjaxControlToolkit;
using System.Configuration.Provider;
using System.Web.Profile;

public class Admin_Addfavorite : MyDataPage
{
    protected ImageButton imgBtnSave;
    protected ImageButton imgBtnCancel;
    protected UpdatePanel UpdatePanel1;
    protected GridView gvDetails;
    protected LinkButton LinkButtonAddLink;
    protected Label lblCurrentPosition;
    protected Label lblRowId;
    protected Label lblMode;
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;
    protected UpdatePanel UpdatePanel2;

    protected DefaultProfile Profile
    {
        get
        {
            return ((DefaultProfile)(this.Context.Profile));
        }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    /// <summary>
    /// Typed access to the master page, which shows the success and error messages for this page.
    /// </summary>
    public Administrator_MasterPage Master
    {
        get { return (Administrator_MasterPage)base.Master; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Runs only on the first request: the page file name with and without its extension
            // and the session user id go in, and the three rights labels are passed by reference
            // for the call to set. Postbacks work from the session table alone.
            IsAuthenticatedUser(Path.GetFileName(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            BindGrid();
        }
    }

    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        // The grid is not read here; SaveCheck copies the grid's current values into this session
        // table before it validates.
        dtTemp = (DataTable)Session["FavoriteFrom"];
        if (dtTemp.Rows.Count > 0)
        {
            if (!SaveCheck())
                return;
            // The user's favourites are replaced wholesale, so the delete must come before the
            // inserts, or old and new rows would both remain.
            FunctionClassObj.ExecuteCommand("Delete From User_favorite_Menu Where User_Id =" + Session["UserId"].ToString());
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                // Blank rows, such as the placeholder FillGrid adds to an empty table, have an
                // empty Form_Id and are skipped. An empty list therefore saves as no favourites.
                if (dtTemp.Rows[i]["Form_Id"].ToString() != "")
                {
                    FunctionClassObj.ExecuteCommand("Insert Into User_favorite_Menu(User_Id,Form_Id,Order_No,isFavorite) Values(" + Session["UserId"].ToString() + "," + FunctionClassObj.StringToInt(dtTemp.Rows[i]["Form_Id"].ToString()) + "," + FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) + ",'True')");
                }
            }
            Master.DisplayMessage("Record Saved.");
            BindGrid();
            // Reloads the parent window's 'menu' frame so it picks up the new favourites.
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "RefreshScript", "parent.frames['menu'].location.reload();", true);
        }
        else
        {
            Master.DisplayMessage(" No Record to Saved.");
        }
    }

    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
    }

    protected void lnkUpDownMaster_Click(object sender, EventArgs e)
    {
        LinkButton lnk = (LinkButton)sender;
        dtTemp = (DataTable)Session["FavoriteFrom"];
        UpdateDtWithGridView(gvDetails, dtTemp);
        // CommandArgument carries the clicked row's Order_No; any link text other than "UP" moves
        // the row down.
        int intOrderNo = FunctionClassObj.StringToInt(lnk.CommandArgument.ToString());
        if (lnk.Text == "UP")
        {
            if (intOrderNo <= 1)
            {
                return;
            }
            // The table is kept sorted by Order_No, so the matching row's neighbour by index is
            // also its neighbour by number. For example, moving order 3 (index 2) up makes it 2
            // and gives index 1 the number 3.
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == intOrderNo)
                {
                    dtTemp.Rows[i]["Order_No"] = (intOrderNo - 1);
                    dtTemp.Rows[i - 1]["Order_No"] = intOrderNo;
                    dtTemp.AcceptChanges();
                    break;
                }
            }
        }
        else
        {
            // A row whose number equals the row count is already last and cannot move down.
            if (intOrderNo >= dtTemp.Rows.Count)
            {
                return;
            }
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                if (FunctionClassObj.StringToInt(dtTemp.Rows[i]["Order_No"].ToString()) == intOrderNo)
                {
                    dtTemp.Rows[i]["Order_No"] = (intOrderNo + 1);
                    dtTemp.Rows[i + 1]["Order_No"] = intOrderNo;
                    dtTemp.AcceptChanges();
                    break;
                }
            }
        }
        // Re-sorting keeps row index and Order_No aligned, which the next swap and
        // gvDetails_RowDataBound's index lookup both depend on.
        dtTemp = FunctionClassObj.SortDataTable(dtTemp, "Order_No");
        Session["FavoriteFrom"] = dtTemp;
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();
    }

    private void BindGrid()
    {
        if (Session["UserId"] != null)
        {
            // Sets both the session table and dtTemp, so later handlers in this request and in
            // postbacks start from the stored order.
            Session["FavoriteFrom"] = dtTemp = FunctionClassObj.GetData("Select Form_Id,Order_No From User_Favorite_Menu Where User_Id ='" + Convert.ToString(Session["UserId"]) + "' ORDER BY Order_No");
            FillGrid(dtTemp);
        }
    }

    #region Add Grid Record
    /// <summary>
    /// Appends a blank row and renumbers every row from 1. With three rows, the new one gets
    /// Order_No 4.
    /// </summary>
    protected void LinkButtonAddLink_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)Session["FavoriteFrom"];
        UpdateDtWithGridView1(gvDetails, dtTemp);
        Session["FavoriteFrom"] = dtTemp;
        DataRow drow = dtTemp.NewRow();
        dtTemp.Rows.Add(drow);
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            dtTemp.Rows[i]["Order_No"] = i + 1;
        }
        dtTemp.AcceptChanges();
        Session["FavoriteFrom"] = dtTemp;
        FillGrid(dtTemp);
    }
    #endregion
    /// <summary>
    /// Runs once per grid row, so the choices query in GetFields runs once for every data row.
    /// </summary>
    protected void gvDetails_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        dtTemp = (DataTable)Session["FavoriteFrom"];
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList cboForm_Details_WorkingDepartment = (DropDownList)e.Row.FindControl("Form_ID");
            DataTable dt = GetFields();

            if (cboForm_Details_WorkingDepartment != null)
            {
                cboForm_Details_WorkingDepartment.DataSource = dt;
                cboForm_Details_WorkingDepartment.DataTextField = "Menu_Name";
                cboForm_Details_WorkingDepartment.DataValueField = "Form_Id";
                cboForm_Details_WorkingDepartment.DataBind();

                // The placeholder with value "0" sits above the bound menu names.
                cboForm_Details_WorkingDepartment.Items.Insert(0, "--Select--");
                cboForm_Details_WorkingDepartment.Items[0].Value = "0";

                // Selects the form from the session row at the same index, so grid rows and
                // session rows must be in the same order.
                cboForm_Details_WorkingDepartment.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Form_Id"].ToString();
            }
        }
    }

    /// <summary>
    /// Unions the user's current favourites, joined to their menu names and rights, with every menu
    /// form not yet a favourite. User id "1" is offered every such form; any other user is offered
    /// only forms with Form_Open = 1 for them in Rights_Master. The result is sorted by menu name.
    /// </summary>
    private DataTable GetFields()
    {
        string strSelect = "";
        strSelect += "SELECT Distinct Rights_Master.Form_Id,Menu_Master.Menu_Name,User_favorite_Menu.isFavorite, User_favorite_Menu.Order_No " +
                  "FROM User_favorite_Menu " +
                  "JOIN Menu_Master ON User_favorite_Menu.Form_Id = Menu_Master.Form_Id " +
                  "JOIN Rights_Master ON Rights_Master.Form_Id = User_favorite_Menu.Form_Id " +
                  "WHERE User_favorite_Menu.User_Id = " + Convert.ToString(Session["UserId"]) + " " +
                  "UNION " +
                  "SELECT Distinct Form_Id,Menu_Name,'False' isFavorite,'' Order_No " +
                  "FROM Menu_Master WHERE 1 = 1 ";
        if (Convert.ToString(Session["UserId"]) != "1")
        {
            strSelect += " and Form_Id IN (SELECT Form_Id FROM Rights_Master " +
                                " Where User_Id = " + Convert.ToString(Session["UserId"]) + " AND Form_Open = 1)";
        }
        strSelect += " and Form_Id NOT IN (SELECT Form_Id FROM User_favorite_Menu " +
                              " Where User_Id = " + Convert.ToString(Session["UserId"]) + ") Order BY Menu_Name";
        // The result is also kept in dtMain.
        return dtMain = FunctionClassObj.GetData(strSelect);
    }

    protected void gvDetails_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)Session["FavoriteFrom"];
        UpdateDtWithGridView1(gvDetails, dtTemp);
        // Removes the row at the grid index and closes the gap. Deleting the second of four rows
        // leaves numbers 1, 2, 3.
        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            dtTemp.Rows[i]["Order_No"] = i + 1;
        }
        dtTemp.AcceptChanges();
        Session["FavoriteFrom"] = dtTemp;
        FillGrid(dtTemp);
    }

    /// <summary>
    /// The edit command inserts a blank row at the clicked index. Clicking index 1 of three rows
    /// gives four rows numbered 1 to 4, with the new row second.
    /// </summary>
    protected void gvDetails_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtTemp = (DataTable)Session["FavoriteFrom"];
        UpdateDtWithGridView1(gvDetails, dtTemp);
        Session["FavoriteFrom"] = dtTemp;
        DataRow drow = dtTemp.NewRow();
        dtTemp.Rows.InsertAt(drow, e.NewEditIndex);
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            dtTemp.Rows[i]["Order_No"] = i + 1;
        }
        dtTemp.AcceptChanges();
        Session["FavoriteFrom"] = dtTemp;
        FillGrid(dtTemp);
    }

    #region Grid 
    /// <summary>
    /// Does nothing for a null table; a table with rows is bound as is.
    /// </summary>
    public void FillGrid(DataTable paraDt)
    {
        if (paraDt != null)
        {
            if (paraDt.Rows.Count > 0)
            {
                gvDetails.DataSource = paraDt;
                gvDetails.DataBind();
            }
            else
            {
                // The blank row is added to the passed table itself, which is usually the session
                // table, so that table keeps it afterwards. The row's cells are then merged into
                // one cell spanning every column to show the empty message.
                paraDt.Rows.Add(dtTemp.NewRow());
                gvDetails.DataSource = paraDt;
                gvDetails.DataBind();

                int columncount = gvDetails.Rows[0].Cells.Count;
                gvDetails.Rows[0].Cells.Clear();
                gvDetails.Rows[0].Cells.Add(new TableCell());
                gvDetails.Rows[0].Cells[0].ColumnSpan = columncount;
                gvDetails.Rows[0].Cells[0].Text = "No Field Added.";
            }
        }
    }
    #endregion

    private Boolean SaveCheck()
    {
        // The grid values are copied into dtTemp before the session table is read. When called
        // from imgBtnSave_Click, both refer to the same table.
        UpdateDtWithGridView1(gvDetails, dtTemp);
        dtTemp = (DataTable)Session["FavoriteFrom"];
        if (dtTemp.Rows.Count > 0)
        {
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                string strFormName = dtTemp.Rows[i]["Form_Id"].ToString();
                // Compares every pair of rows by their Form_Id text, so two blank rows also count
                // as duplicates. The message reports the Order_No of the earlier row in the pair.
                for (int j = i + 1; j < dtTemp.Rows.Count; j++)
                {
                    if (strFormName == dtTemp.Rows[j]["Form_Id"].ToString())
                    {
                        Master.DisplayError("Form Name alredy Exist At SrNO. : " + dtTemp.Rows[i]["Order_No"].ToString());
                        return false;
                    }
                }
            }
        }
        return true;
    }
}
