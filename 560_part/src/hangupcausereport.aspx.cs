/*
 * Shows call-campaign counts for one process in four grids and lets a user re-queue or stop those
 * calls in bulk. Session "pid" picks the Process_{pid}_Master and Campaign_{pid}_Mapping tables,
 * and Session "searchQuery" is a raw SQL fragment added to every WHERE clause. DisplayData runs
 * four grouped count queries, one per grid: system-disposed by hangup cause, agent-disposed by
 * disposition, not-dialed, and pending callbacks. It adds a Total row to each. Each action button
 * joins the checked rows of its grid into an OR clause, runs one UPDATE, logs it, then calls
 * DisplayData again. Export sends the system-disposed grid as an Office, text, CSV or PDF file.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.pdf;

public partial class HangupCauseReport : System.Web.UI.Page
{
    /// <summary>
    /// Shared scratch string for the SQL being built. DisplayData and every handler overwrite it,
    /// except btnCallAgainNotDialed_Click, which appends to it.
    /// </summary>
    private string sqlQuery = "";
    /// <summary>
    /// Helper that runs SQL here: ExecuteCommand for updates, GetData for result tables, and
    /// StringToInt for parsing counts.
    /// </summary>
    public FunciotnClass FunciotnClassObj = new FunciotnClass();
    /// <summary>
    /// Used to write the user action log and to show messages from the export path.
    /// </summary>
    private MyDataPage mydatapageobj = new MyDataPage();
    /// <summary>
    /// One table reused for all four queries in DisplayData; each result replaces the previous one
    /// once it is bound.
    /// </summary>
    private DataTable dtSearch;
    /// <summary>
    /// Left empty so that ExportData can call RenderControl on a GridView outside the page's form
    /// render without the framework's server-form check throwing.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // All four grid message labels start hidden on each request; DisplayData or a handler's
        // catch block shows them again when needed.
        lblMessageSystemDisposed.Visible = lblMessageAgentDisposed.Visible = lblMessageNotDialed.Visible = lblMessageCallBack.Visible = false;
        // Grids are queried only on the first load. On a postback they come back from view state,
        // so the checkbox states survive until the click handler reads them, and each handler then
        // refreshes through DisplayData itself.
        if (!IsPostBack)
        {
            DisplayData();
        }
    }
    /// <summary>
    /// Select-all for the system-disposed grid: copies the header checkbox state to every row
    /// checkbox that is visible, leaving hidden ones alone.
    /// </summary>
    protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow gr in gvSystemDisposed.Rows)
        {
            CheckBox chk = (CheckBox)gr.Cells[0].FindControl("chkSelect");
            if (chk != null)
                if (chk.Visible)
                    chk.Checked = ((CheckBox)sender).Checked;
        }
    }
    protected void btnCallAgain_Click(object sender, EventArgs e)
    {
        try
        {
            // Re-queues system-disposed records: Dialed and Stop_Calling go back to 0 and the
            // churn counter rises by one, with ISNULL turning a null counter into 1. Dialed = 1
            // AND Disposition IS NULL matches the first grid's query, so only the records counted
            // there are touched. searchQuery is appended as is, so it must be empty or begin with
            // a conjunction such as AND.
            sqlQuery = "UPDATE Campaign_" + Session["pid"].ToString() + "_Mapping SET Dialed = 0,Stop_Calling = 0,Data_Churn_Counter = ISNULL(Data_Churn_Counter,0) + 1 " +
            "FROM Process_" + Session["pid"].ToString() + "_Master,Campaign_" + Session["pid"].ToString() + "_Mapping Campaign_Mapping " +
            "WHERE Process_" + Session["pid"].ToString() + "_Master.Master_ID = Campaign_Mapping.Customer_ID " +
            "AND Dialed = 1 AND Disposition IS NULL " + Convert.ToString(Session["searchQuery"]);
            // Collects " AND (cond OR cond ..." with the opening parenthesis; the closing one is
            // added when the command runs. For checked tooltips -1 and 16 the clause becomes " AND
            // (Hangup_Cause IS NULL  OR Hangup_Cause = '16'", and then ")".
            string hangupCode = "";
            foreach (GridViewRow gr in gvSystemDisposed.Rows)
            {
                CheckBox chk = (CheckBox)gr.Cells[0].FindControl("chkSelect");
                if (chk != null)
                    if (chk.Checked)
                    {
                        if (hangupCode == "")
                        {
                            if (chk.ToolTip.ToString() == "-1")
                                hangupCode += " AND (Hangup_Cause IS NULL ";
                            else
                                hangupCode += " AND (Hangup_Cause = '" + chk.ToolTip.Replace("'", "''") + "'";
                        }
                        else
                        {
                            if (chk.ToolTip.ToString() == "-1")
                                hangupCode += " OR Hangup_Cause IS NULL ";
                            else
                                hangupCode += " OR Hangup_Cause = '" + chk.ToolTip.Replace("'", "''") + "'";
                        }
                    }
            }
            // With no row checked, no update and no log entry happen, but the grids are still
            // reloaded.
            if (hangupCode != "")
            {
                FunciotnClassObj.ExecuteCommand(sqlQuery + hangupCode + ")");
                mydatapageobj.AddUserLog("Call Again Set By User For Hangup Cause " + hangupCode + ") " + Convert.ToString(Session["searchQuery"]));
            }
            // Reload so the counts reflect the update just made.
            DisplayData();
        }
        catch (Exception ex)
        {
            // Errors show in this grid's label, and the grids are not reloaded.
            lblMessageSystemDisposed.Text = ex.Message;
            lblMessageSystemDisposed.Visible = true;
        }



    }
    protected void btnDoNotCall_Click(object sender, EventArgs e)
    {
        try
        {
            // Two statements share one hangup clause. The first sets SAN_DNC on the matching
            // master rows. The second sets Do_Not_Call and clears Call_Again_Time on the mapping
            // rows. Neither statement has a Dialed filter.
            string sqlSanQuery = "UPDATE Process_" + Session["pid"].ToString() + "_Master SET SAN_DNC = 1 FROM Campaign_" + Session["pid"].ToString() + "_Mapping Campaign_Mapping " +
            "WHERE Process_" + Session["pid"].ToString() + "_Master.Master_ID = Campaign_Mapping.Customer_ID " + Convert.ToString(Session["searchQuery"]);
            sqlQuery = "UPDATE Campaign_" + Session["pid"].ToString() + "_Mapping SET Call_Again_Time = NULL,Do_Not_Call = 1 " +
            "FROM Process_" + Session["pid"].ToString() + "_Master,Campaign_" + Session["pid"].ToString() + "_Mapping Campaign_Mapping " +
            "WHERE Process_" + Session["pid"].ToString() + "_Master.Master_ID = Campaign_Mapping.Customer_ID " + Convert.ToString(Session["searchQuery"]);
            string hangupCode = "";
            // Reads the not-dialed grid. No -1 case is needed because that grid's query
            // inner-joins HangupCause_Master, so every code it lists is a real code.
            foreach (GridViewRow gr in gvtNotDialed.Rows)
            {
                CheckBox chk = (CheckBox)gr.Cells[0].FindControl("chkSelect");
                if (chk != null)
                    if (chk.Checked)
                    {
                        if (hangupCode == "")
                            hangupCode += " and (Hangup_Cause = '" + chk.ToolTip.Replace("'", "''") + "'";
                        else
                            hangupCode += " or Hangup_Cause = '" + chk.ToolTip.Replace("'", "''") + "'";
                    }
            }
            if (hangupCode != "")
            {
                // Both statements run as one batch separated by ";", and each is closed with its
                // own ")".
                FunciotnClassObj.ExecuteCommand(sqlSanQuery+hangupCode + ");" + sqlQuery  + hangupCode + ")");
                mydatapageobj.AddUserLog("Do Not Call Set By User For Hangup Cause " + sqlQuery + ") " + Convert.ToString(Session["searchQuery"]));
            }
            DisplayData();
        }
        catch (Exception ex)
        {
            lblMessageNotDialed.Text = ex.Message;
            lblMessageNotDialed.Visible = true;
        }

    }
    protected void btnCallAGingAGentDisposed_Click(object sender, EventArgs e)
    {
        try
        {
              // Re-queues agent-disposed records in the same way as btnCallAgain_Click, but
              // limited to Disposition IS NOT NULL.
              sqlQuery = "UPDATE Campaign_" + Session["pid"].ToString() + "_Mapping SET Dialed = 0,Stop_Calling = 0,Data_Churn_Counter = ISNULL(Data_Churn_Counter,0) + 1 " +
            "FROM Process_" + Session["pid"].ToString() + "_Master,Campaign_" + Session["pid"].ToString() + "_Mapping Campaign_Mapping " +
            "WHERE Process_" + Session["pid"].ToString() + "_Master.Master_ID = Campaign_Mapping.Customer_ID and Disposition IS NOT NULL " + Convert.ToString(Session["searchQuery"]);
            // Keyed on disposition text rather than a code. It is read from the second cell of
            // each row, so it depends on that column's rendered text matching the stored
            // Disposition values.
            string dispos = "";
            foreach (GridViewRow gr in gvAgentDisposed.Rows)
            {
                CheckBox chk = (CheckBox)gr.Cells[0].FindControl("chkSelect");
                if (chk != null)
                    if (chk.Checked)
                    {
                        if (dispos == "")
                            dispos += " and (Disposition = '" + gr.Cells[1].Text.Replace("'", "''") + "'";
                        else
                            dispos += " or Disposition = '" + gr.Cells[1].Text.Replace("'", "''") + "'";
                    }
            }
            if (dispos != "")
            {
                FunciotnClassObj.ExecuteCommand(sqlQuery + dispos + ")");
                mydatapageobj.AddUserLog("Call Again Set By User For Disposition " + dispos + ") " + Convert.ToString(Session["searchQuery"]));
            }
            DisplayData();
        }
        catch (Exception ex)
        {
            lblMessageAgentDisposed.Text = ex.Message;
            lblMessageAgentDisposed.Visible = true;
        }
    }
    protected void btnClearCallBack_Click(object sender, EventArgs e)
    {
        try
        {
            // Removes pending callbacks. Rows with Dialed = 0 and a Call_Again_Time, which are the
            // callback grid's rows, get Dialed = 1 and no callback time, so they drop out of both
            // the callback and the not-dialed grids.
            sqlQuery = "UPDATE Campaign_" + Session["pid"].ToString() + "_Mapping SET Dialed = 1,Call_Again_Time = NULL " +
            "FROM Process_" + Session["pid"].ToString() + "_Master,Campaign_" + Session["pid"].ToString() + "_Mapping Campaign_Mapping " +
            "WHERE Process_" + Session["pid"].ToString() + "_Master.Master_ID = Campaign_Mapping.Customer_ID and Dialed = 0 AND Call_Again_Time IS NOT NULL " + Convert.ToString(Session["searchQuery"]);
            string hangupCode = "";
            foreach (GridViewRow gr in gvCallBack.Rows)
            {
                CheckBox chk = (CheckBox)gr.Cells[0].FindControl("chkSelect");
                if (chk != null)
                    if (chk.Checked)
                    {
                        if (hangupCode == "")
                            hangupCode += " and (Hangup_Cause = '" + chk.ToolTip.Replace("'", "''") + "'";
                        else
                            hangupCode += " or Hangup_Cause = '" + chk.ToolTip.Replace("'", "''") + "'";
                    }
            }
            if (hangupCode != "")
            {
                FunciotnClassObj.ExecuteCommand(sqlQuery + hangupCode + ")");
                mydatapageobj.AddUserLog("Clear Call Back Set By User For Hangup Cause " + hangupCode + ") " + Convert.ToString(Session["searchQuery"]));
            }
            DisplayData();
        }
        catch (Exception ex)
        {
            lblMessageCallBack.Text = ex.Message;
            lblMessageCallBack.Visible = true;
        }
    }
    protected void btnCallAgainNotDialed_Click(object sender, EventArgs e)
    {
        try
        {
            // On a postback Page_Load does not call DisplayData, so sqlQuery is still empty here
            // and the append yields just this UPDATE. It sets Dialed to 0, which these rows
            // already hold or have as null, and bumps the churn counter. Unlike the grid's query,
            // it has no Stop_Calling condition.
            sqlQuery = sqlQuery + "UPDATE Campaign_" + Session["pid"].ToString() + "_Mapping SET Dialed = 0,Data_Churn_Counter = ISNULL(Data_Churn_Counter,0) + 1 " +
            "from Process_" + Session["pid"].ToString() + "_Master as Process,Campaign_" + Session["pid"].ToString() + "_Mapping Campaign_Mapping " +
            "WHERE Process.Master_ID = Campaign_Mapping.Customer_ID and (Dialed = 0 OR Dialed IS NULL) AND Call_Again_Time IS NULL " + Convert.ToString(Session["searchQuery"]);
            string hangupCode = "";
            foreach (GridViewRow gr in gvtNotDialed.Rows)
            {
                CheckBox chk = (CheckBox)gr.Cells[0].FindControl("chkSelect");
                if (chk != null)
                    if (chk.Checked)
                    {
                        if (hangupCode == "")
                            hangupCode += " and (Hangup_Cause = '" + chk.ToolTip.Replace("'", "''") + "'";
                        else
                            hangupCode += " or Hangup_Cause = '" + chk.ToolTip.Replace("'", "''") + "'";
                    }
            }
            if (hangupCode != "")
            {
                FunciotnClassObj.ExecuteCommand(sqlQuery + hangupCode + ")");
                mydatapageobj.AddUserLog("Call Again Set By User For Not Dialed Hangup Cause " + hangupCode + ") " + Convert.ToString(Session["searchQuery"]));
            }
            DisplayData();
        }
        catch (Exception ex)
        {
            lblMessageNotDialed.Text = ex.Message;
            lblMessageNotDialed.Visible = true;
        }
    }
    /// <summary>
    /// Runs the four report queries in a fixed order. For each one it binds the grid, shows its
    /// buttons, or hides both and shows "No record found". Every handler calls this after its
    /// update.
    /// </summary>
    public void DisplayData()
    {
        // Without a search fragment no query runs; only the page title changes, and the grids keep
        // their last state.
        if (Session["searchQuery"] != null)
        {
            lblMessage.Text = "Hangup Cause Report :: Process  :" + Convert.ToString(Session["Process_Name"]) + " Campaign :" + Convert.ToString(Session["CampaignName"]);
            // The first grid covers dialed records with no agent disposition. The LEFT JOIN keeps
            // causes missing from HangupCause_Master, and ISNULL gives null causes the code -1.
            // The label is 'None' when both sides are null, the master description when found, and
            // otherwise the raw code as text. searchQuery names the full master table, so it is
            // rewritten to the P1 alias used in this query.
            sqlQuery = "SELECT ISNULL(C1.Hangup_Cause,-1) HangupCause_Code,CASE WHEN Hangupcause_Master.Hangup_Cause IS NULL AND C1.Hangup_Cause IS NULL THEN 'None' WHEN Hangupcause_Master.Hangup_Cause IS NOT NULL THEN Hangupcause_Master.Hangup_Cause ELSE Convert(Varchar,C1.Hangup_Cause) END Hangup_Cause,Count(SrNo) [Call] FROM Process_" + Session["Pid"].ToString() + "_Master P1 JOIN Campaign_"
         + Session["Pid"].ToString() + "_Mapping C1 ON C1.Customer_Id = P1.Master_Id LEFT OUTER JOIN HangupCause_Master ON HangupCause_Master.Hangupcause_Code = C1.Hangup_Cause WHERE P1.Master_Id = C1.Customer_Id AND Dialed = 1 AND Disposition IS NULL "
                        + Convert.ToString(Session["searchQuery"]).Replace("Process_" + Session["Pid"].ToString() + "_Master", "P1") + " GROUP BY Hangupcause_Master.Hangup_Cause,C1.Hangup_Cause ORDER BY Hangupcause_Master.Hangup_Cause,C1.Hangup_Cause";
            dtSearch = FunciotnClassObj.GetData(sqlQuery);
            if (dtSearch.Rows.Count > 0)
            {
                // Sums the Call column, index 2, across all rows to build a Total. StringToInt
                // parses each cell's text.
                int rSum = 0;
                for (int i = 0; i < dtSearch.Rows.Count; i++)
                {
                    rSum += FunciotnClassObj.StringToInt(dtSearch.Rows[i][2].ToString());
                }
                // The Total row sets only the label and the count, leaving the code column empty.
                // For groups counting 5 and 3 it reads "Total" with 8 and is bound as the last
                // grid row.
                DataRow drTot = dtSearch.NewRow();
                drTot[1] = "Total";
                drTot[2] = rSum;
                dtSearch.Rows.Add(drTot);
                gvSystemDisposed.DataSource = dtSearch;
                gvSystemDisposed.DataBind();
                lblMessageSystemDisposed.Visible = false;
                btnCallAgainSystemDisposed.Visible = gvSystemDisposed.Visible = true;
            }
            else
            {
                lblMessageSystemDisposed.Visible = true;
                btnCallAgainSystemDisposed.Visible = gvSystemDisposed.Visible = false;
                lblMessageSystemDisposed.Text = "No record found";
            }
            // The second grid counts agent dispositions on dialed records. It has only two
            // columns, Disposition and Call, so the label goes in index 0 and the sum is taken
            // from index 1.
            sqlQuery = "SELECT Disposition,Count(Disposition) Call FROM Process_" + Session["pid"].ToString() + "_Master,Campaign_"
            + Session["pid"].ToString() + "_Mapping Campaign_Mapping WHERE Process_" + Session["pid"].ToString()
            + "_Master.Master_Id = Campaign_Mapping.Customer_Id AND Dialed = 1 AND Disposition IS NOT NULL " + Convert.ToString(Session["searchQuery"]) + " GROUP BY Disposition ORDER BY Disposition";
            dtSearch = FunciotnClassObj.GetData(sqlQuery);
            if (dtSearch.Rows.Count > 0)
            {
                int rSum = 0;
                for (int i = 0; i < dtSearch.Rows.Count; i++)
                {
                    rSum += FunciotnClassObj.StringToInt(dtSearch.Rows[i][1].ToString());
                }
                DataRow drTot = dtSearch.NewRow();
                drTot[0] = "Total";
                drTot[1] = rSum;
                dtSearch.Rows.Add(drTot);

                gvAgentDisposed.DataSource = dtSearch;
                gvAgentDisposed.DataBind();
                lblMessageAgentDisposed.Visible = false;
                btnCallAgainAgentDisposed.Visible = gvAgentDisposed.Visible = true;
            }
            else
            {
                lblMessageAgentDisposed.Visible = true;
                btnCallAgainAgentDisposed.Visible = gvAgentDisposed.Visible = false;

                lblMessageAgentDisposed.Text = "No record found";
            }
            // The third grid counts records not dialed (Dialed 0 or null) with no callback time.
            // The inner JOIN drops null or unknown causes, and Stop_Calling != 1 is false for a
            // null Stop_Calling in SQL, so those rows are left out as well.
            sqlQuery = "SELECT Hangupcause_Master.HangupCause_Code,Hangupcause_Master.Hangup_Cause,Count(Campaign_Mapping.Hangup_Cause) Call FROM Process_" + Session["pid"].ToString() + "_Master,Campaign_" + Session["pid"].ToString() + "_Mapping Campaign_Mapping "
            + "JOIN HangupCause_Master ON Campaign_Mapping.Hangup_Cause = Hangupcause_Master.Hangupcause_Code WHERE Process_" + Session["pid"].ToString() + "_Master.Master_Id = Campaign_Mapping.Customer_Id AND (Dialed = 0 OR Dialed IS NULL) AND Stop_Calling != 1 AND Call_Again_Time IS NULL "
            + Convert.ToString(Session["searchQuery"]) + " GROUP BY Hangupcause_Master.Hangup_Cause,Hangupcause_Master.HangupCause_Code ORDER BY Hangupcause_Master.Hangup_Cause";
            dtSearch = FunciotnClassObj.GetData(sqlQuery);
            if (dtSearch.Rows.Count > 0)
            {
                int rSum = 0;
                for (int i = 0; i < dtSearch.Rows.Count; i++)
                {
                    rSum += FunciotnClassObj.StringToInt(dtSearch.Rows[i][2].ToString());
                }
                DataRow drTot = dtSearch.NewRow();
                drTot[1] = "Total";
                drTot[2] = rSum;
                dtSearch.Rows.Add(drTot);

                gvtNotDialed.DataSource = dtSearch;
                gvtNotDialed.DataBind();
                lblMessageNotDialed.Visible = false;
                // This grid drives two actions, Do Not Call and Call Again, so both buttons follow
                // its visibility.
                btnDoNotCallNotDialed.Visible = gvtNotDialed.Visible = btnCallAgainNotDialed.Visible = true;
            }
            else
            {
                lblMessageNotDialed.Visible = true;
                btnDoNotCallNotDialed.Visible = gvtNotDialed.Visible = btnCallAgainNotDialed.Visible = false;
                lblMessageNotDialed.Text = "No record found";
            }
            // The fourth grid counts pending callbacks, meaning Dialed = 0 with a Call_Again_Time,
            // grouped by hangup cause through an inner join.
            sqlQuery = "SELECT Hangupcause_Master.HangupCause_Code,Hangupcause_Master.Hangup_Cause,Count(Campaign_Mapping.Hangup_Cause) Call FROM Process_" + Session["pid"].ToString() + "_Master,Campaign_" + Session["pid"].ToString() + "_Mapping Campaign_Mapping "
           + "JOIN HangupCause_Master ON Campaign_Mapping.Hangup_Cause = Hangupcause_Master.Hangupcause_Code WHERE Process_" + Session["pid"].ToString() + "_Master.Master_Id = Campaign_Mapping.Customer_Id AND Dialed = 0 AND Call_Again_Time IS NOT NULL " + Convert.ToString(Session["searchQuery"]) + " GROUP BY Hangupcause_Master.Hangup_Cause,Hangupcause_Master.HangupCause_Code ORDER BY Hangupcause_Master.Hangup_Cause";
            dtSearch = FunciotnClassObj.GetData(sqlQuery);
            if (dtSearch.Rows.Count > 0)
            {
                int rSum = 0;
                for (int i = 0; i < dtSearch.Rows.Count; i++)
                {
                    rSum += FunciotnClassObj.StringToInt(dtSearch.Rows[i][2].ToString());
                }
                DataRow drTot = dtSearch.NewRow();
                drTot[1] = "Total";
                drTot[2] = rSum;
                dtSearch.Rows.Add(drTot);

                gvCallBack.DataSource = dtSearch;
                gvCallBack.DataBind();
                lblMessageCallBack.Visible = false;
                btnClearCallBack.Visible = gvCallBack.Visible = true;
            }
            else
            {
                lblMessageCallBack.Visible = true;
                btnClearCallBack.Visible = gvCallBack.Visible = false;
                lblMessageCallBack.Text = "No record found";
            }
        }
        else
            lblMessage.Text = "No record found";
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// Select-all for the agent-disposed grid, with the same visible-only rule.
    /// </summary>
    protected void chkSelectAll_CheckedChanged1(object sender, EventArgs e)
    {
        foreach (GridViewRow gr in gvAgentDisposed.Rows)
        {
            CheckBox chk = (CheckBox)gr.Cells[0].FindControl("chkSelect");
            if (chk != null)
                if (chk.Visible)
                    chk.Checked = ((CheckBox)sender).Checked;
        }
    }
    /// <summary>
    /// Select-all for the not-dialed grid.
    /// </summary>
    protected void chkSelectAll_CheckedChanged2(object sender, EventArgs e)
    {
        foreach (GridViewRow gr in gvtNotDialed.Rows)
        {
            CheckBox chk = (CheckBox)gr.Cells[0].FindControl("chkSelect");
            if (chk != null)
                if (chk.Visible)
                    chk.Checked = ((CheckBox)sender).Checked;
        }
    }
    /// <summary>
    /// Select-all for the callback grid.
    /// </summary>
    protected void chkSelectAll_CheckedChanged3(object sender, EventArgs e)
    {
        foreach (GridViewRow gr in gvCallBack.Rows)
        {
            CheckBox chk = (CheckBox)gr.Cells[0].FindControl("chkSelect");
            if (chk != null)
                if (chk.Visible)
                    chk.Checked = ((CheckBox)sender).Checked;
        }
    }

    /// <summary>
    /// Appends a timestamped line of the form "time,query" to Temp\HangupCauseQueryLog.txt. When
    /// the file is missing it is created first and its stream is disposed before appending. Each
    /// entry starts with a newline, so the file's first line is blank.
    /// </summary>
    public void CreateTxtFileOfSqlQuery(string sqlQuery)
    {
        if (File.Exists(Server.MapPath("~\\Temp\\HangupCauseQueryLog.txt")))
            File.AppendAllText(Server.MapPath("~\\Temp\\HangupCauseQueryLog.txt"), Environment.NewLine + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss:ffff") + "," + sqlQuery);
        else
        {
            File.Create(Server.MapPath("~\\Temp\\HangupCauseQueryLog.txt")).Dispose();
            File.AppendAllText(Server.MapPath("~\\Temp\\HangupCauseQueryLog.txt"), Environment.NewLine + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss:ffff") + "," + sqlQuery);
        }
    }
    /// <summary>
    /// Hides the checkbox column so it is not exported. The file name drops dots, turns spaces into
    /// underscores, then adds the dropdown value: "my report.v2" becomes "my_reportv2" plus that
    /// value. The dropdown's display text chooses the format.
    /// </summary>
    protected void btnExport_Click(object sender, EventArgs e)
    {
        gvSystemDisposed.Columns[0].Visible = false;
        ExportData(gvSystemDisposed, txtFileName.Text.Trim().Replace(".", "").Replace(" ", "_") + ddlExportTo.SelectedValue, ddlExportTo.SelectedItem.Text);
    }

    /// <summary>
    /// Writes the grid to the response as a download in the format named by fileFormat. PDF is the
    /// exception: it is saved under the temp folder and the browser is redirected to it.
    /// </summary>
    public void ExportData(GridView gridViewToExport, string fileName, string fileFormat)
    {
        try
        {
            StringWriter stringWrite = new StringWriter();
            HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
            StringBuilder tdtoCSV = new StringBuilder();
            // Clears any buffered page output so that only the export goes out, and sets the
            // attachment name.
            Response.Clear();
            Response.AddHeader("content-disposition", "attachment;filename=" + fileName);
            Response.Charset = "";

            this.Page.EnableViewState = false;

            switch (fileFormat)
            {
                // Excel, Word and PowerPoint all get the grid's rendered HTML table with their own
                // content type; Response.End stops the page so nothing else is added.
                case "Excel":
                    Response.ContentType = "application/vnd.xls";
                    gridViewToExport.RenderControl(htmlWrite);
                    Response.Write(stringWrite.ToString());
                    Response.End();
                    break;
                case "Word":
                    Response.ContentType = "application/vnd.word";
                    gridViewToExport.RenderControl(htmlWrite);
                    Response.Write(stringWrite.ToString());
                    Response.End();
                    break;
                case "Power Point":
                    Response.ContentType = "application/vnd.ms-powerpoint";
                    gridViewToExport.RenderControl(htmlWrite);
                    Response.Write(stringWrite.ToString());
                    Response.End();
                    break;
                // Plain text puts a space after each header cell, then one line per row. "&nbsp;"
                // is replaced because empty grid cells render as that entity.
                case "Text":
                    Response.ContentType = "application/vnd.text";
                    for (int headerIndex = 0; headerIndex <= gridViewToExport.HeaderRow.Cells.Count - 1; headerIndex++)
                    {
                        tdtoCSV.Append(gridViewToExport.HeaderRow.Cells[headerIndex].Text + " ");
                    }
                    tdtoCSV.Append(htmlWrite.NewLine);
                    for (int rowIndex = 0; rowIndex <= gridViewToExport.Rows.Count - 1; rowIndex++)
                    {
                        for (int rowcellindex = 0; rowcellindex <= gridViewToExport.Rows[rowIndex].Cells.Count - 1; rowcellindex++)
                        {
                            tdtoCSV.Append(gridViewToExport.Rows[rowIndex].Cells[rowcellindex].Text.Replace("&nbsp;", " ") + " ");
                        }
                        tdtoCSV.Append(htmlWrite.NewLine);
                    }
                    // A writer over the builder, so ToString returns the built text.
                    stringWrite = new StringWriter(tdtoCSV);
                    htmlWrite = new HtmlTextWriter(stringWrite);
                    Response.Write(stringWrite.ToString());
                    Response.End();
                    break;
                // CSV joins header cells with "," and row cells with ", ", with no quoting of
                // values.
                case "CSV":
                    Response.ContentType = "application/vnd.text";
                    for (int headerIndex = 0; headerIndex <= gridViewToExport.HeaderRow.Cells.Count - 1; headerIndex++)
                    {
                        tdtoCSV.Append(gridViewToExport.HeaderRow.Cells[headerIndex].Text);
                        if (headerIndex != gridViewToExport.HeaderRow.Cells.Count - 1)
                            tdtoCSV.Append(",");
                    }
                    tdtoCSV.Append(htmlWrite.NewLine);
                    for (int rowIndex = 0; rowIndex <= gridViewToExport.Rows.Count - 1; rowIndex++)
                    {
                        for (int rowcellindex = 0; rowcellindex <= gridViewToExport.Rows[rowIndex].Cells.Count - 1; rowcellindex++)
                        {
                            tdtoCSV.Append(gridViewToExport.Rows[rowIndex].Cells[rowcellindex].Text.Replace("&nbsp;", " "));
                            if (rowcellindex != gridViewToExport.Rows[rowIndex].Cells.Count - 1)
                                tdtoCSV.Append(", ");
                        }
                        tdtoCSV.Append(htmlWrite.NewLine);
                    }

                    htmlWrite = new HtmlTextWriter(stringWrite);
                    stringWrite = new StringWriter(tdtoCSV);
                    Response.Write(stringWrite.ToString());
                    Response.End();
                    break;

                // A 1000 by 800 point page. The table's column count comes from the first data
                // row, so an empty grid throws here and the catch shows the message.
                case "PDF":
                    Document document = new Document(new iTextSharp.text.Rectangle(1000f, 800f));
                    PdfWriter writer = PdfWriter.GetInstance(document, new FileStream(Server.MapPath("temp") + "\\" + fileName, FileMode.Create));

                    document.Open();
                    iTextSharp.text.Table tab = new iTextSharp.text.Table(gridViewToExport.Rows[0].Cells.Count, gridViewToExport.Rows.Count);
                    tab.Padding = 1;
                    tab.Spacing = 1;
                    Cell cell;
                    for (int headerIndex = 0; headerIndex <= gridViewToExport.HeaderRow.Cells.Count - 1; headerIndex++)
                    {
                        // Header cells are flagged so that iTextSharp treats them as the table
                        // header.
                        cell = new Cell(gridViewToExport.HeaderRow.Cells[headerIndex].Text);
                        cell.Header = true;
                        tab.AddCell(cell);
                    }
                    for (int rowIndex = 0; rowIndex <= gridViewToExport.Rows.Count - 1; rowIndex++)
                    {
                        for (int rowcellindex = 0; rowcellindex <= gridViewToExport.Rows[rowIndex].Cells.Count - 1; rowcellindex++)
                        {
                            cell = new Cell(gridViewToExport.Rows[rowIndex].Cells[rowcellindex].Text.Replace("&nbsp;", " "));
                            tab.AddCell(cell);
                        }
                    }
                    document.Add(tab);
                    document.Close();

                    // The browser is sent to the saved file rather than receiving it in this
                    // response.
                    Response.Redirect("~//temp//" + fileName);
                    break;
                default:
                    // Any format text not listed above only shows a message.
                    mydatapageobj.DisplayMessage("No suitable file format found!!");
                    break;
            }
        }
        catch (Exception ex)
        {
            mydatapageobj.DisplayMessage(ex.Message);
        }

    }
}
