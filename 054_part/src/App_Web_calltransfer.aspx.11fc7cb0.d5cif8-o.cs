/*
 * Loads a process's field definitions and log rows for the page, and builds Bootstrap-style CSS
 * class strings for the controls rendered from them. GetProcessMasterLog fills dtProcessMaster and
 * dtProcessLog, keeping each table in ViewState so that a later postback reuses the stored copy
 * instead of querying again. getCssForControlDiv sizes the wrapper div of a control, and
 * GetControlCss picks the classes for the control itself.
 */
#pragma warning disable 1591

using System;
using System.Data;
using System.Web.SessionState;

public partial class CallTransfer : MyDataPage, IRequiresSessionState {
    
    private void GetProcessMasterLog(string TableType)
    {
        // An empty TableType loads both tables, "Master" or "Log" loads only that one, and any
        // other value loads nothing.
        if(TableType == "" || TableType == "Master")
        {
            if (ViewState["dtProcessMaster"] != null)
            {
                dtProcessMaster = (DataTable)ViewState["dtProcessMaster"];
            }
            else
            {
                // Single quotes in the process id are doubled before it is placed inside the SQL
                // string literal. Only rows with Agent_Visible = 1 are kept, sorted by Order_No.
                ViewState["dtProcessMaster"] = dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM [Process_Master] WITH(NOLOCK) WHERE [pid] = '" + lblprocessid.Text.Replace("'", "''") + "' AND [Agent_Visible] = 1 ORDER BY [Order_No]");
            }
        }
        if(TableType == "" || TableType == "Log")
        {
            if (ViewState["dtProcessLog"] != null)
            {
                dtProcessLog = (DataTable)ViewState["dtProcessLog"];
            }
            else
            {
                ViewState["dtProcessLog"] = dtProcessLog = FunctionClassObj.GetData("SELECT * FROM [Process_Log] WITH(NOLOCK) WHERE [pid] = '" + lblprocessid.Text.Replace("'", "''") + "' ORDER BY [Order_No]");
            }
        }
    }

    public string getCssForControlDiv(Int32 Control_Width, Int32 TextLength, String Field_Name , String ControlType)
    { 
         // One grid column is allowed per 14 characters of text or per 75 units of Control_Width.
         Double CalculateWidth = Convert.ToDouble(TextLength) / 14;
         Double CalculateWidthW = Convert.ToDouble(Control_Width) / 75;
         Int32 WIDTH = Convert.ToInt32(Math.Ceiling(CalculateWidth));
         Int32 WIDTH2 = Convert.ToInt32(Math.Ceiling(CalculateWidthW));
         // The larger of the two rounded-up counts is used, capped at 12 columns. For example,
         // TextLength 30 gives ceil(2.14) = 3 and Control_Width 200 gives ceil(2.67) = 3, so the
         // result is "3".
         String Width = Convert.ToString((WIDTH > WIDTH2) ? (WIDTH > 12) ? 12 : WIDTH : (WIDTH2 > 12) ? 12 : WIDTH2);
        // A width of 1 is raised to 2. For example, TextLength 10 and Control_Width 50 both round
        // up to 1, which becomes "2".
        Width = Width == "1" ? "2" : Width;
        if (ControlType == "List Box")
        {
            Width = Width == "1" ? "2" : Width;
            return "fg " + Field_Name + " form-group col-md-" + Width + "";
        }
        else if (ControlType == "Radio Button")
        {
            return "fg " + Field_Name + " fgRadioBtn form-group col-md-" + Width + "";
        }
        else if (ControlType == "Check Box")
        {
            return "fg " + Field_Name + " fgCheckBox form-group col-md-" + Width + "";
        }
       else if (ControlType == "Date Time Picker")
        {
            // Date pickers and SaveSubMaster buttons use fixed widths and ignore the computed
            // value.
            return "fg " + Field_Name + " form-group col-md-3";
        }
        else if (ControlType == "SaveSubMaster")
        {
            return "fg " + Field_Name + " form-group col-md-2";
        }
        else if (ControlType == "GroupDiv")
        {
            // A group container gets row classes and no "fg" marker.
            return "form-row mb-2 mt-1 " + Field_Name;
        }
        else if (ControlType == "HyperLinkDiv")
        {
            return "col-md-1";
        }
        else
        {
            return "fg " + Field_Name + " form-group col-md-"+ Width + "";
        }
        
    }

    /// <summary>
    /// Only the "email" comparison ignores case. A null CssFor throws NullReferenceException at
    /// that ToLower call.
    /// </summary>
    public string GetControlCss(string CssFor)
    {
        if (CssFor == "Phone No")
        {
            return "form-control form-control-sm form-control form-control-sm-sm spPhoneText";
        }
        else if (CssFor.ToLower() == "email")
        {
            return "form-control form-control-sm form-control form-control-sm-sm";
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
            return "form-control form-control-sm form-control form-control-sm-sm";
        }
        else if (CssFor == "Combo Box")
        {
            return "custom-select custom-select-sm dropdown-primary";
        }
        else if (CssFor == "List Box")
        {
            return "form-control form-control-sm form-control form-control-sm-sm multiselect";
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
            return "form-control form-control-sm form-control form-control-sm-sm datepicker";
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
        // Any unrecognised control type gets no classes.
        return "";
    }
}

#pragma warning restore 1591
