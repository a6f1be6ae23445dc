public partial class Calltransfer : MyDataPage, System.Web.SessionState.IRequiresSessionState {
    /// <summary>
    /// Joins the FirstName and LastName box values and writes the result into three other name
    /// boxes, skipping any box the page lacks.
    /// </summary>
    public void UpdateName()
    {
        string text = string.Empty;
        // TextBox1 is reused for every lookup, so afterwards it holds the last box found or null.
        TextBox1 = (System.Web.UI.WebControls.TextBox) Page.FindControl("FirstName");
        if (TextBox1 != null)
        {
            text = TextBox1.Text;
        }
        TextBox1 = (System.Web.UI.WebControls.TextBox) Page.FindControl("LastName");
        if (TextBox1 != null)
        {
            // The space is added even with no first name, so "Lee" alone yields " Lee".
            text = text + " " + TextBox1.Text;
        }
        TextBox1 = (System.Web.UI.WebControls.TextBox) Page.FindControl("Customer_Name");
        if (TextBox1 != null)
        {
            TextBox1.Text = text;
        }
        TextBox1 = (System.Web.UI.WebControls.TextBox) Page.FindControl("Closing_Customer_Name");
        if (TextBox1 != null)
        {
            TextBox1.Text = text;
        }
        TextBox1 = (System.Web.UI.WebControls.TextBox) Page.FindControl("Customer_Name_Feedback");
        if (TextBox1 != null)
        {
            TextBox1.Text = text;
        }
    }
}
