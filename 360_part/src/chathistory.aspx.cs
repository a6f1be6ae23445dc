/*
 * Lets a user pick a process they may report on, filter its chat, Facebook, Twitter and WhatsApp
 * interactions by date, email and phone, and then either show them on the page or download them.
 * Both buttons call GetData, which builds extra WHERE clauses and queries three tables whose names
 * include the process id. A search stores one row per message in the field dt and binds the
 * distinct interactions to the outer repeater. Each outer item then filters dt for its own
 * messages. An export renders a GridView that is not on the page and writes its HTML to the
 * response.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;


public partial class ChatHistory : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();

    /// <summary>
    /// Page Load event
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            // Lists only open processes that have an OMNI_Setup row and where this user has
            // View_Report rights. DISTINCT removes the duplicates that the joins would produce.
            FunctionClassObj.BindDropDown(ref ddlProcess, "SELECT DISTINCT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id JOIN OMNI_Setup ON OMNI_Setup.PID=Process.Pid WHERE User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "' AND View_Report = 'True' AND IsClosed = 0 ORDER BY Process_Name");
        }
        // Makes the export button do a full postback, so its file response is not handled as an
        // asynchronous partial update.
        ScriptManager.GetCurrent(this).RegisterPostBackControl(btnToExcel);
    }

    /// <summary>
    /// Allows the grid to be rendered outside the server form during export
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
    }

    /// <summary>
    /// Search Click event
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        GetData("Search");
    }
    /// <summary>
    /// Reapteter item databound
    /// </summary>
    protected void rptmain_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        Repeater Rpt1 = (Repeater)e.Item.FindControl("rptInner");

        Label lbl = (Label)e.Item.FindControl("logid");
        // The hidden label holds the interaction's log id, so a label reading 57 filters dt with
        // "log_id=57". This works only because GetData filled dt earlier in this request, before
        // rptmain.DataBind raised this event.
        DataTable dtFlit = FunctionClassObj.FilterRecords(dt, "log_id=" + lbl.Text);

        //Sorting here
        dtFlit.DefaultView.Sort = "Log_Date";

        // The query orders rows by logid descending, so the sort on Log_Date is what puts each
        // conversation's messages in time order.
        Rpt1.DataSource = dtFlit.DefaultView.ToTable();
        Rpt1.DataBind();
    }
    /// <summary>
    /// To Excel Click Event
    /// </summary>
    protected void btnToExcel_Click(object sender, EventArgs e)
    {
        GetData("Excel");
    }

    /// <summary>
    /// Starts empty on every request and is filled only by GetData.
    /// </summary>
    private DataTable dt = new DataTable();

    /// <summary>
    /// Get Data
    /// </summary>
    public void GetData(String sDataType)
    {
        string processId = ddlProcess.SelectedValue ?? "";
        // The id becomes part of the table names, for example 12 gives Process_12_Master. An empty
        // or non-numeric selection returns before any query or bind.
        if (processId == "" || !processId.All(char.IsDigit))
        {
            return;
        }
        string strCondition = "";
        if (txtFromDate.Text != "" && txtToDate.Text != "")
        {
            // With both dates, the range runs from 00:00 on the From day to 23:59 on the To day.
            // Each date passes through DateToMDY before the time is appended.
            strCondition = strCondition + " AND Start_time>='" + FunctionClassObj.DateToMDY(txtFromDate.Text).Replace("'", "''") + " 00:00' AND Start_time<='" + FunctionClassObj.DateToMDY(txtToDate.Text).Replace("'", "''") + " 23:59'";
        }
        else if (txtFromDate.Text != "")
        {
            strCondition = strCondition + " AND Start_time>='" + FunctionClassObj.DateToMDY(txtFromDate.Text).Replace("'", "''") + " 00:00'";
        }
        else if (txtToDate.Text != "")
        {
            // With only a To date the bound is 23:59 on that day, the same as when both dates
            // are given.
            strCondition = strCondition + " AND Start_time<='" + FunctionClassObj.DateToMDY(txtToDate.Text).Replace("'", "''") + " 23:59'";
        }
        if (email_id.Text != "")
        {
            strCondition = strCondition + " AND SAN_Email_Id='" + email_id.Text.Trim().Replace("'", "''") + "'";
        }
        if (phone_no.Text != "")
        {
            strCondition = strCondition + " AND PM.phone_no='" + phone_no.Text.Trim().Replace("'", "''") + "'";
        }        
        if (sDataType == "Excel")
        {
            // Export rows have readable channel names and no log_id. There is one row per message,
            // so the caller fields repeat on each row.
            dt = FunctionClassObj.GetData("select SAN_Caller_Name,PM.Phone_No,Remarks,CONVERT(VARCHAR,Start_Time,101)+' '+CONVERT(VARCHAR,Start_Time,108)Start_Time,CallStatus,"
                + "CASE WHEN CallType='FB CHAT' THEN 'facebook' WHEN CallType='CHAT' THEN 'Chat' WHEN CallType='twitter' THEN 'twitter' WHEN CallType='whatsapp' THEN 'whatsapp' ELSE 'Phone' END CallType"
                + ",PL.Agent_Name,PO.Log_Date,PO.SendBy,PO.msg from Process_"+ processId +"_Master PM JOIN Process_"+ processId +"_Log PL ON PM.Master_Id=PL.Master_Id JOIN Process_"+ processId +"_Omni PO ON PO.logid=PL.Log_Id WHERE CallType IN('CHAT','FB CHAT','twitter','whatsapp')" + strCondition + " ORDER BY logid desc");
            GridView GridView1 = new GridView();            
            GridView1.DataSource = dt;
            GridView1.DataBind();
            ExportData(GridView1, "ChatHistory.xls", "Excel");
        }
        else
        {            
            // Instead of names, the channel maps to paired strings such as 'comments cOrange' for
            // the page's markup.
            dt = FunctionClassObj.GetData("select log_id,SAN_Caller_Name,PM.Phone_No,Remarks,CONVERT(VARCHAR,Start_Time,101)+' '+CONVERT(VARCHAR,Start_Time,108)Start_Time,CallStatus,"
                + "CASE WHEN CallType='FB CHAT' THEN 'facebook-square cBlue' WHEN CallType='CHAT' THEN 'comments cOrange' WHEN CallType='twitter' THEN 'twitter cTwitter' WHEN CallType='whatsapp' THEN 'whatsapp cwhatsapp' ELSE 'headphones cPink' END CallType"
                + ",PL.Agent_Name,PO.Log_Date,PO.SendBy,PO.msg from Process_"+ processId +"_Master PM JOIN Process_"+ processId +"_Log PL ON PM.Master_Id=PL.Master_Id JOIN Process_"+ processId +"_Omni PO ON PO.logid=PL.Log_Id WHERE CallType IN('CHAT','FB CHAT','twitter','whatsapp')" + strCondition + " ORDER BY logid desc");
            // Distinct over the eight interaction columns collapses the per-message rows to one
            // outer item per log. The inner repeater then shows the message columns.
            rptmain.DataSource = dt.DefaultView.ToTable(true, "log_id", "SAN_Caller_Name", "Phone_No", "Remarks", "Start_Time", "CallStatus", "CallType", "Agent_Name");
            rptmain.DataBind();
        }
    }
    /// <summary>
    /// Export Data
    /// </summary>
    public void ExportData(GridView gridViewToExport, string fileName, string fileFormat)
    {
        try
        {
            var stringWrite = new System.IO.StringWriter();
            var htmlWrite = new HtmlTextWriter(stringWrite);
            var strBuilder = new System.Text.StringBuilder();
            // Clearing first discards page output already buffered, so the download holds only the
            // grid HTML.
            Response.Clear();
            Response.AddHeader("content-disposition", "attachment;filename=" + fileName);
            Response.Charset = "";
            Page.EnableViewState = false;
            Response.ContentType = "application/vnd.xls";
            gridViewToExport.RenderControl(htmlWrite);

            Response.Write(stringWrite.ToString());
            // Ends the request so no page markup follows the grid. It does this by raising
            // ThreadAbortException, which reaches the catch below.
            Response.End();
        }
        catch (Exception)
        {
        }
    }

}
