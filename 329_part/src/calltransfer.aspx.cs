/*
 * Reads the auto-save settings of the process whose id is in the session and exposes them to the
 * page: a flag in the public bIsAutoSave field and an interval in milliseconds in the
 * AutoSaveTimeInterval control. The other fields hold data tables and controls for the page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Web.Profile;
using AjaxControlToolkit;
using System.Diagnostics;
using System.Data.SqlClient;
using System.IO.Compression;
using System.Web.Services;
public partial class Calltransfer1 : MyDataPage
{


    #region Page Variables

    public DataTable dtProcess;
    public DataTable dtProcessMaster = null;
    public DataTable dtProcessLog;
    public DataTable dtProcessLogTemp;
    public DataTable dtProgressivedialing;
    public DataTable dtProcessMasterUnique;
    public DataTable dtAlternateFields;
    public TextBox TextBox1;
    public ListBox ListBox1;
    private HtmlGenericControl myFrame;
    private int Log_Id = 0;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    private ImageButton ImageButtonDial;
    public Label LabelSAN;
    public RadioButtonList RadioButtonList1;
    public Button Button1;
    public HyperLink HyperLink1;
    public FileUpload FileUpload1;
    public LinkButton LinkButton1;
    private string sqlString;
    private bool Enable_Dial;
    /// <summary>
    /// Casts the request's profile to DefaultProfile for typed access to its properties.
    /// </summary>
    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

    public bool bIsAutoSave;
    #endregion

    #region Page Events
    protected void Page_Init(object sender, EventArgs e)
    {
        // The session pid goes through StringToInt before it is placed in the query text.
        dtProcess = FunctionClassObj.GetData("SELECT Auto_Save,Auto_Save_Time_Interval,Default_Disposition FROM Process WHERE Process.Pid = '" + FunctionClassObj.StringToInt(System.Convert.ToString(Session["pid"])) + "'");

        if (dtProcess.Rows.Count > 0)
        {
            // Only the first matching row is read.
            bIsAutoSave = System.Convert.ToBoolean(dtProcess.Rows[0]["Auto_Save"]);
            // Stored seconds become milliseconds, so 30 gives "30000".
            AutoSaveTimeInterval.Value = System.Convert.ToString(FunctionClassObj.StringToInt(dtProcess.Rows[0]["Auto_Save_Time_Interval"].ToString()) * 1000);
        }
        else
        {
            // With no matching process, bIsAutoSave keeps its default of false and the interval is
            // zero.
            AutoSaveTimeInterval.Value = "0";
        }

    }

    #endregion
}
