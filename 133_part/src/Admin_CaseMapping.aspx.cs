/*
 * Lets an admin assign pairs of a user and an input to one master record of a process, and stores
 * those pairs in Case_Mapping. On first load it reads the ids from the query string into labels,
 * loads the client name and the SAN dates from the process-specific Process_<id>_Master table, and
 * fills the grid. The grid's rows live in a DataTable kept in ViewState between postbacks. Each
 * handler first copies the grid's current selections into that table through UpdateDtWithGridView,
 * then changes it and rebinds, so unsaved edits survive. Saving writes the dates, rejects
 * duplicate pairs, then replaces every mapping of the record.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;

public partial class Admin_CaseMapping : System.Web.UI.Page
{
    /// <summary>
    /// Holds data only for the current request; handlers reread it from ViewState["dtTempData"]
    /// before use.
    /// </summary>
    DataTable dtTempData = new DataTable();
    FunciotnClass FunctionClassObj = new FunciotnClass();
    MyDataPage myDataPageObj = new MyDataPage();

    protected void Page_Load(object sender, EventArgs e)
    {
        // On postbacks the labels keep their text through view state, so the handlers take the
        // process and master ids from these labels.
        if (!IsPostBack && Request.QueryString["ProcessId"] != null)
        {
            lblMasterId.Text = ToIntText(Request.QueryString["MasterId"].ToString());
            lblPhoneNo.Text = HttpUtility.HtmlEncode(Request.QueryString["PhoneNo"].ToString());

            // ToIntText turns a non-numeric id into "0", so the text joined into table names and
            // queries is digits only.
            lblProcessId.Text = ToIntText(Request.QueryString["ProcessId"].ToString());

            lblClientName.Text = FunctionClassObj.ExecuteScalarString("SELECT Client_Name FROM Process_" + lblProcessId.Text + "_Master WHERE Master_Id =" + lblMasterId.Text);
            // The dates are read as MM/dd/yyyy (101) and shown swapped, as dd/MM/yyyy: the form that btnSave_Click swaps back.
            SANAssigned_Date.Text = FunctionClassObj.DateToMDYDate(FunctionClassObj.ExecuteScalarString("SELECT Convert(Varchar,SANAssigned_Date,101) FROM Process_" + lblProcessId.Text + "_Master WHERE Master_Id = " + lblMasterId.Text));
            SANClose_Date.Text = FunctionClassObj.DateToMDYDate(FunctionClassObj.ExecuteScalarString("SELECT Convert(Varchar,SANClose_Date,101) FROM Process_" + lblProcessId.Text + "_Master WHERE Master_Id = " + lblMasterId.Text));

            dtTempData = (ViewState["dtTempData"] = FunctionClassObj.GetData("SELECT Master_Id,User_Id,Input_Id FROM Case_Mapping WHERE Process_Id = " + lblProcessId.Text + " AND Master_Id = " + FunctionClassObj.StringToInt(lblMasterId.Text))) as DataTable;

            if (dtTempData.Rows.Count <= 0)
            {
                // With no stored mappings, each input of the client with this name gets a row
                // carrying this Master_Id and User_Id 0, so the grid proposes one line per input
                // with no user chosen.
                dtTempData = (ViewState["dtTempData"] = FunctionClassObj.GetData("SELECT " + lblMasterId.Text + " Master_Id,0 User_Id,Input_Id FROM TACT_Client_Master JOIN TACT_Client_Details ON TACT_Client_Details.Client_Id = TACT_Client_Master.Client_Id WHERE Client_Name = '" + SqlText(lblClientName.Text) + "'")) as DataTable;
            }

            gvDetails.DataSource = dtTempData;
            gvDetails.DataBind();
        }

        // Hidden on every request; a handler that sets a message shows it again.
        Show_Error.Visible = false;
    }

    /// <summary>
    /// For example "42" gives "42", while "4x" or an empty string gives "0".
    /// </summary>
    private static string ToIntText(string value)
    {
        int number;
        return int.TryParse(value, out number) ? number.ToString() : "0";
    }

    private static string SqlText(string value)
    {
        // Doubles single quotes so the text fits inside a quoted SQL literal, e.g. O'Neil becomes
        // O''Neil; null stays null.
        return value == null ? null : value.Replace("'", "''");
    }

    protected void gvDetails_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The grid is always bound to this table, so RowIndex finds the stored ids to
            // preselect in this row.
            dtTempData = ViewState["dtTempData"] as DataTable;

            DropDownList User_Id = (DropDownList)e.Row.FindControl("User_Id");
            if (User_Id != null)
            {
                FunctionClassObj.BindDropDown(ref User_Id, "SELECT User_Id,User_Name FROM User_Master ORDER BY User_Name");
                FunctionClassObj.SelectValue(ref User_Id, dtTempData.Rows[e.Row.RowIndex]["User_Id"].ToString());
            }

            DropDownList Input_Id = (DropDownList)e.Row.FindControl("Input_Id");
            if (Input_Id != null)
            {
                FunctionClassObj.BindDropDown(ref Input_Id, "SELECT Input_Id,Input_Name FROM Input_Master WHERE Process_Id = " + lblProcessId.Text + " ORDER BY Input_Name");
                FunctionClassObj.SelectValue(ref Input_Id, dtTempData.Rows[e.Row.RowIndex]["Input_Id"].ToString());
            }
        }
        else if (e.Row.RowType == DataControlRowType.Header)
        {
            // The header list gets the user list so that its change handler can set the user of
            // all rows at once.
            DropDownList User_Id_Header = (DropDownList)e.Row.FindControl("User_Id_Header");
            if (User_Id_Header != null)
            {
                FunctionClassObj.BindDropDown(ref User_Id_Header, "SELECT User_Id,User_Name FROM User_Master ORDER BY User_Name");
            }
        }
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            if (!string.IsNullOrEmpty(SANClose_Date.Text))
            {
                // The dd/MM/yyyy text shown on the page is swapped back to MM/dd/yyyy before
                // writing; empty text clears the date.
                FunctionClassObj.ExecuteCommand("UPDATE Process_" + lblProcessId.Text + "_Master SET SANClose_Date = '" + SqlText(FunctionClassObj.DateToMDYDate(SANClose_Date.Text)) + "' WHERE Master_Id = " + lblMasterId.Text);
            }
            else
            {
                FunctionClassObj.ExecuteCommand("UPDATE Process_" + lblProcessId.Text + "_Master SET SANClose_Date = NULL WHERE Master_Id = " + lblMasterId.Text);
            }

            // The assigned date is set to now only while it is still empty; an existing date is
            // kept.
            FunctionClassObj.ExecuteCommand("UPDATE Process_" + lblProcessId.Text + "_Master SET SANAssigned_Date = GETDATE() WHERE SANAssigned_Date IS NULL AND Master_Id = " + lblMasterId.Text);

            dtTempData = ViewState["dtTempData"] as DataTable;

            myDataPageObj.UpdateDtWithGridView(gvDetails, dtTempData);
            ViewState["dtTempData"] = dtTempData;

            // Compares each row with every later row on User_Id (column 1) and Input_Id (column
            // 2), counting only later rows with both ids above zero. Rows (5,3), (7,3), (5,3) give
            // "position 3 already exists at position 1". The date updates above are already
            // written when this check stops the save.
            for (int i = 0; i <= dtTempData.Rows.Count; i++)
            {
                for (int j = i + 1; j < dtTempData.Rows.Count; j++)
                {
                    if (FunctionClassObj.StringToInt(dtTempData.Rows[j][1].ToString()) > 0 && FunctionClassObj.StringToInt(dtTempData.Rows[j][2].ToString()) > 0 && dtTempData.Rows[i][1].ToString() == dtTempData.Rows[j][1].ToString() && dtTempData.Rows[i][2].ToString() == dtTempData.Rows[j][2].ToString())
                    {
                        Show_Error.Visible = true;
                        Show_Error.Text = "Case mapping at position " + (j + 1) + " already exists at position " + (i + 1);

                        return;
                    }
                }
            }

            // Delete then insert replaces the whole set for this record; a row where either list
            // is still on its first item is not inserted.
            FunctionClassObj.ExecuteCommand("DELETE Case_Mapping WHERE Process_Id = " + lblProcessId.Text + " AND Master_Id = " + lblMasterId.Text);

            for (int i = 0; i < gvDetails.Rows.Count; i++)
            {
                if ((gvDetails.Rows[i].FindControl("User_Id") as DropDownList).SelectedIndex > 0 && (gvDetails.Rows[i].FindControl("Input_Id") as DropDownList).SelectedIndex > 0)
                {
                    FunctionClassObj.ExecuteCommand("INSERT INTO Case_Mapping(Process_Id,Master_Id,User_Id,Input_Id) Values(" + lblProcessId.Text + "," + lblMasterId.Text + "," + ToIntText((gvDetails.Rows[i].FindControl("User_Id") as DropDownList).SelectedItem.Value) + ",'" + SqlText((gvDetails.Rows[i].FindControl("Input_Id") as DropDownList).SelectedItem.Value) + "')");
                }
            }

            // Reloads from the database so the grid and ViewState show what was actually stored.
            dtTempData = (ViewState["dtTempData"] = FunctionClassObj.GetData("SELECT Master_Id,User_Id,Input_Id FROM Case_Mapping WHERE Process_Id = " + lblProcessId.Text + " AND Master_Id = " + FunctionClassObj.StringToInt(lblMasterId.Text))) as DataTable;

            gvDetails.DataSource = dtTempData;
            gvDetails.DataBind();

            Show_Error.Visible = true;
            Show_Error.Text = "Record(s) saved successfully";
        }
        catch (Exception exp)
        {
            // Any failure shows its message; statements that already ran stay applied.
            Show_Error.Visible = true;
            Show_Error.Text = "Error :" + exp.Message;
        }
    }

    protected void AddNewMapping_Click(object sender, EventArgs e)
    {
        dtTempData = ViewState["dtTempData"] as DataTable;
        myDataPageObj.UpdateDtWithGridView(gvDetails, dtTempData);

        // Appends a row with ids 0 after the current selections were kept, so the new line starts
        // with nothing chosen.
        DataRow newRow = dtTempData.NewRow();
        newRow["Master_Id"] = lblMasterId.Text;
        newRow["User_Id"] = "0";
        newRow["Input_Id"] = "0";
        dtTempData.Rows.Add(newRow);

        // Marks all rows unchanged before the table goes back into ViewState.
        dtTempData.AcceptChanges();
        ViewState["dtTempData"] = dtTempData;

        gvDetails.DataSource = dtTempData;
        gvDetails.DataBind();
    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {
    }

    protected void User_Id_Header_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList lbl = sender as DropDownList;
        if (lbl != null)
        {
            int UserID = FunctionClassObj.StringToInt(lbl.SelectedValue);

            dtTempData = ViewState["dtTempData"] as DataTable;
            myDataPageObj.UpdateDtWithGridView(gvDetails, dtTempData);

            // Every row, even one with a user already set, gets the header's user; inputs stay as
            // they are.
            for (int i = 0; i < dtTempData.Rows.Count; i++)
            {
                dtTempData.Rows[i]["User_Id"] = UserID.ToString();
            }

            dtTempData.AcceptChanges();
            ViewState["dtTempData"] = dtTempData;

            gvDetails.DataSource = dtTempData;
            gvDetails.DataBind();
        }
    }
}
