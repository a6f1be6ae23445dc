/*
 * Deletes rows from the AMS_Log table that fall within a date range entered on the page, after
 * first showing how many rows match. The delete button counts the matching rows and opens a
 * confirmation popup. The Yes button rebuilds the same date filter from the text boxes, runs the
 * delete and writes a user log entry. Both handlers append to the condition field, which starts
 * empty on each request because ASP.NET creates a new page object for every postback.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class DeleteAMSLog : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected Label Label12;
    protected TextBox AMS_Log_From;
    protected Label Label6;
    protected TextBox AMS_Log_To;
    protected ImageButton btnDelete;
    protected ImageButton BtnCancel1;
    protected Label ErrorMessage;
    protected HtmlGenericControl ShowError;
    protected Label lblCurrentPosition;
    protected Label lblRowId;
    protected Label lblMode;
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;
    protected Label Label1;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender1;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender2;
    protected AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
    protected HiddenField HiddenField1;
    protected UpdatePanel UpdatePanel1;
    protected Button ConfirmClose;
    protected Image ConfirmIcon;
    protected Label ConfirmMessage;
    protected Button ConfirmYes;
    protected Button ConfirmNo;
    protected UpdatePanel UpdatePanel2;
    protected HtmlGenericControl export;

    /// <summary>
    /// Holds the filter clauses appended after "WHERE 1 = 1". It starts empty on each request, so
    /// ConfirmYes_Click must rebuild it rather than reuse the one built for the count.
    /// </summary>
    string condition = string.Empty;
    protected void Page_Load(object sender, EventArgs e)
    {
        // With no session user the page does nothing further, so the rights, title and error state
        // keep their rendered values.
        if (Session["UserID"] == null)
        {
            return;
        }
       
        ShowError.Visible = false;
        ErrorMessage.Text = string.Empty;
        try
        {
            if (!IsPostBack)
            {
                // Rights are checked only on the first load, and the results are written into the
                // add, edit and delete labels passed by ref.
                IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Session["UserId"].ToString(), ref lblAddRight, ref lblEditRight, ref lblDelRight);
               
            }
            // This runs on every request, postbacks included, and appends the first company name
            // to the title.
            this.Title += " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }
    protected System.Web.Profile.DefaultProfile Profile { get { return (System.Web.Profile.DefaultProfile)(HttpContext.Current.Profile); } }
    protected ASP.global_asax ApplicationInstance { get { return ((ASP.global_asax)(this.Context.ApplicationInstance)); } }

    /// <summary>
    /// Converts the entered text to month/day/year form through FunctionClassObj and doubles single
    /// quotes so the value fits inside a quoted SQL literal. A null from the conversion stays null
    /// and concatenates as an empty string.
    /// </summary>
    private string SqlDate(string text)
    {
        string date = FunctionClassObj.DateToMDYDate(text);
        return date == null ? null : date.Replace("'", "''");
    }
   
    protected void btnDelete_Click(object sender, ImageClickEventArgs e)
    {
        // At least one bound is required. If only one is given, the range is open on the other
        // side; for example, filling only To gives just the "Log_Date <= ..." clause.
        if (!string.IsNullOrEmpty(AMS_Log_From.Text) || !string.IsNullOrEmpty(AMS_Log_To.Text))
        {
            if (!string.IsNullOrEmpty(AMS_Log_From.Text))
            {
                condition += " AND Log_Date >= '" + SqlDate(AMS_Log_From.Text) + "'";
            }
            if (!string.IsNullOrEmpty(AMS_Log_To.Text))
            {
                condition += " AND Log_Date <= '" + SqlDate(AMS_Log_To.Text) + "'";
            }
            // "WHERE 1 = 1" lets each optional clause begin with AND whether or not the other
            // clause is present.
            string totalRecords = FunctionClassObj.ExecuteScalarString("SELECT Count(*) FROM AMS_Log WHERE 1 = 1 " + condition);

            ConfirmMessage.Text = "This will delete  " + totalRecords + " records!!<br>Are you sure you want to continue delete AMS call log.";
            // The delete itself runs only when ConfirmYes is clicked in this popup.
            ModalPopupExtender1.Show();
        }
        else
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Select at least one 'From Date' or 'To Date'";
        }
       
    }
    protected void ConfirmYes_Click(object sender, EventArgs e)
    {
        // These are the same clauses as in btnDelete_Click, but they are read from the text boxes
        // at confirmation time.
        if (!string.IsNullOrEmpty(AMS_Log_From.Text))
        {
            condition += " AND Log_Date >= '" + SqlDate(AMS_Log_From.Text) + "'";
        }
        if (!string.IsNullOrEmpty(AMS_Log_To.Text))
        {
            condition += " AND Log_Date <= '" + SqlDate(AMS_Log_To.Text) + "'";
        }
        FunctionClassObj.ExecuteCommand("DELETE AMS_Log WHERE 1 = 1 " + condition);
        // The logged text is the raw SQL filter clause.
        AddUserLog("AMS Log Deleted For " + condition);
    }
    protected void ConfirmNo_Click(object sender, EventArgs e)
    {
    }
    protected void ConfirmClose_Click(object sender, EventArgs e)
    {
    }
    protected void BtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        // Only clears the date inputs; nothing is deleted.
        AMS_Log_From.Text = AMS_Log_To.Text = string.Empty;
    }
}
