/*
 * Renders a read-only detail view of one master record and one log record of a process, chosen by
 * the PId, MId and LogId query values. Page_Load reads the process's column count and font size
 * from the Process table and calls GetTableFields twice, once for the master table and once for
 * the log table. Each call loads the record into the shared dtProcessMaster_Act field, builds
 * fixed header fields, then adds one section per field group described in Process_Master or
 * Process_Log. It places the finished table into the given placeholder. The page title gains the
 * first company name from Company_Setup on every load.
 */
using System;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public class LeadDetails : System.Web.UI.Page
{
    protected Label Label1;
    /// <summary>
    /// Receives the generated master table.
    /// </summary>
    protected PlaceHolder PlaceHolder_Master;
    protected Label Label2;
    /// <summary>
    /// Receives the generated log table.
    /// </summary>
    protected PlaceHolder PlaceHolder_Log;
    protected HtmlForm form1;
    /// <summary>
    /// Holds the record shown by the current GetTableFields call; the log call replaces the master
    /// record, so every read of it must happen inside the call that loaded it.
    /// </summary>
    private DataTable dtProcessMaster_Act;
    /// <summary>
    /// Refers to the most recently built dynamic field box; each loop pass in GetTableFields
    /// replaces it, so after rendering it points only at the last field.
    /// </summary>
    private TextBox TextBox1;

    private FunciotnClass FunctionClassObj = new FunciotnClass();

    /// <summary>
    /// Turns a query-string value into a canonical integer string for SQL concatenation: " 42"
    /// gives "42", while a missing or non-numeric value such as "abc" gives "0". Only digits and an
    /// optional minus sign reach the query text.
    /// </summary>
    private string QueryId(string key)
    {
        long value;
        return long.TryParse(Request.QueryString[key], out value) ? value.ToString(CultureInfo.InvariantCulture) : "0";
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // All three ids must be present for the detail tables to be built; otherwise only the
        // title changes.
        if (Request.QueryString["PId"] != null && Request.QueryString["MId"] != null && Request.QueryString["LogId"] != null)
        {
            // The process row supplies no_of_log_column and Font_Size; the code reads Rows[0], so
            // a Process row must exist for the given PId.
            DataTable dtProcessDesc = FunctionClassObj.GetData("SELECT * FROM Process WHERE Process.pid =" + QueryId("PId"));
            //function call masters
            DataTable dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid=" + QueryId("PId"));
            // The same column count and font size drive both the master and log layouts.
            GetTableFields("Process_Master", PlaceHolder_Master, "Master", FunctionClassObj.StringToInt(dtProcessDesc.Rows[0]["no_of_log_column"].ToString()), FunctionClassObj.StringToInt(dtProcessDesc.Rows[0]["Font_Size"].ToString()));
            //function called for dynamic Logs
            DataTable dtProcessLog = FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE pid=" + QueryId("PId"));
            GetTableFields("Process_Log", PlaceHolder_Log, "Log", FunctionClassObj.StringToInt(dtProcessDesc.Rows[0]["no_of_log_column"].ToString()), FunctionClassObj.StringToInt(dtProcessDesc.Rows[0]["Font_Size"].ToString()));
        }
        // Runs whether or not the ids were supplied; a space separates the existing title from the
        // first company name returned.
        this.Title = this.Title + ' ' + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
    }
    /// <summary>
    /// Builds one read-only section: fixed fields, then grouped dynamic fields laid out l per
    /// label/value row pair at Font_Size. tableName must be Process_Master or Process_Log; it
    /// selects both the record table and the definition table queried below.
    /// </summary>
    public void GetTableFields(string tableName, PlaceHolder paraPlaceHolder, string tableType, int l, int Font_Size)
    {
        if (tableName == "Process_Master")
        {
            // The process id becomes part of the table name, so each process has its own
            // Process_{PId}_Master table. Only the first returned row is displayed, and its
            // columns must include every Field_Name defined for the process, since values are read
            // by column name.
            dtProcessMaster_Act = FunctionClassObj.GetData("SELECT row_number() OVER (ORDER BY Master_Id) AS CallNo, * FROM Process_" + QueryId("PId") + "_Master WHERE Master_Id = " + QueryId("MId"));
        }
        else
        {
            // Same as the master case, but reads Process_{PId}_Log filtered by the LogId query
            // value.
            dtProcessMaster_Act = FunctionClassObj.GetData("SELECT row_number() OVER (ORDER BY Log_Id) AS CallNo, * FROM Process_" + QueryId("PId") + "_Log WHERE Log_Id = " + QueryId("LogId"));
        }
        int i, j;
        //contrcuting Table
        Table tb = new Table();
        tb.Style["class"] = "border";
        tb.CellPadding = 1;
        tb.CellSpacing = 0;
        tb.BorderWidth = 0;
        TableRow tr, tr2;
        TableCell tc;
        //adding Master Id and Phone Numer for Process Master, For Log Agent Name,Call Type, Call Status, Start Time, Pik Time, End Time
        if (tableName == "Process_Log")
        {
            tr = new TableRow();
            tr2 = new TableRow();
            tc = new TableCell();
            tc.Text = "Agent Name  :";
            tc.Font.Bold = true;
            tc.HorizontalAlign = HorizontalAlign.Left;
            tc.Font.Size = Font_Size;
            tr2.Cells.Add(tc);
            tc = new TableCell();
            tc.HorizontalAlign = HorizontalAlign.Left;
            tc.VerticalAlign = VerticalAlign.Top;
            TextBox txt = new TextBox();
            txt.ID = "Agent_Name";
            txt.Style["Position"] = "Static";
            txt.BorderColor = System.Drawing.Color.SteelBlue;
            txt.BorderStyle = BorderStyle.Solid;
            txt.BorderWidth = 1;
            txt.ReadOnly = true;
            txt.Font.Size = Font_Size;
            // When no record matched the id, the boxes stay empty instead of failing.
            if (dtProcessMaster_Act.Rows.Count > 0)
            {
                txt.Text = dtProcessMaster_Act.Rows[0]["Agent_Name"].ToString();
            }
            tc.Controls.Add(txt);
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
            txt = new TextBox();
            txt.ID = "Call_Type";
            txt.Style["Position"] = "Static";
            txt.BorderColor = System.Drawing.Color.SteelBlue;
            txt.BorderStyle = BorderStyle.Solid;
            txt.BorderWidth = 1;
            txt.Font.Size = Font_Size;
            txt.ReadOnly = true;
            if (dtProcessMaster_Act.Rows.Count > 0)
            {
                txt.Text = dtProcessMaster_Act.Rows[0]["CallType"].ToString();
            }
            tc.Controls.Add(txt);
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
            txt = new TextBox();
            txt.ID = "Call_Status";
            txt.Style["Position"] = "Static";
            txt.BorderColor = System.Drawing.Color.SteelBlue;
            txt.BorderStyle = BorderStyle.Solid;
            txt.BorderWidth = 1;
            txt.Font.Size = Font_Size;
            txt.ReadOnly = true;
            if (dtProcessMaster_Act.Rows.Count > 0)
            {
                txt.Text = dtProcessMaster_Act.Rows[0]["CallStatus"].ToString();
            }
            tc.Controls.Add(txt);
            tr.Cells.Add(tc);

            // The column count decides where the six fixed fields wrap. With l = 3 there are two
            // row pairs of three fields each; with 4 the split is four and two; with 5 it is five
            // and one. Any other value keeps all six in one pair.
            if (l == 3)
            {
                tb.Rows.Add(tr2);
                tb.Rows.Add(tr);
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
            txt = new TextBox();
            txt.ID = "Start_Time";
            txt.Style["Position"] = "Static";
            txt.BorderColor = System.Drawing.Color.SteelBlue;
            txt.BorderStyle = BorderStyle.Solid;
            txt.Font.Size = Font_Size;
            txt.BorderWidth = 1;
            txt.ReadOnly = true;
            if (dtProcessMaster_Act.Rows.Count > 0)
            {
                txt.Text = dtProcessMaster_Act.Rows[0]["Start_Time"].ToString();
            }
            tc.Controls.Add(txt);
            tr.Cells.Add(tc);
            // Wrap point for l = 4, after the fourth fixed field.
            if (l == 4)
            {
                tb.Rows.Add(tr2);
                tb.Rows.Add(tr);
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
            txt = new TextBox();
            txt.ID = "Pick_Time";
            txt.Style["Position"] = "Static";
            txt.BorderColor = System.Drawing.Color.SteelBlue;
            txt.BorderStyle = BorderStyle.Solid;
            txt.BorderWidth = 1;
            txt.Font.Size = Font_Size;
            txt.ReadOnly = true;
            if (dtProcessMaster_Act.Rows.Count > 0)
            {
                txt.Text = dtProcessMaster_Act.Rows[0]["Pick_Time"].ToString();
            }
            tc.Controls.Add(txt);
            tr.Cells.Add(tc);
            // Wrap point for l = 5, after the fifth fixed field.
            if (l == 5)
            {
                tb.Rows.Add(tr2);
                tb.Rows.Add(tr);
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
            txt = new TextBox();
            txt.ID = "End_Time";
            txt.Style["Position"] = "Static";
            txt.BorderColor = System.Drawing.Color.SteelBlue;
            txt.BorderStyle = BorderStyle.Solid;
            txt.Font.Size = Font_Size;
            txt.BorderWidth = 1;
            txt.ReadOnly = true;
            if (dtProcessMaster_Act.Rows.Count > 0)
            {
                txt.Text = dtProcessMaster_Act.Rows[0]["End_Time"].ToString();
            }
            tc.Controls.Add(txt);
            tr.Cells.Add(tc);
            // Adds the fields after the wrap point, or all six when no wrap applied.
            tb.Rows.Add(tr2);
            tb.Rows.Add(tr);
        }
        else
        {
            // Master sections have two fixed fields, Master Id and Phone No, always in one row
            // pair regardless of l.
            tr = new TableRow();
            tr2 = new TableRow();
            tc = new TableCell();
            tc.Text = "Master Id  :";
            tc.Font.Bold = true;
            tc.HorizontalAlign = HorizontalAlign.Left;
            tc.Font.Size = Font_Size;
            tr2.Cells.Add(tc);
            tc = new TableCell();
            tc.HorizontalAlign = HorizontalAlign.Left;
            tc.VerticalAlign = VerticalAlign.Top;
            TextBox txtbx = new TextBox();
            txtbx.ID = "Master_Id";
            txtbx.Style["Position"] = "Static";
            txtbx.BorderColor = System.Drawing.Color.SteelBlue;
            txtbx.BorderStyle = BorderStyle.Solid;
            txtbx.BorderWidth = 1;
            txtbx.ReadOnly = true;
            txtbx.Font.Size = Font_Size;
            // An unmatched MId leaves the fixed master boxes empty.
            if (dtProcessMaster_Act.Rows.Count > 0)
            {
                txtbx.Text = dtProcessMaster_Act.Rows[0]["Master_Id"].ToString();
            }
            tc.Controls.Add(txtbx);
            tr.Cells.Add(tc);
            tc = new TableCell();
            tc.Text = "Phone No :";
            tc.Font.Bold = true;
            tc.HorizontalAlign = HorizontalAlign.Left;
            tc.Font.Size = Font_Size;
            tr2.Cells.Add(tc);
            tc = new TableCell();
            tc.HorizontalAlign = HorizontalAlign.Left;
            tc.VerticalAlign = VerticalAlign.Top;
            txtbx = new TextBox();
            txtbx.ID = "Phone_No";
            txtbx.Style["Position"] = "Static";
            txtbx.BorderColor = System.Drawing.Color.SteelBlue;
            txtbx.BorderStyle = BorderStyle.Solid;
            txtbx.BorderWidth = 1;
            txtbx.Font.Size = Font_Size;
            txtbx.ReadOnly = true;
            if (dtProcessMaster_Act.Rows.Count > 0)
            {
                txtbx.Text = dtProcessMaster_Act.Rows[0]["Phone_No"].ToString();
            }
            tc.Controls.Add(txtbx);
            tr.Cells.Add(tc);
            tb.Rows.Add(tr2);
            tb.Rows.Add(tr);
            tr2 = new TableRow();
            tr = new TableRow();
        }
        // Group names come from the definition table named by tableName, so master and log
        // sections each list their own groups. The order is whatever DISTINCT returns, since there
        // is no ORDER BY.
        DataTable dtGroup = FunctionClassObj.GetData("SELECT DISTINCT Group_Name FROM " + tableName + " WHERE pid= " + QueryId("PId"));
        for (int groupIndex = 0; groupIndex < dtGroup.Rows.Count; groupIndex++)
        {
            // Each group starts with a styled header row holding the group name in bold red.
            tr = new TableRow();
            tr.Style["HEIGHT"] = "5px";
            tr.Style["BORDER-BOTTOM"] = "#006699 1px solid";
            tr.Style["font-size"] = "14px";
            tc = new TableCell();
            // A group named "0" gets an empty header, so its fields appear without a title.
            if (dtGroup.Rows[groupIndex][0].ToString() != "0")
            {
                tc.Text = "<font color=red>" + dtGroup.Rows[groupIndex][0].ToString() + "</font>";
            }
            else
            {
                tc.Text = "<font color=red></font>";
            }
            tc.Font.Bold = true;
            tc.HorizontalAlign = HorizontalAlign.Left;
            tr.Cells.Add(tc);
            tb.Rows.Add(tr);

            // Single quotes in the group name are doubled so it matches as a SQL string literal.
            // The rows returned give each field's description, column name and line count.
            DataTable dtTableDescription = FunctionClassObj.GetData("SELECT * FROM " + tableName + " WHERE pid = " + QueryId("PId") + " AND Group_Name = '" + dtGroup.Rows[groupIndex][0].ToString().Replace("'", "''") + "'");
            int k, cntTR, tablerowscount;
            // Ceiling division: 7 fields with l = 3 give (7 + 3 - 1) / 3 = 3 row pairs.
            tablerowscount = (dtTableDescription.Rows.Count + l - 1) / l;
            // i and j bound the half-open slice [i, j) of fields for the current row pair; j
            // starts at l, or at the field count when there are fewer fields than l.
            i = 0; if (dtTableDescription.Rows.Count < l) { j = dtTableDescription.Rows.Count; } else { j = l; }
            for (cntTR = 0; cntTR < tablerowscount; cntTR++)
            {
                tr = new TableRow();
                tr2 = new TableRow();
                for (k = i; k < j; k++)
                {
                    string Field_Description = dtTableDescription.Rows[k]["Field_Description"].ToString();
                    string Field_Name = dtTableDescription.Rows[k]["Field_Name"].ToString();
                    int FieldLines = FunctionClassObj.StringToInt(dtTableDescription.Rows[k]["Control_Lines"].ToString());
                    tc = new TableCell();
                    tc.Text = Field_Description + "   :";
                    tc.Font.Bold = true;
                    tc.Font.Size = Font_Size;
                    tc.HorizontalAlign = HorizontalAlign.Left;
                    tr2.Cells.Add(tc);
                    tc = new TableCell();
                    tc.HorizontalAlign = HorizontalAlign.Left;
                    tc.VerticalAlign = VerticalAlign.Top;
                    TextBox1 = new TextBox();
                    // The box ID is the field's column name, which is also the column read for its
                    // value below.
                    TextBox1.ID = Field_Name;
                    TextBox1.Style["Position"] = "Static";
                    TextBox1.ReadOnly = true;
                    // A Control_Lines value above 1 turns the box into a multi-line text area with
                    // that many rows; 0 or 1 keeps a single line.
                    if (FieldLines > 1)
                    {
                        TextBox1.TextMode = TextBoxMode.MultiLine;
                        TextBox1.Rows = FieldLines;
                    }
                    // Without a matching record the dynamic boxes stay empty, as with the fixed
                    // ones.
                    if (dtProcessMaster_Act.Rows.Count > 0)
                    {
                        TextBox1.Text = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                    }
                    tc.Controls.Add(TextBox1);
                    tr.Cells.Add(tc);
                }
                tb.Rows.Add(tr2);
                tb.Rows.Add(tr);
                // Advances the slice by l and clamps its end to the field count. For 7 fields and
                // l = 3 the slices are 0-3, 3-6 and 6-7.
                i = i + l;
                if ((j + l) <= dtTableDescription.Rows.Count)
                {
                    j = j + l;
                }
                else
                {
                    j = dtTableDescription.Rows.Count;
                }
            }
        }
        // The finished table, fixed fields first and then every group, is the only control this
        // call adds to the placeholder.
        paraPlaceHolder.Controls.Add(tb);
    }
}
