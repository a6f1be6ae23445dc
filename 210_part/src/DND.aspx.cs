/*
 * Lets a user choose a process and campaign, list that campaign's files with per-file call counts,
 * and re-flag records in the selected files against a phone-number table named in Company_Setup.
 * Page_Load checks the user's rights and fills the process list. Changing the process fills the
 * campaign list. Search runs BindGrid, which reads both dropdowns and the file-id boxes. Save
 * turns the checked rows into a file-id list, runs four UPDATE statements and then rebinds the
 * grid so the DND column reflects the new flags.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Web.SessionState;
using System.Web.Hosting;
using System.Web.Profile;
public class DND : MyDataPage, IRequiresSessionState
{
    protected ImageButton imgBtnReset;
    protected ImageButton imgBtnCancel;
    protected UpdatePanel UpdatePanel2;
    protected DropDownList Process_Name;
    protected CompareValidator CompareValidator5;
    protected DropDownList sCampaign_Name;
    protected CompareValidator CompareValidator6;
    protected TextBox File_Id;
    protected TextBox File_Id_To;
    protected ImageButton imgBtnSearch;
    protected GridView gvFileName;
    protected Panel Panel3;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender2;
    protected UpdatePanel UpdatePanel1;
    protected UpdateProgress UpdateProgress1;
    protected Label lblCurrentPosition;
    protected Label lblRowId;
    protected Label lblMode;
    /// <summary>
    /// Filled by IsAuthenticatedUser through ref parameters on every request.
    /// </summary>
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;

    /// <summary>
    /// Typed views of the profile, application instance and master page; each is a plain cast, so a
    /// different runtime type would throw.
    /// </summary>
    protected DefaultProfile Profile { get { return (DefaultProfile)this.Context.Profile; } }
    protected new ASP.global_asax ApplicationInstance { get { return (ASP.global_asax)this.Context.ApplicationInstance; } }
    public new Administrator_MasterPage Master { get { return (Administrator_MasterPage)base.Master; } }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on postbacks too, before any handler, passing the page's file name, the name
        // without extension and the session user id.
        IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);

        if (!IsPostBack)
        {
            // Bound only on first load; rebinding on postback would reset the user's process
            // selection. Only processes the user has View_Process rights to, with process_status
            // true, are listed.
            FunctionClassObj.BindDropDown(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND process_status ='True' AND View_Process = 'True' ORDER BY Process_Name");
        }
    }

    protected void Process_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        int processId = FunctionClassObj.StringToInt(Process_Name.SelectedValue);

        // The user named "admin" sees every active campaign of the process; anyone else only sees
        // campaigns with a CAMPAIGN_RIGHTS row for their id and View_Campaign = 1.
        if (Convert.ToString(Session["UserName"]) == "admin")
            FunctionClassObj.BindDropDown(ref sCampaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id IN (" + processId + ") ORDER BY Campaign_Name");
        else
            FunctionClassObj.BindDropDown(ref sCampaign_Name, "SELECT Campaign_Master.Campaign_Id,Campaign_Name FROM Campaign_Master JOIN CAMPAIGN_RIGHTS ON CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id  WHERE Status ='True' AND USER_ID=" + Session["UserId"].ToString() + "AND View_Campaign=1 AND Process_Id IN (" + processId + ") ORDER BY Campaign_Name");
        // Forces the first entry's value to "0" so it parses as campaign 0; this needs the bound
        // list to have at least one item.
        sCampaign_Name.Items[0].Value = "0";
    }

    /// <summary>
    /// The header checkbox copies its checked state onto the "isSelect" checkbox of every grid row.
    /// </summary>
    protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        CheckBox cb = (CheckBox)sender;

        if (cb != null)
            for (int i = 0; i < gvFileName.Rows.Count; i++)
            {
                ((CheckBox)gvFileName.Rows[i].Cells[0].FindControl("isSelect")).Checked = cb.Checked;
            }
    }

    protected void Campaign_Name_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Starting with "0" keeps the IN list non-empty when nothing is checked; checked rows
            // with tooltips 12 and 15 give "0,12,15".
            string FilId = "0";

            for (int i = 0; i < gvFileName.Rows.Count; i++)
            {
                CheckBox isSelect = (CheckBox)gvFileName.Rows[i].Cells[0].FindControl("isSelect");
                if (isSelect != null && isSelect.Checked)
                {
                    FilId = FilId + "," + FunctionClassObj.StringToInt(isSelect.ToolTip.ToString());
                }
            }

            // Only the first Company_Setup row is used for the lookup table and its phone column.
            dtTemp = FunctionClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup");

            string strCommand = string.Empty;

            int processId = FunctionClassObj.StringToInt(Process_Name.SelectedValue);
            int campaignId = FunctionClassObj.StringToInt(sCampaign_Name.SelectedValue);

            // Table names are built from the process id, so process 7 uses Process_7_Master and
            // Campaign_7_Mapping. Rows whose phone appears in the lookup table with Opstype 'D'
            // get SAN_DNC 0, and those with 'A' get 1. The third and fourth statements do the same
            // to Do_Not_Call. Each statement only touches rows whose flag would change or is null,
            // limited to the chosen campaign and the checked files.
            strCommand = "UPDATE Process_" + processId + "_Master SET SAN_DNC = 0 FROM  " + dtTemp.Rows[0]["DND_Table_Name"].ToString() + " t2 JOIN Process_" + processId + "_Master ON Process_"
                + processId + "_Master.Phone_No = t2." + dtTemp.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " JOIN Campaign_" + processId + "_Mapping t3 ON Process_" + processId + "_Master.Master_Id = t3.Customer_Id"
                + " WHERE Opstype = 'D' AND (SAN_DNC = 1 OR SAN_DNC IS NULL)" + " AND Campaign_Id =" + campaignId + " AND File_Id IN (" + FilId + ");"

                + " UPDATE Process_" + processId + "_Master SET SAN_DNC = 1 FROM   " + dtTemp.Rows[0]["DND_Table_Name"].ToString() + " t2 JOIN Process_" + processId + "_Master ON Process_"
                + processId + "_Master.Phone_No = t2." + dtTemp.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " JOIN Campaign_" + processId + "_Mapping t3 ON Process_" + processId + "_Master.Master_Id = t3.Customer_Id "
                + "WHERE Opstype = 'A'" + " AND (SAN_DNC = 0 OR SAN_DNC IS NULL)" + " AND Campaign_Id =" + campaignId + " AND File_Id IN (" + FilId + ")" + ";"

                + " UPDATE Campaign_" + processId + "_Mapping SET Do_Not_Call = 0 FROM Process_" + processId + "_Master t1 JOIN " + dtTemp.Rows[0]["DND_Table_Name"].ToString() + " t2 ON t1.Phone_No = t2." + dtTemp.Rows[0]["DND_Phone_No_Field_Name"].ToString()
                + " JOIN Campaign_" + processId + "_Mapping t3 ON t1.Master_Id = t3.Customer_Id WHERE Opstype = 'D'" + " AND (Do_Not_Call = 1 OR Do_Not_Call IS NULL)" + " AND Campaign_Id =" + campaignId + " AND File_Id IN (" + FilId + ")"
                + "; UPDATE Campaign_" + processId + "_Mapping SET Do_Not_Call = 1 FROM Process_" + processId + "_Master t1 JOIN " + dtTemp.Rows[0]["DND_Table_Name"].ToString() + " t2 ON t1.Phone_No = t2." + dtTemp.Rows[0]["DND_Phone_No_Field_Name"].ToString()
                + " JOIN Campaign_" + processId + "_Mapping t3 ON t1.Master_Id = t3.Customer_Id WHERE Opstype = 'A'" + " AND (Do_Not_Call = 0 OR Do_Not_Call IS NULL)" + " AND Campaign_Id =" + campaignId + " AND File_Id IN (" + FilId + ")" + ";";
            
            // The count shown is whatever ExecuteCommand returns for the whole batch.
            int ReturnCode = FunctionClassObj.ExecuteCommand(strCommand);
            
            Master.DisplayMessage(ReturnCode + " Record(s) Affected.");
            BindGrid();
        }
        catch (Exception ex)
        {
            Master.DisplayError(ex.Message);
        }
    }

    /// <summary>
    /// Resets the process choice and rebinds campaigns with Process_Id = 0; the grid is left as it
    /// was.
    /// </summary>
    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        Process_Name.SelectedIndex = 0;
        FunctionClassObj.BindDropDown(ref sCampaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id = 0 ORDER BY Campaign_Name");
    }

    /// <summary>
    /// Builds one aggregate query per file for the selected campaign, counting total rows, flagged
    /// rows and dial states, limited to active, undeleted files.
    /// </summary>
    private void BindGrid()
    {
        int processId = FunctionClassObj.StringToInt(Process_Name.SelectedValue);
        int campaignId = FunctionClassObj.StringToInt(sCampaign_Name.SelectedValue);

        string strCommand = "SELECT File_" + processId + "_Master.File_Id File_Id,File_Name,COUNT(SrNo) Total,SUM(CASE WHEN (Do_Not_Call = 1 OR SAN_DNC = 1 ) THEN 1 ELSE 0 END) DND,SUM(CASE WHEN (Dialed = 1 OR (Dialed = 0 AND Call_Again_Time IS NOT NULL)) THEN 1 ELSE 0 END) DialedNumber, SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL) THEN 1 ELSE 0 END) NotDialed, SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND Disposition is  NULL AND Hangup_Cause IS NULL) THEN 1 ELSE 0 END) FreshNumber, SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NOT NULL AND Last_Call_Time IS NOT NULL) THEN 1 ELSE 0 END) Resheduled, SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND (Disposition is NOT NULL OR Hangup_Cause IS NOT NULL)) THEN 1 ELSE 0 END) CallAgain FROM File_" + processId + "_Master JOIN Campaign_" + processId + "_Mapping C1 ON C1.File_id = File_" + processId + "_Master.File_Id "
           + " JOIN Process_" + processId + "_Master C2 ON C1.Customer_Id = C2.Master_Id  "
           + "WHERE isActive = 0 AND Mark_For_Deletion = 0 AND C1.Campaign_Id =" + campaignId;

        

        // File-id filters: with from 5 and to 9 both positive, the query gets >= 5 and <= 9. With
        // only from 5 positive, it gets = 5. With only to 9 positive, it gets <= 9. With neither,
        // no file-id filter is added.
        if (FunctionClassObj.StringToInt(File_Id.Text) > 0 && FunctionClassObj.StringToInt(File_Id_To.Text) > 0)
        {
            strCommand = strCommand + " AND File_" + processId + "_Master.File_Id >= " + FunctionClassObj.StringToInt(File_Id.Text);
        }
        else
        {
            if (FunctionClassObj.StringToInt(File_Id.Text) > 0)
                strCommand = strCommand + " AND File_" + processId + "_Master.File_Id = " + FunctionClassObj.StringToInt(File_Id.Text);
        }

        if (FunctionClassObj.StringToInt(File_Id_To.Text) > 0)
        {
            strCommand = strCommand + " AND File_" + processId + "_Master.File_Id <= " + FunctionClassObj.StringToInt(File_Id_To.Text);
        }

        // Grouping by id and name gives one grid row per file, sorted by name.
        strCommand = strCommand + " GROUP BY File_" + processId + "_Master.File_Id,File_Name ORDER BY File_Name";

        dtMain = FunctionClassObj.GetData(strCommand);

        // An empty result hides the grid, so stale rows from an earlier search are not shown.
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

    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        BindGrid();
    }
}
