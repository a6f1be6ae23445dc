/*
 * Lets an administrator edit process rights and report rights and copy them to every user of a
 * chosen user group. On first load a UNION query lists every process with the flags saved for the
 * user id in txtUserId, or 'False' where none are saved, and binds them to gvRights. It also binds
 * that user's assigned reports to gvDetails1. Both tables live in session under "dtSubTable" and
 * "dtTemp". Each handler reads its table back, passes it with its grid to UpdateDtWithGridView and
 * stores it again, so edits carry across postbacks. Saving replaces every group member's
 * Process_Rights and Process_Rights_Reports rows with the two tables, then updates shared
 * User_Master columns for the group.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Admin_ProcessGroupRights : MyDataPage
{
    /// <summary>
    /// Reused holder for the checkbox found in each grid row by the select-all handlers.
    /// </summary>
    private CheckBox chk;
    /// <summary>
    /// Process rights table (Process_Id, Process_Name and four flag columns); the initial empty
    /// table is replaced from session by every handler that uses it.
    /// </summary>
    private DataTable dtSubTable = new DataTable();
    private DataTable dtRights = new DataTable();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included; label text that is not an integer makes
        // Convert.ToInt32 throw.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);

        if (!IsPostBack)
        {
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath),
               Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref  lblAddRight, ref  lblEditRight, ref  lblDelRight);


            lblAddRight.Text = "False";
            // Quotes are doubled because the id is placed inside quoted literals in both queries
            // below, e.g. O'Neil becomes O''Neil.
            string userId = txtUserId.Text.Replace("'", "''");
            // The first branch returns the user's saved flags and the second returns each
            // remaining process with all four flags as 'False', so every process appears in the
            // grid, sorted by name.
            string strQry = "SELECT Process.PId as Process_Id,Process.Process_Name,Process_Rights.View_Process,Process_Rights.View_Report,Process_Rights.Import_Data,Process_Rights.Export_Data " +
                            " FROM Process_Rights JOIN Process ON Process_Rights.Process_Id = Process.PId" +
                            " WHERE Process_Rights.User_Id = '" + userId + "'"
                            + " UNION" +
                            " SELECT Pid Process_Id,Process_Name,'False' View_Process,'False' View_Report,'False' Import_Data,'False' Export_Data FROM Process"
                            + " WHERE Pid NOT IN ( select Process_Id from Process_Rights where User_Id = '" + userId + "')"
                            + "  ORDER BY Process_Name ";

            // The selected Group_Id is used on save as the User_Group_Id whose users receive the
            // rights.
            FunctionClassObj.BindDropDown(ref ddlUserGroup, "SELECT Group_Id,Group_Name FROM User_Mastre_Group_Rights" +
                    " ORDER BY Group_Name");

            // On save, a selection of "--Select--" is stored as Dashboard_Id 0.
            FunctionClassObj.BindDropDown(ref Default_Deshboard, "SELECT Dashboard_Id,Dashboard_Name FROM Dashboard_Master ORDER BY Dashboard_Name");
            // The session copy is the one later postbacks read, since page fields start fresh on
            // each request.
            Session["dtSubTable"] = dtSubTable = FunctionClassObj.GetData(strQry);
            gvRights.DataSource = dtSubTable;
            gvRights.DataBind();

            // The inner join limits the list to reports already assigned to this user, with their
            // Report_Days_From value.
            Session["dtTemp"] = dtTemp = FunctionClassObj.GetData(" SELECT p.Report_Id ,p.Report_Name,prr.Report_Days_From FROM Report_Master p" +
                  " inner join Process_Rights_Reports prr on p.Report_ID=prr.Report_ID and prr.User_Id= '" + userId + "'");
            gvDetails1.DataSource = dtTemp;
            gvDetails1.DataBind();


            if (dtMain.Rows.Count <= 0)
            {
                lblMode.Text = "";
            }
        }
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
    }

    /// <summary>
    /// The table is read from session, passed with the grid to UpdateDtWithGridView and written
    /// back, so a single checkbox change is kept before the next postback.
    /// </summary>
    protected void Form_Open_CheckedChanged(object sender, EventArgs e)
    {
        dtSubTable = (DataTable)Session["dtSubTable"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["dtSubTable"] = dtSubTable;
    }

    /// <summary>
    /// Same session round trip as Form_Open_CheckedChanged, for another per-row control.
    /// </summary>
    protected void CheckBox1_CheckedChanged(object sender, EventArgs e)
    {
        dtSubTable = (DataTable)Session["dtSubTable"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["dtSubTable"] = dtSubTable;
    }

    protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
    {
        dtSubTable = (DataTable)Session["dtSubTable"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["dtSubTable"] = dtSubTable;
    }

    protected void CheckBox3_CheckedChanged(object sender, EventArgs e)
    {
        dtSubTable = (DataTable)Session["dtSubTable"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["dtSubTable"] = dtSubTable;
    }

    /// <summary>
    /// Text edits in the rights grid go through the same session round trip as the checkboxes.
    /// </summary>
    protected void TextBox_TextChanged(object sender, EventArgs e)
    {
        dtSubTable = (DataTable)Session["dtSubTable"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["dtSubTable"] = dtSubTable;
    }

    /// <summary>
    /// Both grids are synced into their session tables first, so the inserts below use what is
    /// currently on screen.
    /// </summary>
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        dtTemp = (DataTable)Session["dtTemp"];
        UpdateDtWithGridView(gvDetails1, dtTemp);
        Session["dtTemp"] = dtTemp;

        dtSubTable = (DataTable)Session["dtSubTable"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["dtSubTable"] = dtSubTable;

        DataTable dtUsers;
        int i, j;
        // An unparsable group value goes through StringToInt before being placed in the query.
        dtUsers = FunctionClassObj.GetData("select User_Id from User_Master where User_Group_Id=" + FunctionClassObj.StringToInt(ddlUserGroup.SelectedValue));
        // With no users in the group nothing is deleted or written and only a message is shown.
        if (dtUsers.Rows.Count > 0)
        {
            for (j = 0; j < dtUsers.Rows.Count; j++)
            {

                // Rights are replaced, not merged: each user's old rows are deleted and then
                // rebuilt from the same two tables, so all group members end up identical.
                FunctionClassObj.ExecuteCommand("Delete Process_Rights where User_Id=" + dtUsers.Rows[j]["User_Id"]);
                FunctionClassObj.ExecuteCommand("Delete Process_Rights_Reports where User_Id=" + dtUsers.Rows[j]["User_Id"]);
                for (i = 0; i < dtSubTable.Rows.Count; i++)
                {
                    // A positional VALUES list, so Process_Rights columns must be ordered
                    // Process_Id, User_Id, View_Process, View_Report, Import_Data, Export_Data.
                    FunctionClassObj.ExecuteCommand("INSERT INTO Process_Rights Values(" +
                            FunctionClassObj.StringToInt(dtSubTable.Rows[i]["Process_Id"].ToString()) + "," + FunctionClassObj.StringToInt(dtUsers.Rows[j]["User_Id"].ToString()) + ",'" +
                            SqlLiteral(dtSubTable.Rows[i]["View_Process"]) + "','" + SqlLiteral(dtSubTable.Rows[i]["View_Report"]) + "','" +
                            SqlLiteral(dtSubTable.Rows[i]["Import_Data"]) + "','" +
                            SqlLiteral(dtSubTable.Rows[i]["Export_Data"]) + "')");
                }

                // Report Rights
                for (i = 0; i < dtTemp.Rows.Count; i++)
                {
                    // Column 0 is Report_Id; the placeholder row FillGrid adds to an empty table
                    // has DBNull there, which ToString turns into "", so it is skipped.
                    if (dtTemp.Rows[i][0].ToString() != "--Select--" && !string.IsNullOrEmpty(dtTemp.Rows[i][0].ToString()))
                    {
                        FunctionClassObj.ExecuteCommand("INSERT INTO Process_Rights_Reports(User_Id,Report_Days_From,Report_Id) Values( " +
                        FunctionClassObj.StringToInt(dtUsers.Rows[j]["User_Id"].ToString()) + "," + FunctionClassObj.StringToInt(dtTemp.Rows[i]["Report_Days_From"].ToString()) + "," +
                            FunctionClassObj.StringToInt(dtTemp.Rows[i]["Report_Id"].ToString()) +
                        ")");

                    }
                }
            }

            //Update calllog report days
            if (Default_Deshboard.SelectedValue != "--Select--")
            {
                // Runs once after the user loop and updates every user in the group; the Checked
                // booleans are written as the strings "True" or "False".
                FunctionClassObj.ExecuteCommand("update User_Master set CallLogReport_Days='" + FunctionClassObj.StringToInt(CallLogReport_Days.Text.Replace("'", "'")) + "',Disable_field_Selection = '" + chk_Disable_field_Selection.Checked + "',Edit_Calllog = '" + Edit_Calllog.Checked + "',Dashboard_Id = " + FunctionClassObj.StringToInt(Default_Deshboard.SelectedValue) + " where User_Group_Id = " + FunctionClassObj.StringToInt(ddlUserGroup.SelectedValue) + "");
            }
            else
            {
                FunctionClassObj.ExecuteCommand("update User_Master set CallLogReport_Days='" + FunctionClassObj.StringToInt(CallLogReport_Days.Text.Replace("'", "'")) + "',Disable_field_Selection = '" + chk_Disable_field_Selection.Checked + "',Edit_Calllog = '" + Edit_Calllog.Checked + "',Dashboard_Id = 0 where User_Group_Id = " + FunctionClassObj.StringToInt(ddlUserGroup.SelectedValue) + "");
            }

            Master.DisplayMessage("Record saved successfully.");
        }
        else
        {
            Master.DisplayMessage("No User for this Group.");
        }

    }


    /// <summary>
    /// Only clears the form inputs; the session tables and grids keep their current contents.
    /// </summary>
    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        CallLogReport_Days.Text = "";
        ddlUserGroup.SelectedIndex = 0;
        chkSelectAll.Checked = false;
    }

    /// <summary>
    /// Sets the four flag checkboxes in every row and the four header checkboxes to the sender's
    /// state. FindControl on a cell searches the row's naming container, so the checkboxes need not
    /// sit in the first cell.
    /// </summary>
    protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow gvrRow in gvRights.Rows)
        {
            chk = (CheckBox)gvrRow.Cells[0].FindControl("View_Process");
            chk.Checked = ((CheckBox)sender).Checked;
            chk = (CheckBox)gvrRow.Cells[0].FindControl("View_Report");
            chk.Checked = ((CheckBox)sender).Checked;
            chk = (CheckBox)gvrRow.Cells[0].FindControl("Import_Data");
            chk.Checked = ((CheckBox)sender).Checked;
            chk = (CheckBox)gvrRow.Cells[0].FindControl("Export_Data");
            chk.Checked = ((CheckBox)sender).Checked;
        }

        ((CheckBox)gvRights.HeaderRow.FindControl("chkViewAll")).Checked = ((CheckBox)sender).Checked;
        ((CheckBox)gvRights.HeaderRow.FindControl("chkViewReportAll")).Checked = ((CheckBox)sender).Checked;
        ((CheckBox)gvRights.HeaderRow.FindControl("chkImportDataAll")).Checked = ((CheckBox)sender).Checked;
        ((CheckBox)gvRights.HeaderRow.FindControl("chkExportDataAll")).Checked = ((CheckBox)sender).Checked;


        // The sync runs after the checkboxes are set so the session table picks up the new values.
        dtSubTable = (DataTable)Session["dtSubTable"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["dtSubTable"] = dtSubTable;
    }

    /// <summary>
    /// Sets only the View_Process column, then syncs it into the session table.
    /// </summary>
    protected void chkOpenAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow gvrRow in gvRights.Rows)
        {
            chk = (CheckBox)gvrRow.Cells[0].FindControl("View_Process");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        dtSubTable = (DataTable)Session["dtSubTable"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["dtSubTable"] = dtSubTable;
    }

    /// <summary>
    /// Despite its name, this toggles the View_Report column.
    /// </summary>
    protected void chkInsertAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow gvrRow in gvRights.Rows)
        {
            chk = (CheckBox)gvrRow.Cells[0].FindControl("View_Report");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        dtSubTable = (DataTable)Session["dtSubTable"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["dtSubTable"] = dtSubTable;
    }

    /// <summary>
    /// Toggles the Import_Data column.
    /// </summary>
    protected void chkUpdateAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow gvrRow in gvRights.Rows)
        {
            chk = (CheckBox)gvrRow.Cells[0].FindControl("Import_Data");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        dtSubTable = (DataTable)Session["dtSubTable"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["dtSubTable"] = dtSubTable;
    }

    /// <summary>
    /// Toggles the Export_Data column.
    /// </summary>
    protected void chkDeleteAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow gvrRow in gvRights.Rows)
        {
            chk = (CheckBox)gvrRow.Cells[0].FindControl("Export_Data");
            chk.Checked = ((CheckBox)sender).Checked;
        }
        dtSubTable = (DataTable)Session["dtSubTable"];
        UpdateDtWithGridView(gvRights, dtSubTable);
        Session["dtSubTable"] = dtSubTable;
    }


    protected void LinkButtonAddLink1_Click(object sender, EventArgs e)
    {
        // Syncs before adding so edits in existing rows are not lost when the grid is rebound.
        dtTemp = (DataTable)Session["dtTemp"];
        UpdateDtWithGridView(gvDetails1, dtTemp);
        Session["dtTemp"] = dtTemp;

        // The new row starts with Report_Id and Report_Days_From as "0" and no Report_Name.
        DataRow dr = dtTemp.NewRow();
        dr["Report_Id"] = "0";
        dr["Report_Days_From"] = "0";

        dtTemp.Rows.Add(dr);

        Session["dtTemp"] = dtTemp;
        FillGrid(ref gvDetails1, dtTemp);
    }

    /// <summary>
    /// For each data row, fills the report dropdown and selects the row's Report_Id, using RowIndex
    /// to look up dtTemp, so grid rows must match table rows one to one. A Report_Id not among the
    /// bound items makes the assignment throw.
    /// </summary>
    protected void gvDetails1_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        dtTemp = (DataTable)Session["dtTemp"];
        Session["dtTemp"] = dtTemp;
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList ddlReport = (DropDownList)e.Row.FindControl("Report_Id");
            if (ddlReport != null)
            {
                FunctionClassObj.BindDropDown(ref ddlReport, "select Report_Id,Report_Name from Report_Master");
                ddlReport.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Report_Id"].ToString();
            }
        }

    }
    /// <summary>
    /// Syncs first, then drops the table row at the grid's row index and rebinds; when the last row
    /// is deleted, FillGrid shows its placeholder row.
    /// </summary>
    protected void gvDetails1_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)Session["dtTemp"];
        UpdateDtWithGridView(gvDetails1, dtTemp);

        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();

        Session["dtTemp"] = dtTemp;
        FillGrid(ref gvDetails1, dtTemp);
    }
    /// <summary>
    /// Inserts a new row at the edit index; e.g. with NewEditIndex 2 the new row takes position 2
    /// and the row being edited moves to 3.
    /// </summary>
    protected void gvDetails1_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtTemp = (DataTable)Session["dtTemp"];
        UpdateDtWithGridView(gvDetails1, dtTemp);
        Session["dtMaster"] = dtTemp;

        DataRow dtROW = dtTemp.NewRow();
        dtROW["Report_Name"] = "0";

        dtTemp.Rows.InsertAt(dtROW, e.NewEditIndex);
        Session["dtMaster"] = dtTemp;
        FillGrid(ref gvDetails1, dtTemp);
    }
    /// <summary>
    /// A null table leaves the grid unbound.
    /// </summary>
    public void FillGrid(ref GridView gvPara, DataTable paraDt)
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
                // An empty table gets one blank row so the grid renders its columns; this row
                // stays in the caller's table afterwards.
                paraDt.Rows.Add(paraDt.NewRow());
                gvPara.DataSource = paraDt;
                gvPara.DataBind();

                int totalColumns = gvPara.Rows[0].Cells.Count;


                // The blank row's cells are replaced by one cell spanning all columns that shows
                // the empty-list text.
                gvPara.Rows[0].Cells.Clear(); // clear all the cells in the row
                gvPara.Rows[0].Cells.Add(new TableCell()); //add a new blank cell
                gvPara.Rows[0].Cells[0].ColumnSpan = totalColumns; //set the column span to the new added cell
                gvPara.Rows[0].Cells[0].Text = "No Field Added."; //set the text of the new added cell

            }
        }
    }
    protected void chkUserRightsFull_CheckedChanged(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Doubles single quotes for use inside a quoted SQL literal, e.g. It's becomes It''s; null and
    /// DBNull become "".
    /// </summary>
    private static string SqlLiteral(object value)
    {
        return Convert.ToString(value).Replace("'", "''");
    }
}
