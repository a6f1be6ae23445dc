/*
 * Lets a user pick one of the processes assigned to them and edit its four threshold times: break,
 * idle, talk and wrap-up. On first load the dropdown is filled with active processes whose ids
 * appear in the session's UserProcessId value. Choosing a process reads its row and copies the
 * four thresholds into text boxes. Saving checks that a process is selected and that each
 * threshold converts to a positive integer, then writes all four back to that process row.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

public partial class Admin_ProcessRuleMaster : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    MyDataPage MyDataPage = new MyDataPage();
    /// <summary>
    /// Holds a query result only for the current request, since each request builds a new page
    /// instance.
    /// </summary>
    DataTable dtTemp;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Binding only on first load keeps the user's selection across postbacks, because
        // rebinding would reset it.
        if (!IsPostBack)
        {
            // The session value is placed directly inside the IN list, so it must already be a
            // comma-separated list of ids.
            FunctionClassObj.BindDropDown(ref ddlProcessName,
                        "SELECT Pid,Process_Name FROM Process " +
                        "WHERE Process_Status = 'True' AND Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ") ORDER BY Process_Name");
        }
    }

    #region ddlProcessName_SelectedIndexChanged *

    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        dtTemp = FunctionClassObj.GetData("SELECT * FROM Process " +
                                          " WHERE PId =" + FunctionClassObj.StringToInt(ddlProcessName.SelectedValue));

        // When no row matches, the text boxes keep whatever values they held before.
        if (dtTemp == null || dtTemp.Rows.Count == 0)
        {
            return;
        }

        // Each value passes through StringToInt before display, so the boxes show integers.
        Process_BREAK_Threshold_Time.Text = FunctionClassObj.StringToInt(dtTemp.Rows[0]["Process_BREAK_Threshold_Time"].ToString()).ToString();
        Process_IDLE_Threshold_Time.Text = FunctionClassObj.StringToInt(dtTemp.Rows[0]["Process_IDLE_Threshold_Time"].ToString()).ToString();
        Process_TALK_Threshold_Time.Text = FunctionClassObj.StringToInt(dtTemp.Rows[0]["Process_TALK_Threshold_Time"].ToString()).ToString();
        Process_Wrapup_Threshold_Time.Text = FunctionClassObj.StringToInt(dtTemp.Rows[0]["Process_Wrapup_Threshold_Time"].ToString()).ToString();
    }

    #endregion ddlProcessName_SelectedIndexChanged *

    #region imgBtnSave_Click *

    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        // Index 0 counts as no selection, so the first dropdown entry acts as a placeholder.
        if (ddlProcessName.SelectedIndex <= 0)
        {
            Master.DisplayError("Please select Process!!");
            return;
        }
        else if (FunctionClassObj.StringToInt(Process_Wrapup_Threshold_Time.Text) <= 0)
        {
            Master.DisplayError("Wrapup Threshold Time should be numeric!!");
            return;
        }
        else if (FunctionClassObj.StringToInt(Process_IDLE_Threshold_Time.Text) <= 0)
        {
            Master.DisplayError("IDLE Threshold Time should be numeric!!");
            return;
        }
        else if (FunctionClassObj.StringToInt(Process_BREAK_Threshold_Time.Text) <= 0)
        {
            Master.DisplayError("BREAK Threshold Time should be numeric!!");
            return;
        }
        else if (FunctionClassObj.StringToInt(Process_TALK_Threshold_Time.Text) <= 0)
        {
            Master.DisplayError("TALK Threshold Time should be numeric!!");
            return;
        }


        // The boxes are converted again here, and each value is known to be positive because of
        // the checks above.
        FunctionClassObj.ExecuteCommand("UPDATE PROCESS SET Process_Wrapup_Threshold_Time=" + FunctionClassObj.StringToInt(Process_Wrapup_Threshold_Time.Text)
            + ",Process_BREAK_Threshold_Time=" + FunctionClassObj.StringToInt(Process_BREAK_Threshold_Time.Text)
            + ",Process_IDLE_Threshold_Time=" + FunctionClassObj.StringToInt(Process_IDLE_Threshold_Time.Text)
            + ",Process_TALK_Threshold_Time=" + FunctionClassObj.StringToInt(Process_TALK_Threshold_Time.Text)
            + " WHERE pid=" + FunctionClassObj.StringToInt(ddlProcessName.SelectedValue));

        Master.DisplayMessage("Recrod saved successfully!!");

    }
    #endregion imgBtnSave_Click *
    
}
