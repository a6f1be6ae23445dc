/*
 * Code-behind for a pop-up page that lists a logged-in agent's due callbacks and lets the agent
 * dial one, clear one or view a number's call history. Every request rebuilds the callback grid
 * from the process- and campaign-specific tables chosen by Session["Pid"]. Dialing or deleting a
 * row sets the mapping row's Dialed flag to 'True', which drops it from the next rebuild. Dialing
 * also copies the callback details into session values.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class CallBackManagement : MyDataPage
{
    protected HtmlHead Head;
    protected ScriptManager ScriptManager1;
    protected Image Company_Logo;
    protected LoginName LoginName1;
    protected Label lblSoftwareVersion;
    protected HyperLink HyperLink2;
    protected HyperLink Report;
    protected LoginStatus LoginStatus2;
    protected LinkButton LinkButton1;
    protected GridView gvCallBack;
    protected UpdatePanel UpdatePanel2;
    protected HtmlTable SoftwareBackColor;
    protected Label HeadMsg;
    protected GridView GridView1;
    protected Label lblMsg;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Without an agent name in session, the page closes its own browser window and stops, so
        // no queries run.
        if (Session["Agent_Name"] == null)
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true); return;
        }

        // The grid is rebound on postbacks as well as the first load, so it reflects callbacks
        // that have come due since the last request.
        getCallBack();

        if (!IsPostBack)
        {
            dtTemp = FunctionClassObj.GetData("SELECT Company_Logo,Software_BackColor FROM Company_Setup");
            // Only the first row of Company_Setup is read, and the stored colour gets a '#' prefix
            // to form an HTML colour.
            SoftwareBackColor.BgColor = "#" + dtTemp.Rows[0]["Software_BackColor"].ToString();
            Company_Logo.ImageUrl = dtTemp.Rows[0]["Company_Logo"].ToString();
            lblSoftwareVersion.Text = FunctionClassObj.SoftwareVersion();
        }
    }

    protected void gvCallBack_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // The row index from the grid is applied to the table saved in Session["Callback"], so
        // that table's rows must be in the same order as the grid's.
        dtTemp = (DataTable)Session["Callback"];
        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Session["Pid"].ToString() + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL WHERE Customer_Id = " + dtTemp.Rows[e.RowIndex]["Master_Id"].ToString() + " AND Campaign_Id =" + Convert.ToString(Session["CampaignId"]));
    }
    public void getCallBack()
    {
        // Callback_Popup_Time is a number of minutes: with 10, any undialed callback due within
        // the next 10 minutes, or already overdue, is listed.
        int CallBackPopupTime = FunctionClassObj.ExecuteScalar("SELECT TOP 1 Callback_Popup_Time FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])));
        string strSelect = "";
        // When the master table has no Customer_Name column, the else branch selects an empty
        // string under that name, so the grid gets the same columns either way.
        if (FunctionClassObj.IsColumnExist("Process_" + Session["Pid"].ToString() + "_Master", "Customer_Name"))
        {
            // Session["CallBack_Condition"] is pasted straight into the WHERE clause after Dialed
            // = 'False', so it must be empty or a fragment starting with a connective such as AND.
            strSelect = "SELECT row_number() over (Order By Call_Again_Time) SrNo,SrNo SrNo1,Master_Id,Phone_No [PhoneNo],Campaign_Mapping.Agent_Id AgentName,Campaign_Master.Campaign_Name [CampaignName],Customer_Name,Campaign_Mapping.Call_Again_PhoneNo [CallBackPhoneNo],Convert(Varchar,Call_Again_Time) [ScheduledCallBackTime],Call_Again_Type FROM Process_" + Session["Pid"].ToString() + "_Master JOIN Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping ON Process_" + Session["Pid"].ToString() + "_Master.Master_Id = Campaign_Mapping.Customer_Id JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id WHERE Dialed = 'False' " + Session["CallBack_Condition"].ToString() + " AND Call_Again_Time <= DATEADD(MI," + CallBackPopupTime + ",GETDATE()) ";
        }
        else
        {
            strSelect = "SELECT row_number() over (Order By Call_Again_Time) SrNo,SrNo SrNo1,Master_Id,Phone_No [PhoneNo],Campaign_Mapping.Agent_Id AgentName,Campaign_Master.Campaign_Name [CampaignName],'' Customer_Name,Campaign_Mapping.Call_Again_PhoneNo [CallBackPhoneNo],Convert(Varchar,Call_Again_Time) [ScheduledCallBackTime],Call_Again_Type FROM Process_" + Session["Pid"].ToString() + "_Master JOIN Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping ON Process_" + Session["Pid"].ToString() + "_Master.Master_Id = Campaign_Mapping.Customer_Id JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id WHERE Dialed = 'False' " + Session["CallBack_Condition"].ToString() + " AND Call_Again_Time <= DATEADD(MI," + CallBackPopupTime + ",GETDATE()) ";
        }
        dtTemp = FunctionClassObj.GetData(strSelect + " ORDER BY Call_Again_Time");
        gvCallBack.DataSource = dtTemp;
        gvCallBack.DataBind();
    }
    protected void DialPhone_No_Click(object sender, EventArgs e)
    {
        Button btn = (Button)sender;
        // The action runs only while the agent's extension is marked IDLE in
        // Admin_Extention_Master.
        if (btn != null && FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Admin_Extention_Master Where Extention_No='" + Session["Extention_No"].ToString().Replace("'", "''") + "' AND CRM_State='IDLE'") > 0)
        {
            // CommandArgument carries the mapping row's SrNo, and the ToolTip carries the callback
            // phone number.
            int srNo = FunctionClassObj.StringToInt(btn.CommandArgument.ToString());
            Session["CallBackPhoneNo"] = btn.ToolTip.ToString();
            // The time, type and phone number are read before the UPDATE below sets the time and
            // type to NULL. Reading them afterwards would return empty values.
            Session["CallBackTime"] = FunctionClassObj.ExecuteScalarString("SELECT Call_Again_Time FROM Campaign_" + Session["Pid"].ToString() + "_Mapping WHERE SrNo = " + srNo);
            Session["CallAgainType"] = FunctionClassObj.ExecuteScalarString("SELECT Call_Again_Type FROM Campaign_" + Session["Pid"].ToString() + "_Mapping WHERE SrNo = " + srNo);
            Session["Phone_No"] = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Phone_No FROM Process_" + Session["Pid"].ToString() + "_Master t1 JOIN Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping ON T1.Master_Id = Campaign_Mapping.Customer_Id WHERE SrNo =" + srNo);
            Session["SrNo"] = btn.CommandArgument.ToString();
            FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Session["Pid"].ToString() + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Call_Again_PhoneNo = NULL,Call_Again_Type = NULL WHERE SrNo = " + srNo);
            getCallBack();
        }
    }
    protected void lnkPhoneNo_Click(object sender, EventArgs e)
    {
        LinkButton lnkPhoneNo = (LinkButton)sender;
        // Style 103 gives dd/mm/yyyy and style 108 gives hh:mi:ss, so each start time shows as
        // date then time.
        GridView1.DataSource = FunctionClassObj.GetData("SELECT Phone_No ,CONVERT (VARCHAR,Start_Time,103)+' '+CONVERT (VARCHAR,Start_Time,108) Start_Time,Remark FROM Process_" + Session["Pid"].ToString() + "_Log Where Phone_No='" + lnkPhoneNo.Text.Replace("'", "''") + "' ORDER BY Start_Time");
        GridView1.DataBind();
        // fadeIn is a client-side function that presumably shows the history grid once it is
        // bound.
        ScriptManager.RegisterClientScriptBlock(Page, GetType(), "show", "fadeIn();", true);
    }
}
