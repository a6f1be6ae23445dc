/*
 * Builds a downloadable sample header file for a chosen process so users can see the columns an
 * import log expects. Page_Load sends users without a session back to the start page and, on the
 * first request only, checks rights and fills the process list. Picking a process binds a one-row
 * grid whose columns are the log layout, and btnGetFile exports that grid in the chosen format.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;

public partial class SampleFileLog : MyDataPage
{
    /// <summary>
    /// Left empty so the page does not throw when the grid is rendered outside the server form
    /// during export.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["UserID"] == null)
        {
            Response.Redirect("~/Default.aspx");
        }
        // Each request starts with no error shown, so a message from an earlier postback does not
        // linger.
        ShowError.Visible = false;
        ErrorMessage.Text = string.Empty; 
        if (!IsPostBack)
        {
            IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Session["UserId"].ToString(), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            FunctionClassObj.BindDropDown(ref ddlProcessName, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Session["UserID"].ToString().Replace("'", "''") + "' AND Import_Data = 'True' ORDER BY Process_Name");
        }
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
    }

    //Function to handle from processname combobox
    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            if (ddlProcessName.SelectedValue != "--Select--")
            {
                processname.Text = "Process_" + ddlProcessName.SelectedValue + "_Log";
                // A non-numeric value makes int.Parse throw, which the catch below turns into an
                // on-page error.
                int processId = int.Parse(ddlProcessName.SelectedValue);
                dtTemp = FunctionClassObj.GetData("SELECT LOWER(Field_Name) as Field_Name,Field_Length,Field_Type FROM Process_Log WHERE Pid = " + processId + " AND Field_Type <> 'I-Frame'");
                DataTable dtSampleFile = new DataTable();
                // Columns run phone_no, then the process's log fields in lowercase, then six fixed
                // call columns. A log field that repeats a fixed column name makes Columns.Add
                // throw, which is also reported.
                dtSampleFile.Columns.Add("phone_no");

                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    dtSampleFile.Columns.Add(dtTemp.Rows[i]["Field_Name"].ToString());
                }

                dtSampleFile.Columns.Add("agent_name");
                dtSampleFile.Columns.Add("callstatus");
                dtSampleFile.Columns.Add("SAN_Sub_Disposition");
                dtSampleFile.Columns.Add("start_time");
                dtSampleFile.Columns.Add("pick_time");
                dtSampleFile.Columns.Add("end_time");

                // The single empty row lets the grid render its header line.
                DataRow dr = dtSampleFile.NewRow();
                dtSampleFile.Rows.Add(dr);
                gvSampleFile.DataSource = dtSampleFile;
                gvSampleFile.DataBind();
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error :" + ex.Message;
        }
    }

    protected void btnGetFile_Click(object sender, EventArgs e)
    {
        // Both lists must have a real choice, or the click does nothing.
        if (ddlProcessName.SelectedValue != "--Select--" && FileFormat.SelectedValue != "--Select--")
        {
            ExportData(gvSampleFile, "sampleheaderfilelog" + FileFormat.SelectedValue, FileFormat.SelectedItem.Text);
        }
    }

    protected void btnReset_Click(object sender, EventArgs e)
    {
        reset();
    }

    protected void reset()
    {
        // Binding an empty table clears the grid's columns and rows.
        DataTable dtSampleFile = new DataTable();
        gvSampleFile.DataSource = dtSampleFile;
        gvSampleFile.DataBind();
        ddlProcessName.SelectedValue = "--Select--";
        FileFormat.SelectedValue = "--Select--";
    }
}
