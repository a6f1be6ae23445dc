/*
 * Shows one call-log record as a read-only grid of labelled text boxes and, when the process
 * allows it, a grid of that call's recordings. Page_Load copies the process and log ids from the
 * query string into Session. It counts the logs that share the record's master id and then asks
 * GetTableFields to build the table: five fixed call fields first, then each configured field
 * group. GetAllRecordingOfCalledNo collects the recording ids of the call's sub-logs, and CallAPI
 * posts them to a recording service and binds the returned addresses to gvRecordings. The
 * navigation buttons move lblRowNo between 1 and lblMaxLog, and GetData turns that position into a
 * log id in start-time order; every query reads Session "pid".
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using System.Linq;
using System.Net;
using System.IO;
using System.Configuration;
using Newtonsoft.Json;

public partial class LogDetails : System.Web.UI.Page
{
    /// <summary>
    /// Row set for the log being shown, filled at the start of each GetTableFields call; its first
    /// row supplies every text box value and the phone number passed on for recordings.
    /// </summary>
    private DataTable dtProcessMaster_Act;
    /// <summary>
    /// Helper used for every database read and every string-to-int conversion on this page.
    /// </summary>
    private FunciotnClass FunctionClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first request builds the view here; the navigation buttons post back and
        // rebuild it through GetData instead.
        if (!IsPostBack)
        {
            int processId, logId;
            // Both ids must parse before Session is overwritten; if either is missing or not
            // numeric, the ids already in Session stay in use.
            if (int.TryParse(Request.QueryString["processid"], out processId) && int.TryParse(Request.QueryString["LogId"], out logId))
            {
                Session["sLogId"] = logId.ToString();
                Session["pid"] = processId.ToString();
            }

            // Only sLogId is tested, which relies on pid having been stored alongside it in the
            // block above.
            if (Session["sLogId"] != null)
            {
                DataTable dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process WHERE Process.pid =" + Session["pid"].ToString());
                // Counts every log that shares the current log's master id and returns that master
                // id. Example: log 57 under master 12, with three logs under master 12, gives
                // MaxLog 3 and MASTER_ID 12. The count is the upper bound for navigation, and the
                // master id scopes GetData's lookup.
                DataTable dtmax = FunctionClassObj.GetData("SELECT COUNT(LOG_ID) MAxLog,MAX(MASTER_ID)MASTER_ID FROM Process_" + Session["pid"].ToString() + "_Log WHERE MASTER_ID IN" +
                "(SELECT MASTER_ID FROM Process_" + Session["pid"].ToString() + "_Log WHERE Log_Id = " + Session["sLogId"].ToString() + ")");
                // If no row comes back, the labels keep their previous text.
                if (dtmax.Rows.Count > 0)
                {
                    lblMaxLog.Text = dtmax.Rows[0][0].ToString();
                    lblMasterId.Text = dtmax.Rows[0][1].ToString();
                }
                // Uses the process row's no_of_log_column as the column count and Font_Size as the
                // text size; Rows[0] is read without a check, so pid has to match a row in
                // Process.
                GetTableFields("Process_Log", PlaceHolder_Log, "Log", FunctionClassObj.StringToInt(dtProcessMaster.Rows[0]["no_of_log_column"].ToString()), FunctionClassObj.StringToInt(dtProcessMaster.Rows[0]["Font_Size"].ToString()), Session["sLogId"].ToString());
            }
       
        }
        // Runs on every request, postbacks included, and appends the first Company_Setup row's
        // Company_Name to the page title.
        this.Title = this.Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
    }
    /// <summary>
    /// Builds the record table and adds it to paraPlaceHolder. Every field takes two table rows:
    /// tr1 holds the bold captions and tr holds the read-only boxes, so each caption sits directly
    /// above its value. l decides where the five fixed fields wrap, and each group then replaces l
    /// with its own No_Of_Column.
    /// </summary>
    public void GetTableFields(string tableName, PlaceHolder paraPlaceHolder, string tableType, int l, int Font_Size, string LogId)
    {
        // Every later value read checks Rows.Count first, so an unknown LogId gives empty boxes
        // rather than an exception.
        dtProcessMaster_Act = FunctionClassObj.GetData("SELECT  * FROM Process_" + Session["pid"].ToString() + "_Log WHERE Log_Id = " + LogId);
        // Lists each field group of this process once, with its column count; the join condition
        // names Process_Log directly, so tableName has to be that table.
        DataTable dt = FunctionClassObj.GetData("SELECT DISTINCT GroupName.Group_Name ,GroupName.No_Of_Column FROM " + tableName + "  JOIN GroupName ON Process_Log.Group_Name=GroupName.Group_Name WHERE GroupName.pid= " + Session["pid"].ToString());
        Table tbl = new Table();
        TableRow tr;
        TableRow tr1;
        tbl.Style.Add("class", "border");
        tbl.CellPadding = 1;
        tbl.CellSpacing = 0;
        tbl.BorderWidth = 0;
        TableCell tHeaderCell;

        // Caption row and value row are started together and always added to the table as a pair.
        tr1 = new TableRow();
        tr = new TableRow();
        tHeaderCell = new TableCell();
        tHeaderCell.Text = "Agent Name  :";
        tHeaderCell.Font.Bold = true;
        tHeaderCell.HorizontalAlign = HorizontalAlign.Left;
        tHeaderCell.Font.Size = Font_Size;
        tr1.Cells.Add(tHeaderCell);
        tHeaderCell = new TableCell();
        tHeaderCell.HorizontalAlign = HorizontalAlign.Left;
        tHeaderCell.VerticalAlign = VerticalAlign.Top;

        TextBox txtboxDynamicId = new TextBox();
        txtboxDynamicId.ID = "Agent_Name";
        txtboxDynamicId.Style["Position"] = "Static";
        txtboxDynamicId.BorderColor = System.Drawing.Color.SteelBlue;
        txtboxDynamicId.BorderStyle = BorderStyle.Solid;
        txtboxDynamicId.BorderWidth = 1;
        txtboxDynamicId.ReadOnly = true;
        txtboxDynamicId.Font.Size = Font_Size;
        if (dtProcessMaster_Act.Rows.Count > 0)
        {
            txtboxDynamicId.Text = dtProcessMaster_Act.Rows[0]["Agent_Name"].ToString();
        }
        tHeaderCell.Controls.Add(txtboxDynamicId);
        tr.Cells.Add(tHeaderCell);
        tHeaderCell = new TableCell();
        tHeaderCell.Text = "Call Type :";
        tHeaderCell.Font.Bold = true;
        tHeaderCell.HorizontalAlign = HorizontalAlign.Left;
        tHeaderCell.Font.Size = Font_Size;
        tr1.Cells.Add(tHeaderCell);
        tHeaderCell = new TableCell();
        tHeaderCell.HorizontalAlign = HorizontalAlign.Left;
        tHeaderCell.VerticalAlign = VerticalAlign.Top;
        txtboxDynamicId = new TextBox();
        txtboxDynamicId.ID = "Call_Type";
        txtboxDynamicId.Style["Position"] = "Static";
        txtboxDynamicId.BorderColor = System.Drawing.Color.SteelBlue;
        txtboxDynamicId.BorderStyle = BorderStyle.Solid;
        txtboxDynamicId.BorderWidth = 1;
        txtboxDynamicId.Font.Size = Font_Size;
        txtboxDynamicId.ReadOnly = true;
        if (dtProcessMaster_Act.Rows.Count > 0)
        {
            txtboxDynamicId.Text = dtProcessMaster_Act.Rows[0]["CallType"].ToString();
        }
        tHeaderCell.Controls.Add(txtboxDynamicId);
        tr.Cells.Add(tHeaderCell);

        tHeaderCell = new TableCell();
        tHeaderCell.Text = "Call Status :";
        tHeaderCell.Font.Bold = true;
        tHeaderCell.Font.Size = Font_Size;
        tHeaderCell.HorizontalAlign = HorizontalAlign.Left;
        tr1.Cells.Add(tHeaderCell);
        tHeaderCell = new TableCell();
        tHeaderCell.HorizontalAlign = HorizontalAlign.Left;
        tHeaderCell.VerticalAlign = VerticalAlign.Top;
        txtboxDynamicId = new TextBox();
        txtboxDynamicId.ID = "Call_Status";
        txtboxDynamicId.Style["Position"] = "Static";
        txtboxDynamicId.BorderColor = System.Drawing.Color.SteelBlue;
        txtboxDynamicId.BorderStyle = BorderStyle.Solid;
        txtboxDynamicId.BorderWidth = 1;
        txtboxDynamicId.Font.Size = Font_Size;
        txtboxDynamicId.ReadOnly = true;
        if (dtProcessMaster_Act.Rows.Count > 0)
        {
            txtboxDynamicId.Text = dtProcessMaster_Act.Rows[0]["CallStatus"].ToString();
        }
        tHeaderCell.Controls.Add(txtboxDynamicId);
        tr.Cells.Add(tHeaderCell);

        // An l of 3 closes the first row pair after Agent Name, Call Type and Call Status. The
        // lines that follow close it after the fourth or fifth field when l is 4 or 5, and any
        // other l keeps all five fixed fields on one pair.
        if (l == 3)
        {
            tbl.Rows.Add(tr1);
            tbl.Rows.Add(tr);

            tr1 = new TableRow();
            tr = new TableRow();
        }
        tHeaderCell = new TableCell();
        tHeaderCell.Text = "Start Time :";
        tHeaderCell.Font.Bold = true;
        tHeaderCell.Font.Size = Font_Size;
        tHeaderCell.HorizontalAlign = HorizontalAlign.Left;
        tr1.Cells.Add(tHeaderCell);
        tHeaderCell = new TableCell();
        tHeaderCell.HorizontalAlign = HorizontalAlign.Left;
        tHeaderCell.VerticalAlign = VerticalAlign.Top;
        txtboxDynamicId = new TextBox();
        txtboxDynamicId.ID = "Start_Time";
        txtboxDynamicId.Style["Position"] = "Static";
        txtboxDynamicId.BorderColor = System.Drawing.Color.SteelBlue;
        txtboxDynamicId.BorderStyle = BorderStyle.Solid;
        txtboxDynamicId.Font.Size = Font_Size;
        txtboxDynamicId.BorderWidth = 1;
        txtboxDynamicId.ReadOnly = true;
        if (dtProcessMaster_Act.Rows.Count > 0)
        {
            txtboxDynamicId.Text = dtProcessMaster_Act.Rows[0]["Start_Time"].ToString();
        }
        tHeaderCell.Controls.Add(txtboxDynamicId);
        tr.Cells.Add(tHeaderCell);
        if (l == 4)
        {
            tbl.Rows.Add(tr1);
            tbl.Rows.Add(tr);

            tr1 = new TableRow();
            tr = new TableRow();
        }

        tHeaderCell = new TableCell();
        tHeaderCell.Text = "Pick Time :";
        tHeaderCell.Font.Bold = true;
        tHeaderCell.Font.Size = Font_Size;
        tHeaderCell.HorizontalAlign = HorizontalAlign.Left;
        tr1.Cells.Add(tHeaderCell);
        tHeaderCell = new TableCell();
        tHeaderCell.HorizontalAlign = HorizontalAlign.Left;
        tHeaderCell.VerticalAlign = VerticalAlign.Top;
        txtboxDynamicId = new TextBox();
        txtboxDynamicId.ID = "Pick_Time";
        txtboxDynamicId.Style["Position"] = "Static";
        txtboxDynamicId.BorderColor = System.Drawing.Color.SteelBlue;
        txtboxDynamicId.BorderStyle = BorderStyle.Solid;
        txtboxDynamicId.BorderWidth = 1;
        txtboxDynamicId.Font.Size = Font_Size;
        txtboxDynamicId.ReadOnly = true;
        if (dtProcessMaster_Act.Rows.Count > 0)
        {
            txtboxDynamicId.Text = dtProcessMaster_Act.Rows[0]["Pick_Time"].ToString();
        }
        tHeaderCell.Controls.Add(txtboxDynamicId);
        tr.Cells.Add(tHeaderCell);
        if (l == 5)
        {
            tbl.Rows.Add(tr1);
            tbl.Rows.Add(tr);

            tr1 = new TableRow();
            tr = new TableRow();
        }

        tHeaderCell = new TableCell();
        tHeaderCell.Text = "End Time :";
        tHeaderCell.Font.Bold = true;
        tHeaderCell.Font.Size = Font_Size;
        tHeaderCell.HorizontalAlign = HorizontalAlign.Left;
        tr1.Cells.Add(tHeaderCell);
        tHeaderCell = new TableCell();
        tHeaderCell.HorizontalAlign = HorizontalAlign.Left;
        tHeaderCell.VerticalAlign = VerticalAlign.Top;
        txtboxDynamicId = new TextBox();
        txtboxDynamicId.ID = "End_Time";
        txtboxDynamicId.Style["Position"] = "Static";
        txtboxDynamicId.BorderColor = System.Drawing.Color.SteelBlue;
        txtboxDynamicId.BorderStyle = BorderStyle.Solid;
        txtboxDynamicId.Font.Size = Font_Size;
        txtboxDynamicId.BorderWidth = 1;
        txtboxDynamicId.ReadOnly = true;
        if (dtProcessMaster_Act.Rows.Count > 0)
        {
            txtboxDynamicId.Text = dtProcessMaster_Act.Rows[0]["End_Time"].ToString();
        }
        tHeaderCell.Controls.Add(txtboxDynamicId);
        tr.Cells.Add(tHeaderCell);
        // The last fixed pair is always added. When l is 5, the pair was just restarted at the
        // break above, so End Time sits alone on its own pair.
        tbl.Rows.Add(tr1);
        tbl.Rows.Add(tr);

        for (int i = 0; i < dt.Rows.Count; i++)
        {
            // Each group starts again from one column; a No_Of_Column of zero or less keeps that
            // default.
            l = 1;
            if (FunctionClassObj.StringToInt(dt.Rows[i]["No_Of_Column"].ToString()) > 0)
            {
                l = FunctionClassObj.StringToInt(dt.Rows[i]["No_Of_Column"].ToString());
            }
            tr = new TableRow();
            tr.Style["HEIGHT"] = "5px";
            tr.Style["BORDER-BOTTOM"] = "#006699 1px solid";
            tHeaderCell = new TableCell();
            // A group named "0" gets a heading row with no visible text.
            if (dt.Rows[i][0].ToString() != "0")
            {
                tHeaderCell.Text = "<font color=red>" + dt.Rows[i][0].ToString() + "</font>";
            }
            else
            {
                tHeaderCell.Text = "<font color=red></font>";
            }
            tHeaderCell.Font.Bold = true;
            tHeaderCell.HorizontalAlign = HorizontalAlign.Left;
            tr.Cells.Add(tHeaderCell);
            tbl.Rows.Add(tr);

            DataTable dtTabelField;
            // Fetches the group's fields in ORDER_NO order; single quotes in the group name are
            // doubled so the name stays inside its SQL string literal.
            dtTabelField = FunctionClassObj.GetData("SELECT * FROM " + tableName + " WHERE pid = " + Session["pid"].ToString() + " AND Group_Name = '" + dt.Rows[i][0].ToString().Replace("'", "''") + "' ORDER BY ORDER_NO");

            int dtforrows, intcounttogodown, intcounttogoup;
            // Number of row pairs for the group: fields / l + fields % l. Example: 7 fields with l
            // = 3 gives 2 + 1 = 3 passes.
            intcounttogodown = dtTabelField.Rows.Count / l + dtTabelField.Rows.Count % l;
            intcounttogoup = 0;
            // dtforrows is the exclusive end of the current slice of fields and starts at the
            // smaller of the field count and l.
            if (dtTabelField.Rows.Count < l)
            {
                dtforrows = dtTabelField.Rows.Count;
            }
            else
            {
                dtforrows = l;
            }

            for (int j = 0; j < intcounttogodown; j++)
            {
                tr = new TableRow();
                tr1 = new TableRow();
                // Lays out one slice of at most l fields, from intcounttogoup up to, but not
                // including, dtforrows.
                for (int k = intcounttogoup; k < dtforrows; k++)
                {
                    string strFieldCaption = dtTabelField.Rows[k]["Field_Description"].ToString();
                    string strFieldName = dtTabelField.Rows[k]["Field_Name"].ToString();
                    // A Control_Lines value above 1 turns the box into a multi-line box with that
                    // many rows.
                    int strControlLine = FunctionClassObj.StringToInt(dtTabelField.Rows[k]["Control_Lines"].ToString());
                    tHeaderCell = new TableCell();
                    tHeaderCell.Text = strFieldCaption + "   :";
                    tHeaderCell.Font.Bold = true;
                    tHeaderCell.Font.Size = Font_Size;
                    tHeaderCell.HorizontalAlign = HorizontalAlign.Left;
                    tr1.Cells.Add(tHeaderCell);

                    tHeaderCell = new TableCell();
                    tHeaderCell.HorizontalAlign = HorizontalAlign.Left;
                    tHeaderCell.VerticalAlign = VerticalAlign.Top;
                    txtboxDynamicId = new TextBox();
                    // Field_Name is both the control id and, at the value lookup below, the column
                    // read from the log row, so each configured Field_Name must be a column of
                    // Process_<pid>_Log.
                    txtboxDynamicId.ID = strFieldName;
                    txtboxDynamicId.Style["Position"] = "Static";

                    txtboxDynamicId.ReadOnly = true;
                    if (strControlLine > 1)
                    {
                        txtboxDynamicId.TextMode = TextBoxMode.MultiLine;
                        txtboxDynamicId.Rows = strControlLine;
                    }
                    if (dtProcessMaster_Act.Rows.Count > 0)
                    {
                        txtboxDynamicId.Text = dtProcessMaster_Act.Rows[0][strFieldName].ToString();
                    }
                    tHeaderCell.Controls.Add(txtboxDynamicId);
                    tr.Cells.Add(tHeaderCell);
                }
                tbl.Rows.Add(tr1);
                tbl.Rows.Add(tr);
                // Moves the slice forward by l and caps its end at the field count. Example: 7
                // fields with l = 3 gives slices [0,3), [3,6) and [6,7).
                intcounttogoup = intcounttogoup + l;
                if (dtforrows + l <= dtTabelField.Rows.Count)
                {
                    dtforrows = dtforrows + l;
                }
                else
                {
                    dtforrows = dtTabelField.Rows.Count;
                }
            }
        }
        paraPlaceHolder.Controls.Add(tbl);
        // Recordings are listed only when this process has Agent_Play_Recording = 1; the log row's
        // Rows[0] is read without a row-count check at this point.
        if (FunctionClassObj.ExecuteScalar("SELECT Count(*) FROM Process WHERE Agent_Play_Recording=1 AND Pid=" + Session["pid"].ToString()) > 0)
        {
            GetAllRecordingOfCalledNo(dtProcessMaster_Act.Rows[0]["Phone_No"].ToString());
        }
    }
    /// <summary>
    /// Reads Wave_Address from the first Company_Setup row and CRM_Unique_Id from the log named by
    /// Session sLogId, which the navigation buttons leave unchanged. It then gathers every sub-log
    /// row with that CRM id and passes their ids to CallAPI in Play mode.
    /// </summary>
    protected void GetAllRecordingOfCalledNo(string PhoneNo)
    {
        string crmuniqueid = "";
        DataTable dtCompany = FunctionClassObj.GetData("SELECT TOP 1 Ip_Address,Wave_Address,Recording_Backup_Path FROM Company_Setup");
        string WaveFileAddress = dtCompany.Rows[0]["Wave_Address"].ToString();
        // Style 112 formats start_time as yyyymmdd.
        DataTable dtProcessMaster = FunctionClassObj.GetData("SELECT CRM_Unique_Id,Convert(varchar(8),start_time,112) wavefoldername FROM Process_"+Session["pid"].ToString()+"_Log WHERE Log_Id=" + Session["sLogId"].ToString());
        if (dtProcessMaster.Rows.Count > 0)
        {
            crmuniqueid = dtProcessMaster.Rows[0]["CRM_Unique_Id"].ToString();
        
            // Each row's id is rec_file, or unique_id when rec_file is null or empty.
            // WaveFileAddress starts as an empty string so CallAPI can fill it in per row.
            DataTable dt = FunctionClassObj.GetData("SELECT crm_unique_id," +
                 "CASE WHEN rec_file IS NULL OR rec_file='' THEN "+
                 " unique_id ELSE rec_file END unique_id ," +
                 "call_type CallType,durn Duration,'' WaveFileAddress FROM Process_" + Session["pid"].ToString() + "_SubLog WHERE crm_unique_id='" + crmuniqueid.Replace("'", "''") + "'");
            // Field<string> requires the unique_id column to hold strings; the array keeps the row
            // order of dt.
            string[] array =dt.Copy().AsEnumerable().Select(r => r.Field<string>("unique_id")).ToArray();

            CallAPI(array, "", "Play", dt, WaveFileAddress);
        }
    }
    /// <summary>
    /// Posts a JSON request to the URL in the RecordingApi app setting. In Zip mode it keeps the
    /// reply text, shortened; in any other mode it reads the reply's data array, writes matching
    /// addresses into dt and binds dt to gvRecordings. Every exception is caught and only its
    /// message is kept, in a local variable.
    /// </summary>
    protected void CallAPI(string[] fnames, string ZipFileName, string sType, DataTable dt, string WaveFileAddress1)
    {
        string str_Message = "";
        string jsonZip = "";
       int  ServerPort = Request.Url.Port;
        string sServerPort = "";
        // The port is left out of the callback URL when it is 80; port 8080 adds ":8080".
        if (ServerPort != 80)
            sServerPort =":"+ ServerPort.ToString();
        try
        {
            HttpWebRequest httpWebRequest1 = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["RecordingApi"]);
            httpWebRequest1.Method = "POST";
            httpWebRequest1.ContentType = "application/json";
            using (var streamWriter = new StreamWriter(httpWebRequest1.GetRequestStream()))
            {
                // The anonymous object's property names become the JSON keys; sType is
                // lower-cased, so "Play" is sent as "play".
                var jsonfname = new
                {
                    fnames,
                    ZipFileName,
                    WaveFileAddress = "http://" + WaveFileAddress1,
                    sType = sType.ToLower(),
                    CallbackUrl = "http://" + Request.ServerVariables["SERVER_NAME"] + sServerPort + "/DownloadZip.aspx/GetRecordingZipPath"
                };
                jsonZip = JsonConvert.SerializeObject(jsonfname);
                streamWriter.Write(jsonZip);
                streamWriter.Flush();
                streamWriter.Close();
            }

            // GetResponse throws a WebException for error statuses, which the first catch handles.
            HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest1.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                str_Message = streamReader.ReadToEnd();
                if (sType == "Zip")
                {
                    // A reply longer than 299 characters is cut to its first 298.
                    if (str_Message.Length > 299)
                        str_Message = str_Message.Substring(0, 298);
                }
                else
                {
                    getCls re = JsonConvert.DeserializeObject<getCls>(str_Message);
                    if (re.data.Length > 0)
                    {
                        for (int i = 0; dt.Rows.Count > i; i++)
                        {
                            for (int j = 0; re.data.Length > j; j++)
                            {
                                    // An entry matches when it contains the row's id anywhere.
                                    // Later matches overwrite earlier ones, so the last matching
                                    // entry wins. Empty ids are skipped because every string
                                    // contains the empty string.
                                    if (re.data[j].Contains(dt.Rows[i]["unique_id"].ToString()) && dt.Rows[i]["unique_id"].ToString() != "")
                                        dt.Rows[i]["WaveFileAddress"] = re.data[j];
                                
                            }
                        }
                    }
                    // The grid is bound even when data is empty, and then shows blank addresses.
                    gvRecordings.DataSource = dt;
                    gvRecordings.DataBind();
                }
            }

        }
        catch (WebException ex)
        {
            // The error body is read into the local message and nothing is rethrown, so the page
            // renders without a bound recordings grid.
            if ((ex.Response != null))
            {
                using (HttpWebResponse err_response = (HttpWebResponse)ex.Response)
                {
                    using (StreamReader readStream = new StreamReader(err_response.GetResponseStream()))
                    {
                        str_Message = readStream.ReadToEnd();
                    }
                }
            }
        }
        catch (Exception Ex)
        {
            str_Message = Ex.Message;
        }
    }
    /// <summary>
    /// lblRowNo holds the 1-based position of the shown log among the logs of lblMasterId; each
    /// button sets it and then rebuilds the view through GetData.
    /// </summary>
    protected void btnFirst_Click(object sender, EventArgs e)
    {
        lblRowNo.Text = "1";
        GetData();
    }
    protected void btnNext_Click(object sender, EventArgs e)
    {
        // The position does not go past lblMaxLog; at 3 of 3 it stays 3 and the same log is
        // reloaded.
        if (FunctionClassObj.StringToInt(lblRowNo.Text) != FunctionClassObj.StringToInt(lblMaxLog.Text))
        {
            lblRowNo.Text = (FunctionClassObj.StringToInt(lblRowNo.Text) + 1).ToString();
        }
        GetData();
    }
    protected void btnPrevious_Click(object sender, EventArgs e)
    {
        // The position does not go below 1.
        if (FunctionClassObj.StringToInt(lblRowNo.Text) != 1)
        {
            lblRowNo.Text = (FunctionClassObj.StringToInt(lblRowNo.Text) - 1).ToString();
        }
        GetData();
    }
    protected void btnLast_Click(object sender, EventArgs e)
    {
        lblRowNo.Text = lblMaxLog.Text;
        GetData();
    }
    /// <summary>
    /// Numbers the logs of lblMasterId by START_TIME with ROW_NUMBER and picks the one at lblRowNo.
    /// An empty result skips the rebuild.
    /// </summary>
    public void GetData()
    {
        DataTable dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process WHERE Process.pid =" + Session["pid"].ToString());
        string strQry = "SELECT Log_Id FROM (SELECT ROW_NUMBER() OVER (ORDER BY START_TIME) SR_NO,LOG_ID FROM Process_" + Session["pid"].ToString() + "_Log where Master_Id="
            + FunctionClassObj.StringToInt(lblMasterId.Text) + ")AS LOGS WHERE SR_NO=" + FunctionClassObj.StringToInt(lblRowNo.Text) + "";
        string strLogId = FunctionClassObj.ExecuteScalarString(strQry);
        if (strLogId != "")
        {
            GetTableFields("Process_Log", PlaceHolder_Log, "Log", FunctionClassObj.StringToInt(dtProcessMaster.Rows[0]["no_of_log_column"].ToString()), FunctionClassObj.StringToInt(dtProcessMaster.Rows[0]["Font_Size"].ToString()), strLogId);
        }
    }

    /// <summary>
    /// Shape of the recording service's reply; data holds the addresses that are matched against
    /// each row's unique_id.
    /// </summary>
    public class getCls
    {
        public string[] data { get; set; }
        public string message { get; set; }
    }
}
