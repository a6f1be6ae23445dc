/*
 * Lists the files of a chosen process and campaign and lets the user switch each file's active
 * flag. Page_Load fills the rights labels and, on first load only, the process list. Choosing a
 * process reloads the campaign list and hides the grid. Search or a file-status change calls
 * BindGrid, which queries the per-process tables named after the process id. Save compares each
 * row's isActive checkbox with its isActive_Old copy, updates only the changed files, then
 * rebinds.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.IO;
using System.Globalization;


public partial class FileMaster : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

        // The three rights labels are filled by reference; save later reads lblEditRight to decide
        // whether writes are allowed.
        IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]),ref lblAddRight,ref lblEditRight,ref lblDelRight);

        // Binding only on first load keeps the user's process selection across postbacks.
        if (!IsPostBack)
        {
            FunctionClassObj.BindDropDown(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "' AND process_status ='True' AND View_Process = 'True' ORDER BY Process_Name");
        }
    }

    /// <summary>
    /// Copies the header checkbox state to every row's isActive box; nothing is written until save.
    /// </summary>
    protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        for (int RowCounter = 0; RowCounter < gvFileName.Rows.Count; RowCounter++)
        {
            CheckBox chk = (CheckBox)gvFileName.Rows[RowCounter].Cells[0].FindControl("isActive");
            chk.Checked = ((CheckBox)sender).Checked;
        }
    }

    protected void Process_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        // "--Select--" is the unselected process value; any other value must pass NumericId before
        // it is put into SQL.
        if (Process_Name.SelectedValue != "--Select--")
        {
            FunctionClassObj.BindDropDown(ref sCampaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id = "+NumericId(Process_Name.SelectedValue)+" AND Campaign_Id IN("+Convert.ToString(Session["UserCampaignId"])+") ORDER BY Campaign_Name");
        }
        else
        {
            // With no process chosen, the campaign query is filtered on Process_Id -1 instead of a
            // selected id.
            FunctionClassObj.BindDropDown(ref sCampaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id =-1 ORDER BY Campaign_Name");
        }
     
            sCampaign_Name.Items[0].Value = "0";
            // Old rows belong to the previous process, so the grid is emptied and hidden until the
            // next search.
            gvFileName.DataSource = null;
            gvFileName.DataBind();
            gvFileName.Visible = false;
        
    }

    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        Int32 iCount = 0;

        // The comparison ignores case, so both "False" and "false" block the save.
        if(lblEditRight.Text.ToLower() == "false")
        {
            Master.DisplayError("Access denied!");
            return;
        }

        try
        {
            for (int RowCounter = 0; RowCounter < gvFileName.Rows.Count; RowCounter++)
            {
                CheckBox chk = (CheckBox)gvFileName.Rows[RowCounter].Cells[0].FindControl("isActive");
                CheckBox chkOld = (CheckBox)gvFileName.Rows[RowCounter].Cells[0].FindControl("isActive_Old");
                // Only toggled rows are written. For example, with 10 rows and 2 toggled, this
                // runs 2 updates, iCount becomes 2, and "Record Saved." is shown.
                if (chk.Checked != chkOld.Checked)
                {
                    iCount++;
                    // The table name comes from the process id, so process 7 targets
                    // File_7_Master. The row's ToolTip holds its File_ID, and chk.Checked is
                    // written as "True" or "False".
                    FunctionClassObj.ExecuteCommand("UPDATE File_" + NumericId(Process_Name.SelectedValue) + "_Master SET isActive = '" + chk.Checked + "' WHERE File_ID ='" + chk.ToolTip.Replace("'", "''") + "'");
                    AddUserLog("File Status Changed File " + chk.ToolTip + " isActive " + chk.Checked);
                }

            }

            // Rebinding refreshes isActive_Old, so a second save without changes finds nothing to
            // update. If an update throws partway through, earlier updates stay applied and this
            // rebind is skipped.
            BindGrid();
            if (iCount > 0)
            {
                Master.DisplayMessage( "Record Saved.");
            }
            else
            {
                Master.DisplayError( "No record for save,Select any checkbox for update");
            }
        }
        catch (Exception ex)
        {
            Master.DisplayError( "Error : " + ex.Message);
        }
    }

    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        Process_Name.SelectedIndex = 0;
        FunctionClassObj.BindDropDown(ref sCampaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id =-1 ORDER BY Campaign_Name");
        gvFileName.Visible = false;
    }


    protected void chkSelectAllForDelete_CheckedChanged(object sender, EventArgs e)
    {
        for (int RowCounter = 0; RowCounter < gvFileName.Rows.Count; RowCounter++)
        {
            CheckBox chk = (CheckBox)gvFileName.Rows[RowCounter].Cells[0].FindControl("Mark_For_Deletion");
            chk.Checked = ((CheckBox)sender).Checked;
        }
    }
    protected void chkSelectAllForRetain_CallBack_CheckedChanged(object sender, EventArgs e)
    {
        for (int RowCounter = 0; RowCounter < gvFileName.Rows.Count; RowCounter++)
        {
            CheckBox chk = (CheckBox)gvFileName.Rows[RowCounter].Cells[0].FindControl("Retain_CallBack");
            chk.Checked = ((CheckBox)sender).Checked;
        }
    }
    

    /// <summary>
    /// Checks that the value parses as a long with an optional sign and returns the original string
    /// unchanged. "12" and "-1" pass, while " 12" or "1e3" throw FormatException.
    /// </summary>
    private static string NumericId(string value)
    {
        long id;
        if (!long.TryParse(value, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out id))
        {
            throw new FormatException("Invalid identifier.");
        }
        return value;
    }

    private void BindGrid()
    {
        // Index 0 is the placeholder, so nothing is queried until a real process is chosen.
        if (Process_Name.SelectedIndex <= 0)
        {
            Master.DisplayError("please select Process Name.");
            return;
        }

        string pid = NumericId(Process_Name.SelectedValue);
        string s2 = "";
        if(sCampaign_Name.SelectedIndex > 0)
        {
            s2 = NumericId(sCampaign_Name.SelectedValue);
        }
        else
        {
            // With no campaign chosen, the CID column shows each row's own campaign and the filter
            // uses the session's campaign id list.
            s2 = "c1.Campaign_ID";
        }

        string strNew;

        // Counts SrNo per file and campaign. It leaves out the 'Incoming Call' file and files
        // marked for deletion.
        strNew = "SELECT "+pid+" PID,"+s2+" CID,File_"+ pid +"_Master.File_Id,IsActive,File_Name,COUNT(SrNo) Total ,Campaign_Name FROM File_"+ pid +"_Master JOIN Campaign_"+ pid +"_Mapping C1 ON C1.File_id = File_"+ pid +"_Master.File_Id  JOIN Campaign_Master ON C1.Campaign_Id=Campaign_Master.Campaign_Id WHERE File_Name != 'Incoming Call' AND Mark_For_Deletion = 0 " + (sCampaign_Name.SelectedIndex > 0 ? " AND C1.Campaign_Id =" + s2 : " AND C1.Campaign_Id IN(" + Convert.ToString(Session["UserCampaignId"]) + ")") + "";

        // File_Status index 0 adds no filter and shows every file.
        if (File_Status.SelectedIndex == 1)//Show Active Files only
        {
            strNew = strNew + " AND File_" + pid + "_Master.IsActive = 1 ";
        }
        if (File_Status.SelectedIndex == 2)//Show In Active Files only
        {
            strNew = strNew + " AND File_" + pid + "_Master.IsActive = 0 ";
        }

        // Grouping also by campaign means a file mapped to two campaigns appears as two rows.
        strNew = strNew + " GROUP BY File_" + pid + "_Master.File_Id,File_Name,IsActive,Campaign_Name,c1.Campaign_Id ORDER BY File_" + pid + "_Master.File_Id";

        dtMain = FunctionClassObj.GetData(strNew);
        // An empty result hides the grid instead of showing an empty table.
        if (dtMain.Rows.Count > 0)
        {
            gvFileName.DataSource = dtMain;
            gvFileName.DataBind();
            gvFileName.Visible = true;
        }
        else
        {
            Master.DisplayError("No File Found for this campaign.");
            gvFileName.Visible = false;
        }
    }
    /// <summary>
    /// Both this handler and search re-run the same query with the current selections.
    /// </summary>
    protected void DdlFileName_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindGrid();
    }
    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        BindGrid();
    }
}
