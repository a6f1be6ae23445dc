/*
 * Shows one call log of a process as a read-only form and lets the user step through the other
 * logs that share its master id. On the first request Page_Load reads the process settings and the
 * log id from session, stores the group's log count and master id in labels, and calls
 * GetTableFields to build the form into PlaceHolder_Log. The First, Next, Previous and Last
 * handlers move lblRowNo, and GetData turns that position into a log id and rebuilds the form.
 * Session "pid" picks the per-process table Process_{pid}_Log that every log query reads.
 */
using System;
using System.Data;

using System.Web.UI.WebControls;
using System.IO;

public partial class LogDetails : System.Web.UI.Page
{

    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Holds the single log row being shown. GetTableFields fills it first, and every text box
    /// value and the phone number used for recordings are then read from its first row.
    /// </summary>
    DataTable dtProcessMaster_Act;

    protected void Page_Load(object sender, EventArgs e)
    {

        // Only the first request builds the form here. After a postback from a navigation button,
        // the handler calls GetData, which builds it again.
        if (IsPostBack == false)
        {
            if (Session["sLogId"] != null)
            {
                // Its first row supplies no_of_log_column, the number of fixed fields per line,
                // and Font_Size. Both are used again by GetData.
                DataTable ldt = FunctionClassObj.GetData("SELECT * FROM Process WHERE Process.pid =" + Session["pid"].ToString());

                // Counts the logs sharing the current log's master id. For example, if log 42 has
                // master 7 and master 7 has 5 logs, lblMaxLog becomes 5 and lblMasterId becomes 7.
                // These are the paging bound and the group that GetData searches.
                DataTable dtCount = FunctionClassObj.GetData("SELECT COUNT(LOG_ID) MAxLog,MAX(MASTER_ID)MASTER_ID FROM Process_" + Session["pid"].ToString() + "_Log WHERE MASTER_ID IN(SELECT MASTER_ID FROM Process_" + Session["pid"].ToString() + "_Log WHERE Log_Id = "+ Session["sLogId"].ToString() +")");
                if (dtCount.Rows.Count > 0)
                {
                    lblMaxLog.Text = dtCount.Rows[0][0].ToString();
                    lblMasterId.Text = dtCount.Rows[0][1].ToString();
                }
                GetTableFields("Process_Log", PlaceHolder_Log, "Log", FunctionClassObj.StringToInt(ldt.Rows[0]["no_of_log_column"].ToString()), FunctionClassObj.StringToInt(ldt.Rows[0]["Font_Size"].ToString()), Session["sLogId"].ToString());
            }
        }
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
    }

