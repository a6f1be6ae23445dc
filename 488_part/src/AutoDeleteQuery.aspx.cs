/*
 * Lets the admin user build a script of DELETE statements that purge rows older than a chosen
 * number of days from nine log tables, and shows that script in a text box instead of running it.
 * On first load, a session named "admin" gets a password popup and any other session name is sent
 * to the unauthorized page. Confirming the popup checks the entered password; cancelling returns
 * to the session's last page. The select-all box and the shared day box fill in the nine per-table
 * controls that the submit handler reads.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class AutoDeleteQuery : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    DataTable dtTemp = new DataTable();

    /// <summary>
    /// Hides the base Master so page code gets the master page already cast to ReportMasterPage;
    /// the cast throws if the page runs under another master type.
    /// </summary>
    public new ReportMasterPage Master
    {
        get { return (ReportMasterPage)base.Master; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // The error panel is cleared on every request, so a message only lasts for the
            // postback that set it.
            ShowError.Visible = false;
            ErrorMessage.Text = string.Empty;

            if (!IsPostBack)
            {

                if (Session["UserId"] == null)
                {
                    Server.Transfer("~/Login.aspx", false);
                }

                // The name is compared in lower case, so "Admin" or "ADMIN" also passes;
                // Convert.ToString turns a missing name into an empty string, so ToLower does not
                // throw.
                if (Convert.ToString(Session["UserName"]).ToLower() == "admin")
                {
                    Modalpopupextender2.Show();
                }
                else
                {
                    Response.Redirect("~/Admin/unauthorize.aspx", true);
                }
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }
    protected void btnConfirmCancel_Click(object sender, EventArgs e)
    {

        // Goes back to the recorded last page when one exists, otherwise to the admin home page.
        if (Session["LastPage"] != null)
        {
            Response.Redirect(Session["LastPage"].ToString());
            return;
        }

        Response.Redirect("~/Admin/Home.aspx");
    }
    protected void btnConfirmOk_Click(object sender, EventArgs e)
    {
        try
        {
            // Either test opens the page: the GetHash result for the trimmed entry equals the
            // User_Pwd string stored for user 'admin', or the trimmed entry with apostrophes
            // stripped compares equal to MasterPassword.
            if (FunctionClassObj.GetHash(Admin_Password.Text.Trim()) == FunctionClassObj.ExecuteScalarString("SELECT User_Pwd FROM User_Master WHERE User_Name = 'admin'") || Admin_Password.Text.Trim().Replace("'", "").CompareTo(FunctionClassObj.MasterPassword()) == 0)
            {
                Modalpopupextender2.Hide();
            }
            else
            {
                // A wrong password ends the request with a redirect, so the popup is never hidden.
                Response.Redirect("~/Admin/unauthorize.aspx", true);
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }
    public void DisplayMessage(String msg)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = msg;
    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        string QueryStr = "";
        // A table is included only when its box is checked and StringToInt of its day text is
        // above zero, and the text is appended as entered. Example: CheckBox1 checked with "30"
        // adds "DELETE AMS_Log WHERE Log_Date < Getdate()- 30;" plus a newline, which in SQL
        // Server compares against the current date minus 30 days.
        if (CheckBox1.Checked && (FunctionClassObj.StringToInt(TextBox1.Text) > 0))
        {
            QueryStr = QueryStr + "DELETE AMS_Log WHERE Log_Date < Getdate()- " + TextBox1.Text + ";" + System.Environment.NewLine;
        }
        if (CheckBox2.Checked && (FunctionClassObj.StringToInt(TextBox2.Text) > 0))
        {
            QueryStr = QueryStr + "DELETE CDR WHERE Start_Time < Getdate()- " + TextBox2.Text + ";" + System.Environment.NewLine;
        }
        if (CheckBox3.Checked && (FunctionClassObj.StringToInt(TextBox3.Text) > 0))
        {
            QueryStr = QueryStr + "DELETE User_Log WHERE Log_Date < Getdate()- " + TextBox3.Text + ";" + System.Environment.NewLine;
        }
        if (CheckBox4.Checked && (FunctionClassObj.StringToInt(TextBox4.Text) > 0))
        {
            QueryStr = QueryStr + "DELETE SMS_Log WHERE Log_Date < Getdate()- " + TextBox4.Text + ";" + System.Environment.NewLine;
        }
        if (CheckBox5.Checked && (FunctionClassObj.StringToInt(TextBox5.Text) > 0))
        {
            QueryStr = QueryStr + "DELETE Email_Log WHERE Log_Date < Getdate()- " + TextBox5.Text + ";" + System.Environment.NewLine;
        }
        if (CheckBox6.Checked && (FunctionClassObj.StringToInt(TextBox6.Text) > 0))
        {
            QueryStr = QueryStr + "DELETE Password_Log WHERE Log_Date < Getdate()- " + TextBox6.Text + ";" + System.Environment.NewLine;
        }
        if (CheckBox7.Checked && (FunctionClassObj.StringToInt(TextBox7.Text) > 0))
        {
            QueryStr = QueryStr + "DELETE Error_Log WHERE Log_Date < Getdate()- " + TextBox7.Text + ";" + System.Environment.NewLine;
        }
        if (CheckBox8.Checked && (FunctionClassObj.StringToInt(TextBox8.Text) > 0))
        {
            // PRI_Log is filtered on Log_Dt rather than Log_Date.
            QueryStr = QueryStr + "DELETE PRI_Log WHERE Log_Dt < Getdate()- " + TextBox8.Text + ";" + System.Environment.NewLine;
        }
        if (CheckBox9.Checked && (FunctionClassObj.StringToInt(TextBox9.Text) > 0))
        {
            QueryStr = QueryStr + "DELETE IPPhone_Log WHERE Log_Date < Getdate()- " + TextBox9.Text + ";" + System.Environment.NewLine;
        }

        // The script is only displayed here; nothing in this handler executes it.
        TextBox10.Text = (QueryStr);
    }
    protected void btnReset_Click(object sender, EventArgs e)
    {
        // Also clears the select-all box and resets the shared day box, along with the nine
        // per-table controls.
        CheckBox1.Checked = CheckBox2.Checked = CheckBox3.Checked = CheckBox4.Checked = CheckBox10.Checked = CheckBox5.Checked = CheckBox6.Checked = CheckBox7.Checked = CheckBox8.Checked = CheckBox9.Checked = false;
        TextBox1.Text = TextBox2.Text = TextBox3.Text = TextBox4.Text = TextBox5.Text = TextBox6.Text = TextBox7.Text = TextBox8.Text = TextBox9.Text = TextBox11.Text = ("0");
        TextBox10.Text = "";
    }
    protected void CheckBox10_CheckedChanged(object sender, EventArgs e)
    {
        if (CheckBox10.Checked == true)
        {
            // Select-all copies its state to all nine table boxes.
            CheckBox1.Checked = CheckBox2.Checked = CheckBox3.Checked = CheckBox4.Checked = CheckBox5.Checked = CheckBox6.Checked = CheckBox7.Checked = CheckBox8.Checked = CheckBox9.Checked = true;
        }
        else
        {
            CheckBox1.Checked = CheckBox2.Checked = CheckBox3.Checked = CheckBox4.Checked = CheckBox5.Checked = CheckBox6.Checked = CheckBox7.Checked = CheckBox8.Checked = CheckBox9.Checked = false;
        }
    }
    protected void TextBox11_TextChanged(object sender, EventArgs e)
    {
        // Each table's day box gets the shared value as parsed by StringToInt and printed back, so
        // the boxes hold that integer's text rather than the raw input.
        TextBox1.Text = TextBox2.Text = TextBox3.Text = TextBox4.Text = TextBox5.Text = TextBox6.Text = TextBox7.Text = TextBox8.Text = TextBox9.Text = (FunctionClassObj.StringToInt(TextBox11.Text)).ToString();
    }
}
