/*
 * Lets an administrator mark chosen customers' latest dialed records in a process's campaign
 * mapping table so they get called again. On the first load the page checks the session, runs the
 * rights check and fills the process list with open processes the user can access. Choosing a
 * process fills the campaign list. The button checks the process, a comma-separated list of master
 * ids and an optional campaign, then runs one update against the table named after the process id.
 * All database work goes through the one FunctionClassObj instance.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
public partial class Admin_ChurnDataMasterIdWise : MyDataPage
{
    /// <summary>
    /// One helper instance shared by every handler for queries, commands and string-to-number
    /// conversion.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Dropdowns are filled only on the first request; on postbacks they keep their items
        // through view state.
        if (!IsPostBack)
        {

            if (Session["UserID"] == null)
            {
                // Passing false does not end the response, so the rights check and binding below
                // still run for this request.
                Response.Redirect("~/Admin/LoginMessage.aspx", false);
            }
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            BindDropDown(ref ddlProcess, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND IsClosed = 0 ORDER BY Process_Name");
        }
    }
   
    protected void ddlProcess_SelectedIndexChanged(object sender, EventArgs e)
    {
      
        DropDownList ddlSender = (DropDownList)sender;
        // Index 0 is the "--Select--" item that BindDropDown inserts, so choosing it leaves the
        // campaign list as it is.
        if (ddlSender.SelectedIndex <= 0)
        {
            return;
        }
        if (ddlSender.ID == ddlProcess.ID)
        {
            int processId;
            if (!int.TryParse(ddlProcess.SelectedValue, out processId))
            {
                return;
            }
            // Campaigns are rebound only for the selected process, so a campaign is chosen after
            // its process.
            BindDropDown(ref ddlCampaign, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id = " + processId + " ORDER BY Campaign_Name");
        }
    }
    protected void btnCallAgain_Click(object sender, EventArgs e)
    {
        if (ddlProcess.SelectedIndex <= 0)
        {
            Master.DisplayError("Please select Process !!");
            ddlProcess.Focus();
            return;
        }
        int processId;
        if (!int.TryParse(ddlProcess.SelectedValue, out processId))
        {
            Master.DisplayError("Please select Process !!");
            ddlProcess.Focus();
            return;
        }
        if (MasterIds.Text == "")
        {
            Master.DisplayError("MasterIds Required!!");
            MasterIds.Focus();
            return;
        }

        // Drops one leading and one trailing comma, so ",12,15," becomes "12,15"; empty entries
        // between commas still reach the check below.
        if (MasterIds.Text.Substring(0, 1) == ",")
        {
            MasterIds.Text = MasterIds.Text.Substring(1);
        }
        if (MasterIds.Text.Length > 0 && MasterIds.Text.Substring((MasterIds.Text.Length - 1), 1) == ",")
        {
            MasterIds.Text = MasterIds.Text.Substring(0, (MasterIds.Text.Length - 1));
        }
        string strMasterIds = MasterIds.Text;
        string[] strMasterIdArray = strMasterIds.Split(',');
        List<int> validMasterIds = new List<int>();
        // Every entry must convert to a value above zero. The first entry that does not stops the
        // whole action with its text in the message, and nothing is updated.
        for (int i = 0; strMasterIdArray.Length > i; i++)
        {
            int isValidMasterID = FunctionClassObj.StringToInt(strMasterIdArray[i]);
            if (isValidMasterID <= 0)
            {
                Master.DisplayError("It's not a master_id :" + strMasterIdArray[i]);
                MasterIds.Focus();
                return;
            }
            validMasterIds.Add(isValidMasterID);

        }

       

        string strQuery = "";
        string strFilter = "";
        int numUpdateRows = 0;

        // The campaign is optional; when one is chosen, only rows of that campaign are considered.
        if (ddlCampaign.SelectedIndex > 0)
        {
            int campaignId;
            if (!int.TryParse(ddlCampaign.SelectedValue, out campaignId))
            {
                Master.DisplayError("Please select Campaign !!");
                ddlCampaign.Focus();
                return;
            }
            strFilter = strFilter + " AND  Campaign_id=" + campaignId;
        }
        


        Button btnClicked = (Button)sender;
        if (btnClicked.ID == btnCallAgain.ID)
        {
            // The CTE takes each listed customer's highest SrNo. Only that row is reset, and only
            // if Dialed is 1. For example, process 3 targets Campaign_3_Mapping; if customer 12
            // has rows 5 and 9, only row 9 changes.
            strQuery = "WITH CTE AS (select MAX(SrNo) MSNO,Customer_Id from Campaign_" + processId + "_Mapping WHERE CUSTOMER_ID IN(" + string.Join(",", validMasterIds) + ") " + strFilter + " GROUP BY Customer_Id) " +
             " UPDATE Campaign_" + processId + "_Mapping SET Dialed = 0, Call_Again_Time = GETDATE() FROM CTE WHERE CTE.MSNO = Campaign_" + processId + "_Mapping.SrNo AND Dialed = 1 ";
            numUpdateRows = FunctionClassObj.ExecuteCommand(strQuery);
            Master.DisplayMessage(numUpdateRows.ToString() + " Records set to call again.");
           

        }

    }

    #region Common Methods

    /// <summary>
    /// Always leaves "--Select--" with value "0" at index 0, even when the query returns no rows.
    /// Column 0 becomes each item's value and column 1 its text. Errors are rethrown as a plain
    /// Exception carrying only the original message.
    /// </summary>
    public void BindDropDown(ref DropDownList templist, string sql)
    {
        try
        {
            templist.Items.Clear();
            DataTable dt = new DataTable();
            dt = FunctionClassObj.GetData(sql);
            templist.DataSource = dt;
            if (dt.Rows.Count > 0)
            {
                templist.DataValueField = dt.Columns[0].ToString();
                templist.DataTextField = dt.Columns[1].ToString();

                templist.DataBind();
                templist.Items.Insert(0, "--Select--");
                templist.Items[0].Value = "0";
                templist.SelectedItem.Text = "--Select--";
            }
            else
            {
                templist.Items.Insert(0, "--Select--");
                templist.Items[0].Value = "0";
                templist.SelectedItem.Text = "--Select--";
            }
            dt = null;
        }
        catch (Exception ex)
        {
            throw new Exception("Application Error Bind DropDown :" + ex.Message);
        }

    }
    public void AddUserLog(String Log)
    {
        // Single quotes in the log text are doubled; the row records the session user id and the
        // database server's current time.
        FunctionClassObj.ExecuteCommand("INSERT INTO User_Log(User_Id,Log_Date,Log_Desc) values('" + Convert.ToString(Session["UserId"]) + "',GetDate(),'" + Log.Replace("'", "''") + "')");
    }
    #endregion
}