    /// <summary>
    /// Builds one table: six fixed call fields, then a section per field group taken from
    /// tableName. Every value comes from the log row with id LogId. The join text names Process_Log
    /// directly, so tableName has to be that table. l is the number of fixed fields per line.
    /// </summary>
    public void GetTableFields(string tableName, PlaceHolder paraPlaceHolder, string tableType, int l, int Font_Size, string LogId)
    {
        dtProcessMaster_Act = FunctionClassObj.GetData("SELECT  * FROM Process_" + Session["pid"].ToString() + "_Log WHERE Log_Id = " + LogId);
        DataTable dtGroup = FunctionClassObj.GetData(@"SELECT DISTINCT GroupName.Group_Name ,GroupName.No_Of_Column FROM " + tableName + "  JOIN GroupName ON Process_Log.Group_Name=GroupName.Group_Name WHERE GroupName.pid= " + Session["pid"].ToString());
        
        int  p1;
        // Each visual line is a pair of rows. For the fixed fields, tr2 holds the captions and tr
        // holds the text boxes, and tr2 is added first.
        Table table = new Table();
        table.Style["class"] = "border";

        table.CellPadding = 1;
        table.CellSpacing = 0;
        table.BorderWidth = 0;

        TableRow tr = new TableRow();
        TableRow tr2 = new TableRow();

        TableCell tc = new TableCell();

        tc.Text = "Agent Name  :";
        tc.Font.Bold = true;
        tc.HorizontalAlign = HorizontalAlign.Left;
        tc.Font.Size = Font_Size;
        tr2.Cells.Add(tc);

        tc = new TableCell();
        tc.HorizontalAlign = HorizontalAlign.Left;
        tc.VerticalAlign = VerticalAlign.Top;
        TextBox tb = new TextBox();
        tb.ID = "Agent_Name";
        tb.Style["Position"] = "Static";
        tb.BorderColor = System.Drawing.Color.SteelBlue;
        tb.BorderStyle = BorderStyle.Solid;
        tb.BorderWidth = 1;
        tb.ReadOnly = true;
        tb.Font.Size = Font_Size;
        if (dtProcessMaster_Act.Rows.Count > 0)
        {
            tb.Text = dtProcessMaster_Act.Rows[0]["Agent_Name"].ToString();
        }
        tc.Controls.Add(tb);
        tr.Cells.Add(tc);

        tc = new TableCell();
        tc.Text = "Call Type :";
        tc.Font.Bold = true;
        tc.HorizontalAlign = HorizontalAlign.Left;
        tc.Font.Size = Font_Size;
        tr2.Cells.Add(tc);

        tc = new TableCell();
        tc.HorizontalAlign = HorizontalAlign.Left;
        tc.VerticalAlign = VerticalAlign.Top;

        tb = new TextBox();
        tb.ID = "Call_Type";
        tb.Style["Position"] = "Static";

        tb.BorderColor = System.Drawing.Color.SteelBlue;
        tb.BorderStyle = BorderStyle.Solid;
        tb.BorderWidth = 1;
        tb.Font.Size = Font_Size;

        tb.ReadOnly = true;
        if (dtProcessMaster_Act.Rows.Count > 0)
        {
            tb.Text = dtProcessMaster_Act.Rows[0]["CallType"].ToString();
        }
        tc.Controls.Add(tb);
        tr.Cells.Add(tc);

        tc = new TableCell();
        tc.Text = "Call Status :";
        tc.Font.Bold = true;
        tc.Font.Size = Font_Size;
        tc.HorizontalAlign = HorizontalAlign.Left;
        tr2.Cells.Add(tc);

        tc = new TableCell();
        tc.HorizontalAlign = HorizontalAlign.Left;
        tc.VerticalAlign = VerticalAlign.Top;

        tb = new TextBox();
        tb.ID = "Call_Status";
        tb.Style["Position"] = "Static";

        tb.BorderColor = System.Drawing.Color.SteelBlue;
        tb.BorderStyle = BorderStyle.Solid;
        tb.BorderWidth = 1;
        tb.Font.Size = Font_Size;
        tb.ReadOnly = true;
        if (dtProcessMaster_Act.Rows.Count > 0)
        {
            tb.Text = dtProcessMaster_Act.Rows[0]["CallStatus"].ToString();
        }
        tc.Controls.Add(tb);
        tr.Cells.Add(tc);
        // A line break can only come after the third, fourth or fifth fixed field, and only once.
        // With l = 4, the first pair holds Agent Name through Start Time and the second pair holds
        // Pick Time and End Time. Any l other than 3, 4 or 5 keeps all six fields on one pair.
        if (l == 3)
        {
            table.Rows.Add(tr2);
            table.Rows.Add(tr);
            tr2 = new TableRow();
            tr = new TableRow();
        }

        tc = new TableCell();
        tc.Text = "Start Time :";
        tc.Font.Bold = true;
        tc.Font.Size = Font_Size;
        tc.HorizontalAlign = HorizontalAlign.Left;
        tr2.Cells.Add(tc);

        tc = new TableCell();
        tc.HorizontalAlign = HorizontalAlign.Left;
        tc.VerticalAlign = VerticalAlign.Top;
        tb = new TextBox();
        tb.ID = "Start_Time";
        tb.Style["Position"] = "Static";

        tb.BorderColor = System.Drawing.Color.SteelBlue;
        tb.BorderStyle = BorderStyle.Solid;
        tb.Font.Size = Font_Size;
        tb.BorderWidth = 1;

        tb.ReadOnly = true;
        if (dtProcessMaster_Act.Rows.Count > 0)
        {
            tb.Text = dtProcessMaster_Act.Rows[0]["Start_Time"].ToString();
        }
        tc.Controls.Add(tb);
        tr.Cells.Add(tc);
        if (l == 4)
        {
            table.Rows.Add(tr2);
            table.Rows.Add(tr);
            tr2 = new TableRow();
            tr = new TableRow();
        }

        tc = new TableCell();
        tc.Text = "Pick Time :";
        tc.Font.Bold = true;
        tc.Font.Size = Font_Size;
        tc.HorizontalAlign = HorizontalAlign.Left;
        tr2.Cells.Add(tc);

        tc = new TableCell();
        tc.HorizontalAlign = HorizontalAlign.Left;
        tc.VerticalAlign = VerticalAlign.Top;
        tb = new TextBox();
        tb.ID = "Pick_Time";
        tb.Style["Position"] = "Static";

        tb.BorderColor = System.Drawing.Color.SteelBlue;
        tb.BorderStyle = BorderStyle.Solid;
        tb.BorderWidth = 1;
        tb.Font.Size = Font_Size;
        tb.ReadOnly = true;
        if (dtProcessMaster_Act.Rows.Count > 0)
        {
            tb.Text = dtProcessMaster_Act.Rows[0]["Pick_Time"].ToString();
        }
        tc.Controls.Add(tb);
        tr.Cells.Add(tc);
        if (l == 5)
        {
            table.Rows.Add(tr2);
            table.Rows.Add(tr);
            tr2 = new TableRow();
            tr = new TableRow();
        }

        tc = new TableCell();
        tc.Text = "End Time :";
        tc.Font.Bold = true;
        tc.Font.Size = Font_Size;
        tc.HorizontalAlign = HorizontalAlign.Left;
        tr2.Cells.Add(tc);

        tc = new TableCell();
        tc.HorizontalAlign = HorizontalAlign.Left;
        tc.VerticalAlign = VerticalAlign.Top;
        tb = new TextBox();
        tb.ID = "End_Time";
        tb.Style["Position"] = "Static";

        tb.BorderColor = System.Drawing.Color.SteelBlue;
        tb.BorderStyle = BorderStyle.Solid;
        tb.Font.Size = Font_Size;
        tb.BorderWidth = 1;

        tb.ReadOnly = true;
        if (dtProcessMaster_Act.Rows.Count > 0)
        {
            tb.Text = dtProcessMaster_Act.Rows[0]["End_Time"].ToString();
        }
        tc.Controls.Add(tb);
        tr.Cells.Add(tc);

        // Adds the last pair of fixed fields, however many fields it ended up holding.
        table.Rows.Add(tr2);
        table.Rows.Add(tr);

        for (int xi = 0; xi < dtGroup.Rows.Count; xi++)
        {
            // Each group sets its own fields-per-line count from No_Of_Column. It falls back to 1
            // when that value does not parse to a positive number.
            l = 1;
            if (FunctionClassObj.StringToInt(dtGroup.Rows[xi]["No_Of_Column"].ToString()) > 0)
            {
                l = FunctionClassObj.StringToInt(dtGroup.Rows[xi]["No_Of_Column"].ToString());
            }

            // A header row with the group name in red and a bottom border. A group named "0" gets
            // an empty header.
            TableRow blankRow = new TableRow();
            blankRow.Style["HEIGHT"] = "5px";
            blankRow.Style["BORDER-BOTTOM"] = "#006699 1px solid";

            tc = new TableCell();
            if (dtGroup.Rows[xi][0].ToString() != "0")
            {
                tc.Text = "<font color=red>" + dtGroup.Rows[xi][0].ToString() + "</font>";
            }
            else
            {
                tc.Text = "<font color=red></font>";
            }
            tc.Font.Bold = true;
            tc.HorizontalAlign = HorizontalAlign.Left;
            blankRow.Cells.Add(tc);
            table.Rows.Add(blankRow);
            
            // Loads the group's field definitions in ORDER_NO order. Single quotes in the group
            // name are doubled to fit inside the SQL literal.
            DataTable dt = FunctionClassObj.GetData("SELECT * FROM " + tableName + " WHERE pid = " + Session["pid"].ToString() + " AND Group_Name = '" + dtGroup.Rows[xi][0].ToString().Replace("'", "''") + "' ORDER BY ORDER_NO");
            // r is the number of row pairs for the group, computed as quotient plus remainder.
            // With 7 fields and l = 3, r = 2 + 1 = 3, which gives fields 0–2, 3–5 and 6. With 8
            // fields and l = 3, r = 2 + 2 = 4, and the fourth pass starts at p = 9 past p1 = 8, so
            // it adds an empty pair.
            int r = (dt.Rows.Count / l) + (dt.Rows.Count % l);
            int p = 0;
            // p1 is the exclusive end of the first window, cut to the field count when the group
            // is smaller than l.
            if (dt.Rows.Count < l)
            {
                p1 = dt.Rows.Count;
            }
            else
            {
                p1 = l;
            }
            for (int abc = 0; abc < r; abc++)
            {
                tr2 = new TableRow();
                tr = new TableRow();
                // Fills one line with fields p to p1 − 1. Here tr gets the captions and tr2 the
                // text boxes, the reverse of the fixed section.
                for (int q = p; q < p1; q++)
                {
                    string f = dt.Rows[q]["Field_Description"].ToString();
                    string ff = dt.Rows[q]["Field_Name"].ToString();
                    int ffl = FunctionClassObj.StringToInt(dt.Rows[q]["Control_Lines"].ToString());
                    tc = new TableCell();
                    tc.Text = f + "   :";
                    tc.Font.Bold = true;
                    tc.Font.Size = Font_Size;
                    tc.HorizontalAlign = HorizontalAlign.Left;
                    tr.Cells.Add(tc);

                    tc = new TableCell();
                    tc.HorizontalAlign = HorizontalAlign.Left;
                    tc.VerticalAlign = VerticalAlign.Top;
                    tb = new TextBox();
                    // Field_Name serves as both the control id and the column read from the log
                    // row, so every defined field must exist as a column of Process_{pid}_Log.
                    tb.ID = ff;
                    tb.Style["Position"] = "Static";

                    tb.ReadOnly = true;
                    // A Control_Lines value above 1 turns the box into a multi-line area of that
                    // many rows. Otherwise it stays single-line.
                    if (ffl > 1)
                    {
                        tb.TextMode = TextBoxMode.MultiLine;
                        tb.Rows = ffl;
                    }
                    if (dtProcessMaster_Act.Rows.Count > 0)
                    {
                        tb.Text = dtProcessMaster_Act.Rows[0][ff].ToString();
                    }
                    tc.Controls.Add(tb);
                    tr2.Cells.Add(tc);
                }
                table.Rows.Add(tr);
                table.Rows.Add(tr2);
                // Moves the window forward by l, and p1 stops at the field count so the last line
                // may be shorter.
                p = p + l;
                if (p1 + l <= dt.Rows.Count)
                {
                    p1 = p1 + l;
                }
                else
                {
                    p1 = dt.Rows.Count;
                }
            }
        }
        paraPlaceHolder.Controls.Add(table);

        // The recordings grid is filled only when the process row has Agent_Play_Recording = 1.
        if (FunctionClassObj.ExecuteScalar("SELECT Count(*) FROM Process WHERE Agent_Play_Recording=1 AND Pid=" + Session["pid"].ToString()) > 0)
        {
            GetAllRecordingOfCalledNo(dtProcessMaster_Act.Rows[0]["Phone_No"].ToString());
        }
    }

