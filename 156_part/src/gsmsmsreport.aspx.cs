/*
 * Shows incoming or outgoing GSM SMS records in a grid, filtered by date and time range, port and
 * phone number. It also lets the user delete the checked rows and shows the details of one SMS log
 * entry. Page_Load checks rights on the first request and, for every user other than id "1", fills
 * the port box from User_Master and locks it. GetData builds the query for whichever table
 * ReportType selects and binds gvSentSMS. The submit, delete and report-type handlers all end in
 * GetData, so the grid always reflects the current filters.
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
using System.Web.SessionState;
using OutOfOffice;

public partial class gsmsmsreport : MyDataPage, IRequiresSessionState
{
    public string sqlString = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        // Cleared on every request so a deletion notice does not carry over into later postbacks.
        lblMsg.Text = "";

        if (!IsPostBack)
        {
            // Passes the page's file name with and without extension and the session user id, with
            // the add, edit and delete right labels by reference.
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);

            // A missing UserId or user id "1" leaves the port editable; any other user's port is
            // pinned, which fixes GetData's SIM_NO filter to it.
            if (Session["UserId"] != null && Session["UserId"].ToString() != "1")
            {
                Port_No.Text = FunctionClassObj.ExecuteScalarString("SELECT uGSM_SMS_PORT FROM User_Master WHERE User_Name='" + Session["UserName"].ToString().Replace("'", "''") + "'");
                Port_No.Enabled = false;
            }
            else
                Port_No.Enabled = true;
        }
        // Runs on postbacks too, so the company name is queried on every request.
        this.Title = this.Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
    }

    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
    }
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
    }
    protected void lnkDeliveryStatus_Click(object sender, EventArgs e)
    {
        // The clicked LinkButton's CommandArgument is converted to an int log id, and the log row
        // is joined with Process to get its name.
        DataTable dt = FunctionClassObj.GetData("SELECT Log_Id,Process_Name,SMS_Log.Pid,Log_Date,Phone_No,Delivery_Status,SMS_LOG.User_Name,SMS_Message FROM SMS_Log JOIN Process ON SMS_Log.Pid = Process.Pid WHERE Log_Id = " + FunctionClassObj.StringToInt(((LinkButton)sender).CommandArgument));

        // When no row matches, the detail labels keep whatever they showed before.
        if (dt.Rows.Count > 0)
        {
            lblSrNo.Text = dt.Rows[0]["Log_Id"].ToString();
            lblProcess.Text = dt.Rows[0]["Process_Name"].ToString();
            lblPhoneNo.Text = dt.Rows[0]["Phone_No"].ToString();
            lblUserName.Text = dt.Rows[0]["User_Name"].ToString();
            lblDate.Text = dt.Rows[0]["Log_Date"].ToString();
            // The branch table name is built from the row's PId, so Pid 7 reads Process_7_Master,
            // matched on the row's phone number.
            lblBranch.Text = FunctionClassObj.ExecuteScalarString("SELECT Branch_Name FROM Process_" + dt.Rows[0]["PId"].ToString() + "_Master JOIN Branch_Master ON Process_" + dt.Rows[0]["PId"].ToString() + "_Master.Branch_Id = Branch_Master.Branch_Id WHERE Phone_No = '" + dt.Rows[0]["Phone_No"].ToString().Replace("'", "''") + "'");
            lblDeliveryStatus.Text = dt.Rows[0]["Delivery_Status"].ToString();
            lblMessage.Text = dt.Rows[0]["SMS_Message"].ToString();
        }
    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
    }

    protected void btnSubmitSent_Click(object sender, EventArgs e)
    {
        GetData();
    }
    protected void gvSMS_RowCreated(object sender, GridViewRowEventArgs e)
    {

    }

    protected void btnDelete_Click(object sender, EventArgs e)
    {
        // Ids starts as "0" so the IN list is never empty; checked ToolTips 12 and 15 give
        // "0,12,15", and an unchanged "0" means nothing was checked.
        string Ids = "0";

        CheckBox chk;
        foreach (GridViewRow gvr in gvSentSMS.Rows)
        {
            chk = ((CheckBox)gvr.Cells[0].FindControl("chkDel"));
            if (chk.Checked)
            {
                // Each row's checkbox ToolTip carries that record's id.
                Ids = Ids + "," + FunctionClassObj.StringToInt(chk.ToolTip);
            }
        }

       
        if (Ids != "0")
        {
            // Index 0 is the incoming table, the same mapping GetData uses.
            if (ReportType.SelectedIndex == 0)
            {
                int val = FunctionClassObj.ExecuteCommand("DELETE FROM GSM_Incomming WHERE GSM_Incomming_ID IN(" + Ids + ")");
                lblMsg.Text = val + " Records Deleted.";
            }
            else
            {
                int val = FunctionClassObj.ExecuteCommand("DELETE FROM GSM_outgoing WHERE GSM_Outgoing_Id IN(" + Ids + ")");
                lblMsg.Text = val + " Records Deleted.";
            }
        }
        else
        {
            lblMsg.Text = "Please select records for deletion.";
        }

        // The grid is rebound so deleted rows disappear under the same filters.
        GetData();
    }
    protected void chkOpenUserAll_CheckedChanged(object sender, EventArgs e)
    {
        CheckBox chk;
        foreach (GridViewRow gvr in gvSentSMS.Rows)
        {
            chk = ((CheckBox)gvr.Cells[0].FindControl("chkDel"));
            // Copies the header checkbox state onto every row checkbox on the current grid page.
            chk.Checked = ((CheckBox)sender).Checked;
        }
    }

    private void GetData()
    {
        // Each filter appends an " AND ..." fragment after "WHERE 1=1", so any mix of filters,
        // including none, gives valid SQL.
        string cond = "";
        string qry = "";
        if (ReportType.SelectedIndex == 0)
        {

            if (FunctionClassObj.IsDate(FromDateSent.Text.Trim()))
            {
                // The date is reformatted by ConvertMdy and joined with the hour and minute
                // dropdowns, such as "<date> 09:30".
                cond = cond + " AND Receive_time >= '" + FunctionClassObj.ConvertMdy(FromDateSent.Text.Trim()) + " " + FromhhSent.SelectedValue + ":" + FrommmSent.SelectedValue + "'";
            }
            if (FunctionClassObj.IsDate(ToDateSent.Text.Trim()))
            {
                cond = cond + " AND Receive_time <= '" + FunctionClassObj.ConvertMdy(ToDateSent.Text.Trim()) + " " + TOhhSent.SelectedValue + ":" + TommSent.SelectedValue + "'";
            }

            if (Port_No.Text != "")
            {
                // A non-numeric port still adds a filter, using whatever StringToInt returns.
                cond = cond + " AND SIM_NO=" + FunctionClassObj.StringToInt(Port_No.Text);
            }

            if (!string.IsNullOrEmpty(Phone_NoSent.Text))
            {
                // Wildcards on both sides make this a substring match on the number.
                cond = cond + " AND  Sender_Mobile_No LIKE'%" + Phone_NoSent.Text.Replace("'", "''") + "%'";
            }

            // Srno numbers the rows by receive time, and Date joins SQL Server styles 103
            // (dd/mm/yyyy) and 108 (hh:mi:ss).
            qry = "SELECT ROW_NUMBER() OVER(ORDER BY Receive_time) Srno,SIM_NO PortNo,GSM_Incomming_ID ID,Sender_Mobile_No PhoneNo,CONVERT(VARCHAR,Receive_Time,103)+' '+CONVERT(VARCHAR,Receive_Time,108) Date,SMS_Content SMS FROM GSM_Incomming WHERE 1=1 " + cond;
        }
        else
        {

            // The outgoing branch applies the same filters to send_Time and Mobile_No.
            if (FunctionClassObj.IsDate(FromDateSent.Text.Trim()))
            {
                cond = cond + " AND send_Time >= '" + FunctionClassObj.ConvertMdy(FromDateSent.Text.Trim()) + " " + FromhhSent.SelectedValue + ":" + FrommmSent.SelectedValue + "'";
            }
            if (FunctionClassObj.IsDate(ToDateSent.Text.Trim()))
            {
                cond = cond + " AND send_Time <= '" + FunctionClassObj.ConvertMdy(ToDateSent.Text.Trim()) + " " + TOhhSent.SelectedValue + ":" + TommSent.SelectedValue + "'";
            }
            if (!string.IsNullOrEmpty(Phone_NoSent.Text))
            {
                cond = cond + " AND  Mobile_No LIKE'%" + Phone_NoSent.Text.Replace("'", "''") + "%'";
            }

            if (Port_No.Text != "")
            {
                cond = cond + " AND SIM_NO=" + FunctionClassObj.StringToInt(Port_No.Text);
            }

            qry = "SELECT ROW_NUMBER() OVER(ORDER BY send_Time) Srno,SIM_NO PortNo,GSM_outgoing_ID ID,Mobile_No PhoneNo, CONVERT(VARCHAR,send_Time,103)+' '+CONVERT(VARCHAR,send_Time,108) Date,SMS_Content SMS  FROM GSM_outgoing WHERE 1=1 " + cond;
        }
        gvSentSMS.DataSource = FunctionClassObj.GetData(qry);
        gvSentSMS.DataBind();
    }
    protected void ReportType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Switching the report type reloads the grid from the other table with the filters
        // unchanged.
        GetData();
    }
}
