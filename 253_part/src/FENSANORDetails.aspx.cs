/*
 * Lets a user view and edit the SFTP, Excel password and email/SMTP settings held in the
 * FENSANOR_DETAILS table. On the first request it checks the user's rights for this page and fills
 * the form from the table. Save writes every form value back with one UPDATE and then reloads the
 * form. Cancel reloads it, discarding unsaved edits.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Net.Mail;

public partial class FENSANORDetails : MyDataPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (!IsPostBack)
                {
                    // Passes the page's file name, that name without its extension and the session
                    // user id, with the three right labels by ref so the call can set them.
                    IsAuthenticatedUser( Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension( HttpContext.Current.Request.Url.AbsolutePath) , Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
                    this.DisplayCompanyData();
                }
                // Runs on postbacks too. TOP 1 without ORDER BY takes whichever Company_Setup row
                // the server returns.
                this.Title = this.Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
            }
            catch (Exception ex)
            {

                Master.DisplayError(ex.Message);
            }
            // Sits outside the try block, so it runs even when loading fails.
            Master.registerpostback(imgBtnSave);
        }
        protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                // Single quotes are removed from text values, not escaped, so "O'Brien" is stored
                // as "OBrien". Ports pass through StringToInt, and the checkbox is written as the
                // bool's text "True" or "False". With no WHERE clause, every row in the table gets
                // these values.
                FunctionClassObj.ExecuteCommand("UPDATE FENSANOR_DETAILS SET " +
                                "SFTPhost='" + SFTPhost.Text.Trim().Replace("'", "") + "'," +
                                "SFTPport=" + FunctionClassObj.StringToInt(SFTPport.Text) + "," +
                                "SFTPuserName='" + SFTPuserName.Text.Trim().Replace("'", "") + "'," +
                                "SFTPPassword='" + SFTPPassword.Text.Trim().Replace("'", "") + "'," +
                                "SFTPdestinationpath='" + SFTPdestinationpath.Text.Trim().Replace("'", "") + "'," +
                                "ExcelPwd='" + ExcelPwd.Text.Trim().Replace("'", "") + "'," +
                                "CloseEmail='" + CloseEmail.Text.Trim().Replace("'", "") + "'," +
                                "FromEmail='" + FromEmail.Text.Trim().Replace("'", "") + "'," +
                                "SMTP_server='" + SMTP_server.Text.Trim().Replace("'", "") + "'," +
                                "EmailUserName='" + EmailUserName.Text.Trim().Replace("'", "") + "'," +
                                "EmailPassword='" + EmailPassword.Text.Trim().Replace("'", "") + "'," +
                                "SMTP_Port=" + FunctionClassObj.StringToInt(SMTP_Port.Text.Trim().Replace("'", "")) + "," +
                                "Success_Mail='" + Success_Mail.Text.Trim().Replace("'", "") + "'," +
                                "SMTP_isSSL='" + SMTP_isSSL.Checked + "'");
                Master.DisplayMessage("saved");
                // Reloads so the form shows what was actually stored, such as values with their
                // quotes removed.
                DisplayCompanyData();
            }
            catch (Exception ex)
            {
                Master.DisplayError(ex.Message);

            }
        }
        protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
        {

            // Re-reading the table overwrites any unsaved edits in the controls.
            this.DisplayCompanyData();

        }
        public void DisplayCompanyData()
        {
            // Only the first row is shown. If the table is empty, the controls keep their current
            // values.
            dtTemp = FunctionClassObj.GetData("SELECT * FROM FENSANOR_DETAILS");
            if (dtTemp.Rows.Count > 0)
            {
                SFTPhost.Text = dtTemp.Rows[0]["SFTPhost"].ToString();
                SFTPport.Text = dtTemp.Rows[0]["SFTPport"].ToString();
                SFTPuserName.Text = dtTemp.Rows[0]["SFTPuserName"].ToString();
                SFTPPassword.Text = dtTemp.Rows[0]["SFTPPassword"].ToString();
                SFTPdestinationpath.Text = dtTemp.Rows[0]["SFTPdestinationpath"].ToString();
                ExcelPwd.Text = dtTemp.Rows[0]["ExcelPwd"].ToString();
                CloseEmail.Text = dtTemp.Rows[0]["CloseEmail"].ToString();
                FromEmail.Text = dtTemp.Rows[0]["FromEmail"].ToString();
                SMTP_server.Text = dtTemp.Rows[0]["SMTP_server"].ToString();
                EmailUserName.Text = dtTemp.Rows[0]["EmailUserName"].ToString();
                SMTP_Port.Text = dtTemp.Rows[0]["SMTP_Port"].ToString();
                Success_Mail.Text = dtTemp.Rows[0]["Success_Mail"].ToString();
                // Reads back the "True"/"False" text that Save writes.
                SMTP_isSSL.Checked = FunctionClassObj.StringToBoolean(dtTemp.Rows[0]["SMTP_isSSL"].ToString());
                EmailPassword.Text = dtTemp.Rows[0]["EmailPassword"].ToString();
            }
        }
    }