    protected void GetAllRecordingOfCalledNo(string PhoneNo)
    {
        string Folder = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Wave_Address FROM Company_Setup");
        string IP = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Ip_Address FROM Company_Setup");

        DataTable dtWaveList = FunctionClassObj.GetData("SELECT Phone_No,Convert(varchar(8),start_time,112) as CallDate,start_time,'' WaveFileAddress FROM Process_" + Session["pid"].ToString() + "_Log WHERE Phone_No='" + PhoneNo.Replace("'", "''") + "' ORDER BY start_time");
        // Copy followed by Rows.Clear keeps the column layout, including the empty WaveFileAddress
        // column, without the source rows.
        DataTable dtWaveListNew = dtWaveList.Copy();
        dtWaveListNew.Rows.Clear();
        foreach (DataRow dr in dtWaveList.Rows)
        {
            if (!string.IsNullOrEmpty(dr["CallDate"].ToString()))
            {
                // The date text is appended directly, so Wave_Address has to end with a path
                // separator for the folder name to be formed. A null start_time gives an empty
                // CallDate and the row is passed over.
                string RecordingDirectory = Folder + dr["CallDate"];

                // A directory that cannot be read, such as one that does not exist, drops that
                // log's files silently and the loop carries on. Two logs on the same day scan the
                // same folder, so its files are listed once per log.
                try
                {
                    string[] RecordingFileNames = Directory.GetFiles(RecordingDirectory, "*" + dr["Phone_No"] + "*");
                    foreach (string FileName in RecordingFileNames)
                    {
                        if (FileName.Length > 0)
                        {
                            DataRow dr1 = dtWaveListNew.NewRow();
                            dr1["Phone_No"] = dr["Phone_No"];
                            // In the output, CallDate holds the full start_time instead of the
                            // yyyymmdd text used for the folder.
                            dr1["CallDate"] = dr["start_time"];
                            dr1["WaveFileAddress"] = @"http://" + IP + "//monitor//" + dr["CallDate"] + "//" + Path.GetFileName(FileName);
                            dtWaveListNew.Rows.Add(dr1);
                            dtWaveListNew.AcceptChanges();
                        }
                    }
                }
                catch (Exception) { }
            }
        }
        gvRecordings.DataSource = dtWaveListNew;
        gvRecordings.DataBind();
    }

