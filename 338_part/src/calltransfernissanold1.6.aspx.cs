/*
 * Maintains an editable grid of complaint disposition rows whose backing DataTable is kept in
 * ViewState between postbacks. Each row-changing handler reads that table back, calls
 * UpdateDtWithGridView1 with the grid, changes the rows, stores the table again and rebinds the
 * grid. Rebinding fires the row-data-bound handler. That handler fills four cascading drop-downs
 * per row with distinct values queried from SubDispositionTable and selects the value stored for
 * that row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net.Mail;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;using Microsoft.Reporting.WebForms;
 using System.Data.SqlClient;

public partial class CallTransfer : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    public string SaleMasterDataProcessId = "182";
    public string ComplaintMasterIdProcessId = "184";
    public string DrabetixConnectPID = "237";


    DataTable dtProcessMaster_Act = new DataTable();

    public DataTable dtSubDDLDetails = new DataTable();

    public DataTable dtMailDetail = new DataTable();
    /// <summary>
    /// Leading and trailing spaces let this clause be appended straight onto a query string.
    /// </summary>
    string orderBy = " ORDER BY No_Of_Attempts,SrNo ";

    protected void gvSubTableComplaints_RowDataBound(object sender, GridViewRowEventArgs e)
    {

        // The grid row's RowIndex is used directly as the table row index below, so grid rows must
        // line up one-to-one with dtTemp rows.
        dtTemp = (DataTable)ViewState["dtProcessLogSubTableData"];
        if (e.Row.RowType == DataControlRowType.DataRow)
        {

            DropDownList ddMain_Disposition = (DropDownList)e.Row.FindControl("Main_Disposition");
            DropDownList ddGroup_Disposition = (DropDownList)e.Row.FindControl("Group_Disposition");
            DropDownList ddSub_Disposition = (DropDownList)e.Row.FindControl("Sub_Disposition");
            DropDownList ddFunctional_Responsible = (DropDownList)e.Row.FindControl("Functional_Responsible");
            if (ddMain_Disposition != null)
            {
                FunctionClassObj.BindDropDown(ref ddMain_Disposition, "SELECT DISTINCT Main_Disposition,Main_Disposition FROM " + SubDispositionTable + " ORDER BY 1");
                FunctionClassObj.SelectValue(ref ddMain_Disposition, dtTemp.Rows[e.Row.RowIndex]["Main_Disposition"].ToString());
                // When the stored main value is the placeholder "--select--" (compared
                // case-insensitively), the group, sub and responsible lists are left unbound,
                // since their queries filter on the main value.
                if (dtTemp.Rows[e.Row.RowIndex]["Main_Disposition"].ToString().ToLower() != "--select--")
                {
                    if (ddGroup_Disposition != null)
                    {
                        // Each filter value has its apostrophes doubled so it stays inside the
                        // quoted SQL literal. Every level filters on the selections already made
                        // above it: group on main, and sub on main and group.
                        FunctionClassObj.BindDropDown(ref ddGroup_Disposition, "SELECT DISTINCT Group_Disposition,Group_Disposition FROM " + SubDispositionTable + " WHERE Main_Disposition = '" + ddMain_Disposition.SelectedValue.Replace("'", "''") + "' ORDER BY 1");
                        FunctionClassObj.SelectValue(ref ddGroup_Disposition, dtTemp.Rows[e.Row.RowIndex]["Group_Disposition"].ToString());
                        if (ddSub_Disposition != null)
                        {
                            FunctionClassObj.BindDropDown(ref ddSub_Disposition, "SELECT DISTINCT Sub_Disposition,Sub_Disposition FROM " + SubDispositionTable + " WHERE Main_Disposition = '" + ddMain_Disposition.SelectedValue.Replace("'", "''") + "' AND Group_Disposition = '" + ddGroup_Disposition.SelectedValue.Replace("'", "''") + "' ORDER BY 1");
                            FunctionClassObj.SelectValue(ref ddSub_Disposition, dtTemp.Rows[e.Row.RowIndex]["Sub_Disposition"].ToString());
                        }

                        if (ddFunctional_Responsible != null)
                        {
                            // For this table the responsible list is also narrowed by sub
                            // disposition, and the trace line records the query text under the
                            // CallTransfer category.
                            if (this.SubDispositionTable == "Drabetix_Connect_SubDispositionTable")
                            {
                                FunctionClassObj.BindDropDown(ref ddFunctional_Responsible, "SELECT DISTINCT Functional_Responsible,Functional_Responsible FROM " + SubDispositionTable + " WHERE Sub_Disposition='" + ddSub_Disposition.SelectedValue.Replace("'", "''") + "' AND  Main_Disposition = '" + ddMain_Disposition.SelectedValue.Replace("'", "''") + "' AND Group_Disposition = '" + ddGroup_Disposition.SelectedValue.Replace("'", "''") + "' ORDER BY 1");
                                this.Trace.Write("CallTransfer", "SELECT DISTINCT Functional_Responsible, Functional_Responsible FROM " + SubDispositionTable + " WHERE Sub_Disposition = '" + ddSub_Disposition.SelectedValue + "' AND  Main_Disposition = '" + ddMain_Disposition.SelectedValue + "' AND Group_Disposition = '" + ddGroup_Disposition.SelectedValue + "' ORDER BY 1");

                            }
                            else
                            {
                                FunctionClassObj.BindDropDown(ref ddFunctional_Responsible, "SELECT DISTINCT Functional_Responsible,Functional_Responsible FROM " + SubDispositionTable + " WHERE Main_Disposition = '" + ddMain_Disposition.SelectedValue.Replace("'", "''") + "' AND Group_Disposition = '" + ddGroup_Disposition.SelectedValue.Replace("'", "''") + "' ORDER BY 1");
                            }
                            FunctionClassObj.SelectValue(ref ddFunctional_Responsible, dtTemp.Rows[e.Row.RowIndex]["Functional_Responsible"].ToString());
                        }
                    }
                }

            }
        }


    }


    protected void gvSubTableComplaints_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {

        dtTemp = (DataTable)ViewState["dtProcessLogSubTableData"];
        UpdateDtWithGridView1(gvSubTableComplaints, dtTemp);
        // The update step runs before removal, while grid and table still share row indexes. After
        // RemoveAt(1), the old row 2 becomes row 1.
        dtTemp.Rows.RemoveAt(e.RowIndex);
        // Commits pending row states, so the remaining rows are stored in ViewState as unchanged.
        dtTemp.AcceptChanges();
        ViewState["dtProcessLogSubTableData"] = dtTemp;
        gvSubTableComplaints.DataSource = dtTemp;
        gvSubTableComplaints.DataBind();


    }
    /// <summary>
    /// Rather than switching the grid into edit mode, inserts an empty row at the clicked row's
    /// index. For example, clicking row 2 puts a blank row at 2 and shifts the old row to 3.
    /// </summary>
    protected void gvSubTableComplaints_RowEditing(object sender, GridViewEditEventArgs e)
    {

        dtTemp = (DataTable)ViewState["dtProcessLogSubTableData"];
        UpdateDtWithGridView1(gvSubTableComplaints, dtTemp);


        DataRow dr = dtTemp.NewRow();

        dtTemp.Rows.InsertAt(dr, e.NewEditIndex);
        ViewState["dtProcessLogSubTableData"] = dtTemp;
        gvSubTableComplaints.DataSource = dtTemp;
        gvSubTableComplaints.DataBind();

    }
    /// <summary>
    /// Appends one blank row at the end of the stored table and redraws the grid.
    /// </summary>
    protected void LinkButtonAddFieldComplaints_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)ViewState["dtProcessLogSubTableData"];
        UpdateDtWithGridView1(gvSubTableComplaints, dtTemp);
        DataRow dr = dtTemp.NewRow();
        dtTemp.Rows.Add(dr);
        ViewState["dtProcessLogSubTableData"] = dtTemp;
        gvSubTableComplaints.DataSource = dtTemp;
        gvSubTableComplaints.DataBind();

    }

    /// <summary>
    /// Binds no child list directly. Re-saving the table and rebinding makes RowDataBound rebuild
    /// every row's dependent lists from the values held in dtTemp.
    /// </summary>
    protected void Main_Disposition_SelectedIndexChanged(object sender, EventArgs e)
    {
        dtTemp = (DataTable)ViewState["dtProcessLogSubTableData"];
        UpdateDtWithGridView1(gvSubTableComplaints, dtTemp);
        ViewState["dtProcessLogSubTableData"] = dtTemp;
        gvSubTableComplaints.DataSource = dtTemp;
        gvSubTableComplaints.DataBind();

    }


}
