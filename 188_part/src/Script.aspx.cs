/*
 * Page load appends the first Company_Setup name to the title and shows the HTML-decoded
 * Script_Master script whose id is the ScriptId query value.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Globalization;
public partial class Script : System.Web.UI.Page
{
    private FunciotnClass FunctionClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        if (Request.QueryString["ScriptId"] != null) {
            long scriptId;
            // Only a value that parses as a long reaches the SQL text; a missing or non-numeric
            // ScriptId leaves LiteralScript unchanged.
            if (long.TryParse(Request.QueryString["ScriptId"].ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out scriptId)) {
                LiteralScript.Text = Server.HtmlDecode(FunctionClassObj.ExecuteScalarString("SELECT Script FROM Script_Master WHERE Script_Id = " + scriptId.ToString(CultureInfo.InvariantCulture)));
            }
        }
    }
}
