/*
 * Lists the scheduled callbacks for the process held in Session["Pid"], lets an agent dial or
 * clear one, and shows recent call history for a number. Page_Load closes the window when no agent
 * is in session; otherwise getCallBack queries per-process tables whose names are built from
 * Session["Pid"] and binds the grid. Dialing copies the chosen callback's details into session,
 * but only while the agent's extension is idle, and then clears the callback. Deleting and dialing
 * both set Dialed to 'True', so the row drops out of later listings.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class callbackmanagement_old : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["Agent_Name"] == null)
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
            return;
        }

        // The grid is rebound on every request, including postbacks, so it follows the current
        // CallBackType selection.
        getCallBack();

        if (!IsPostBack)
        {

            dtTemp = FunctionClassObj.GetData("SELECT Company_Logo,Software_BackColor FROM Company_Setup");
            // Only the first row of Company_Setup is read, so an empty table throws here; "#" is
            // prefixed to turn the stored value into a CSS color.
            SoftwareBackColor.BgColor = "#" + dtTemp.Rows[0]["Software_BackColor"].ToString();
            Company_Logo.ImageUrl = dtTemp.Rows[0]["Company_Logo"].ToString();

            lblSoftwareVersion.Text = FunctionClassObj.SoftwareVersion();
        }

        getCallBack();
    }

    protected void gvCallBack_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // The row index from the grid is used against the table kept in Session["Callback"], so
        // that table's row order must match the grid's.
        dtTemp = (DataTable)Session["Callback"];
        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Session["Pid"].ToString() + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL WHERE Customer_Id = " + dtTemp.Rows[e.RowIndex]["Master_Id"].ToString() + " AND Campaign_Id =" + Convert.ToString(Session["CampaignId"]));
    }

    public void getCallBack()
    {
        // The value is used below as a number of minutes in DATEADD.
        int Callback_Popup_Interval = FunctionClassObj.ExecuteScalar("SELECT TOP 1 Callback_Popup_Time FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])));

        string SQL = "";
        string SQL1 = "";

        // With index 0 and an interval of 15, a request at 10:00 shows callbacks from midnight
        // today through 10:15. Index 1 shows only future callbacks, index 2 only due or overdue
        // ones, and any other index applies no time filter.
        if (CallBackType.SelectedIndex == 0)
        {
            SQL1 = " AND Call_Again_Time>=CONVERT(DATE,GETDATE()) AND Call_Again_Time <= DATEADD(MI," + Callback_Popup_Interval + ",GETDATE())";
        }
        else if (CallBackType.SelectedIndex == 1)
        {
            SQL1 = " AND Call_Again_Time>GETDATE()";
        }
        else if (CallBackType.SelectedIndex == 2)
        {
            SQL1 = " AND Call_Again_Time<=GETDATE()";
        }

        // When the master table has no Customer_Name column, the else branch selects an empty
        // string under that name, so the grid always gets the same columns.
        if (FunctionClassObj.IsColumnExist("Process_" + Session["Pid"].ToString() + "_Master", "Customer_Name"))
        {
            SQL = "SELECT row_number() over (Order By Call_Again_Time) SrNo,SrNo SrNo1,Master_Id,Phone_No [PhoneNo],Campaign_Mapping.Agent_Id AgentName,Campaign_Master.Campaign_Name [CampaignName],Customer_Name,Campaign_Mapping.Call_Again_PhoneNo [CallBackPhoneNo],Convert(Varchar,Call_Again_Time) [ScheduledCallBackTime],Call_Again_Type FROM Process_" + Session["Pid"].ToString() + "_Master JOIN Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping ON Process_" + Session["Pid"].ToString() + "_Master.Master_Id = Campaign_Mapping.Customer_Id JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id WHERE Dialed = 'False' " + Session["CallBack_Condition"].ToString() + SQL1;
        }
        else
        {
            SQL = "SELECT row_number() over (Order By Call_Again_Time) SrNo,SrNo SrNo1,Master_Id,Phone_No [PhoneNo],Campaign_Mapping.Agent_Id AgentName,Campaign_Master.Campaign_Name [CampaignName],'' Customer_Name,Campaign_Mapping.Call_Again_PhoneNo [CallBackPhoneNo],Convert(Varchar,Call_Again_Time) [ScheduledCallBackTime],Call_Again_Type FROM Process_" + Session["Pid"].ToString() + "_Master JOIN Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping ON Process_" + Session["Pid"].ToString() + "_Master.Master_Id = Campaign_Mapping.Customer_Id JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id WHERE Dialed = 'False' " + Session["CallBack_Condition"].ToString() + SQL1;
        }

        dtTemp = FunctionClassObj.GetData(SQL + " ORDER BY Call_Again_Time");

        gvCallBack.DataSource = dtTemp;
        gvCallBack.DataBind();
    }

    protected void DialPhone_No_Click(object sender, EventArgs e)
    {
        Button lnbButton = (Button)sender;

        if (lnbButton != null)
        {
            long srNo;
            // A CommandArgument that is not a number ends the handler without doing anything.
            if (!long.TryParse(Convert.ToString(lnbButton.CommandArgument).Trim(), out srNo))
            {
                return;
            }

            // The callback is taken only when the agent's extension is marked IDLE; otherwise the
            // click has no effect.
            if (FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Admin_Extention_Master Where Extention_No='" + Session["Extention_No"].ToString().Replace("'", "''") + "' AND CRM_State='IDLE'") > 0)
            {
                Session["CallBackPhoneNo"] = lnbButton.ToolTip.ToString();
                // These lookups by SrNo must run before the UPDATE below, which sets the same
                // callback columns to NULL.
                Session["CallBackTime"] = FunctionClassObj.ExecuteScalarString("SELECT Call_Again_Time FROM Campaign_" + Session["Pid"].ToString() + "_Mapping WHERE SrNo = " + srNo);
                Session["CallAgainType"] = FunctionClassObj.ExecuteScalarString("SELECT Call_Again_Type FROM Campaign_" + Session["Pid"].ToString() + "_Mapping WHERE SrNo = " + srNo);

                Session["Phone_No"] = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Phone_No FROM Process_" + Session["Pid"].ToString() + "_Master t1 JOIN Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping ON T1.Master_Id = Campaign_Mapping.Customer_Id WHERE SrNo =" + srNo);

                Session["SrNo"] = lnbButton.CommandArgument.ToString();

                // Clearing the callback here keeps the dialed row from showing in the list again.
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Session["Pid"].ToString() + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Call_Again_PhoneNo = NULL,Call_Again_Type = NULL WHERE SrNo = " + srNo);

                getCallBack();
            }
        }
    }
    protected void lnkPhoneNo_Click(object sender, EventArgs e)
    {
        LinkButton lnkButton = (LinkButton)sender;

        // Takes the ten newest log entries for the clicked number, with Start_Time formatted as
        // dd/mm/yyyy followed by hh:mi:ss.
        GridView1.DataSource = FunctionClassObj.GetData("SELECT TOP 10 Phone_No ,CONVERT (VARCHAR,Start_Time,103)+' '+CONVERT (VARCHAR,Start_Time,108) Start_Time,Remark FROM Process_" + Session["Pid"].ToString() + "_Log Where Phone_No='" + (lnkButton.Text ?? "").Replace("'", "''") + "' ORDER BY Process_" + Session["Pid"].ToString() + "_Log.Start_Time DESC ");
        GridView1.DataBind();

        // Calls the page's client-side fadeIn function to show the history grid.
        ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "show", "fadeIn();", true);
    }
}
