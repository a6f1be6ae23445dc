/*
 * Renders a read-only detail view of one logged call. Page_Load reads the process id and log id
 * from session, looks up the process's column count and font size, and passes them to
 * GetTableFields. That method loads the log record from the per-process log table. It lays out six
 * fixed fields, then each field group defined in Process_Log, as label rows above value rows with
 * l fields per line, and adds the table to the given placeholder. SessionNumber checks every
 * session value before it is spliced into SQL text, and the page title gets the first company name
 * appended.
 */
using System;
using System.Drawing;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;


public partial class LogDetails : System.Web.UI.Page
{
    /// <summary>
    /// Helper instance that supplies the GetData, ExecuteScalarString and StringToInt calls used
    /// throughout the page.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Holds the log record loaded by GetTableFields; every value text box reads its row 0, so an
    /// empty result leaves the boxes blank instead of throwing.
    /// </summary>
    DataTable dtProcessMaster_Act;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The detail table is built only when a log id is in session; pid is then read too, and a
        // missing pid key makes Session[key].ToString() throw.
        if (Session["sLogId"] != null)
        {
            DataTable dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process WHERE Process.pid =" + SessionNumber("pid") + "");

            DataTable dtProcessLogMaster = FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE pid=" + SessionNumber("pid") + "");
            // Rows[0] assumes a Process row exists for this pid; no_of_log_column becomes l, the
            // number of fields per line, and Font_Size sizes labels and boxes.
            GetTableFields("Process_Log", this.PlaceHolder_Log, "Log", FunctionClassObj.StringToInt(dtProcessMaster.Rows[0]["no_of_log_column"].ToString()), FunctionClassObj.StringToInt(dtProcessMaster.Rows[0]["Font_Size"].ToString()));
        }

