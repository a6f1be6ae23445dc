/*
 * Shows an agent's call records in two grids and refreshes them on each timer tick. Pressing a
 * row's Call button first checks that the agent's extension is Idle. If it is, the row's serial
 * and phone number are stored in session, LogId is cleared, and the first grid is rebound.
 * Otherwise an error message is shown.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web.UI.WebControls;
public class CWYLLOG : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected Label Error;
    protected GridView GRDvw1;
    protected GridView GRDvw2;
    protected System.Web.UI.Timer Timer1;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    System.Data.DataTable dt1 = new System.Data.DataTable();
    System.Data.DataTable dt2 = new System.Data.DataTable();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindGrid1();
            BindGrid2();
            // The tick interval comes from the AppStateLogTimer app setting and is set only on the
            // first request.
            Timer1.Interval = FunctionClassObj.StringToInt(System.Configuration.ConfigurationManager.AppSettings["AppStateLogTimer"].ToString());
        }
       // Page_Load runs before the row command handlers, so this clears only old messages and a
       // new error set later in the same postback still shows.
       Error.Text = "";
    }
    protected void GRDvw1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // The button's naming container is its row, where cell 2 holds the serial number and cell
        // 3 the phone number.
        GridViewRow row = (GridViewRow)((Button)e.CommandSource).NamingContainer;
        string srno = row.Cells[2].Text;
        // The query yields "1" only when the extension is Idle and has a non-empty computer name,
        // and any other result shows the error.
        string p = FunctionClassObj.ExecuteScalarString("select 1 from Admin_Extention_Master with(nolock) where Extention_No='" + SqlText(Session["Extention_No"]) + "' and isnull(CRM_State,'')='Idle' and Computer_Name!='' ");
        if (p == "1")
        {
            if (e.CommandName == "Call")
            {
                string pn = row.Cells[3].Text;
                Session["SrNo"] = srno;
                Session["Phone_No"] = pn;
                Session["LogId"] = null;
                BindGrid1();
            }
        }
        else
        {
            Error.Text = "Please Disposed First/Open Your Soft Phone";
        }
    }
    protected void GRDvw2_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        GridViewRow row = (GridViewRow)((Button)e.CommandSource).NamingContainer;
        string srno = row.Cells[2].Text;
        // Unlike the first grid's check, this one does not require a computer name.
        string p = FunctionClassObj.ExecuteScalarString("select 1 from Admin_Extention_Master where Extention_No='" + SqlText(Session["Extention_No"]) + "' and isnull(CRM_State,'')='Idle'");
        if (p == "1")
        {
            if (e.CommandName == "Call")
            {
                string pn = row.Cells[3].Text;
                Session["SrNo"] = srno;
                Session["Phone_No"] = pn;
                Session["LogId"] = null;
                // Only rows for this phone whose flag is null or 0 are set to 1, so rows already
                // flagged stay unchanged.
                FunctionClassObj.ExecuteCommand("Update Process_4_master set Flag_status=1 where isnull(Flag_status,0)=0 and phone_no='" + SqlText(pn) + "'");
                BindGrid1();
            }
        }
        else
        {
            Error.Text = "Please Disposed First";
        }
    }
    protected void BindGrid1()
    {
        dt1 = FunctionClassObj.GetData(" exec Get_CWYLRec '" + SqlText(Session["Agent_Name"]) + "'; ");
        GRDvw1.DataSource = dt1;
        GRDvw1.DataBind();
    }
    protected void BindGrid2()
    {       
        GRDvw2.DataSource = dt2;
        GRDvw2.DataBind();
    }
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        
        BindGrid1();
        BindGrid2();
    }
    private static string SqlText(object value)
    {
        // Doubling single quotes lets the value sit inside a SQL string literal, and a null value
        // becomes an empty string.
        return Convert.ToString(value).Replace("'", "''");
    }
}
