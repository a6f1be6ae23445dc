/*
 * Backs an agent call-list page: on first load it binds two grids and sets the refresh timer's
 * interval from the AppStateLogTimer app setting, and each timer tick rebinds both grids. A Call
 * button in either grid first checks that the agent's extension has CRM_State Idle, then that the
 * extension is free to dial this number. Only after both checks pass does it store SrNo and
 * Phone_No in session, clear LogId, flag the chosen record and rebind that grid. Every value
 * placed into SQL text passes through SqlText.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Web;
using System.Web.Profile;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.UI.Adapters;


/// <summary>
/// Session state is needed because the handlers read Extention_No and Agent_Name and write SrNo,
/// Phone_No and LogId.
/// </summary>
public class AppStateLog : MyDataPage, IRequiresSessionState
{
    protected ScriptManager ScriptManager1;
    protected Label Error;
    protected GridView GRDvw1;
    protected GridView GRDvw2;
    protected System.Web.UI.Timer Timer1;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form1;

    protected new DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }
    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }
    DataTable dt1 = new DataTable();
    DataTable dt2 = new DataTable(); 

    protected void Page_Load(object sender, EventArgs e)
    {
        // On later postbacks the grids are refreshed only by Timer1_Tick or by a Call that passes
        // both checks.
        if (!IsPostBack)
        {
            BindGrid1();
            BindGrid2();
            Timer1.Interval = FunctionClassObj.StringToInt(ConfigurationManager.AppSettings["AppStateLogTimer"].ToString());
        }
        // Page_Load runs before the RowCommand handlers, so a message they set in the same
        // postback is still shown.
        Error.Text = "";
    }
    protected void GRDvw1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // The clicked button's naming container is its grid row, and cell 2 of that row holds
        // Srno.
        GridViewRow r = (GridViewRow)((Button)e.CommandSource).NamingContainer;
        string Srno = r.Cells[2].Text;
        // The result is "1" only when the extension's CRM_State is Idle; a null CRM_State counts
        // as not Idle, and any other result shows the message and changes nothing.
        string stat = FunctionClassObj.ExecuteScalarString("select 1 from Admin_Extention_Master where Extention_No='" + SqlText(Session["Extention_No"]) + "' and isnull(CRM_State,'')='Idle'");

        if (stat == "1")
        {
            if (e.CommandName == "Call")
            {
                string phone = r.Cells[12].Text;
                // Proceeds when the extension is not already on this number, is not OUTGOING or
                // DIALING, and has a non-empty Computer_Name.
                if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Admin_Extention_Master Where  Called_No !='" + SqlText(phone.Trim()) + "' AND ([State] NOT IN('OUTGOING','DIALING') OR STATE IS NULL) AND Computer_Name <> '' AND  Extention_No = '" + SqlText(Session["Extention_No"].ToString()) + "'") > 0)
                {
                    Session["SrNo"] = Srno;
                    Session["Phone_No"] = phone;
                    Session["LogId"] = null;
                    // The command argument is the master_id of the AppStateLog row to flag.
                    FunctionClassObj.ExecuteCommand("Update [AppStateLog] set flag=1 where master_id='" + SqlText(e.CommandArgument) + "'");
                    BindGrid1();
                }

            }
        }
        else
        {
            Error.Text = "Please Disposed First";
        }
    }

    protected void GRDvw2_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        GridViewRow r = (GridViewRow)((Button)e.CommandSource).NamingContainer;
        string Srno = r.Cells[2].Text;
        string stat = FunctionClassObj.ExecuteScalarString("select 1 from Admin_Extention_Master where Extention_No='" + SqlText(Session["Extention_No"]) + "' and isnull(CRM_State,'')='Idle'");

        if (stat == "1")
        {
            if (e.CommandName == "Call")
            {
                // This grid's Phone_no column shows only the last three digits, so the full number
                // is fetched by the master_id in cell 1.
                string phone = FunctionClassObj.ExecuteScalarString("select phone_no from Process_4_master where master_id='" + SqlText(r.Cells[1].Text) + "'");
                if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Admin_Extention_Master Where  Called_No !='" + SqlText(phone.Trim()) + "' AND ([State] NOT IN('OUTGOING','DIALING') OR STATE IS NULL) AND Computer_Name <> '' AND  Extention_No = '" + SqlText(Session["Extention_No"].ToString()) + "'") > 0)
                {
                    Session["SrNo"] = Srno;
                    Session["Phone_No"] = phone;
                    Session["LogId"] = null;
                    // Flags every unflagged lead with this phone, and BindGrid2 keeps only
                    // unflagged rows, so all of them leave the list together.
                    FunctionClassObj.ExecuteCommand("Update Process_4_master set Flag_status=1 where isnull(Flag_status,0)=0 and phone_no='" + SqlText(phone) + "'");
                    BindGrid2();
                }

            }
        }
        else
        {
            Error.Text = "Please Disposed First";
        }
    }
    protected void BindGrid1()
    {
        GRDvw1.DataSource = dt1;
        GRDvw1.DataBind();

    }
    protected void BindGrid2()
    {

        // Lists this agent's unflagged leads whose latest non-Missed log has DNC_Reason
        // Under30daysCall and whose phone is not in Process_7_master; if today is day D,
        // SAN_InsertDate must fall after D-1 21:00 and before D 21:00.
        dt2 = FunctionClassObj.GetData("select process_4_master.Master_id,Campaign_4_Mapping.Srno,company_code,Customer_name Name,convert(varchar,DOB,106)DOB,AppStat App_Status,substat Sub_Status,SAN_InsertDate Lead_Created_DateTime,''Lead_Updating_Date_Time,CallStatus[Dispsition],SAN_Sub_Disposition[Sub Dispsition],'XXXXXXX'+right(process_4_master.phone_no,3)[Phone_no],Agent_Id[Agent_name] from process_4_master with(Nolock) join Campaign_4_mapping with(Nolock) on Master_Id=Customer_Id "+
"join(select max(Log_id)LastLog_id,pm.Phone_No from Process_4_master pm with(Nolock) join  Process_4_Log pl with(Nolock) on  pm.master_id=Pl.master_id where isnull(CallStatus,'Missed')!='Missed'"+ 
  " Group by Pm.Phone_No)Lpl on process_4_master.Phone_No=lpl.Phone_No join Process_4_log pl with(Nolock) on lpl.LastLog_id=pl.Log_Id where DNC_Reason='Under30daysCall' and process_4_master.Phone_no not in(select distinct Phone_No from Process_7_master with(Nolock)) and San_insertdate>Convert(varchar(10),getdate()-1,121)+' 21:00:00.000' "+
" and Agent_id!='' and San_insertdate<Convert(varchar(10),getdate(),121)+' 21:00:00.000'and Campaign_4_mapping.Campaign_id>0  and isnull(Flag_status,0)=0 and Agent_id='" + SqlText(Session["Agent_Name"]) + "' order by SAN_InsertDate desc");
        GRDvw2.DataSource = dt2;
        GRDvw2.DataBind();

    }
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        BindGrid1();
        BindGrid2();
    }
    /// <summary>
    /// Doubles single quotes so a value stays inside its SQL literal, e.g. O'Neil becomes O''Neil;
    /// a null value becomes an empty string.
    /// </summary>
    private static string SqlText(object value)
    {
        return Convert.ToString(value).Replace("'", "''");
    }
}
