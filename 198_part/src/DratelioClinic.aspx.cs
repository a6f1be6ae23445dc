/*
 * Lists booked orders that are confirmed or marked for printing, and lets a user act on the rows
 * ticked in a grid. Each button handler gathers the ticked master ids from the grid's second cell
 * into a comma-separated string. The print buttons open a print page in a new window with that id
 * list. The dispatch and reject buttons add a new status row to each selected order's log and then
 * rebind the grid. The grid is bound only on the first request, so on postbacks the handlers read
 * tick states restored from view state.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Net.Mail;
using System.Data;
using System.Net.NetworkInformation;
using System.Drawing;

public partial class Admin_DratelioClinic : MyDataPage
{
    /// <summary>
    /// Holds the latest log row per selected master, which the dispatch and reject handlers load
    /// before copying values into new log rows.
    /// </summary>
    private DataTable dttemp;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Binding only on the first load keeps the ticks a user made, because rebinding on a
        // postback would rebuild the rows before the click handlers read them.
        if (!IsPostBack)
        {


            BindData();
        }
    }
    private void BindData()
    {
        // Inner joins keep only masters that have at least one 'Book Order' log row. Booking Date
        // comes from the newest such row, while Confirmation Date and Remarks come from the newest
        // log row of any status. A master is listed when that newest row is 'Confirm order', or
        // when Order_on_Dashboard is 'Print Order'.
        dtMain = FunctionClassObj.GetData(@" select process_2_master.master_id [masterid],Name,Package,Post,District,state,pincode,OrderId,BookingLog.Start_Time[Booking Date],Process_2_Log.Start_Time[Confirmation Date],Process_2_log.remarks [Remarks] from process_2_master JOIN(Select Max(log_id)BookingLogID,master_id from process_2_log where callstatus='Book Order' group by master_id)LastBookingLog ON  process_2_master.master_id=LastBookingLog.master_id JOIN Process_2_log BookingLog on BookingLog.log_id=LastBookingLog.BookingLogID JOIN(Select Max(log_id)Max_Log,master_id from process_2_log group by master_id)Last_Log ON process_2_master.master_id=Last_log.master_id JOIN Process_2_log on process_2_log.log_id=Last_log.max_log Where (Process_2_log.callstatus='Confirm order' or Order_on_Dashboard='Print Order')  ");
        grdcontent.DataSource = dtMain;
        grdcontent.DataBind();
    }
    protected void btnprint_Click(object sender, EventArgs e)
    {
        lblmsg.Text = "";
        String masterid = string.Empty;

        foreach (GridViewRow grow in grdcontent.Rows)
        {
            CheckBox chk = (CheckBox)grow.FindControl("chkCtrl");
            if (chk.Checked == true)
            {
                // Cell index 1 is read as the master id, so the grid's column order must keep that
                // column second.
                masterid += grow.Cells[1].Text;
                masterid += ",";
            }
        }
        if (masterid != "")
        {

            // Ticking ids 12 and 40 builds "12,40,", and trimming the trailing comma gives
            // "12,40".
            masterid = masterid.TrimEnd(',');
            Page.ClientScript.RegisterStartupScript(GetType(), "OpenWindow", "window.open('ViewPrint.aspx?master_id=" + masterid + "','_newtab');", true);
        }
        else
        {
            lblmsg.Text = "Please select any checkbox";
            lblmsg.ForeColor = Color.Red;
            lblmsg.BorderColor = Color.Red;
            lblmsg.Visible = true;
            return;
        }
    }
    protected void btnprint2_Click(object sender, EventArgs e)
    {
        if(ValidateData()==true)
        {
            lblmsg.Text = "";
            String masterid = string.Empty;

            foreach (GridViewRow grow in grdcontent.Rows)
            {

                CheckBox chk = (CheckBox)grow.FindControl("chkCtrl");
                if (chk.Checked == true)
                {
                    masterid += grow.Cells[1].Text;
                    // The check always passes after an id has been appended, so the result matches
                    // the first print button: "12,40," trimmed to "12,40".
                    if (masterid != "")
                    {
                        masterid += ",";
                    }
                }
            }
            if (masterid != "")
            {

                masterid = masterid.TrimEnd(',');
                // The space count is URL-encoded because it comes straight from a text box.
                Page.ClientScript.RegisterStartupScript(GetType(), "OpenWindow", "window.open('ViewPrint1.aspx?master_id=" + masterid + "&space=" + HttpUtility.UrlEncode(txtspace.Text) + "','_newtab');", true);
            }
            else
            {
                lblmsg.Text = "Please select any checkbox";
                lblmsg.ForeColor = Color.Red;
                lblmsg.BorderColor = Color.Red;
                lblmsg.Visible = true;
                return;
            }
        }
    }

    protected bool ValidateData()
    {
        bool bln = true;
        // Only an empty box fails; text made of spaces or non-numeric text passes.
        if (txtspace.Text == "")
        {
            txtspace.Focus();
            lblmsg.Visible = true;
            lblmsg.ForeColor = Color.Red;
            lblmsg.Text = "Enter no. of spaces ";
            bln = false;
        }
       
        return bln;
    }

    /// <summary>
    /// Keeps only the parts that parse as a long, so "12, x,40" becomes "12,40". When nothing
    /// parses it returns NULL, and "in (NULL)" then matches no rows.
    /// </summary>
    private static string NumericIdList(string ids)
    {
        string list = string.Join(",", ids.Split(',').Select(id => id.Trim()).Where(id => { long n; return long.TryParse(id, out n); }).ToArray());
        return list != "" ? list : "NULL";
    }

    /// <summary>
    /// Doubles single quotes so that the value can sit inside a quoted SQL literal.
    /// </summary>
    private static string SqlText(object value)
    {
        return Convert.ToString(value).Replace("'", "''");
    }

    protected void btnupdate_Click(object sender, EventArgs e)
    {
        lblmsg.Text = "";
        String masterid = string.Empty;

        foreach (GridViewRow grow in grdcontent.Rows)
        {

            CheckBox chk = (CheckBox)grow.FindControl("chkCtrl");
            if (chk.Checked == true)
            {
                masterid += grow.Cells[1].Text;
                masterid += ",";

            }

        }
        if (masterid != "")
        {
            masterid = masterid.TrimEnd(',');
            // ROW_NUMBER numbered by descending log_id gives each master's newest log row the
            // number 1, so exactly that row is kept for each selected master.
            dttemp = FunctionClassObj.GetData("WITH CTE AS( select ROW_NUMBER() OVER(PARTITION BY master_id order by log_id desc)LogNo,master_id,srno,phone_no,campaign_id from process_2_log where master_id in (" + NumericIdList(masterid) + ")  ) Select * from CTE where logNo=1");
            try
            {
                for (int ii = 0; ii < dttemp.Rows.Count; ii++)
                {
                    // Each new log row copies the master, serial, phone and campaign from the
                    // newest row and records 'Dispatch order' as the newest status. Once that is
                    // the newest row, the master drops out of the grid unless Order_on_Dashboard
                    // is 'Print Order'.
                    FunctionClassObj.ExecuteCommand("insert into process_2_log (master_id,srno,phone_no,campaign_id,start_time,end_time,callstatus) values('" + SqlText(dttemp.Rows[ii]["Master_Id"]) + "','" + SqlText(dttemp.Rows[ii]["srno"]) + "','" + SqlText(dttemp.Rows[ii]["phone_no"]) + "','" + SqlText(dttemp.Rows[ii]["campaign_id"]) + "',getdate(),getdate(),'Dispatch order')");
                }
                lblmsg.Text = "Update Succesfully";
                lblmsg.ForeColor = Color.Green;
                lblmsg.Visible = true;
                BindData();
            }
            catch (Exception eee)
            {
                lblmsg.Text = eee.Message;
                lblmsg.ForeColor = Color.Red;
                return;
            }

        }
        else
        {
            lblmsg.Text = "Please select atleast one record";
            lblmsg.ForeColor = Color.Red;
            lblmsg.BorderColor = Color.Red;
            lblmsg.Visible = true;
            return;
        }

    }
    protected void btndelete_Click(object sender, EventArgs e)
    {

        lblmsg.Text = "";
        String masterid = string.Empty;

        foreach (GridViewRow grow in grdcontent.Rows)
        {

            CheckBox chk = (CheckBox)grow.FindControl("chkCtrl");
            if (chk.Checked == true)
            {
                masterid += grow.Cells[1].Text;
                masterid += ",";

            }

        }
        if (masterid != "")
        {
            masterid = masterid.TrimEnd(',');
            dttemp = FunctionClassObj.GetData("WITH CTE AS( select ROW_NUMBER() OVER(PARTITION BY master_id order by log_id desc)LogNo,master_id,srno,phone_no,campaign_id from process_2_log where master_id in (" + NumericIdList(masterid) + ")  ) Select * from CTE where logNo=1");
            try
            {
                for (int ii = 0; ii < dttemp.Rows.Count; ii++)
                {
                    // Works the same way as dispatch, but records 'Reject order', which likewise
                    // removes the row from the grid unless the dashboard flag keeps it.
                    FunctionClassObj.ExecuteCommand("insert into process_2_log (master_id,srno,phone_no,campaign_id,start_time,end_time,callstatus) values('" + SqlText(dttemp.Rows[ii]["Master_Id"]) + "','" + SqlText(dttemp.Rows[ii]["srno"]) + "','" + SqlText(dttemp.Rows[ii]["phone_no"]) + "','" + SqlText(dttemp.Rows[ii]["campaign_id"]) + "',getdate(),getdate(),'Reject order')");
                }
                lblmsg.Text = "Update Succesfully";
                lblmsg.ForeColor = Color.Green;
                lblmsg.Visible = true;

                BindData();
            }
            catch (Exception eee)
            {
                lblmsg.Text = eee.Message;
                lblmsg.ForeColor = Color.Red;
                return;
            }

        }
        else
        {
            lblmsg.Text = "Please select atleast one record";
            lblmsg.ForeColor = Color.Red;
            lblmsg.BorderColor = Color.Red;
            lblmsg.Visible = true;
            return;
        }
    }
   
    
    protected void grdcontent_RowCreated(object sender, GridViewRowEventArgs e)
    {
        
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            
            // Limiting this to Normal and Alternate row states means a row in any other state,
            // such as edit or selected, gets no client handler.
            if ((e.Row.RowState == DataControlRowState.Normal) || (e.Row.RowState == DataControlRowState.Alternate))
            {
                CheckBox chkBxItem = (CheckBox)e.Row.Cells[1].FindControl("chkCtrl");
                CheckBox chkBxHeader = (CheckBox)this.grdcontent.HeaderRow.FindControl("CheckBox_Header");
                // Each row checkbox passes the header checkbox's client id to the page's
                // ChildClick script, so the script can find the header checkbox from a row click.
                chkBxItem.Attributes["onclick"] = String.Format("javascript:ChildClick(this,'{0}');", chkBxHeader.ClientID);

            }
            
        }
    }
    
}
