/*
 * Looks up, adds and removes phone numbers in a do-not-call table whose table and phone-column
 * names come from the first qualifying Company_Setup row. Page_Load copies those names into two
 * controls on every request, and the query, save and row-delete handlers read them back to build
 * their SQL text. The query handler binds matches to the grid keyed by the phone column, and row
 * deletion takes its number from those keys. Saving inserts only when no matching row exists, then
 * writes a user log entry.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class Admin_DNCSearchPhoneNo : MyDataPage
{

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Rights are checked only on first load, passing the page's file name with and without
            // extension plus the session user id, and filling the three right labels by reference.
            IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
        }

        // Runs on postbacks too, so the handlers always see the names from the current setup; only
        // the first returned row is used.
        DataTable dtempdid = FunctionClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
        if (dtempdid.Rows.Count > 0)
        {
            DND_Table_Name.Text = dtempdid.Rows[0][0].ToString();
            DND_Phone_No_Field_Name.Text = dtempdid.Rows[0][1].ToString();
        }
        else
        {
            DND_Table_Name.Text = string.Empty;
            DND_Phone_No_Field_Name.Text = string.Empty;
            // On postbacks the message label is left to the click handlers.
            if (!IsPostBack)
            {
                lblMessage.Text = "Invalid DNC details found.Please check in company setup and try again.";
            }
        }
    }

    private static bool IsSafePhoneNo(string phoneNo)
    {
        // Empty input passes here and is turned away later by the callers' empty check; "98765"
        // passes, while "987-65" or "+9876" fail because only '0' to '9' are accepted.
        return string.IsNullOrEmpty(phoneNo) || phoneNo.All(c => c >= '0' && c <= '9');
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        if (!IsSafePhoneNo(Phone_No.Text))
        {
            lblMessage.Text = "Invalid phone no.";
            return;
        }
        if (!string.IsNullOrEmpty(DND_Table_Name.Text) && !string.IsNullOrEmpty(DND_Phone_No_Field_Name.Text) && !string.IsNullOrEmpty(Phone_No.Text))
        {
            // The phone number is compared as a quoted literal, like the insert below, which stores
            // it as a quoted literal.
            dtTemp = FunctionClassObj.GetData("SELECT * FROM " + DND_Table_Name.Text + " WHERE " + DND_Phone_No_Field_Name.Text + " = '" + Phone_No.Text + "'");
            // Keying the grid on the phone column lets gvData_RowDeleting read the number from
            // DataKeys.
            gvAttendanceEntry.DataKeyNames = new string[] { DND_Phone_No_Field_Name.Text };
            gvAttendanceEntry.DataSource = dtTemp;
            gvAttendanceEntry.DataBind();

            // An empty result still binds, clearing any previous rows from the grid.
            if (dtTemp.Rows.Count == 0)
            {
                lblMessage.Text = "Phone no. not found!!";
            }
        }
        else
        {
            lblMessage.Text = "Invalid DNC details found.Please check in company setup and try again.";
        }
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        if (!IsSafePhoneNo(Phone_No.Text))
        {
            lblMessage.Text = "Invalid phone no.";
            return;
        }
        if (!string.IsNullOrEmpty(DND_Table_Name.Text) && !string.IsNullOrEmpty(DND_Phone_No_Field_Name.Text) && !string.IsNullOrEmpty(Phone_No.Text))
        {
            dtTemp = FunctionClassObj.GetData("SELECT * FROM " + DND_Table_Name.Text + " WHERE " + DND_Phone_No_Field_Name.Text + " = '" + Phone_No.Text + "'");
            // A duplicate number is reported instead of being inserted a second time.
            if (dtTemp.Rows.Count > 0)
            {
                lblMessage.Text = "Phone no. already exists.";
            }
            else
            {
                // The insert always writes 'A' into Opstype.
                FunctionClassObj.GetData("INSERT INTO " + DND_Table_Name.Text + " (Opstype," + DND_Phone_No_Field_Name.Text + ") Values('A','" + Phone_No.Text + "')");
                AddUserLog("Phone no. " + Phone_No.Text + " saved to DNC.");
                lblMessage.Text = "Record saved successfully!!";
            }
        }
        else
        {
            lblMessage.Text = "Invalid DNC details found.Please check in company setup and try again.";
        }
    }
    protected void gvData_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        try
        {
            // Doubles single quotes in the key value; the row index refers to the grid's last
            // bind.
            int i = FunctionClassObj.ExecuteCommand("DELETE " + DND_Table_Name.Text + " WHERE " + DND_Phone_No_Field_Name.Text + " = '" + gvAttendanceEntry.DataKeys[e.RowIndex].Values[0].ToString().Replace("'", "''") + "'");
            // When no row is deleted, no message is set.
            if (i > 0)
            {
                lblMessage.Text = " 1 record deleted successfully.";
                AddUserLog("Phone no. " + gvAttendanceEntry.DataKeys[e.RowIndex].Values[0].ToString() + " deleted from DNC.");
            }
        }
        catch (Exception ex)
        {
            // Any failure, including a bad row index, is shown as text instead of propagating.
            lblMessage.Text = "Error :" + ex.Message;
        }

    }
}
