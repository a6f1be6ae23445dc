/*
 * Lists, uploads and deletes file attachments for one master record of one process, keeping a file
 * on disk and a row in a per-process table named from the process id. Page_Load cuts the ProcessId
 * and MasterId query values down to a parsed number or empty text and stores them in labels, which
 * every later query and path uses. An upload passes several checks, saves the file, inserts its
 * row and rebuilds the grid. A delete looks up the stored path, removes that file, deletes the row
 * and rebuilds the grid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
public partial class Attachements : System.Web.UI.Page
{
    /// <summary>
    /// One helper instance runs every query and conversion on this page.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            lblErrorMessage.Visible = false;

            // Runs on postbacks too, so the labels are refilled from the query string before any
            // click handler reads them.
            Process_Id.Text = NumericOrEmpty(Convert.ToString(Request.QueryString["ProcessId"]));
            Master_Id.Text = NumericOrEmpty(Convert.ToString(Request.QueryString["MasterId"]));

            DisplayDocument();
        }
        catch (Exception ex)
        {
            ShowMessage(ex.Message);
        }
    }

    private static string ToFileName(string name)
    {
        // Splitting on each character from GetInvalidFileNameChars and joining the pieces drops
        // those characters and keeps the rest in order.
        return String.Concat(name.Split(System.IO.Path.GetInvalidFileNameChars()));
    }

    private static bool IsServerPageExtension(string extension)
    {
        // Trimming, dropping trailing dots and spaces, and lowering case means ".ASPX. " becomes
        // ".aspx" before the list lookup.
        string ext = ToFileName(extension).Trim().TrimEnd('.', ' ').ToLowerInvariant();
        return Array.IndexOf(new string[] { ".aspx", ".asp", ".ashx", ".asmx", ".svc", ".cshtml", ".vbhtml", ".config", ".cer", ".cdx", ".shtml", ".shtm", ".stm" }, ext) >= 0;
    }

    private static string NumericOrEmpty(string value)
    {
        long number;
        // TryParse fails on null, empty, non-numeric or out-of-range text, giving "". A parsed
        // value is written back out, so " 007" becomes "7".
        return long.TryParse(value, out number) ? number.ToString() : "";
    }

    protected void btnUpload_Click(object sender, EventArgs e)
    {
        try
        {
            {
                // Removes apostrophes from the description the same way the INSERT below does, so
                // both compare the same stored form.
                if (FunctionClassObj.ExecuteScalar("SELECT Count(Attachement_Id) FROM Process_" + Process_Id.Text + "_Attachement WHERE Master_Id = " + Master_Id.Text + " AND Attachement_Description = '" + Attachement_Description.Text.Trim().Replace("'", "") + "'") > 0)
                {
                    ShowMessage(Attachement_Description.Text + " already Exists.");
                    Attachement_Description.Focus();
                    return;
                }
                
                if (Attachement_Path.HasFile == false)
                {
                    ShowMessage("Please provide a Attachement to upload.");
                    return;
                }
                
                if (String.IsNullOrEmpty(Attachement_Description.Text.Trim()))
                {
                    ShowMessage("Attachement Description can't be left blank.");
                    return;
                }
                if (IsServerPageExtension(System.IO.Path.GetExtension(Attachement_Path.PostedFile.FileName)))
                {
                    ShowMessage("This Attachement type is not allowed.");
                    return;
                }
                // Description "Tax Form", process 5, master 9 and file "x.pdf" give
                // "~\Process_5_Attachement\TaxForm-5-9.pdf".
                string Path = "~\\Process_" + Process_Id.Text + "_Attachement\\" + ToFileName(Attachement_Description.Text.Replace(" ", "").Trim() + "-"+Process_Id.Text+"-" + Master_Id.Text + System.IO.Path.GetExtension(Attachement_Path.PostedFile.FileName));
                // Catches a file already on disk even when no row names it.
                if (File.Exists(Server.MapPath(Path)))
                {
                    ShowMessage(Attachement_Description.Text + " already Exists.");
                    Attachement_Description.Focus();
                    return;
                }
                                   
                Attachement_Path.SaveAs(Server.MapPath(Path));
                // Stores the virtual path, which delete later maps with Server.MapPath.
                FunctionClassObj.ExecuteCommand("INSERT INTO Process_" + Process_Id.Text + "_Attachement(Master_Id,Attachement_Description,Attachement_Path) Values('" + Master_Id.Text + "','" + Attachement_Description.Text.Trim().Replace("'", "") + "','" + Path.Replace("'", "''") + "')");
                
                Attachement_Description.Text = "";
                DisplayDocument();
                ShowMessage("Attachement uploaded successfully.");
            }
        }
        catch (Exception ex)
        {
            ShowMessage(ex.Message);
        }
    }
    public void DisplayDocument()
    {
        DataTable Dt = FunctionClassObj.GetData("SELECT * FROM Process_" + Process_Id.Text + "_Attachement WHERE Master_Id = " + Master_Id.Text);
        // Shows grid column 1 only when the process's Agent_Can_Delete_Attachment value converts
        // to true.
        gvDocument.Columns[1].Visible = FunctionClassObj.StringToBoolean(FunctionClassObj.ExecuteScalarString("SELECT Agent_Can_Delete_Attachment FROM PROCESS WHERE Pid=" + FunctionClassObj.StringToInt(Process_Id.Text)));
        gvDocument.DataSource = Dt;
        gvDocument.DataBind();

        // After an upload, the success message set later replaces this text.
        if (Dt.Rows.Count == 0)
            ShowMessage("No Attachement founds!!");
    }

    public void ShowMessage(string Message)
    {
        lblErrorMessage.Text = Message;
        // Page_Load hides the label on each request, so a message lasts for one response.
        lblErrorMessage.Visible = true;
    }

    protected void btnDelete_Click(object sender, ImageClickEventArgs e)
    {
     
            ImageButton btnDelete = (ImageButton)sender;
            // Apostrophes are doubled because the value goes inside a quoted SQL literal.
            string CommandArgument = btnDelete.CommandArgument.ToString().Replace("'", "''");
            string Path = FunctionClassObj.ExecuteScalarString("SELECT Attachement_Path FROM Process_" + Process_Id.Text + "_Attachement WHERE Attachement_Id = '" + CommandArgument + "'");
            if (File.Exists(Server.MapPath(Path)))
            {
                File.Delete(Server.MapPath(Path));
            }
            // The row is deleted whether or not a file was found. This handler has no catch, so
            // errors do not reach the label.
            FunctionClassObj.ExecuteCommand("DELETE Process_" + Process_Id.Text + "_Attachement WHERE Attachement_Id = '" + CommandArgument + "'");
            DisplayDocument();
      
    }
}
