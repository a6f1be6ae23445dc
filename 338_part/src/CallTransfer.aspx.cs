/*
 * Holds per-request state for the CallTransfer page: empty data tables, web controls built in
 * code, and a property that names the sub-disposition table for the current process. The property
 * re-reads lblprocessid.Text on every get, so the table name follows whatever process id the label
 * holds at that moment.
 */
using Microsoft.VisualBasic;
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Diagnostics;
using System.Data;
using System.Data.OleDb;
using System.Web.UI.DataVisualization.Charting;
using Telerik.Web.UI.Pdf;
using Telerik.Web.UI;
using Telerik.Web.UI.Upload;
using Microsoft.AspNet.SignalR.Client;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Configuration;
using ASPPDFLibrary;

using TrackWiz;
using System.Net.Mime;
using System.Net.Sockets;

using System.Web.SessionState;
using System.Web.Services;
using System.Web.Script.Services;
using System.Security.Cryptography;

using System.Data.SqlTypes;

using System.Web.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Net.Http.Headers;

public partial class CallTransfer :MyDataPage,IRequiresSessionState
{
    /// <summary>
    /// Each DataTable starts with no columns or rows, so code must load or define one before
    /// reading it.
    /// </summary>
    public DataTable dtProcess = new DataTable();
    public DataTable dtProcessMaster = new DataTable();
    public DataTable dtProcessLog = new DataTable(); public DataTable dtProcessLogTemp = new DataTable();
    public DataTable dtProgressivedialing = new DataTable();

    public DataTable dtProcessMasterUnique = new DataTable();
    public DataTable dtAlternateFields = new DataTable();

    private int Log_Id = 3;

    /// <summary>
    /// These controls are created as fields rather than declared in markup, so they only render
    /// once they are added to the page's control tree.
    /// </summary>
    public System.Web.UI.WebControls.TextBox TextBox1 = new System.Web.UI.WebControls.TextBox();
    public System.Web.UI.WebControls.ListBox ListBox1 = new System.Web.UI.WebControls.ListBox();
    public System.Web.UI.WebControls.DropDownList DropDownList1 = new System.Web.UI.WebControls.DropDownList();
    public System.Web.UI.WebControls.CheckBox CheckBox1 = new System.Web.UI.WebControls.CheckBox();
    public System.Web.UI.WebControls.Label LabelSAN = new System.Web.UI.WebControls.Label();
    public System.Web.UI.WebControls.RadioButtonList RadioButtonList1 = new System.Web.UI.WebControls.RadioButtonList();
    public System.Web.UI.WebControls.Button Button1 = new System.Web.UI.WebControls.Button();

    HtmlGenericControl myFrame = new HtmlGenericControl();
    ImageButton ImageButtonDial = new ImageButton();

    // REM UPLOAD FILE START
    public System.Web.UI.WebControls.HyperLink HyperLink1 = new System.Web.UI.WebControls.HyperLink();
    public System.Web.UI.WebControls.FileUpload FileUpload1 = new System.Web.UI.WebControls.FileUpload();
    public System.Web.UI.WebControls.LinkButton LinkButton1 = new System.Web.UI.WebControls.LinkButton();
    private string sqlString;
    // DRABETIX VISIT START
    private bool Enable_Dial = false;
    // DRABETIX VISIT START END

    public string SubDispositionTable
    {
        get
        {
            // The checks are plain string equality and run in order, so if both ids ever held the
            // same value, the sales-lead table would be returned.
            if (lblprocessid.Text == SaleMasterDataProcessId) //Drabetix Sales
            {
                return "Drabetix_Lead_SubDispositionTable";
            }
            else if (lblprocessid.Text == DrabetixConnectPID)
            {
                return "Drabetix_Connect_SubDispositionTable";
            }
            else
            {
                // Any other label text, including an empty one, falls through to the complaints
                // table.
                return "Drabetix_Complaints_SubDispositionTable";
            }
        }
    }

}
