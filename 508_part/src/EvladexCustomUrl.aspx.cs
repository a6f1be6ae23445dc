/*
 * On page load, looks up the row matching the MasterId query-string value in the master table for
 * PID, and only if a row exists, registers a client script that opens a fixed address in a new
 * window.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;

public partial class Evladex_EvladexCustomUrl : System.Web.UI.Page
{
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    /// <summary>
    /// Picks the table name used in Page_Load; "1" yields Process_1_Master.
    /// </summary>
    String PID = "1";

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["MasterId"] != null)      
            {
                DataTable dtQwDATA = FunciotnClassObj.GetData("SELECT * FROM Process_" + PID + "_Master WHERE Master_Id='" + Request.QueryString["MasterId"].ToString().Replace("'", "''") + "'");

                // When no row matches, no script is registered and nothing opens.
                if (dtQwDATA.Rows.Count > 0)
                {
                    string url = "https://203.0.113.10/sn/app/setup/ivr/ivrprocess.aspx?CRM=CTIRenewal&PaymentId=";

                    System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "window.open('" + url + "','Script','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
                }
            }

    }
}
