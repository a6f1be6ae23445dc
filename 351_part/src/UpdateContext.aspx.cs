/*
 * Lets a user pick a context from a drop-down and assign it to every row of Admin_Extention_Master
 * whose Extention_No falls within a typed range. Page_Load runs a rights check on every request
 * and fills the drop-down only on first load, so the user's choice survives postbacks until the
 * save handler reads it.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class UpdateContext : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Passes the page file name, that name without its extension and the session user id; the
        // three right labels go by ref so the check can set them.
        IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
        if (!IsPostBack)
        {
            FunctionClassObj.BindDropDown(ref Context_Name, "SELECT Context_Desc,Context_Name FROM Context_Master ORDER BY Context_Name");
        }
    }
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        // Index 0 counts as no choice, so the update runs only once a later entry is picked.
        if (Context_Name.SelectedIndex > 0)
        {
            // Both bounds are inclusive: From 100 and To 110 update extensions 100 through 110.
            // Quotes in the selected value are doubled before it enters the SQL text.
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Context = '" + Context_Name.SelectedValue.Replace("'", "''") + "' WHERE Extention_No >= '" + FunctionClassObj.StringToInt(txtExtFrom.Text.Trim()) + "' AND Extention_No <='" + FunctionClassObj.StringToInt(txtExtTo.Text.Trim()) + "'");
            Master.DisplayMessage("Context updated successfully.");
        }
        else
        {
            Master.DisplayMessage("Process Name Required!!");
            Context_Name.Focus();
        }
    }
    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        // Returning to index 0 puts the form back in the state the save handler rejects.
        Context_Name.SelectedIndex = 0;
        txtExtFrom.Text = txtExtTo.Text = "";
    }
}
