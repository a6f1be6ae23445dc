/*
 * Loads the auto-save settings of the process whose id is held in the session, when the
 * call-transfer page initialises. Page_Init runs one query on the Process table, keeps the
 * auto-save flag in bIsAutoSave and writes the interval, in milliseconds, to the
 * AutoSaveTimeInterval control.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Data;
using System.Net.Mail;
using System.Drawing.Imaging;
using System.Data.SqlClient;
using System.Diagnostics;

public partial class CallTransferLanromex : MyDataPage, IRequiresSessionState {
    public DataTable dtProcess;
    public DataTable dtProcessMaster;
    public DataTable dtProcessLog;
    public DataTable dtProcessLogTemp;
    public DataTable dtProgressivedialing;
    public DataTable dtProcessMasterUnique;
    public DataTable dtAlternateFields;
    public TextBox TextBox1 = new TextBox();
    public ListBox ListBox1 = new ListBox();
    public DropDownList DropDownList1 = new DropDownList();
    public CheckBox CheckBox1 = new CheckBox();
    public Label LabelSAN = new Label();
    public RadioButtonList RadioButtonList1 = new RadioButtonList();
    public Button Button1 = new Button();
    private HtmlGenericControl myFrame = new HtmlGenericControl();
    private int Log_Id = 0;

    public HyperLink HyperLink1 = new HyperLink();
    public FileUpload FileUpload1 = new FileUpload();
    private string sqlString = "";
    private bool Enable_Dial = false;

    /// <summary>
    /// Stays false unless a matching process row has Auto_Save set.
    /// </summary>
    public bool bIsAutoSave = false;

    protected void Page_Init(object sender, EventArgs e) {
        dtProcess = FunctionClassObj.GetData("SELECT Auto_Save,Auto_Save_Time_Interval,Default_Disposition FROM Process WHERE Process.Pid = '" + FunctionClassObj.StringToInt(Convert.ToString(Session["pid"])) + "'");

        if (dtProcess.Rows.Count > 0) {
            bIsAutoSave = Convert.ToBoolean(dtProcess.Rows[0]["Auto_Save"]);
            // The stored interval is multiplied by 1000, so a value of 30 becomes "30000".
            AutoSaveTimeInterval.Value = Convert.ToString(FunctionClassObj.StringToInt(dtProcess.Rows[0]["Auto_Save_Time_Interval"].ToString()) * 1000);
        }
        else {
            // With no matching process row the interval is "0" and bIsAutoSave keeps its false
            // default.
            AutoSaveTimeInterval.Value = "0";
        }
    }
}
