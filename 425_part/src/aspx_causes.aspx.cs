/*
 * Counts agents whose crm_State is IDLE and whose Agent_Name is non-empty, then writes that count
 * and the server time as a small XML status fragment on the first load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Evladex_AgentStatusAPI : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The +05:30 offset is fixed text in the format string, not taken from the server's
            // time zone.
            dtTemp = FunctionClassObj.GetData("SELECT COUNT(*) IdleAgent,FORMAT(Getdate(),'dd-MM-yyyyTHH:mm+05:30') DateFor FROM ADMIN_EXTENTION_MASTER WHERE crm_State='IDLE' AND Agent_Name is not null AND Agent_Name!=''");

            // COUNT(*) without GROUP BY returns exactly one row, so Rows[0] exists even when no
            // agent is idle.
            Response.Write("<status><agentsIdle>" + dtTemp.Rows[0]["IdleAgent"] + "</agentsIdle><lastUpdated>" + dtTemp.Rows[0]["DateFor"] + "</lastUpdated></status>");
        }
    }

}
