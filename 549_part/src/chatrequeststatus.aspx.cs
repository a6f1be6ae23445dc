/*
 * An ASP.NET page that shows chat requests younger than 900 seconds in a grid, colours each row by
 * how long it has waited or run, and lets an agent accept a request through the grid's delete
 * command. Every load binds the grid through BindDataGrid, which fills dtTemp.
 * GVAgent_RowDataBound then reads dtTemp by row index, so it relies on dtTemp holding the rows
 * being bound. Accepting a request updates Chat_Request, seeds Chat_Room and opens the agent chat
 * window from client script.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;

public class ChatRequestStatus : System.Web.UI.Page
{
    protected System.Web.UI.HtmlControls.HtmlHead Head1;
    protected ScriptManager ScriptManager1;
    protected GridView GVAgent;
    protected HiddenField sqlQuery;
    protected Timer Timer1;
    protected UpdatePanel UpdatePanel1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    FunciotnClass FunctionClassObj = new FunciotnClass();
    DataTable dtTemp = new DataTable();

    /// <summary>
    /// Elapsed seconds count from acceptance, or from the request if it is not yet accepted; style
    /// 108 turns them into hh:mm:ss by adding them to midnight, e.g. 125 seconds gives Duration
    /// "00:02:05" and Duration1 125.
    /// </summary>
    private const string ChatRequestQuery = "SELECT ROW_NUMBER() OVER (ORDER BY Request_Time DESC) SrNo,Request_Id,Request_Name,Request_Email_Id,Request_Message,Requested_Accpted,Requested_Accpted_By,CONVERT(char(10),DateAdd(ss,CASE WHEN Requested_Accpted_Time IS NOT NULL THEN DATEDIFF(SS,Requested_Accpted_Time,GETDATE()) ELSE DATEDIFF(SS,Request_Time,GETDATE()) END,'00:00:00'),108) Duration, CASE WHEN Requested_Accpted_Time IS NOT NULL THEN DATEDIFF(SS,Requested_Accpted_Time,GETDATE()) ELSE DATEDIFF(SS,Request_Time,GETDATE()) END Duration1 FROM Chat_Request WHERE (CASE WHEN Requested_Accpted_Time IS NOT NULL THEN DATEDIFF(SS,Requested_Accpted_Time,GETDATE()) ELSE DATEDIFF(SS,Request_Time,GETDATE()) END) < 900";

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            sqlQuery.Value = ChatRequestQuery;
        }
        // Binding runs on postbacks as well, so a Timer1 postback refreshes the durations here
        // even though its tick handler is empty.
        BindDataGrid(ChatRequestQuery);
    }

    protected void Timer1_Tick(object sender, EventArgs e)
    {

    }

    protected void GVAgent_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Bands are under 300 seconds green, 300–599 orange-red, 600–7199 pink, and anything
            // else crimson; for example, Duration1 450 gives OrangeRed.
            if (FunctionClassObj.StringToInt(dtTemp.Rows[e.Row.RowIndex]["Duration1"].ToString()) < 300)
            {
                e.Row.BackColor = Color.PaleGreen;
            }
            else if (FunctionClassObj.StringToInt(dtTemp.Rows[e.Row.RowIndex]["Duration1"].ToString()) < 600)
            {
                e.Row.BackColor = Color.OrangeRed;
            }
            else if (FunctionClassObj.StringToInt(dtTemp.Rows[e.Row.RowIndex]["Duration1"].ToString()) < 7200)
            {
                e.Row.BackColor = Color.HotPink;
            }
            else
            {
                e.Row.BackColor = Color.Crimson;
            }
        }
    }
    protected void GVAgent_Sorting(object sender, GridViewSortEventArgs e)
    {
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
            // With no rows the grid would render nothing, so one blank row is bound and its cells
            // are replaced by a single message cell.
            dtTemp.Rows.Add(dtTemp.NewRow());
            GVAgent.DataSource = dtTemp;
            GVAgent.DataBind();
            // The column count must be read before the cells are cleared, so that the message cell
            // can span the full row width.
            int columnsCount = GVAgent.Rows[0].Cells.Count;
            GVAgent.Rows[0].Cells.Clear();
            GVAgent.Rows[0].Cells.Add(new TableCell());
            GVAgent.Rows[0].Cells[0].ColumnSpan = columnsCount;
            GVAgent.Rows[0].Cells[0].Text = "Currently No active chat found.";
        }
    }

    protected void btnLogoutAll_Click(object sender, EventArgs e)
    {
        // Sets the state on every agent row that has a name, not only the current agent's.
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET CRM_State = 'AdminLogout' Where Agent_Name IS NOT NULL");
    }
    protected void GVAgent_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        try
        {
            // A key that is not numeric makes Convert throw, and the empty catch then skips the
            // accept without any message.
            string requestId = Convert.ToInt64(e.Keys[0]).ToString();
            // A missing Agent_Name in the session also throws here and is swallowed the same way.
            string agentName = Session["Agent_Name"].ToString().Replace("'", "''");
            // Request_Id is parsed as a number and quotes in the agent name are doubled before
            // both values go into the SQL text.
            // The UNION puts the customer's original message and the agent greeting into Chat_Room
            // as two rows, only when this call is the one that accepted the request.
            FunctionClassObj.ExecuteCommand("UPDATE Chat_Request SET Requested_Accpted=1,Requested_Accpted_By='" + agentName + "',Requested_Accpted_Time=GETDATE() WHERE Request_Id=" + requestId + " AND Requested_Accpted_Time IS NULL; IF @@ROWCOUNT > 0 INSERT INTO Chat_Room(Request_Id,Request_Name,Agent_Name,[Message],Message_Time,Message_Mode)  SELECT Request_Id,Request_Name, '' Agent_Name,Request_Message,Request_Time,'Customer' Message_Mode FROM Chat_Request WHERE Request_Id=" + requestId + " UNION SELECT " + requestId + ",'','" + agentName + "','Greetings!! from QuasaTia <br> Operator " + agentName + " has joined the chat.',GETDATE(),'Agent'");

            // The window name includes the request id, so each accepted request opens its own
            // window. The script is registered even when the update matched no row.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "window.open('AgentChat.aspx?Request_Id=" + requestId + "','Script" + requestId + "','channelmode=yes,resizable=no,titlebar=yes,scrollbars=yes,height=310,width=430')", true);
        }
        catch
        {

        }
    }
    protected void GVAgent_RowEditing(object sender, GridViewEditEventArgs e)
    {

    }
}
