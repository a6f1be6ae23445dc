/*
 * Shows the signed-in agent's scheduled callbacks in a grid and lets the agent claim one to dial.
 * Page_Load sets branding on the first request, closes the window when the session has no agent
 * name, and otherwise rebinds the grid through getCallBack. getCallBack stores the
 * stored-procedure result in the shared dtTemp field, and gvCallBack_RowDataBound reads that same
 * table by row index to colour rows. DialPhone_No_Click checks campaign hours and whether the
 * number is still undialed, then copies the call details into session. The session keys Pid and
 * CampaignId choose which per-process tables every query uses.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


public partial class CallBackManagement : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Logo, background colour and version are read from the first Company_Setup row only on
        // the first request.
        if (!IsPostBack)
        {
            dtTemp = FunctionClassObj.GetData("SELECT Company_Logo,Software_BackColor FROM Company_Setup");
            SoftwareBackColor.BgColor = "#" + dtTemp.Rows[0]["Software_BackColor"].ToString();
            Company_Logo.ImageUrl = dtTemp.Rows[0]["Company_Logo"].ToString();
            lblSoftwareVersion.Text = FunctionClassObj.SoftwareVersion();
        }

        // Without an agent name the browser is told to close the window and binding is skipped,
        // because the callback query is keyed on that name.
        if (Session["Agent_Name"] == null)
        {
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
            return;
        }

        // This runs on every request, postbacks included, so the grid and dtTemp are refreshed
        // before any click or row handler runs.
        getCallBack();
    }



    protected void gvCallBack_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // The row is found in the table held in Session["Callback"] by e.RowIndex. The matching
        // mapping row is set to dialed and its retry time is cleared.
        dtTemp = (DataTable)Session["Callback"];
        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping SET Dialed = 'True'," +
            "Call_Again_Time = NULL WHERE Customer_Id = " + FunctionClassObj.StringToInt(dtTemp.Rows[e.RowIndex]["Master_Id"].ToString()) + " AND Campaign_Id =" +
            FunctionClassObj.StringToInt(Convert.ToString(Session["CampaignId"])));
    }

    public void getCallBack()
    {
        try
        {

            // The procedure takes the process id, the agent name and the callback condition, with
            // single quotes doubled so each text argument stays inside its literal.
            dtTemp = FunctionClassObj.GetData("sp_CallbackManagement " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + ",'" + Convert.ToString(Session["Agent_Name"]).Replace("'", "''") +
                "','" + Session["CallBack_Condition"].ToString().Replace("'", "''") + "'");
            gvCallBack.DataSource = dtTemp;
            gvCallBack.DataBind();
        }
        catch (Exception e)
        {
            // Any failure is shown as full exception text in lblmsg rather than raised.
            lblmsg.Text = e.ToString();
        }
    }

    /// <summary>
    /// Joins the Show_in_Callback field names from Process_Master and Process_Log, each in Order_No
    /// order, as comma-led lists. For example ",Name,City" plus ",Remark" gives
    /// ",Name,City,Remark".
    /// </summary>
    protected string getCallbackFieldsWithLog()
    {
        string strFields = FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' + Field_Name FROM Process_Master WHERE pid = "
            + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " AND Show_in_Callback = 1 ORDER BY Order_No FOR XML PATH('')),1,200000) AS CSV");
        strFields += FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' + Field_Name FROM Process_Log WHERE pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " AND Show_in_Callback = 1 ORDER BY Order_No FOR XML PATH('')),1,200000) AS CSV");

        if (strFields != "" && (!IsPostBack))
        {
            // RemoveEmptyEntries drops the empty entry that the leading comma would create.
            string[] strField = strFields.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; strField.Length > i; i++)
            {
                BoundField boundField = new BoundField();
                boundField.HeaderText = strField[i];
                boundField.DataField = strField[i];
                if (!(this.gvCallBack.Columns.Contains(boundField)))
                {
                    this.gvCallBack.Columns.Add(boundField);
                }
            }
        }
        return strFields;
    }

    protected void DialPhone_No_Click(object sender, EventArgs e)
    {
        // A result of zero or less means the current server time is outside the campaign's
        // From_Hrs to To_Hrs window.
        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Campaign_Master WHERE CONVERT(time, From_Hrs) <= CONVERT(time, GETDATE())" +
              " AND CONVERT(time, GETDATE()) <= CONVERT(time, To_Hrs) AND CAMPAIGN_ID = "
              + FunctionClassObj.StringToInt(Convert.ToString(Session["CampaignId"]))) <= 0)
        {
            DisplayMessage("Campaign Time is over");
        }
        else
        {

            Button button = (Button)sender;

            if (button != null)
            {
                // CommandName carries the phone number and CommandArgument carries SrNo. The call
                // is claimed only when the number is absent from Admin_Extention_Master and its
                // mapping row is still undialed.
                if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Admin_Extention_Master WHERE Called_No='" + button.CommandName.ToString().Replace("'", "''") + "'") <= 0
                    && FunctionClassObj.ExecuteScalar("SELECT 1 FROM Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping WHERE DIALED=0 AND SrNo=" + FunctionClassObj.StringToInt(button.CommandArgument.ToString())) > 0)
                {
                    Session["CallBackPhoneNo"] = button.CommandName.ToString();
                    Session["CallBackTime"] = FunctionClassObj.ExecuteScalarString("SELECT Call_Again_Time FROM Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping WHERE SrNo = " + FunctionClassObj.StringToInt(button.CommandArgument.ToString()));
                    Session["CallAgainType"] = FunctionClassObj.ExecuteScalarString("SELECT Call_Again_Type FROM Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping WHERE SrNo = " + FunctionClassObj.StringToInt(button.CommandArgument.ToString()));
                    Session["Phone_No"] = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Phone_No FROM Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master t1 JOIN Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping Campaign_Mapping ON T1.Master_Id = Campaign_Mapping.Customer_Id WHERE SrNo =" + FunctionClassObj.StringToInt(button.CommandArgument.ToString()));
                    Session["SrNo"] = button.CommandArgument.ToString();
                    // Start_Time uses the database clock in mm/dd/yyyy hh:mi:ss form.
                    Session["Start_Time"] = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
                }
                else
                {
                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "alert", "alert('Phone no already dialed by other agent');", true);
                }
                // The grid is rebound whether or not the claim succeeded.
                getCallBack();

            }
        }

    }


    protected void gvCallBack_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if ((e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow))
        {

            // The value is read from dtTemp by grid row index, so the grid must be bound straight
            // from dtTemp.
            DateTime dtCallback = Convert.ToDateTime(dtTemp.Rows[e.Row.RowIndex]["ScheduledCallBackTime"].ToString());
            DateTime dtCurTime = DateTime.Now;
            // TimeSpan.Hours is only the hour component. A callback 90 minutes ahead gives 1 and
            // turns red, 30 minutes ahead gives 0, and 25 hours ahead also gives 1.
            int hours = Convert.ToInt32(dtCallback.Subtract(dtCurTime).Hours);
            if (hours >= 1)
            {
                for (int i = 0; i < e.Row.Cells.Count; i++)
                {
                    e.Row.Cells[i].BackColor = System.Drawing.Color.Red;
                    e.Row.Cells[i].ForeColor = System.Drawing.Color.White;
                }
            }
        }
    }
}