    protected void btnFirst_Click(object sender, EventArgs e)
    {
        lblRowNo.Text = "1";
        GetData();
    }
    protected void btnNext_Click(object sender, EventArgs e)
    {
        // Next stops at lblMaxLog and Previous stops at 1, so lblRowNo stays within 1 to the
        // group's log count. GetData runs either way and redraws the current position.
        if (FunctionClassObj.StringToInt(lblRowNo.Text) != FunctionClassObj.StringToInt(lblMaxLog.Text))
        {
            lblRowNo.Text = (FunctionClassObj.StringToInt(lblRowNo.Text) + 1).ToString();
        }
        GetData();
    }
    protected void btnPrevious_Click(object sender, EventArgs e)
    {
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
    /// Numbers the master group's logs by START_TIME and picks the one whose number equals
    /// lblRowNo. For example, lblRowNo = 2 selects the second-earliest log. An empty result means
    /// no log sits at that position, and then nothing is rebuilt.
    /// </summary>
    public void GetData()
    {
        DataTable ldt = FunctionClassObj.GetData("SELECT * FROM Process WHERE Process.pid =" + Session["pid"].ToString());
        string pID = FunctionClassObj.ExecuteScalarString("SELECT Log_Id FROM (SELECT ROW_NUMBER() OVER (ORDER BY START_TIME) SR_NO,LOG_ID FROM Process_" + Session["pid"].ToString() + "_Log where Master_Id=" + FunctionClassObj.StringToInt(lblMasterId.Text) + ")AS LOGS WHERE SR_NO=" + FunctionClassObj.StringToInt(lblRowNo.Text));
        if (pID != "")
        {
            GetTableFields("Process_Log", PlaceHolder_Log, "Log", FunctionClassObj.StringToInt(ldt.Rows[0]["no_of_log_column"].ToString()), FunctionClassObj.StringToInt(ldt.Rows[0]["Font_Size"].ToString()), pID);
        }
    }
}
