/*
 * Lets a signed-in user pick a process they may view and look up a phone number in that process's
 * own tables. Page_Load hides the error banner on every request and, on first load only, checks
 * page rights and fills the process list. The search click queries the master table and only goes
 * on to the campaign mapping and log tables when that returns rows. The first master row's id,
 * held in lblMaster_Id, links the later queries.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;



public partial class SearchPhoneNo : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

        // With no user id in session, the page renders with no rights check and an empty process
        // list.
        if (Session["UserID"] == null)
        {
            return;
        }
        
        // This is cleared on each request so that a message from an earlier search does not
        // linger.
        ShowError.Visible = false;
        ErrorMessage.Text = string.Empty;
        
            try
            {
                if (!IsPostBack)
                {
                    IsAuthenticatedUser(
                      System.IO.Path.GetFileName(System.Web.HttpContext.Current.Request.Url.AbsolutePath),
                      System.IO.Path.GetFileNameWithoutExtension(System.Web.HttpContext.Current.Request.Url.AbsolutePath),
                      Session["UserId"].ToString(), ref lblAddRight, ref lblEditRight, ref lblDelRight);


                    // Only processes the user may view and that are not closed are listed. The
                    // selected value is the Pid, which later names the tables: Pid 7 gives
                    // Process_7_Master.
                    FunctionClassObj.BindDropDown(ref ddlProcessName, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Session["UserID"].ToString() + "' AND View_Process = 'True' AND IsClosed = 0 ORDER BY Process_Name");
                
                }
            }
            catch (Exception ex)
            {
                ShowErrorMessage("Error : " + ex.Message);
            }
        
    }

    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        // Index 0 counts as no selection, so the click does nothing until a real process is
        // chosen.
        if (ddlProcessName.SelectedIndex > 0)
        {
            // Doubling single quotes keeps an input such as O'1 inside the quoted literal as O''1.
            string phoneNo = (txtPhoneNo.Text ?? string.Empty).Replace("'", "''");
            DataTable dtrecord = new DataTable();
            if ((dtrecord = FunctionClassObj.GetData("SELECT * FROM Process_" + ddlProcessName.SelectedValue + "_Master WHERE Phone_No = '" + phoneNo + "' ORDER BY Master_Id")).Rows.Count > 0)
            {
                // Only the first master row by Master_Id feeds the campaign and log lookups, even
                // when several rows share the phone number.
                lblMaster_Id.Text = dtrecord.Rows[0]["Master_Id"].ToString();
                dgvMasterTable.DataSource = dtrecord;
                dgvMasterTable.DataBind();

                if ((dtrecord = FunctionClassObj.GetData("SELECT * FROM Campaign_" + ddlProcessName.SelectedValue + "_Mapping LEFT JOIN File_" + ddlProcessName.SelectedValue + "_Master ON Campaign_" + ddlProcessName.SelectedValue + "_Mapping.File_Id = File_" + ddlProcessName.SelectedValue + "_Master.File_Id WHERE Customer_Id = " + lblMaster_Id.Text + " ORDER BY SrNo")).Rows.Count > 0)
                {
                    dgvCampaignMaster.DataSource = dtrecord;
                    dgvCampaignMaster.DataBind();

                }
                else
                {
                    ShowErrorMessage("0 record found in Campaign Mapping Table.");
                }


                // Log rows match either the phone number or that master id, sorted by id and then
                // newest start time first.
                if ((dtrecord = FunctionClassObj.GetData("SELECT * FROM Process_" + ddlProcessName.SelectedValue + "_Log WHERE Phone_No = '" + phoneNo + "' OR Master_Id = '" + lblMaster_Id.Text + "' ORDER BY Master_Id,Start_time Desc")).Rows.Count > 0)
                {
                    lblLog_Id.Text = dtrecord.Rows[0]["Log_Id"].ToString(); 

                    dgvLogMaster.DataSource = dtrecord;
                    dgvLogMaster.DataBind();
                }
                else
                {
                    ShowErrorMessage("0 record found in Log Table.");
                }

            }
            else
            {
                ShowErrorMessage("0 record found in Master Table.");
            }

        }
    }


    /// <summary>
    /// Each call overwrites the last, so when several tables are empty only the final message
    /// shows.
    /// </summary>
    protected void ShowErrorMessage(string msg)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = msg;
    }

    #region Print Options
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {

    }
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {

    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {

    }
    #endregion
}
