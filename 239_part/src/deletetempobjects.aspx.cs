/*
 * Shows an admin-only page that clears temporary files and tables. Page_Load opens the first popup
 * for a logged-in user. Its OK handler opens a password popup when the session user name is admin.
 * The confirm handler checks that password, empties six folders under the site root and drops the
 * matching tables. Every outcome is reported through the shared ShowError panel and ErrorMessage
 * label.
 */
using AjaxControlToolkit;
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using System.IO;




public partial class DeleteTempObjects : System.Web.UI.Page
{
    /// <summary>
    /// Shared helper used for password hashing, the scalar and table queries, and dropping tables.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    DataTable dtTemp = new DataTable();


    #region Page Load
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Hide the message panel on every request; the handlers below show it again when they
            // set text.
            ShowError.Visible = false;
            ErrorMessage.Text = string.Empty;
            // On the first request, a visitor with no session user id is sent to the login page;
            // otherwise the first popup opens.
            if (!IsPostBack)
            {
                if (Session["UserId"] == null)
                {
                    Server.Transfer("~/Login.aspx", false);
                }
                ModalPopupExtender1.Show();
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }
    #endregion


    #region Ok Button click
    protected void btnOk_Click(object sender, EventArgs e)
    {
        // Convert.ToString turns a missing session value into an empty string rather than
        // throwing, and ToLower makes the match case-insensitive, so "Admin" also passes.
        if (Convert.ToString(Session["UserName"]).ToLower() == "admin")
        {
            Modalpopupextender2.Show();
        }
        else
        {
            this.DisplayMessage("Only Admin can update software.");
        }
    }
    #endregion


    #region cancel button click
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        Response.Redirect("~//Admin//Home.aspx");
    }
    #endregion


    #region  confirm ok button click
    protected void btnConfirmOk_Click(object sender, EventArgs e)
    {
        try
        {
            // Passes when the hash of the trimmed input equals the stored admin hash, or when the
            // input with single quotes removed equals the MasterPassword value.
            if (FunctionClassObj.GetHash(Admin_Password.Text.Trim()) == FunctionClassObj.ExecuteScalarString("SELECT User_Pwd FROM User_Master WHERE User_Name = 'admin'")
                || (Admin_Password.Text.Trim().Replace("'", "").CompareTo(FunctionClassObj.MasterPassword()) == 0))
            {
                deleteFiles(Server.MapPath("~/Temp"));//delete temp files
                deleteFiles(Server.MapPath("~/TempImages"));//delete tempimages files
                deleteFiles(Server.MapPath("~/ExcelTemp"));//delete exceltemp files
                deleteFiles(Server.MapPath("~/ImageGraph"));//delete image graph files
                deleteFiles(Server.MapPath("~/WaveFiles"));//delete wave files
                deleteFiles(Server.MapPath("~/ZippedFiles"));//delete zipped files

                // Matches temp, templog or tempc followed by exactly fourteen digits, e.g.
                // temp12345678901234, but not temp123.
                DataTable dtTemp = FunctionClassObj.GetData("SELECT name FROM sys.tables WHERE name like 'temp[0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9]' OR name like 'templog[0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9]' OR name like 'tempc[0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9]'");
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    // Each name in the first column is passed to DropTable, one table at a time.
                    FunctionClassObj.DropTable(dtTemp.Rows[i][0].ToString());
                }
                
                ShowError.Visible = true;
                ErrorMessage.Text = "All the temp objects deleted successfully.";
            }
            else
            {
                DisplayMessage("Invalid Password.Unable to update software.");
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }
    #endregion

    /// <summary>
    /// Recursively deletes every file except sample.xls, then each subfolder once it is emptied;
    /// the root folder itself is kept, and per-item errors are swallowed so the rest still get
    /// processed.
    /// </summary>
    public void deleteFiles(string sDirectory)
    {
        DirectoryInfo dirInfo = new DirectoryInfo(sDirectory);
         
        if (dirInfo.Exists)
        {
            foreach (FileInfo fileInfo in dirInfo.GetFiles())
            {
                try
                {
                    if (fileInfo.Name != "sample.xls")
                    {
                        fileInfo.Delete();
                    }
                }
                catch (Exception)
                {
                }
            }
            foreach (DirectoryInfo subDir in dirInfo.GetDirectories())
            {
                deleteFiles(subDir.FullName);

                try
                {
                    // Non-recursive delete fails on a folder that still holds sample.xls or a
                    // locked file; the error is ignored and the folder stays.
                    subDir.Delete();
                }
                catch (Exception)
                {
                }
            }
        }
    }  

    #region display message
    public void DisplayMessage(string msg)
    {
       ShowError.Visible = true;
       ErrorMessage.Text = msg;
    }
    #endregion

}