        // Runs on every request, whether or not a log id is in session.
        this.Title = this.Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
    }

    /// <summary>
    /// Returns the session text unchanged, but only after checking that it parses as a 64-bit
    /// integer, so the value concatenated into SQL is numeric; e.g. "42" passes and "abc" throws
    /// ArgumentException, and since NumberStyles.Integer allows surrounding white space and a
    /// leading sign, " -7 " also passes and is returned with its spaces.
    /// </summary>
    private string SessionNumber(string key)
    {
        string value = Session[key].ToString();
        long number;
        if (!long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
        {
            throw new ArgumentException("Session value '" + key + "' is not a number.");
        }
        return value;
    }
  
    /// <summary>
    /// Builds the whole layout into one Table: fields are written into pairs of rows, tr1 holding
    /// the bold labels and tr the matching read-only text boxes, and a pair is added to the table
    /// once it is full or the section ends.
    /// </summary>
    public void GetTableFields(string tableName, PlaceHolder paraPlaceHolder, string tableType, int l, int Font_Size)
    {
        // The log table name is built per process as Process_<pid>_Log; row_number adds a CallNo
        // column to the selected record.
        dtProcessMaster_Act = FunctionClassObj.GetData("SELECT row_number() OVER (ORDER BY Log_Id) AS CallNo, * FROM Process_" + SessionNumber("pid") + "_Log WHERE Log_Id = " + SessionNumber("sLogId") + "");

        Table tbl = new Table();
        tbl.Style["class"] = "border";

        tbl.CellPadding = 1;
        tbl.CellSpacing = 0;
        tbl.BorderWidth = 0;

        // Labels go into tr1 and boxes into tr, and tr1 is added first, so each label sits
        // directly above its value.
        TableRow tr = new TableRow();
        TableRow tr1 = new TableRow();

        TableCell td = new TableCell();
        td.Text = "Agent Name  :";
        td.Font.Bold = true;
        td.HorizontalAlign = HorizontalAlign.Left;
        td.Font.Size = Font_Size;
        tr1.Cells.Add(td);

        td = new TableCell();
        td.HorizontalAlign = HorizontalAlign.Left;
        td.VerticalAlign = VerticalAlign.Top;
        TextBox txtBox = new TextBox();
        txtBox.ID = "Agent_Name";
        txtBox.Style["Position"] = "Static";

        txtBox.BorderColor = System.Drawing.Color.SteelBlue;
        txtBox.BorderStyle = BorderStyle.Solid;
        txtBox.BorderWidth = 1;
        txtBox.ReadOnly = true;
        txtBox.Font.Size = Font_Size;
        // This guard repeats for every field: with no matching log record the box stays empty.
        if (dtProcessMaster_Act.Rows.Count > 0)
        {
            txtBox.Text = dtProcessMaster_Act.Rows[0]["Agent_Name"].ToString();
        }

        td.Controls.Add(txtBox);
        tr.Cells.Add(td);

        td = new TableCell();
        td.Text = "Call Type :";
        td.Font.Bold = true;
        td.HorizontalAlign = HorizontalAlign.Left;
        td.Font.Size = Font_Size;
        tr1.Cells.Add(td);

        td = new TableCell();
        td.HorizontalAlign = HorizontalAlign.Left;
        td.VerticalAlign = VerticalAlign.Top;
        txtBox = new TextBox();
        txtBox.ID = "Call_Type";
        txtBox.Style["Position"] = "Static";
        txtBox.BorderColor = System.Drawing.Color.SteelBlue;
        txtBox.BorderStyle = BorderStyle.Solid;
        txtBox.BorderWidth = 1;
        txtBox.Font.Size = Font_Size;
        txtBox.ReadOnly = true;
        if (dtProcessMaster_Act.Rows.Count > 0)
        {
            txtBox.Text = dtProcessMaster_Act.Rows[0]["CallType"].ToString();
        }
        td.Controls.Add(txtBox);
        tr.Cells.Add(td);

        td = new TableCell();
        td.Text = "Call Status :";
        td.Font.Bold = true;
        td.Font.Size = Font_Size;
        td.HorizontalAlign = HorizontalAlign.Left;
        tr1.Cells.Add(td);

        td = new TableCell();
        td.HorizontalAlign = HorizontalAlign.Left;
        td.VerticalAlign = VerticalAlign.Top;
        txtBox = new TextBox();
        txtBox.ID = "Call_Status";
        txtBox.Style["Position"] = "Static";
        txtBox.BorderColor = System.Drawing.Color.SteelBlue;
        txtBox.BorderStyle = BorderStyle.Solid;
        txtBox.BorderWidth = 1;
        txtBox.Font.Size = Font_Size;
        txtBox.ReadOnly = true;

        if (dtProcessMaster_Act.Rows.Count > 0)
        {
            txtBox.Text = dtProcessMaster_Act.Rows[0]["CallStatus"].ToString();
        }
        td.Controls.Add(txtBox);
        tr.Cells.Add(td);

        // The six fixed fields break after the l-th field only for l of 3, 4 or 5; e.g. l = 4
        // gives Agent Name through Start Time on one pair of rows, then Pick Time and End Time,
        // while any other l keeps all six on one pair.
        if (l == 3)
        {
            tbl.Rows.Add(tr1);
            tbl.Rows.Add(tr);
            tr1 = new TableRow();
            tr = new TableRow();
        }

        //Start Time

        td = new TableCell();
        td.Text = "Start Time :";
        td.Font.Bold = true;
        td.Font.Size = Font_Size;
        td.HorizontalAlign = HorizontalAlign.Left;
        tr1.Cells.Add(td);

        td = new TableCell();
        td.HorizontalAlign = HorizontalAlign.Left;
        td.VerticalAlign = VerticalAlign.Top;
        txtBox = new TextBox();
        txtBox.ID = "Start_Time";
        txtBox.Style["Position"] = "Static";
        txtBox.BorderColor = System.Drawing.Color.SteelBlue;
        txtBox.BorderStyle = BorderStyle.Solid;
        txtBox.Font.Size = Font_Size;
        txtBox.BorderWidth = 1;
        txtBox.ReadOnly = true;
        if (dtProcessMaster_Act.Rows.Count > 0)
        {
            txtBox.Text = dtProcessMaster_Act.Rows[0]["Start_Time"].ToString();
        }
        td.Controls.Add(txtBox);
        tr.Cells.Add(td);

        if (l == 4)
        {
            tbl.Rows.Add(tr1);
            tbl.Rows.Add(tr);
            tr1 = new TableRow();
            tr = new TableRow();
        }
        td = new TableCell();
        td.Text = "Pick Time :";
        td.Font.Bold = true;
        td.Font.Size = Font_Size;
        td.HorizontalAlign = HorizontalAlign.Left;
        tr1.Cells.Add(td);

        td = new TableCell();
        td.HorizontalAlign = HorizontalAlign.Left;
        td.VerticalAlign = VerticalAlign.Top;
        txtBox = new TextBox();
        txtBox.ID = "Pick_Time";
        txtBox.Style["Position"] = "Static";
        txtBox.BorderColor = System.Drawing.Color.SteelBlue;
        txtBox.BorderStyle = BorderStyle.Solid;
        txtBox.BorderWidth = 1;
        txtBox.Font.Size = Font_Size;
        txtBox.ReadOnly = true;
        if (dtProcessMaster_Act.Rows.Count > 0)
        {
            txtBox.Text = dtProcessMaster_Act.Rows[0]["Pick_Time"].ToString();
        }
        td.Controls.Add(txtBox);
        tr.Cells.Add(td);

        if (l == 5)
        {
            tbl.Rows.Add(tr1);
            tbl.Rows.Add(tr);
            tr1 = new TableRow();
            tr = new TableRow();
        }

        //End Time

        td = new TableCell();
        td.Text = "End Time :";
        td.Font.Bold = true;
        td.Font.Size = Font_Size;
        td.HorizontalAlign = HorizontalAlign.Left;
        tr1.Cells.Add(td);

        td = new TableCell();
        td.HorizontalAlign = HorizontalAlign.Left;
        td.VerticalAlign = VerticalAlign.Top;
        txtBox = new TextBox();
        txtBox.ID = "End_Time";
        txtBox.Style["Position"] = "Static";
        txtBox.BorderColor = System.Drawing.Color.SteelBlue;
        txtBox.BorderStyle = BorderStyle.Solid;
        txtBox.Font.Size = Font_Size;
        txtBox.BorderWidth = 1;
        txtBox.ReadOnly = true;
        if (dtProcessMaster_Act.Rows.Count > 0)
        {
            txtBox.Text = dtProcessMaster_Act.Rows[0]["End_Time"].ToString();
        }
        td.Controls.Add(txtBox);
        tr.Cells.Add(td);

        // Adds whatever fixed fields remain after the last break.
        tbl.Rows.Add(tr1);
        tbl.Rows.Add(tr);

        // Each distinct group becomes a red header row followed by that group's fields.
        DataTable dtGroupName = FunctionClassObj.GetData("SELECT DISTINCT Group_Name FROM " + tableName + " WHERE pid= " + SessionNumber("pid") + "");

        for (int j = 0; j < dtGroupName.Rows.Count; j++)
        {
            tr = new TableRow();
            tr.Style["HEIGHT"] = "5px";
            tr.Style["BORDER-BOTTOM"] = "#006699 1px solid";
            td = new TableCell();
            // A group named "0" gets a header row with no visible text.
            if (dtGroupName.Rows[j][0].ToString() != "0")
            {
                td.Text = "<font color=red>" + dtGroupName.Rows[j][0].ToString() + "</font>";
            }
            else
            {
                td.Text = "<font color=red>" + "" + "</font>";
            }
            td.Font.Bold = true;
            td.HorizontalAlign = HorizontalAlign.Left;
            tr.Cells.Add(td);

            tbl.Rows.Add(tr);
            // Single quotes in the group name are doubled so the name stays inside the SQL string
            // literal; tableName is concatenated as given.
            DataTable dt = FunctionClassObj.GetData("SELECT * FROM " + tableName + " WHERE pid = " + SessionNumber("pid") + " AND Group_Name = '" + dtGroupName.Rows[j][0].ToString().Replace("'", "''") + "'");
            // The inner loop walks a window from ifirst up to but not including ilast; ilast
            // starts at l, or at the row count when there are fewer rows than l.
            int iMod = dt.Rows.Count / l;
            int iRemain = dt.Rows.Count % l;
            int ifirst = 0;
            int ilast = 0;
            if (dt.Rows.Count < l)
            {
                ilast = dt.Rows.Count;
            }
            else
            {
                ilast = l;
            }
            // Number of passes over the window; e.g. 7 fields with l = 3 gives iMod 2 and iRemain
            // 1, so 3 passes over indexes 0-2, 3-5 and 6.
            int ilog = iMod + iRemain;
            for (int k = 0; k < ilog; k++)
            {
                tr = new TableRow();
                tr1 = new TableRow();
                for (int i2 = ifirst; i2 < ilast; i2++)
                {
                    string dataField = dt.Rows[i2]["Field_Description"].ToString();
                    string FieldName = dt.Rows[i2]["Field_Name"].ToString();
                    int Control_Line = FunctionClassObj.StringToInt(dt.Rows[i2]["Control_Lines"].ToString());
                    td = new TableCell();
                    td.Text = dataField + "   :";
                    td.Font.Bold = true;
                    td.Font.Size = Font_Size;
                    td.HorizontalAlign = HorizontalAlign.Left;
                    tr1.Cells.Add(td);
                    td = new TableCell();
                    td.HorizontalAlign = HorizontalAlign.Left;
                    td.VerticalAlign = VerticalAlign.Top;
                    txtBox = new TextBox();
                    // The field name is both the box ID and the column read from the log record,
                    // so each Field_Name must match a column of Process_<pid>_Log whenever a
                    // record was found.
                    txtBox.ID = FieldName;
                    txtBox.Style["Position"] = "Static";
                    txtBox.ReadOnly = true;
                    // Control_Lines above 1 turns the box into a multi-line area with that many
                    // rows; 0 or 1 keeps a single line.
                    if (Control_Line > 1)
                    {
                        txtBox.TextMode = TextBoxMode.MultiLine;
                        txtBox.Rows = Control_Line;
                    }
                    if (dtProcessMaster_Act.Rows.Count > 0)
                    {
                        txtBox.Text = dtProcessMaster_Act.Rows[0][FieldName].ToString();
                    }
                    td.Controls.Add(txtBox);
                    tr.Cells.Add(td);
                }
                tbl.Rows.Add(tr1);
                tbl.Rows.Add(tr);
                // Moves the window on by l and caps ilast at the row count, so the final pass
                // takes only the leftover fields.
                ifirst = ifirst + l;
                if ((ilast + l) <= dt.Rows.Count)
                {
                    ilast = ilast + l;
                }
                else
                {
                    ilast = dt.Rows.Count;
                }
            }

        }
        // The table enters the page only here, after all header, label and value rows have been
        // built.
        paraPlaceHolder.Controls.Add(tbl);
    }
}
