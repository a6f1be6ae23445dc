/*
 * Shows a lead summary and a lead list for the campaign in session, and lets an agent queue a
 * phone number to dial. On first load the report's first row is pivoted into name/value rows,
 * which feed nested repeaters, and the grid lists Pending leads. Clicking a status link reloads
 * the grid for that status and calls a client highlight script. DialNumber writes the number to
 * the session's extension only when its CRM state reads idle.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Services;
public partial class EvvatraLead : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Filled only on the first, non-postback load, before rowRepeater binds, so the ItemDataBound
    /// handler can read it during that bind.
    /// </summary>
    DataTable dtLead = new DataTable();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack == false)
        {
            if (Session["PID"] == null) Session["PID"] = "53";
            if (Session["Extention_No"] == null) Session["Extention_No"] = "137";

            dtLead = GetDataPivot(FunctionClassObj.GetData("exec SAN_LEADS_REPORT " + Session["PID"].ToString() + "," + Session["CampaignId"].ToString()));
            rowRepeater.DataSource = dtLead;
            rowRepeater.DataBind();
            gvData.DataSource = FunctionClassObj.GetData("SAN_get_all_leads_details " + Session["PID"].ToString() + "," + Session["CampaignId"].ToString() + ",'Pending'");
            gvData.DataBind();
        }
    }
    protected void rowRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.Header)
        {
            Repeater headerRepeater = (Repeater)e.Item.FindControl("headerRepeater");
            headerRepeater.DataSource = dtLead;
            headerRepeater.DataBind();
        }
        else if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
        {
            Repeater columnRepeater = (Repeater)e.Item.FindControl("columnRepeater");
            DataTable dtRowItem = new DataTable();
            // Clone copies the ColName/ColVal schema without rows, so each item's inner repeater
            // gets exactly one row.
            dtRowItem = dtLead.Clone();
            DataRow row1 = dtRowItem.NewRow();
            row1["ColVal"] = dtLead.Rows[e.Item.ItemIndex]["ColVal"].ToString();
            row1["ColName"] = dtLead.Rows[e.Item.ItemIndex]["ColName"].ToString();
            dtRowItem.Rows.Add(row1);
            columnRepeater.DataSource = dtRowItem;
            columnRepeater.DataBind();
        }
    }

    /// <summary>
    /// Turns the first row into one row per column: columns Pending=5, Closed=2 give rows
    /// (Pending,"5") and (Closed,"2"); an input with no rows throws on Rows[0].
    /// </summary>
    public DataTable GetDataPivot(DataTable dt)
    {
        DataTable tbl1 = new DataTable();
        tbl1.Columns.Add("ColName", typeof(string));
        tbl1.Columns.Add("ColVal", typeof(string));
        for (int i = 0; i < dt.Columns.Count; i++)
        {
            DataRow row1 = tbl1.NewRow();
            row1["ColName"] = dt.Columns[i].ColumnName;
            row1["ColVal"] = dt.Rows[0][i].ToString();
            tbl1.Rows.Add(row1);
        }
        return tbl1;
    }
    protected void txtLocation_Click(object sender, EventArgs e)
    {
        LinkButton lnkTemp = (LinkButton)sender;
        // Doubling single quotes lets the status sit inside the quoted SQL literal below.
        string status = (lnkTemp.CommandArgument ?? "").Replace("'", "''");
        gvData.DataSource = FunctionClassObj.GetData("SAN_get_all_leads_details " + Session["PID"].ToString() + "," + Session["CampaignId"].ToString() + ",'" + status + "'");
        gvData.DataBind();
        // Spaces are stripped to build the element id, so "Follow Up" targets "SANFollowUp".
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), lnkTemp.CommandArgument, "ChangeBackground('SAN" + lnkTemp.CommandArgument.Replace(" ", "") + "')", true);
    }
    [WebMethod(EnableSession = true)]
    public static string DialNumber(string PhoneNo)
    {
        FunciotnClass Fc = new FunciotnClass();

        string StrState = Fc.ExecuteScalarString("Select Crm_State FROM Admin_Extention_Master WHERE Extention_No='" + HttpContext.Current.Session["Extention_No"] + "'");
        // The comparison ignores case, so "Idle" also allows a dial.
        if ((StrState.ToLower() == "idle") && (StrState != ""))
        {
            string safePhoneNo = (PhoneNo ?? "").Replace("'", "''");
            Fc.ExecuteCommand("update Admin_Extention_Master set API_NO='" + safePhoneNo + "',State='Manual' where Extention_No='" + HttpContext.Current.Session["Extention_No"] + "'");
            return "Dial Successfully";
        }
        else
        {
            // An empty state is reported as "you are logged off"; any other, such as Busy, as "you
            // are on Busy".
            if (StrState == "")
            {
                StrState = "logged off";
            }
            else
            {
                StrState = "on " + StrState;
            }
            return "you are " + StrState;
        }
    }
    protected void Page_Unload(object sender, EventArgs e)
    {
    }
}
