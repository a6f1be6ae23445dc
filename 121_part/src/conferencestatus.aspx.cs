/*
 * Shows active conference participants in a grid, grouped under one header row per room, for a
 * session that has a CampaignId. Page_Load builds the MeetMe query and adds an ORDER BY taken from
 * the sort column kept in ViewState. BindDataGrid then fetches the rows through FunctionClassObj
 * and binds them, or shows one message row.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;


public partial class ConferenceStatus : System.Web.UI.Page
{
    /// <summary>
    /// Duration adds the seconds since START_TIME to midnight and formats them with style 108 as
    /// hh:mm:ss, so 3725 seconds shows 01:02:05 and 90000 seconds wraps to 01:00:00.
    /// </summary>
    const string ConferenceQuery = "SELECT 'RoomNo - ' + ROOM_NO ROOM_NO,POSITION,Conference.CALLER_ID,CHANNEL,CONVERT(char(10),DateAdd(ss,DateDiff(ss,START_TIME,Getdate()),'00:00:00'),108) Duration  FROM MeetMe Conference";

    FunciotnClass FunctionClassObj = new FunciotnClass();
    DataTable dtTemp = new DataTable();
    string IsAgentAutoLogOut = System.Configuration.ConfigurationManager.AppSettings["IsAgentAutoLogOut"].ToString();
    int count = new int();


    protected void Page_Load(object sender, EventArgs e)
    {
        GridViewHelper helper = new GridViewHelper(this.GVAgent);
        // Every ORDER BY below starts with ROOM_NO, so each room's rows sit together under its
        // group header.
        helper.RegisterGroup("ROOM_NO", true, true);
        helper.GroupHeader += new GroupEvent(helper_GroupHeader);

        if (Session["CampaignId"] != null)
        {
           

            if (!IsPostBack)
            {
                sqlQuery.Value = ConferenceQuery;
            }

            if (ViewState["OrderBy"] == null)
            {
                BindDataGrid(ConferenceQuery + " ORDER BY ROOM_NO,POSITION");
            }
            else
            {
                string orderBy = System.Convert.ToString(ViewState["OrderBy"]);
                // Only a single name of letters, digits, underscores or dots, optionally followed
                // by ASC or DESC, is appended; anything else falls back to POSITION.
                if (Regex.IsMatch(orderBy, @"^[A-Za-z0-9_.]+( (ASC|DESC))?$", RegexOptions.IgnoreCase))
                {
                    BindDataGrid(ConferenceQuery + " ORDER BY ROOM_NO," + orderBy);
                }
                else
                {
                    BindDataGrid(ConferenceQuery + " ORDER BY ROOM_NO,POSITION");
                }
            }

        }
        else
        {
            // Without a campaign in session the browser window is closed and the title is left
            // unset.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
            return;
        }

        if (Request.QueryString["Process"] != null)
        {
            this.Title = Server.HtmlEncode(Request.QueryString["Process"].ToString()) + " : Conference " + "Status";
        }

    }

    void helper_GroupHeader(string groupName, object[] values, GridViewRow row)
    {
        if (groupName == "ROOM_NO")
        {
            row.BackColor = System.Drawing.Color.FromArgb(65, 145, 169);
            row.Cells[0].ForeColor = System.Drawing.Color.White;
            row.Cells[0].Font.Size = 12;
            row.Cells[0].Font.Name = "Verdana";
            row.Cells[0].Text = row.Cells[0].Text;
        }
    }




    protected void Timer1_Tick(object sender, EventArgs e)
    {

    }
    protected void GVAgent_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        switch (e.Row.RowType)
        {
            case DataControlRowType.DataRow:
                break;
            default:
                break;
        }


    }
    protected void GVAgent_Sorting(object sender, GridViewSortEventArgs e)
    {

        // Page_Load runs before this event, so the new order takes effect on the following
        // postback, not the current one.
        ViewState["OrderBy"] = e.SortExpression;


    }
    public void BindDataGrid(string sqlString)
    {
        dtTemp = FunctionClassObj.GetData(sqlString);

        if (dtTemp.Rows.Count > 0)
        {
            GVAgent.DataSource = dtTemp;
            GVAgent.DataBind();
        }
        else
        {
            // With no rows, one blank row is bound so the grid renders, then its cells are
            // replaced by one cell spanning all columns that holds the message.
            dtTemp.Rows.Add(dtTemp.NewRow());
            GVAgent.DataSource = dtTemp;
            GVAgent.DataBind();
            int TotalColumns = GVAgent.Rows[0].Cells.Count;
            GVAgent.Rows[0].Cells.Clear();
            GVAgent.Rows[0].Cells.Add(new TableCell());
            GVAgent.Rows[0].Cells[0].ColumnSpan = TotalColumns;
            GVAgent.Rows[0].Cells[0].Text = "Currently No Active Conference found.";
        }
    }
}
