/*
 * Shows an agent the scheduled call backs for the process in the session and lets the agent take
 * or drop one. Each load first checks for a signed-in agent and, on the first request only,
 * applies the company colour, logo, version label and the process's phone-hiding setting. Every
 * load then runs getCallBack, which builds a query from session values and the selected time
 * filter and binds the result to gvCallBack. The dial button stores the chosen call back's details
 * in session, marks it dialed and rebinds. Deleting a row marks its record dialed.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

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
    protected RadioButtonList CallBackType;
    protected GridView gvCallBack;
    protected CheckBox Hide_Phone_No;
    protected UpdatePanel UpdatePanel2;
    protected HtmlTable SoftwareBackColor;
    protected Label HeadMsg;
    protected Label lblMsg;
    protected GridView GridView1;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form1;

    /// <summary>
    /// Typed accessors that cast the context's profile and application instance to their generated
    /// types.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }
    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // With no agent name in session, the client is told to close the window and no data is
        // loaded.
        if (Session["Agent_Name"] == null)
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
            return;
        }
        if (!IsPostBack)
        {
            dtTemp = FunctionClassObj.GetData("SELECT Company_Logo,Software_BackColor FROM Company_Setup");
            // The stored colour is prefixed with "#", so the column holds the colour without it;
            // only the first setup row is read.
            SoftwareBackColor.BgColor = "#" + dtTemp.Rows[0]["Software_BackColor"].ToString();
            Company_Logo.ImageUrl = dtTemp.Rows[0]["Company_Logo"].ToString();
            lblSoftwareVersion.Text = FunctionClassObj.SoftwareVersion();
            Hide_Phone_No.Checked = Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT Hide_Phone_No FROM PROCESS WHERE PID=" + Session["Pid"].ToString()));
        }
        // This runs on postbacks too, so the grid is rebound with the current filter and checkbox
        // state before any click handler runs.
        getCallBack();
    }
    protected void gvCallBack_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // The row is looked up by e.RowIndex in the table kept in session under "Callback", so
        // that table's row order must match the grid's.
        dtTemp = (DataTable)Session["Callback"];
        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Session["Pid"].ToString() + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL WHERE Customer_Id = " + dtTemp.Rows[e.RowIndex]["Master_Id"].ToString() + " AND Campaign_Id =" + Convert.ToString(Session["CampaignId"]));
    }
    public void getCallBack()
    {
        // Callback_Popup_Time is used as a number of minutes for the first filter option.
        int iCallBackIntervalDivide = FunctionClassObj.ExecuteScalar("SELECT TOP 1 Callback_Popup_Time FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])));
        string strQuery = "";
        string strCall_Again_Time = "";

        // Example with a value of 30: option 0 keeps call backs from the start of today up to 30
        // minutes from now. Option 1 keeps future ones and option 2 keeps past ones. With nothing
        // selected, no time filter is added.
        if (CallBackType.SelectedIndex == 0)
            strCall_Again_Time = " AND Call_Again_Time>=CONVERT(DATE,GETDATE()) AND Call_Again_Time <= DATEADD(MI," + iCallBackIntervalDivide + ",GETDATE())";
        else if (CallBackType.SelectedIndex == 1)
            strCall_Again_Time = " AND Call_Again_Time>GETDATE()";
        else if (CallBackType.SelectedIndex == 2)
            strCall_Again_Time = " AND Call_Again_Time<=GETDATE()";

        // The two queries differ only in Customer_Name: the real column when it exists, otherwise
        // an empty string. With hiding on, 9876543210 shows as ******3210. SrNo is a display rank
        // by call-back time, and SrNo1 is the stored key.
        if (FunctionClassObj.IsColumnExist("Process_" + Session["Pid"].ToString() + "_Master", "Customer_Name"))
            strQuery = "SELECT row_number() over (Order By Call_Again_Time) SrNo,SrNo SrNo1,Master_Id," + (Hide_Phone_No.Checked ? " '******'+RIGHT(Phone_No,4) PhoneNoHide,'******'+RIGHT(Campaign_Mapping.Call_Again_PhoneNo,4) [CallBackPhoneNo]," : "PHone_No PhoneNoHide,Campaign_Mapping.Call_Again_PhoneNo [CallBackPhoneNo],") + " Phone_No [PhoneNo],Campaign_Mapping.Agent_Id AgentName,Campaign_Master.Campaign_Name [CampaignName],Customer_Name,Campaign_Mapping.Call_Again_PhoneNo ,Convert(Varchar,Call_Again_Time) [ScheduledCallBackTime],Call_Again_Type FROM Process_" + Session["Pid"].ToString() + "_Master JOIN Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping ON Process_" + Session["Pid"].ToString() + "_Master.Master_Id = Campaign_Mapping.Customer_Id JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id WHERE Dialed = 'False' " + Session["CallBack_Condition"].ToString() + strCall_Again_Time;
        else
            strQuery = "SELECT row_number() over (Order By Call_Again_Time) SrNo,SrNo SrNo1,Master_Id," + (Hide_Phone_No.Checked ? " '******'+RIGHT(Phone_No,4) PhoneNoHide,'******'+RIGHT(Campaign_Mapping.Call_Again_PhoneNo,4) [CallBackPhoneNo]," : "PHone_No PhoneNoHide,Campaign_Mapping.Call_Again_PhoneNo [CallBackPhoneNo],") + "Phone_No [PhoneNo],Campaign_Mapping.Agent_Id AgentName,Campaign_Master.Campaign_Name [CampaignName],'' Customer_Name,Campaign_Mapping.Call_Again_PhoneNo,Convert(Varchar,Call_Again_Time) [ScheduledCallBackTime],Call_Again_Type FROM Process_" + Session["Pid"].ToString() + "_Master JOIN Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping ON Process_" + Session["Pid"].ToString() + "_Master.Master_Id = Campaign_Mapping.Customer_Id JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id WHERE Dialed = 'False' " + Session["CallBack_Condition"].ToString() + strCall_Again_Time;

        // ORDER BY goes last, after the session condition and the time filter.
        dtTemp = FunctionClassObj.GetData(strQuery + " ORDER BY Call_Again_Time"); gvCallBack.DataSource = dtTemp; gvCallBack.DataBind();

    }

    protected void DialPhone_No_Click(object sender, EventArgs e)
    {
        Button btn = (Button)sender;

        if (btn != null)
        {
            long lSrNo;
            // A CommandArgument that is not an integer ends the click silently. Only the
            // reformatted number is put into the queries.
            if (!long.TryParse(btn.CommandArgument, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out lSrNo))
                return;
            string strSrNo = lSrNo.ToString(System.Globalization.CultureInfo.InvariantCulture);

            // Dialing goes ahead only when the agent's extension is IDLE, and quotes in the
            // extension are doubled.
            if (FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Admin_Extention_Master Where Extention_No='" + Session["Extention_No"].ToString().Replace("'", "''") + "' AND CRM_State='IDLE'") > 0)
            {
                // CommandName carries the call-back phone number.
                Session["CallBackPhoneNo"] = btn.CommandName.ToString();
                // Time, type and phone are read before the update below, because that update sets
                // those columns to NULL.
                Session["CallBackTime"] = FunctionClassObj.ExecuteScalarString("SELECT Call_Again_Time FROM Campaign_" + Session["Pid"].ToString() + "_Mapping WHERE SrNo = " + strSrNo);
                Session["CallAgainType"] = FunctionClassObj.ExecuteScalarString("SELECT Call_Again_Type FROM Campaign_" + Session["Pid"].ToString() + "_Mapping WHERE SrNo = " + strSrNo);
                Session["Phone_No"] = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Phone_No FROM Process_" + Session["Pid"].ToString() + "_Master t1 JOIN Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping ON T1.Master_Id = Campaign_Mapping.Customer_Id WHERE SrNo =" + strSrNo);
                Session["SrNo"] = btn.CommandArgument.ToString();
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Session["Pid"].ToString() + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Call_Again_PhoneNo = NULL,Call_Again_Type = NULL WHERE SrNo = " + strSrNo);
                // Rebinding drops the row, since the query keeps only records with Dialed =
                // 'False'.
                getCallBack();
            }
        }
    }
}
