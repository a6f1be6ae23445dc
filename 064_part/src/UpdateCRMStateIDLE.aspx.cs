/*
 * Marks an agent's extension Idle from two query-string values, sending them in one command string
 * to ExecuteCommand and writing a plain-text result.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class UpdateCRMStateIDLE : System.Web.UI.Page
{
    #region classObjInstant
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    #endregion
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // ExtensionNo is checked first, so a request missing both reports only that.
            if (Request.QueryString["ExtensionNo"]==null) 
            {
                Response.Write("Extention required");
            }
            else if (Request.QueryString["AgentName"] == null)
            {
                Response.Write("Agent name required");
            }
            else
            {
                // Doubling single quotes keeps each value inside its quoted literal.
                FunciotnClassObj.ExecuteCommand("UpdateCRMState 'Idle','" + Request.QueryString["ExtensionNo"].ToString().Replace("'", "''") + "','','','" + Request.QueryString["AgentName"].ToString().Replace("'", "''") + "',0,0,'',0");
                Response.Write("Success");
            }
        }
        catch (Exception ex)
        {
            // Failures appear in the response text, not as an error status.
            Response.Write("Error : "+ex.Message);
        }
    }
}
