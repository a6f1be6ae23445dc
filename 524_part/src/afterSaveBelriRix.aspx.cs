/*
 * On first load, when the MasterId query value is present and not empty, reads the master row and
 * the newest log row for that id. It fills the configured URL template from both rows, calls it,
 * writes the reply to the response and then closes the window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
public partial class AfterSaveBelriRix : System.Web.UI.Page
{
    FunciotnClass FunciotnClassOBj = new FunciotnClass();
    DataTable dt = new DataTable();
    /// <summary>
    /// Builds the table names, so "1" selects Process_1_Master and Process_1_Log.
    /// </summary>
    private string PID = "1";
    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)Context.Profile;
        }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)Context.ApplicationInstance;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Format string whose placeholders {0} to {4} get start time, agent name, call type,
        // duration and phone number, in that order.
        string SendURL = System.Configuration.ConfigurationManager.AppSettings["BelriRixCallingDataUrl"];
        if (!IsPostBack)
        {
           if (Request.QueryString["MasterId"] != null && Request.QueryString["MasterId"].ToString() != "")
            {
                DataTable dtnew = FunciotnClassOBj.GetData("SELECT * FROM Process_" + PID + "_Master WHERE Master_Id = " + FunciotnClassOBj.StringToInt(Request.QueryString["MasterId"].ToString()));
                DataTable dtnew1 = FunciotnClassOBj.GetData("SELECT TOP 1 * FROM Process_" + PID + "_Log WHERE Master_Id = " + FunciotnClassOBj.StringToInt(Request.QueryString["MasterId"].ToString()) + " ORDER BY Log_Id DESC");
                string strResult = "";
                // If either query finds no row, no URL is called and an empty string is written.
                if (dtnew.Rows.Count > 0 && dtnew1.Rows.Count>0)
                {
                    strResult = FunciotnClassOBj.ExecuteURLInBackground(string.Format(SendURL, new object[] { dtnew1.Rows[0]["Start_Time"].ToString(), dtnew1.Rows[0]["Agent_Name"].ToString(), dtnew1.Rows[0]["CallType"].ToString(), dtnew1.Rows[0]["Duration"].ToString(), dtnew.Rows[0]["Phone_No"].ToString() }));
                }
                Response.Write(strResult);
                System.Threading.Thread.Sleep(1000);
                // Passing true makes the script tags be added around "this.close();".
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
            }
        }
    }
}
