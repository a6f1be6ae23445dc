/*
 * Shows one master record of a process as read-only fields. Page_Load reads the process's column
 * count and font size from the Process table and passes them to GetTableFields. GetTableFields
 * loads the record from the process's own master table, then reads field definitions from the
 * given table, group by group. For each group it adds a red heading row, then pairs of rows
 * (labels above read-only text boxes) holding up to l fields each. The finished table goes into
 * the given placeholder, and dtProcessMaster_Act must be filled before the field loop reads it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
public partial class MoreDetails : System.Web.UI.Page
{
    protected System.Web.UI.WebControls.PlaceHolder PlaceHolder_Log;
    protected HtmlForm form1;
    private System.Web.UI.WebControls.TextBox TextBox1;
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Holds the single master record looked up by Unique_Id; it is set at the start of
    /// GetTableFields and read for every text box.
    /// </summary>
    System.Data.DataTable dtProcessMaster_Act;
    protected void Page_Load(object sender, System.EventArgs e)
    {
        // The page builds nothing unless Type, Pid and Id are all in the query string.
        if (Request.QueryString["Type"] != null && Request.QueryString["Pid"] != null && Request.QueryString["Id"] != null)
        {
            System.Data.DataTable dtProcess_Details = FunctionClassObj.GetData("SELECT * FROM Process WHERE Process.pid =" + int.Parse(Request.QueryString["Pid"].ToString()) + "");
            // Assumes a Process row exists for Pid, since Rows[0] is read directly.
            GetTableFields("Process_Master", PlaceHolder_Log, "Master", FunctionClassObj.StringToInt(dtProcess_Details.Rows[0]["no_of_master_column"].ToString()), FunctionClassObj.StringToInt(dtProcess_Details.Rows[0]["Font_Size"].ToString()));
            this.Title = this.Title + " " + Request.QueryString["Type"].ToString();
        }
    }
    //------------------------------------------------------------
    //    TO GET MASTER RECORD DETAILS
    //------------------------------------------------------------
    public void GetTableFields(string tableName, System.Web.UI.WebControls.PlaceHolder paraPlaceHolder, string tableType, int l, int Font_Size)
    {
        string pid = int.Parse(Request.QueryString["Pid"].ToString()).ToString();
        // Pid is parsed as an int before it is put into the table name, and quotes in Id are
        // doubled. The CallNo column numbers rows by Master_Id.
        dtProcessMaster_Act = FunctionClassObj.GetData("SELECT row_number() OVER (ORDER BY Master_Id) AS CallNo, * FROM Process_" + pid + "_Master WHERE Unique_Id = '" + Request.QueryString["Id"].ToString().Replace("'", "''") + "'");
        System.Web.UI.WebControls.Table tbl = new System.Web.UI.WebControls.Table();
        tbl.Style["class"] = "border";
        tbl.CellPadding = 1;
        tbl.CellSpacing = 0;
        tbl.BorderWidth = (System.Web.UI.WebControls.Unit)0;

        //CODE for GROUP
        System.Data.DataTable dtGroup = FunctionClassObj.GetData("SELECT DISTINCT Group_Name FROM " + tableName + " WHERE pid= " + pid + "");

        for (int g = 0; g < dtGroup.Rows.Count; g++)
        {
            System.Web.UI.WebControls.TableRow tr = new System.Web.UI.WebControls.TableRow();
            tr.Style["HEIGHT"] = "5px";
            tr.Style["BORDER-BOTTOM"] = "#006699 1px solid";

            System.Web.UI.WebControls.TableCell td = new System.Web.UI.WebControls.TableCell();

            // A group named "0" gets an empty heading cell.
            if (dtGroup.Rows[g][0].ToString() != "0")
            {
                td.Text = "<font color=red>" + dtGroup.Rows[g][0].ToString() + "</font>";
            }
            else
            {
                td.Text = "<font color=red></font>";
            }
            td.Font.Bold = true;
            td.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left;
            tr.Cells.Add(td);
            tbl.Rows.Add(tr);

            //CODE FOR FIELD
            System.Data.DataTable dt = FunctionClassObj.GetData("SELECT * FROM " + tableName + " WHERE pid = " + pid + " AND Group_Name = '" + dtGroup.Rows[g][0].ToString().Replace("'", "''") + "' ORDER BY Order_No");

            // Gives the number of label and box row pairs, and l is a divisor so it must be
            // nonzero. Example: with 7 fields and l = 3, this is 7/3 + 7%3 = 2 + 1 = 3.
            int colLoop = (dt.Rows.Count / l) + (dt.Rows.Count % l);

            int start, end;
            // The first row covers fields 0 to end-1, which is at most l fields.
            if (dt.Rows.Count < l)
            {
                end = dt.Rows.Count;
            }
            else
            {
                end = l;
            }
            start = 0;


            for (int j = 0; j < colLoop; j++)
            {
                tr = new System.Web.UI.WebControls.TableRow();
                System.Web.UI.WebControls.TableRow DescripionTr = new System.Web.UI.WebControls.TableRow();
                for (int i = start; i < end; i++)
                {
                    string fieldDesc = dt.Rows[i]["Field_Description"].ToString();
                    string fieldName = dt.Rows[i]["Field_Name"].ToString();
                    int controlLines = FunctionClassObj.StringToInt(dt.Rows[i]["Control_Lines"].ToString());

                    td = new System.Web.UI.WebControls.TableCell();
                    td.Text = fieldDesc + "   :";
                    td.Font.Bold = true;
                    td.Font.Size = Font_Size;
                    td.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left;
                    DescripionTr.Cells.Add(td);

                    td = new System.Web.UI.WebControls.TableCell();
                    td.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left;
                    td.VerticalAlign = System.Web.UI.WebControls.VerticalAlign.Top;
                    
                    TextBox1 = new System.Web.UI.WebControls.TextBox();
                    TextBox1.ID = fieldName;
                    TextBox1.Style["Position"] = "Static";
                    TextBox1.ReadOnly = true;
                    if (controlLines > 1)
                    {
                        TextBox1.TextMode = System.Web.UI.WebControls.TextBoxMode.MultiLine;
                        TextBox1.Rows = controlLines;
                    }
                    // If no record matched Id, the boxes are rendered empty.
                    if (dtProcessMaster_Act.Rows.Count > 0)
                    {
                       
                        TextBox1.Text = dtProcessMaster_Act.Rows[0][fieldName].ToString();
                    }   
                    td.Controls.Add(TextBox1);
                    tr.Cells.Add(td);
                }

                tbl.Rows.Add(DescripionTr);
                tbl.Rows.Add(tr);

                // This moves the window forward by l fields, and end is capped at the field count.
                // Example: with 7 fields and l = 3, the rows cover 0–2, then 3–5 with end going 6
                // to 7, then 6.
                start = start + l;
                if (end + l <= dt.Rows.Count)
                {
                    end = end + l;
                }
                else
                {
                    end = dt.Rows.Count;
                }
            }
            //CODE FOR FIELD - END
        }
        //CODE for GROUP - END
        paraPlaceHolder.Controls.Add(tbl);
    }	
}
