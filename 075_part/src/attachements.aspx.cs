/*
 * Lists, uploads and deletes file attachments for one master record of one process, using a
 * per-process table and folder whose names come from the ProcessId query value. Page_Load
 * normalises ProcessId and MasterId into two labels, and every later query and path reads them
 * back from those labels, so it must run before the handlers. An upload passes a
 * duplicate-description check, a file check, a selection check and an extension check, then saves
 * the file and inserts a row. A delete removes the stored file and then its row. After each change
 * DisplayDocument rebinds the grid, and ShowMessage is the one outlet for errors and notices.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Web.UI.WebControls;
using System.IO;
using System.Web.Profile;
using System.Web.UI.WebControls.WebParts;
using ASP;

public class Attachements : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected GridView gvDocument;
    protected Label lblErrorMessage;
    protected RequiredFieldValidator RequiredFieldValidator4;
    protected DropDownList Attachement_Description;
    protected FileUpload Attachement_Path;
    protected Button btnUpload;
    protected Label Process_Id;
    protected Label Master_Id;
    protected HtmlForm form1;

    FunciotnClass FunctionClassObj = new FunciotnClass();
    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)this.Context.Profile;
        }
    }
    protected global_asax ApplicationInstance
    {
        get
        {
            return (global_asax)this.Context.ApplicationInstance;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            lblErrorMessage.Visible = false;
            // A missing or non-numeric value becomes "0" and a numeric one is re-printed, so "007"
            // gives "7" and "12a" gives "0".
            Process_Id.Text = ToNumber(Convert.ToString(Request.QueryString["ProcessId"]));
            Master_Id.Text = ToNumber(Convert.ToString(Request.QueryString["MasterId"]));
            DisplayDocument();
        }
        catch (Exception ex)
        {
            ShowMessage(ex.Message);
        }
    }
    protected void btnUpload_Click(object sender, EventArgs e)
    {
        try
        {
            // The duplicate check runs before the file and selection checks, so it queries even
            // when nothing is chosen yet.
            if (FunctionClassObj.ExecuteScalar("SELECT Count(Attachement_Id) FROM Process_" + Process_Id.Text + "_Attachement WHERE Master_Id = " + Master_Id.Text + " AND Attachement_Description = '" + Quote(Attachement_Description.SelectedValue) + "'") > 0)
            {
                ShowMessage(Attachement_Description.SelectedValue + " already Exists.");
                Attachement_Description.Focus();
                return;
            }
            if (Attachement_Path.HasFile == false)
            {
                ShowMessage("Please provide a Attachement to upload.");
                return;
            }
            // Index 0 is treated as the placeholder entry, so only later items count as a
            // selection.
            if (Attachement_Description.SelectedIndex <= 0)
            {
                ShowMessage("Please select Attachement Description.");
                return;
            }

            if (IsServerPageExtension(System.IO.Path.GetExtension(Attachement_Path.PostedFile.FileName)))
            {
                ShowMessage("This Attachement type is not allowed.");
                return;
            }

            // With description "Invoice", process 5, master 9 and file "a.PDF" this gives
            // "~/Process_5_Attachement/Invoice-5-9.PDF"; a second upload with the same description
            // would map to the same file, which the count check above turns away.
            string Path = "~/Process_" + Process_Id.Text + "_Attachement/" + Attachement_Description.SelectedItem + "-" + Process_Id.Text + "-" + Master_Id.Text + System.IO.Path.GetExtension(Attachement_Path.PostedFile.FileName);
            Attachement_Path.SaveAs(Server.MapPath(Path));

            FunctionClassObj.ExecuteCommand("INSERT INTO Process_" + Process_Id.Text + "_Attachement(Master_Id,Attachement_Description,Attachement_Path) Values('" + Master_Id.Text + "','" + Quote(Convert.ToString(Attachement_Description.SelectedItem)) + "','" + Quote(Path) + "')");

            Attachement_Description.Text = "";
            DisplayDocument();
            ShowMessage("Attachement uploaded successfully.");
        }
        catch (Exception ex)
        {
            ShowMessage(ex.Message);
        }
    }
    public void DisplayDocument()
    {
        DataTable DTDocument = FunctionClassObj.GetData("SELECT * FROM Process_" + Process_Id.Text + "_Attachement WHERE Master_Id = " + Master_Id.Text);
        // Column 1 is shown or hidden from the process's Agent_Can_Delete_Attachment flag.
        gvDocument.Columns[1].Visible = FunctionClassObj.StringToBoolean(FunctionClassObj.ExecuteScalarString("SELECT Agent_Can_Delete_Attachment FROM PROCESS WHERE Pid=" + FunctionClassObj.StringToInt(Process_Id.Text)));
        gvDocument.DataSource = DTDocument;
        gvDocument.DataBind();
        // An empty result still binds the grid and then reports that nothing was found.
        if (DTDocument.Rows.Count == 0)
        {
            ShowMessage("No Attachement founds!!");
        }
    }
    public void ShowMessage(String Message)
    {
        lblErrorMessage.Text = Message;
        lblErrorMessage.Visible = true;
    }
    protected void btnDelete_Click(object sender, ImageClickEventArgs e)
    {
        ImageButton imgbtnDelete = (ImageButton)sender;
        String Id = imgbtnDelete.CommandArgument.ToString();
        String path = FunctionClassObj.ExecuteScalarString("SELECT Attachement_Path FROM Process_" + Process_Id.Text + "_Attachement WHERE Attachement_Id = '" + Quote(Id) + "'");
        // The file is removed before the row, and a missing file is skipped so the row is still
        // deleted.
        if (File.Exists(Server.MapPath(path)))
        {
            File.Delete(Server.MapPath(path));
        }
        FunctionClassObj.ExecuteCommand("DELETE Process_" + Process_Id.Text + "_Attachement WHERE Attachement_Id = '" + Quote(Id) + "'");

        DisplayDocument();
    }
    private static bool IsServerPageExtension(string extension)
    {
        // Trims spaces and trailing dots and lower-cases, so " .ASPX. " becomes ".aspx" and
        // matches the list.
        string ext = extension.Trim().TrimEnd('.', ' ').ToLowerInvariant();
        return Array.IndexOf(new string[] { ".aspx", ".asp", ".ashx", ".asmx", ".svc", ".cshtml", ".vbhtml", ".config", ".cer", ".cdx", ".shtml", ".shtm", ".stm" }, ext) >= 0;
    }
    private static string ToNumber(string value)
    {
        long number;
        return long.TryParse(value, out number) ? number.ToString() : "0";
    }
    private static string Quote(string value)
    {
        // Doubles each single quote so the value fits inside a single-quoted SQL literal; null
        // yields an empty string.
        return value == null ? "" : value.Replace("'", "''");
    }
}
