/*
 * Reads rows from the getISONDATA procedure for the user's from/to dates and either sends them to
 * the browser as an Excel sheet or writes them to a fixed-layout text file under ~/temp. An upload
 * request only inserts a row into FENSANORAutoUploadTableLog and keeps that row's new identity in
 * lblMsg's ToolTip. Timer1 then polls that row on each tick until File_Status reads true and shows
 * its Message. The ToolTip is the state shared between postbacks, so each tick reads the id that
 * UploadFile stored.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Net.Configuration;

public partial class Evladex_sbicollection : MyDataPage
{
    private FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// An empty override skips ASP.NET's check that a control sits inside a server form, so the
    /// grid built in code below can be rendered for export.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // A file download cannot be delivered through an asynchronous partial update, so ToExcel
        // is registered to cause a full postback.
        ScriptManager1.RegisterPostBackControl(ToExcel);
        
    }
    protected void ToExcel_Click(object sender, EventArgs e)
    {
        try
        {
            // Both dates go through DateToMDY, and any single quotes are doubled before being
            // concatenated into the SQL literal.
            DataTable dt = FunctionClassObj.GetData("Exec  getISONDATA '" + FunctionClassObj.DateToMDY(fromdate.Text).Replace("'", "''") + "','" + FunctionClassObj.DateToMDY(todate.Text).Replace("'", "''") + "'");


            if (dt.Rows.Count > 0)
            {
                // The grid exists only in code and serves as the rendering source for the export.
                DataGrid DataGrid1 = new DataGrid();
                DataGrid1.DataSource = dt;
                DataGrid1.DataBind();

                base.ExportData(DataGrid1, "sbicollection.xls", "Excel");

                lblMsg.Text = dt.Rows.Count + " record/s found";
            }
            else
                lblMsg.Text = "no record found";


        }
        catch (Exception Ex)
        {
            lblMsg.Text = Ex.Message;
        }
    }

    private void UploadFile()
    {
        //FENSANORAutoUploadTableLog 
        lblMsg.ToolTip= FunctionClassObj.ExecuteScalarString("INSERT INTO FENSANORAutoUploadTableLog"
                                     + " (USERID,Log_Date) VALUES("+ FunctionClassObj.StringToInt(Convert.ToString(Session["UserId"])) + ",GETDATE())"
                                     + " SELECT SCOPE_IDENTITY();");
        lblMsg.Text = "File queued for upload Please wait,Don't refresh page!";
        // Enabling the timer starts the polling loop handled in Timer1_Tick.
        Timer1.Enabled = true;
    }

    public string GenerateNotePadFile()
    {
        try
        {
            string sLine = "";
            DataTable dt = FunctionClassObj.GetData("EXEC getISONDATA '" + FunctionClassObj.DateToMDY(fromdate.Text).Replace("'", "''") + "','" + FunctionClassObj.DateToMDY(todate.Text).Replace("'", "''") + "'");

            string ltag = "";

            // Records are appended below, so any file with today's name is deleted first;
            // otherwise a second run on the same day would add to the earlier output.
            if (System.IO.File.Exists(Server.MapPath(@"~\temp\") + "ISON__RPT_" + DateTime.Now.ToString("ddMMyyyy") + ".txt"))
                System.IO.File.Delete(Server.MapPath(@"~\temp\") + "ISON__RPT_" + DateTime.Now.ToString("ddMMyyyy") + ".txt");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sLine = "";


                // Only the first row adds a header line built from its header columns, padded to
                // 779 characters and ended with a newline.
                if (i == 0)
                {
                    sLine = dt.Rows[i]["Header-Indictor"].ToString() + dt.Rows[i]["Header-Date"].ToString() + dt.Rows[i]["Total No Of Records"].ToString();
                    sLine = sLine.PadRight(779, ' ') + System.Environment.NewLine;
                }

                sLine = sLine + dt.Rows[i]["Aplication Number"].ToString()
                 + dt.Rows[i]["org"].ToString()
                 + dt.Rows[i]["Account Number"].ToString()
                 + dt.Rows[i]["Action Date"].ToString()
                 + dt.Rows[i]["Action Code"].ToString()
                 + dt.Rows[i]["Action Amount"].ToString()
                 + dt.Rows[i]["Review-Date"].ToString()
                 + dt.Rows[i]["Review-Time"].ToString()
                 + dt.Rows[i]["Description"].ToString()
                 + dt.Rows[i]["Permenant Message"].ToString()
                 + dt.Rows[i]["MEMO MSG"].ToString()
                 + dt.Rows[i]["Next Action Date"].ToString()
                 + dt.Rows[i]["Next Action Code"].ToString()
                 + dt.Rows[i]["Collector ID"].ToString()
                 + dt.Rows[i]["Date"].ToString()
                 + dt.Rows[i]["Time"].ToString()
                 + dt.Rows[i]["MEMO LINE"].ToString()
                 + dt.Rows[i]["ISON Indicator"].ToString();

                sLine = sLine + "                                                                                        ";

                // Newlines go between records only, so the file does not end with a line break.
                if (dt.Rows.Count - 1 != i)
                    sLine = sLine + System.Environment.NewLine;


                System.IO.File.AppendAllText(Server.MapPath(@"~\temp\") + "ISON__RPT_" + DateTime.Now.ToString("ddMMyyyy") + ".txt", sLine);
            }

            ltag = "ISON__RPT_" + DateTime.Now.ToString("ddMMyyyy") + ".txt";


            // Only the file name is returned, not the mapped path; on failure the result is an
            // empty string and lblMsg shows the error.
            return ltag;
        }
        catch (Exception Ex)
        {
            lblMsg.Text = Ex.Message;
            return "";
        }
    }

    protected void btnUpload_Click(object sender, EventArgs e)
    {
        UploadFile();
    }
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        DataTable dtFENSANORLogData = FunctionClassObj.GetData("SELECT * FROM FENSANORAutoUploadTableLog WHERE UID=" + FunctionClassObj.StringToInt(lblMsg.ToolTip));
        // The timer stays enabled, and polling continues, until the row exists and its File_Status
        // converts to true.
        if(dtFENSANORLogData.Rows.Count>0 && FunctionClassObj.StringToBoolean(dtFENSANORLogData.Rows[0]["File_Status"].ToString()))
        {
            Timer1.Enabled = false;
            lblMsg.Text = dtFENSANORLogData.Rows[0]["Message"].ToString();
        }

    }
}
