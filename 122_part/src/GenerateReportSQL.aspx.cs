/*
 * Exports chosen report definitions as a downloadable SQL script, for the admin user only.
 * Page_Load checks the session and fills the process drop-down. Choosing a process fills the
 * report list box, and submitting opens a password popup. Confirming with a valid password
 * rebuilds each selected report's Report_Master row and its Report_Details rows as INSERT
 * statements. Every query and control binding goes through the single FunctionClassObj helper.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Text;

public partial class GenerateReportSQL : System.Web.UI.Page
{
    /// <summary>
    /// One helper instance per page request, used for every query, hash, conversion and control
    /// binding below.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    System.Data.DataTable dtTemp = new DataTable();
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // The error panel is reset on every request, so a message from an earlier postback
            // does not stay on screen.
            ShowError.Visible = false;
            ErrorMessage.Text = string.Empty;

            if (!IsPostBack)
            {
                // Sessions without a user go to the login message page, and any user name other
                // than "admin" (compared in lower case) goes to Home.
                if (Session["UserId"] == null)
                {
                    Server.Transfer("~/Admin/LoginMessage.aspx", false);
                }

                else if (Convert.ToString(Session["UserName"]).ToLower() != "admin")
                {
                    Server.Transfer("~/Admin/Home.aspx", false);
                }

                // The drop-down is filled only on first load; later postbacks keep its items.
                FunctionClassObj.BindDropDown(ref ddlProcess_Name, "SELECT Pid,Process_Name FROM Process ORDER BY Process_Name");
            }
        }

        catch (Exception Ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + Ex.Message;
        }
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        Response.Redirect("~//Admin//Home.aspx");
    }

    protected void btnConfirmOk_Click(object sender, EventArgs e)
    {
        try
        {
            // Accepts either the hash of the trimmed input matching the stored admin password, or
            // the trimmed input with single quotes removed matching MasterPassword(); for example
            // "ab'c" is compared as "abc".
            if (FunctionClassObj.GetHash(Admin_Password.Text.Trim()) == FunctionClassObj.ExecuteScalarString("SELECT User_Pwd FROM User_Master WHERE User_Name = 'admin'") || Admin_Password.Text.Trim().Replace("'", "").CompareTo(FunctionClassObj.MasterPassword()) == 0)
            {
                StringBuilder sbData = new StringBuilder();
                for (int i = 0; i < lstReport_Name.Items.Count; i++)
                {
                    if (lstReport_Name.Items[i].Selected)
                    {
                        // Items whose value converts to zero or less are skipped.
                        if (FunctionClassObj.StringToInt(lstReport_Name.Items[i].Value) > 0)
                        {
                            int ReportId = FunctionClassObj.StringToInt(lstReport_Name.Items[i].Value);

                            DataTable dtReport_Master = FunctionClassObj.GetData("SELECT * FROM Report_Master WHERE Report_Id = " + ReportId);
                            if (dtReport_Master.Rows.Count > 0)
                            {
                                sbData.AppendLine("------------------------------------------Report Master " + dtReport_Master.Rows[0]["Report_Name"].ToString() + "------------------------------");
                                // IDENTITY_INSERT lets the script insert the original Report_Id,
                                // so the detail rows below, which use that same id, still point at
                                // this report.
                                sbData.AppendLine("SET IDENTITY_INSERT Report_Master ON;");
                                // Report name and query text have single quotes doubled so they
                                // stay inside their SQL literals; the other columns are written as
                                // read.
                                sbData.AppendLine("INSERT INTO Report_Master (Report_Id,Report_Name,Pid,Last_Call_Log,By_Master_Fields,Report_Query,Campaign_Unique,Disposed_By,IsAgentReport)  VALUES('" +
                                    dtReport_Master.Rows[0]["Report_Id"].ToString() + "','"
                                            + dtReport_Master.Rows[0]["Report_Name"].ToString().Replace("'", "''") + "',"
                                            + dtReport_Master.Rows[0]["Pid"].ToString() + ",'"
                                            + dtReport_Master.Rows[0]["Last_Call_Log"].ToString() + "','"
                                            + dtReport_Master.Rows[0]["By_Master_Fields"].ToString() + "','"
                                            + dtReport_Master.Rows[0]["Report_Query"].ToString().Replace("'", "''") + "','"
                                            + dtReport_Master.Rows[0]["Campaign_Unique"].ToString() + "','"
                                            + dtReport_Master.Rows[0]["Disposed_By"].ToString() + "','"
                                            + dtReport_Master.Rows[0]["IsAgentReport"].ToString() + "');");

                                sbData.AppendLine("SET IDENTITY_INSERT Report_Master OFF;");

                                sbData.AppendLine("------------------------------------------Report Details-----------------------------------------------------------------------------");
                                // Ordering by Order_No writes the field rows in their stored
                                // display order.
                                DataTable dtReport_Details = FunctionClassObj.GetData("SELECT * FROM Report_Details WHERE Report_Id = " + ReportId + " ORDER BY Order_No");
                                for (int j = 0; j < dtReport_Details.Rows.Count; j++)
                                {

                                    // Field name, formula, display name and criteria are
                                    // quote-doubled; Field_Serial_No and Order_No are written as
                                    // unquoted numbers.
                                    sbData.AppendLine("INSERT INTO Report_Details(Report_Id,Field_Name,Field_Formula,Field_Type,Function_Name,Display_Name,Order_By,Criteria,Visible_Field,Field_Serial_No,Order_No,Grand_Total,group_By)  VALUES(" + ReportId + ",'"
                                        + dtReport_Details.Rows[j]["Field_Name"].ToString().Replace("'", "''") + "','"
                                        + dtReport_Details.Rows[j]["Field_Formula"].ToString().Replace("'", "''") + "','"
                                        + dtReport_Details.Rows[j]["Field_Type"].ToString() + "','"
                                        + dtReport_Details.Rows[j]["Function_Name"].ToString() + "','"
                                        + dtReport_Details.Rows[j]["Display_Name"].ToString().Replace("'", "''") + "','"
                                        + dtReport_Details.Rows[j]["Order_By"].ToString() + "','"
                                        + dtReport_Details.Rows[j]["Criteria"].ToString().Replace("'", "''") + "','"
                                        + dtReport_Details.Rows[j]["Visible_Field"].ToString()
                                        + "'," + dtReport_Details.Rows[j]["Field_Serial_No"].ToString() + "," + dtReport_Details.Rows[j]["Order_No"].ToString() + ",'"
                                        + dtReport_Details.Rows[j]["Grand_Total"].ToString() + "','"
                                        + dtReport_Details.Rows[j]["Group_By"].ToString() + "')");
                                }

                            }

                        }


                    }

                }

                // Clearing the response drops the page markup, so the download contains only the
                // script; End stops the rest of the page from rendering.
                Response.Clear();
                Response.ContentType = "application/octet-stream";
                Response.AddHeader("Content-Disposition", "attachment; filename=ProcessReportSQLQuery.sql");
                Response.Write(sbData.ToString());
                Response.End();
            }
            else
            {
                // Reached when neither password check matches; no file is sent.
                DisplayMessage("Invalid Password.Unable to update software.");
            }
        }
        catch (Exception Ex) { ShowError.Visible = true; ErrorMessage.Text = "Error : " + Ex.Message; }
    }

    /// <summary>
    /// Shows a message in the same panel that the exception handlers use.
    /// </summary>
    public void DisplayMessage(string msg)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = msg;
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // SelectedIndex is the lowest selected position, so the popup opens only when that
        // position is above 0.
        if (lstReport_Name.SelectedIndex > 0)
        {
            Modalpopupextender2.Show();
        }
    }
    /// <summary>
    /// Does the same redirect as btnCancel_Click.
    /// </summary>
    protected void btnCancel_Click1(object sender, EventArgs e)
    {
        Response.Redirect("~//Admin//Home.aspx");
    }
    protected void ddlProcess_Master_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Reloads the report list with the reports whose Pid matches the chosen process, replacing
        // any earlier selection.
        FunctionClassObj.BindListBox(ref this.lstReport_Name, "SELECT Report_Id,Report_Name FROM Report_Master WHERE Pid = " + FunctionClassObj.StringToInt(ddlProcess_Name.SelectedValue));
    }
}
