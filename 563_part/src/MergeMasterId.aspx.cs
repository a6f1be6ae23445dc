/*
 * This page merges two records of a chosen process into one. The user picks a process and looks up
 * a source ("from") record and a target ("to") record by phone number. Each lookup shows the
 * process's configured field names beside that record's values. Merging copies the ticked source
 * values onto the target row, moves the source's log rows to the target's Master_Id, deletes the
 * source row and then shows the target again. Merge reads both master ids from labels that only
 * the two lookups fill, so both lookups must run first, and Session["dtTemp"] carries the target's
 * field table across postbacks for the refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.IO;


public partial class Admin_MergeMasterId : MyDataPage, System.Web.SessionState.IRequiresSessionState
{

     /// <summary>
     /// Each handler rebuilds both table names from the selected process id on every request. For
     /// example, pid 7 gives "Process_7_Master" and "Process_7_Log".
     /// </summary>
     private string tableMaster = "";
    private string tableLog = "";

    /// <summary>
    /// Set from the dropdown's selected value, which is the Process Pid.
    /// </summary>
    public int pid;


    protected void Page_Load(object sender, EventArgs e)
    {
        // Checks the session user's rights for this page, passing the page's file name and its
        // name without extension, and fills the add, edit and delete right labels by ref.
        this.IsAuthenticatedUser(Path.GetFileName(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
        if (!IsPostBack)
        {
            // Runs on the first load only, so the user's choice survives postbacks. It lists
            // active processes the session user may view, ordered by name, and the handlers below
            // treat index 0 as no choice.
            FunctionClassObj.BindDropDown(ref Process_Name, string.Concat(@"SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id
WHERE User_Id = '", Convert.ToString(Session["UserID"]), "' AND process_status ='True' AND View_Process = 'True' ORDER BY Process_Name"));
        }


    }


    /// <summary>
    /// Looks up the source record and fills gvfrom with one row per process field and that record's
    /// value in "ValuesFrom".
    /// </summary>
    protected void btnFromSubmit_Click(object sender, EventArgs e)
    {
        string Field_Name = string.Empty;
        // Locks the process choice so both lookups and the merge work against the same pair of
        // tables.
        Process_Name.Enabled = false;
        if (Process_Name.SelectedIndex == 0)
        {
            DisplayMessage("Select Process First.");
            Process_Name.Focus();
            return;
        }
        if (txtPhone_No_From.Text == "")
        {
            DisplayMessage("Enter Phone No From First.");
            txtPhone_No_From.Focus();
            return;
        }
        pid = FunctionClassObj.StringToInt(Process_Name.SelectedValue.ToString());
        tableMaster = "Process_" + pid + "_Master";
        tableLog = "Process_" + pid + "_Log";

        // Single quotes in the phone number are doubled before it goes into the query text. A
        // result of zero or less is handled as no matching record.
        int masterId = FunctionClassObj.ExecuteScalar("Select Master_id from " + tableMaster + " Where Phone_No ='" + txtPhone_No_From.Text.Trim().Replace("'", "''") + "'");
        if (masterId > 0) {
            lblMasterIdfrom.Text = masterId.ToString();
            dtMain = FunctionClassObj.GetData("Select Field_Name from Process_Master where pid = " + pid);
        }
        else
        {
            DisplayMessage("No Entry for this No.");
            gvfrom.Visible = false;
            return ;
        }
        if (dtMain.Rows.Count > 0)
        {
            for (int i = 0; i < dtMain.Rows.Count; i++)
            {
                // Builds a space-separated list that is then turned into a comma list, e.g. fields
                // Name and City give "Name City " and then "Name,City".
                Field_Name = Field_Name + dtMain.Rows[i]["Field_Name"].ToString() + " ";
            }
            DataTable dt = FunctionClassObj.GetData("Select " + Field_Name.Trim().Replace(" ", ",") + " from " + tableMaster + " where master_Id = " + lblMasterIdfrom.Text);

            dtMain.Columns.Add("ValuesFrom", typeof(string));
            for (int i = 0; i < dtMain.Rows.Count; i++)
            {
                // Pairs the i-th field row with the i-th selected column, which works because the
                // SELECT lists the columns in the same order as dtMain's rows.
                dtMain.Rows[i]["ValuesFrom"] = dt.Rows[0][i];
            }
            dtMain.Columns.Add();
            dtMain.AcceptChanges();

            gvfrom.Visible = true;
            gvfrom.DataSource = dtMain;
            gvfrom.DataBind();
        }
        else
        {
            gvfrom.Visible = false;
            
        }
    }

    /// <summary>
    /// Works like the source lookup for the target record. It does not check for an empty phone
    /// box, and it keeps the field table in Session["dtTemp"] so BindGrid can refresh gvTo after a
    /// merge.
    /// </summary>
    protected void btnToSubmit_Click(object sender, EventArgs e)
    {

        Process_Name.Enabled = false;
        string Field_Name = string.Empty;
        if (Process_Name.SelectedIndex == 0)
        {
            DisplayMessage("Select Process First.");
            Process_Name.Focus();
            return;
        }
       

        pid = FunctionClassObj.StringToInt(Process_Name.SelectedValue.ToString());
        tableMaster = "Process_" + pid + "_Master";
        tableLog = "Process_" + pid + "_Log";

        int masterId = FunctionClassObj.ExecuteScalar("Select Master_id from " + tableMaster + " Where Phone_No ='" + txtPhone_No_To.Text.Trim().Replace("'", "''") + "'");
        if (masterId > 0)
        {
            lblMasterIDTo.Text = masterId.ToString();
            Session["dtTemp"] = dtTemp = FunctionClassObj.GetData("Select Field_Name from Process_Master where pid = " + pid);
        }
        else
        {
            DisplayMessage("No Entry for this No.");
            gvTo.Visible = false;
            return;
        }

        if (dtTemp.Rows.Count > 0)
        {
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                Field_Name = Field_Name + dtTemp.Rows[i]["Field_Name"].ToString() + " ";
            }
            DataTable dt = FunctionClassObj.GetData("Select " + Field_Name.Trim().Replace(" ", ",") + " from " + tableMaster + " where master_Id = " + lblMasterIDTo.Text);

            // BindGrid later writes into this "Values" column on the table it reads back from the
            // session.
            dtTemp.Columns.Add("Values", typeof(string));
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                dtTemp.Rows[i]["Values"] = dt.Rows[0][i];
            }
            dtTemp.Columns.Add();
            dtTemp.AcceptChanges();

            gvTo.Visible = true;
            gvTo.DataSource = dtTemp;
            gvTo.DataBind();
        }
        else
        {
            gvTo.Visible = false;
        }
    }


    /// <summary>
    /// Checks both phone boxes and both grids, builds a SET list from the ticked source fields, and
    /// then updates, re-links and deletes in that order.
    /// </summary>
    protected void btnMerge_Click(object sender, EventArgs e)
    {
        string sFields = string.Empty;
        bool accept = false;
        if (txtPhone_No_To.Text.Trim() == "")
        {
            DisplayMessage("Enter Phone No To First.");
            txtPhone_No_To.Focus();
            return;
        }
        if (txtPhone_No_From.Text.Trim() == "")
        {
            DisplayMessage("Enter Phone No From First.");
            txtPhone_No_From.Focus();
            return;
        }
        if (txtPhone_No_From.Text.Trim() == txtPhone_No_To.Text.Trim())
        {
            DisplayMessage("Phone No are same.");
            txtPhone_No_From.Focus();
            return;
        }
        // Both grids must be visible and filled, which means both lookups must have succeeded.
        if (gvTo.Rows.Count == 0 || gvTo.Visible == false)
        {
            DisplayMessage("No value In Merge In.");
            return;
        }
        if (gvfrom.Rows.Count == 0 || gvfrom.Visible == false)
        {
            DisplayMessage("No value In merge From");
            return;
        }
        if (gvfrom.Rows.Count != gvTo.Rows.Count)
        {
            DisplayMessage("Grid Value doesn't match.");
            return;
        }
        pid = FunctionClassObj.StringToInt(Process_Name.SelectedValue.ToString());
        tableMaster = "Process_" + pid + "_Master";
        tableLog = "Process_" + pid + "_Log";

        if (gvfrom.Rows.Count > 0 && gvTo.Rows.Count > 0)
        {
            if (gvfrom.Rows.Count != gvTo.Rows.Count)
            {
                DisplayMessage("Grid Value doesn't match.");
                return;
            }
        }
        // Holds the process's field names, compared case-insensitively. Only ticked names found
        // here may go into the UPDATE text.
        HashSet<string> processFields = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        DataTable dtFields = FunctionClassObj.GetData("Select Field_Name from Process_Master where pid = " + pid);
        for (int k = 0; k < dtFields.Rows.Count; k++)
        {
            processFields.Add(dtFields.Rows[k]["Field_Name"].ToString().Trim());
        }
        for (int i = 0; i < gvfrom.Rows.Count; i++)
        {
            // The field name and value come from the row's template text boxes, so the posted text
            // is what gets written.
            TextBox Fields = (TextBox)gvfrom.Rows[i].Cells[0].FindControl("Fields");
            TextBox ValuesFrom = (TextBox)gvfrom.Rows[i].Cells[0].FindControl("ValuesFrom");

            CheckBox Chk = (CheckBox)gvfrom.Rows[i].Cells[1].FindControl("Merge");
            if (Chk.Checked)
            {
                string fieldName = Fields.Text.Trim();
                // Any ticked name that is not a field of the process stops the whole merge before
                // any update runs.
                if (!processFields.Contains(fieldName))
                {
                    DisplayMessage("Grid Value doesn't match.");
                    return;
                }
                accept = true;
                // Builds a list like Name='A',City='B', where a value such as O'Neil becomes
                // 'O''Neil'.
                if (string.IsNullOrEmpty(sFields))
                {
                    sFields = sFields + fieldName + "='" + ValuesFrom.Text.Trim().Replace("'", "''") + "'";
                }
                else
                {
                    sFields = sFields + "," + fieldName + "='" + ValuesFrom.Text.Replace("'", "''").Trim() + "'";
                }
            }
        }

        if (!accept)
        {
            DisplayMessage("No field is selected.");
            return;
        }
        if (sFields.Trim() != string.Empty)
        {
            // The log and delete steps run only if exactly one target row changed. Zero or several
            // changed rows leave the source row and its log rows in place.
            int i = FunctionClassObj.ExecuteCommand("Update " + tableMaster + " set " + sFields.Trim() + " Where Master_Id =" + lblMasterIDTo.Text.Trim() + "");
            if (i == 1)
            {
                // Zero moved log rows still counts as success (j >= 0), so a source with no log
                // history is still deleted. The three statements run one after another.
                int j = FunctionClassObj.ExecuteCommand("Update " + tableLog + " SET Master_id =" + lblMasterIDTo.Text.Trim() + " Where Master_Id =" + lblMasterIdfrom.Text.Trim() + "");
                if (j >= 0)
                {
                    FunctionClassObj.ExecuteCommand("Delete from " + tableMaster + " where Master_Id =" + lblMasterIdfrom.Text.Trim());
                    BindGrid();

                }
            }
        }

    }
    /// <summary>
    /// Clears the inputs and grids and unlocks the process dropdown. The master id labels and
    /// Session["dtTemp"] keep their values.
    /// </summary>
    protected void btncancel_Click(object sender, EventArgs e)
    {
        Process_Name.Enabled = true;
        Process_Name.SelectedIndex = 0;
        txtPhone_No_From.Text = "";
        txtPhone_No_To.Text = "";
        gvfrom.Visible = false;
        gvTo.Visible = false;

    }
    /// <summary>
    /// Reloads the target's current values into the field table kept in the session. It needs
    /// tableMaster set in the same request and the "Values" column added by btnToSubmit_Click, and
    /// it is called only after a merge.
    /// </summary>
    private void BindGrid()
    {
        string Field_Name = string.Empty;

        if (Session["dtTemp"] != null)
        {
            dtTemp = (DataTable)Session["dtTemp"];
            if (dtTemp.Rows.Count > 0)
            {
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    Field_Name = Field_Name + dtTemp.Rows[i]["Field_Name"].ToString() + " ";
                }
                DataTable dt = FunctionClassObj.GetData("Select " + Field_Name.Trim().Replace(" ", ",") + " from " + tableMaster + " where master_Id = " + lblMasterIDTo.Text);
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    dtTemp.Rows[i]["Values"] = dt.Rows[0][i];
                }
                gvTo.Visible = true;
                gvTo.DataSource = dtTemp;
                gvTo.DataBind();
                txtPhone_No_From.Text = "";
                gvfrom.Visible = false;
                DisplayMessage("Master Id Merged !");
            }
        }
    }

    /// <summary>
    /// Sets every Merge checkbox in gvfrom to the header checkbox's state.
    /// </summary>
    protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < gvfrom.Rows.Count; i++)
        {
            CheckBox Chk = (CheckBox)gvfrom.Rows[i].Cells[2].FindControl("Merge");
            Chk.Checked = ((CheckBox)sender).Checked;
        }
    }
}
