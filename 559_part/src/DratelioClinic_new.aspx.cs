/*
 * Lists orders whose status is 'Confirm order' in a grid and lets the user act on the rows they
 * check. The two print buttons build comma-separated lists of master ids and quoted order ids from
 * the checked rows. One passes them through session and the other through the query string. The
 * update and delete buttons write a 'Dispatch order' or 'Reject order' log row for each checked
 * order and set its status, then rebind the grid. Every handler reads the master id from cell 1
 * and the order id from cell 19, so all of them depend on the grid's column order.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Admin_DratelioClinic_new : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Binding only on the first request keeps the posted checkbox states in the grid rows;
        // rebinding on every postback would clear the checks before the click handlers read them.
        if (!IsPostBack)
        {
            BindData();
        }
    }
    void BindData()
    {
        // The join to Last_Confirm_order keeps only the highest-id 'Confirm order' log row per
        // order, so an order confirmed twice appears once with its latest confirmation date. If
        // the grid puts the checkbox column first and then these columns in order, masterid lands
        // in cell 1 and order_id in cell 19.
        dtMain = FunctionClassObj.GetData("select process_2_master.master_id [masterid],thane,Address,Name,CO_SO_Ms[C/O or S/O],House_No_Ward_No_Gali_No_Mohalla[House No:], Landmark_Near[Landmark], Village, Post, District, state, pincode, Process_2_Master.Phone_No, package_order.package_name, package_order.amount, package_order.status, order_dt[Booking Date], Confirm_order.modify_status_date[Confirmation Date], package_order.order_id,Master_Remarks from process_2_master join package_order on process_2_master.Master_Id = package_order.master_id  join (select id,order_id, status, modify_status_date, master_id from package_log where status = 'Confirm order')  Confirm_order on Confirm_order.order_id = package_order.order_id  join (select max(id)last_id, order_id from package_log where status = 'Confirm order' Group by  order_id)Last_Confirm_order	on Last_Confirm_order.last_id= Confirm_order.id where package_order.status = 'Confirm order'");
        grdcontent.DataSource = dtMain;
        grdcontent.DataBind();
    }
    protected void btnprint_Click(object sender, EventArgs e)
    {
        lblmsg.Text = "";
        // The session keys are cleared first so that a click with nothing selected leaves no
        // earlier selection behind for the print page.
        Session["str_masterid"] = null;
        Session["str_orderid"] = null;
       
        string str_m = string.Empty;
        string str_ord = string.Empty;

        CheckBox cb;
        foreach (GridViewRow row in grdcontent.Rows)
        {
            cb = (CheckBox)row.FindControl("chkCtrl");
            if (cb.Checked)
            {
                
                    str_m += row.Cells[1].Text; //Use For Master Id
                    // Order ids are wrapped in single quotes and master ids are not. For example,
                    // checked rows 5/A1 and 7/B2 give "5,7" and "'A1','B2'" once the trailing
                    // commas are trimmed.
                    str_ord += "'" + row.Cells[19].Text + "'";   //Use For Order Id

                    str_m += ",";
                    str_ord += ","; 
            }
        }

        if (str_m != "" && str_ord != "")
        {
            // Each row appends a comma after its value, so one trailing separator always has to be
            // removed.
            str_m = str_m.TrimEnd(',');
            str_ord = str_ord.TrimEnd(',');
       
            
            Session["str_masterid"] = str_m;
            Session["str_orderid"] = str_ord;

            // The print page gets the selection only through the two session keys set just above.
            Response.Redirect("ViewPrint_new.aspx");
        }
        else
        {
            lblmsg.Text = "Please select any checkbox";
            lblmsg.ForeColor = System.Drawing.Color.Red;
            lblmsg.BorderColor = System.Drawing.Color.Red;
            lblmsg.Visible = true;
        }
    }
    protected void btnprint2_Click(object sender, EventArgs e)
    {
        // Nothing is collected unless the spaces box has text; otherwise ValidateData has already
        // shown its message.
        if (ValidateData())
        {
            lblmsg.Text = "";
            
            string str_m = string.Empty;
            string str_ord = string.Empty;

            CheckBox cb;
            foreach (GridViewRow row in grdcontent.Rows)
            {
                cb = (CheckBox)row.FindControl("chkCtrl");
                if (cb.Checked)
                {
                    str_m += row.Cells[1].Text; //MASTER ID
                    str_ord += "'" + row.Cells[19].Text + "'";      //ORDER ID

                    if (str_m != "")
                    {
                        str_m += ",";
                    }
                    str_ord += ",";
                }
            }

            if (str_m != "" && str_ord != "")
            {
                str_m = str_m.TrimEnd(',');
                str_ord = str_ord.TrimEnd(',');
                
                // The id lists and the spaces text go into the query string as they are, with no
                // URL encoding.
                Response.Redirect("ViewPrint1_new.aspx?master_id=" + str_m + "& space =" + txtspace.Text + " &Order_id=" + str_ord + "");
            }
            else
            {
                lblmsg.Text = "Please select any checkbox";
                lblmsg.ForeColor = System.Drawing.Color.Red;
                lblmsg.BorderColor = System.Drawing.Color.Red;
                lblmsg.Visible = true;
            }
        }
    }
    /// <summary>
    /// Only checks that the spaces box is non-empty; any text, numeric or not, passes. On failure
    /// it focuses the box and shows the message.
    /// </summary>
    protected bool ValidateData()
    {
        bool b = true;
        if (txtspace.Text == "")
        {
            txtspace.Focus();
            lblmsg.Visible = true;
            lblmsg.ForeColor = System.Drawing.Color.Red;
            lblmsg.Text = "Enter no. of spaces ";
            b = false;
        }
        return b;
    }
    protected void btnupdate_Click(object sender, EventArgs e)
    {
        lblmsg.Text = "";

        bool selected = false;
        foreach (GridViewRow r in grdcontent.Rows)
        {
            if (r.RowType == DataControlRowType.DataRow)
            {
                // Each checked data row is handled on its own, so one failing row does not stop
                // the rows after it.
                CheckBox chkdel = (CheckBox)r.Cells[0].FindControl("chkCtrl");

                if (chkdel.Checked == true)
                {
                    selected = true;
                    try
                    {
                        string str_m = r.Cells[1].Text; //Master id for update
                        string str_ord = r.Cells[19].Text; //Order id for update
                        // The order is read again with its status required to still be 'Confirm
                        // order'. If it no longer matches, dt has no rows, dt.Rows[0] throws, and
                        // the catch below shows the error.
                        DataTable dt = FunctionClassObj.GetData("select process_2_master.master_id [masterid],Name,Post,District,state,pincode,package_order.package_name,package_order.status,order_dt [Booking Date],order_id  from process_2_master join package_order on process_2_master.Master_Id = package_order.master_id where status ='Confirm order' and process_2_master.master_id='" + SqlValue(str_m) + "' and order_id='" + SqlValue(str_ord) + "'");
                        // The log row is inserted before the status change. The two commands run
                        // separately, one after the other.
                        FunctionClassObj.ExecuteCommand("INSERT INTO package_log(master_id,order_id,status,modify_status_date)VALUES('" + SqlValue(dt.Rows[0]["masterid"]) + "','" + SqlValue(dt.Rows[0]["order_id"]) + "','Dispatch order',GETDATE())");
                        FunctionClassObj.ExecuteCommand("UPDATE package_order SET status='Dispatch order' WHERE master_id='" + SqlValue(dt.Rows[0]["masterid"]) + "' AND order_id='" + SqlValue(dt.Rows[0]["order_id"]) + "'");

                        lblmsg.Text = "Update Succesfully";
                        lblmsg.ForeColor = System.Drawing.Color.Green;
                        lblmsg.Visible = true;
                        // The grid is rebound after each successful row so that the order, now
                        // dispatched, drops out of the 'Confirm order' list.
                        BindData();
                    }
                    catch (Exception ex)
                    {
                        // A later successful row overwrites this error text with the success
                        // message, so only the last row's outcome stays visible.
                        lblmsg.Text = ex.Message;
                        lblmsg.ForeColor = System.Drawing.Color.Red;
                    }
                }
            }
        }

        // This message appears only when no checkbox was checked at all; an error on a checked row
        // does not trigger it.
        if (!selected)
        {
            lblmsg.Text = "Please select atleast one record";
            lblmsg.ForeColor = System.Drawing.Color.Red;
            lblmsg.BorderColor = System.Drawing.Color.Red;
            lblmsg.Visible = true;
        }
    }
    protected void btndelete_Click(object sender, EventArgs e)
    {
        lblmsg.Text = "";
       
        bool selected = false;
        foreach (GridViewRow r in grdcontent.Rows)
        {
            if (r.RowType == DataControlRowType.DataRow)
            {
                CheckBox chkdel = (CheckBox)r.Cells[0].FindControl("chkCtrl");

                if (chkdel.Checked == true)
                {
                    selected = true;
                    try
                    {
                        string str_m = r.Cells[1].Text; //Master id for update
                        string str_ord = r.Cells[19].Text; //Order id for update
                        // The same flow as dispatch, with a wider select. The row must still be
                        // 'Confirm order' or dt.Rows[0] throws into the catch.
                        DataTable dt = FunctionClassObj.GetData("select process_2_master.master_id [masterid],thane,Address,Name,CO_SO_Ms[C/O or S/O],House_No_Ward_No_Gali_No_Mohalla[House No:],Landmark_Near[Landmark],Village,Post,District,state,pincode,Process_2_Master.Phone_No,package_name,amount,status,order_dt [Booking Date],order_id  from process_2_master join package_order on process_2_master.Master_Id = package_order.master_id where status ='Confirm order' and process_2_master.master_id='" + SqlValue(str_m) + "' and order_id='" + SqlValue(str_ord) + "'");
                        // Rejection is logged with the current server time before the order's
                        // status changes.
                        FunctionClassObj.ExecuteCommand("INSERT INTO package_log(master_id,order_id,status,modify_status_date)VALUES('" + SqlValue(dt.Rows[0]["masterid"]) + "','" + SqlValue(dt.Rows[0]["order_id"]) + "','Reject order',GETDATE())");
                        FunctionClassObj.ExecuteCommand("UPDATE package_order SET status='Reject order' WHERE master_id='" + SqlValue(dt.Rows[0]["masterid"]) + "' AND order_id='" + SqlValue(dt.Rows[0]["order_id"]) + "'");

                        lblmsg.Text = "Update Succesfully";
                        lblmsg.ForeColor = System.Drawing.Color.Green;
                        lblmsg.Visible = true;
                        BindData();
                    }
                    catch (Exception ex)
                    {
                        lblmsg.Text = ex.Message;
                        lblmsg.ForeColor = System.Drawing.Color.Red;
                    }
                }
            }
        }

        if (!selected)
        {
            lblmsg.Text = "Please select atleast one record";
            lblmsg.ForeColor = System.Drawing.Color.Red;
            lblmsg.BorderColor = System.Drawing.Color.Red;
            lblmsg.Visible = true;
        }
    }
    /// <summary>
    /// Convert.ToString turns null and DBNull into an empty string, and each single quote is
    /// doubled. For example, O'Neil becomes O''Neil, so the value stays inside the quoted SQL
    /// literal it is placed in.
    /// </summary>
    static string SqlValue(object value)
    {
        return Convert.ToString(value).Replace("'", "''");
    }
    protected void grdcontent_RowCreated(object sender, GridViewRowEventArgs e)
    {

        // Runs as each grid row is created. Only data rows in the Normal or Alternate state get
        // the script.
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            if (e.Row.RowState == DataControlRowState.Normal || e.Row.RowState == DataControlRowState.Alternate)
            {
                CheckBox chkAll = (CheckBox)e.Row.Cells[1].FindControl("chkCtrl");
                CheckBox chkheader = (CheckBox)grdcontent.HeaderRow.FindControl("CheckBox_Header");
                // Each row checkbox's click calls the client ChildClick function with the header
                // checkbox's client id, so page script can keep the header in step with the rows.
                chkAll.Attributes["onclick"] = string.Format("javascript:ChildClick(this,'{0}');", chkheader.ClientID);
            }
        }
    }
}
