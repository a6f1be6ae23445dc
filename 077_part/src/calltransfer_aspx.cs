/*
 * Loads the process master and process log rows for the process id shown on the page, and builds
 * CSS class strings for the dynamically laid-out form controls. Each DataTable is fetched from the
 * database only when view state has no copy, then stored in view state so later postbacks reuse
 * it. The CSS helpers turn a control's type, field name and sizes into Bootstrap-style column and
 * control classes.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

public partial class CallTransfer : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// TableType "" loads both tables, "Master" or "Log" loads just that one, and any other value
    /// loads neither.
    /// </summary>
    private void GetProcessMasterLog(string TableType)
    {
        long processId;
        // If the label text is not a valid number, TryParse leaves processId at 0, and both
        // queries then filter on pid 0.
        long.TryParse(lblprocessid.Text, out processId);

        if (TableType == "" || TableType == "Master")
        {
            // A cached view-state copy always takes priority over the database, so rows changed
            // after the first load are not seen until this entry is cleared.
            if (ViewState["dtProcessMaster"] != null)
            {
                dtProcessMaster = (DataTable)ViewState["dtProcessMaster"];
            }
            else
            {
                // Only master rows with Agent_Visible = 1 are kept, sorted by Order_No; the log
                // query below has no visibility filter.
                ViewState["dtProcessMaster"] = dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WITH(NOLOCK) WHERE pid = " + processId + " AND Agent_Visible = 1 ORDER BY Order_No");
            }
        }
        if (TableType == "" || TableType == "Log")
        {
            if (ViewState["dtProcessLog"] != null)
            {
                dtProcessLog = (DataTable)ViewState["dtProcessLog"];
            }
            else
            {
                ViewState["dtProcessLog"] = dtProcessLog = FunctionClassObj.GetData("SELECT * FROM Process_Log WITH(NOLOCK) WHERE pid = " + processId + " ORDER BY Order_No");
            }
        }
    }

    #region CSS Settings...

    /// <summary>
    /// The width in a 12-column grid is the larger of ceil(TextLength/14) and
    /// ceil(Control_Width/75), capped at 12. For example, TextLength 30 gives 3 and Control_Width
    /// 200 gives 3, so the result is col-md-3. TextLength 200 gives 15, which is capped to 12.
    /// </summary>
    public string getCssForControlDiv(int Control_Width, int TextLength, string Field_Name, string ControlType)
    {
        double textlengthGridNo = Convert.ToDouble(TextLength) / 14;
        double controlWidthGridNo = Convert.ToDouble(Control_Width) / 75;

        int i_textlengthGridNo = Convert.ToInt32(Math.Ceiling(textlengthGridNo));
        int i_controlWidthGridNo = Convert.ToInt32(Math.Ceiling(controlWidthGridNo));

        string gridNo = Convert.ToString(i_textlengthGridNo > i_controlWidthGridNo ? (i_textlengthGridNo > 12 ? 12 : i_textlengthGridNo) : (i_controlWidthGridNo > 12 ? 12 : i_controlWidthGridNo));


        if (ControlType == "List Box")
        {
            // List boxes are widened to at least two columns.
            gridNo = gridNo == "1" ? "2" : gridNo;
            return "fg " + Field_Name + " form-group col-md-" + gridNo;
        }
        else if (ControlType == "Radio Button")
        {
            return "fg " + Field_Name + " fgRadioBtn form-group col-md-" + gridNo;
        }
        else if (ControlType == "Check Box")
        {
            return "fg " + Field_Name + " fgCheckBox form-group col-md-" + gridNo;
        }
        else if (ControlType == "Date Time Picker")
        {
            // Date pickers and the save button ignore the computed width and use fixed widths of 3
            // and 2 columns.
            return "fg " + Field_Name + " form-group col-md-3";
        }
        else if (ControlType == "SaveSubMaster")
        {
            return "fg " + Field_Name + " form-group col-md-2";
        }
        else if (ControlType == "GroupDiv")
        {
            // A group div gets a row container instead of a form-group column.
            return "form-row mb-2 mt-1 " + Field_Name;
        }
        else if (ControlType == "HyperLinkDiv")
        {
            return "col-md-1";
        }
        else
        {
            return "fg " + Field_Name + " form-group col-md-" + gridNo;
        }
    }

    /// <summary>
    /// Only "email" is matched case-insensitively. "Check Box" and unknown values both get an empty
    /// string. A null CssFor passes the first test and then throws at ToLower.
    /// </summary>
    public string GetControlCss(string CssFor)
    {
        if (CssFor == "Phone No")
        {
            return "form-control form-control-sm spPhoneText";
        }
        else if (CssFor.ToLower() == "email")
        {
            return "form-control form-control-sm";
        }
        else if (CssFor == "Hyper Link")
        {
            return "btn btn-success btn-xs";
        }
        else if (CssFor == "TextArea")
        {
            return "form-control";
        }
        else if (CssFor == "TextBox")
        {
            return "form-control form-control-sm";
        }
        else if (CssFor == "Combo Box")
        {
            return "custom-select custom-select-sm dropdown-primary";
        }
        else if (CssFor == "List Box")
        {
            return "form-control form-control-sm multiselect";
        }
        else if (CssFor == "Radio Button")
        {
            return "fgRadioBtnTable";
        }
        else if (CssFor == "Check Box")
        {
            return "";
        }
        else if (CssFor == "Iframe")
        {
            return "iframeVisible";
        }
        else if (CssFor == "Date Time Picker")
        {
            return "form-control form-control-sm datepicker";
        }
        else if (CssFor == "SaveSubMaster")
        {
            return "btn btn-success btn-xs";
        }
        else if (CssFor == "GroupBtn")
        {
            return "btn peach-gradient m-0";
        }
        else if (CssFor == "GroupDivCss")
        {
            return "row m-0";
        }
        else if (CssFor == "GroupDropDown")
        {
            return "custom-select custom-select-sm";
        }
        else if (CssFor == "MainDivCss")
        {
            return "mb-12 pb-2 pt-2 pl-3 pr-3 bb-1";
        }
        else if (CssFor == "PhoneButton")
        {
            return "fas fa-phone-square";
        }
        else
        {
            return "";
        }
    }

    #endregion
}
