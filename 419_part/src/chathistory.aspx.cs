/*
 * A search page for chat history. A click on search builds a SQL filter from the optional date
 * range, email and phone fields. It then queries the session's process Master, Log and Omni
 * tables, where each row is one message of a call. The outer repeater shows one row per call, and
 * each row's inner repeater shows that call's messages in date order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class ChatHistory : System.Web.UI.Page
{

    FunciotnClass FunctionClassObj = new FunciotnClass();

    /// <summary>
    /// Holds the last search result. rptmain_ItemDataBound reads it while DataBind runs in the same
    /// request, so it must be filled before rptmain is bound.
    /// </summary>
    DataTable dt = new DataTable();

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Each clause starts with " AND " so that it can follow the fixed "WHERE 1=1". An empty
        // filter returns all rows.
        string filter = "";

        // With both dates set, the range runs from 00:00 of the from-date to 23:59 of the to-date.
        // One date alone gives an open-ended bound.
        if (txtFromDate.Text != "" && txtToDate.Text != "")
        {
            filter = filter + " AND Start_time>='" + FunctionClassObj.DateToMDY(txtFromDate.Text).Replace("'", "") + " 00:00' AND Start_time<='" + FunctionClassObj.DateToMDY(txtToDate.Text).Replace("'", "") + " 23:59'";
        }
        else if (txtFromDate.Text != "")
        {
            filter = filter + " AND Start_time>='" + FunctionClassObj.DateToMDY(txtFromDate.Text).Replace("'", "") + " 00:00'";
        }
        else if (txtToDate.Text != "")
        {
            filter = filter + " AND Start_time<='" + FunctionClassObj.DateToMDY(txtToDate.Text).Replace("'", "") + " 23:59'";
        }

        if (email_id.Text != "")
        {
            filter = filter + " AND SAN_Email_Id='" + email_id.Text.Trim().Replace("'", "") + "'";
        }

        if (phone_no.Text != "")
        {
            filter = filter + " AND PM.phone_no='" + phone_no.Text.Trim().Replace("'", "") + "'";
        }

        // CallType becomes icon class names. For example, 'CHAT' gives 'comments cOrange', and any
        // unmatched type gives 'headphones cPink'.
        dt = FunctionClassObj.GetData("select log_id,SAN_Caller_Name,PM.Phone_No,Remarks,CONVERT(VARCHAR,Start_Time,101)+' '+CONVERT(VARCHAR,Start_Time,108)Start_Time,CallStatus,CASE WHEN CallType='FB CHAT' THEN 'facebook-square cBlue' WHEN CallType='CHAT' THEN 'comments cOrange' WHEN CallType='twitter' THEN 'twitter cTwitter' WHEN CallType='whatsapp' THEN 'whatsapp cwhatsapp' ELSE 'headphones cPink' END CallType,PL.Agent_Name,PO.Log_Date,PO.SendBy,PO.msg from Process_" + Session["PID"] + "_Master PM JOIN Process_" + Session["PID"] + "_Log PL ON PM.Master_Id=PL.Master_Id JOIN Process_" + Session["PID"] + "_Omni PO ON PO.logid=PL.Log_Id WHERE 1=1 " + filter + " ORDER BY logid desc", FunctionClassObj.StringToBoolean(Session["EnableEncryption"]));


        // The distinct projection collapses the per-message rows, so each call appears only once.
        rptmain.DataSource = dt.DefaultView.ToTable(true, new string[] { "log_id", "SAN_Caller_Name", "Phone_No", "Remarks", "Start_Time", "CallStatus", "CallType", "Agent_Name" });
        rptmain.DataBind();
    }


    public void DisplayMessageSuccess(string msg)
    {
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Alert", "ToastAlertMessage('success','" + msg + "');", true);

    }

    protected void rptmain_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        Repeater rptInner = (Repeater)e.Item.FindControl("rptInner");
        Label logid = (Label)e.Item.FindControl("logid");
        // Selects this call's message rows by the log_id shown in the item's label.
        DataTable filteredTable = FunctionClassObj.FilterRecords(dt, "log_id=" + logid.Text);
        filteredTable.DefaultView.Sort = "Log_Date";
        rptInner.DataSource = filteredTable.DefaultView.ToTable();
        rptInner.DataBind();
    }
}
