/*
 * Lets an administrator view and change the software registration stored in Company_Setup, and
 * switch which menu forms and reports are registered. On first load a modal popup asks for the
 * master password, and the stored registration values are loaded into the form. On save, the
 * entered Software Key is checked against hashes built from the machine fingerprint or the word
 * DEMO plus the agent count, module value and AMC date. The registration row is then rewritten,
 * and each grid row's checkbox state is written back. If database encryption is chosen, its setup
 * steps run in turn.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;


public partial class Update_Registration : System.Web.UI.Page
{
    /// <summary>
    /// One helper per page request; it does all the database reads and writes, the value transforms
    /// and the key hashing used below.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Both panels are hidden again on every request, so a message from an earlier postback
        // does not stay on screen.
        ShowError.Visible = ShowMessage.Visible = false;

        try
        {
            if (!IsPostBack)
            {
                // The Error query value is set by whichever page redirected here, and chooses the
                // message to show.
                if (Convert.ToString(Request.QueryString["Error"]) == "ErrorValidatingSW")
                {
                    DisplayError("Error while validating Hardware Key with Software Key.Please contact Contoso Solutions for more details of error.");
                }

                if (Convert.ToString(Request.QueryString["Error"]) == "DemoCopyExpired")
                {
                    DisplayError("Your DEMO Copy of Contoso WeBCRM software has been expired.Please get it registerd by Contoso Solutions to continue using this software.");
                }

                // The machine fingerprint is shown as the registration number, and the Software
                // Key check in imgBtnSave_Click reads it back from this label.
                lblRegistrationNo.Text = FunciotnClass.FingerPrint();
                DisplayData();
                // The form stays covered until btnConfirmOk_Click accepts the master password.
                Modalpopupextender2.Show();//Applying extended popup for master password
            }

            Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        }
        catch (Exception ex)
        {
            DisplayError(ex.Message);
            GC.Collect();
        }
    }

    private void helper_GroupHeader(string groupName, object[] values, GridViewRow row)
    {
        if (groupName == "Menu_Type")
        {
            row.BackColor = Color.FromArgb(65, 145, 169);
            row.Cells[0].ForeColor = Color.White;
            row.Cells[0].Font.Size = 8;
            row.Cells[0].Font.Name = "Verdana";
            row.Cells[0].Text = row.Cells[0].Text;
        }
    }

    protected void btnConfirmOk_Click(object sender, EventArgs e)
    {
        try
        {
            // Apostrophes are removed and spaces trimmed before the compare, and only an exact
            // match (CompareTo returns 0) unlocks the page.
            if (Admin_Password.Text.Trim().Replace("'", "").CompareTo(FunctionClassObj.MasterPassword()) == 0)
            {
                Modalpopupextender2.Hide();
            }
            else
            {
                // Passing true ends the response, so nothing more of this request runs after the
                // redirect.
                Response.Redirect("unauthorize.aspx", true);
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }

    public void DisplayData()
    {
        DataTable dt = FunctionClassObj.GetData("SELECT Enable_Encryption,omni_licence,Max_Agent,Software_Key,SW_Modules,AMC_Upto,Start_Date,isDemo,IVRBlasting_On,Punter,channel,ESP FROM Company_Setup");
        // Only the first row is read; if the table is empty, the fields and grids keep whatever
        // they held before.
        if (dt.Rows.Count > 0)
        {
            Max_Agent.Text = FunctionClassObj.EncryptString(dt.Rows[0]["Max_Agent"].ToString());
            Software_Key.Text = FunctionClassObj.EncryptString(dt.Rows[0]["Software_Key"].ToString());
            FunctionClassObj.SelectValue(ref isDemo, FunctionClassObj.EncryptString(dt.Rows[0]["isDemo"].ToString()));
            FunctionClassObj.SelectValue(ref SW_Modules, FunctionClassObj.EncryptString(dt.Rows[0]["SW_Modules"].ToString()));
            AMC_Upto.Text = FunctionClassObj.ConvertMdy(FunctionClassObj.EncryptString(dt.Rows[0]["AMC_Upto"].ToString()));
            Start_Date.Text = FunctionClassObj.ConvertMdy(FunctionClassObj.EncryptString(dt.Rows[0]["Start_Date"].ToString()));
            FunctionClassObj.SelectValue(ref IVRBlasting_On, FunctionClassObj.EncryptString(dt.Rows[0]["IVRBlasting_On"].ToString()));
            // Doubled apostrophes in the stored text are turned back into single ones before the
            // value is passed on to the text box.
            Client_Name.Text = FunctionClassObj.EncryptString(dt.Rows[0]["Punter"].ToString().Replace("''", "'"));
            ivr_channel.Text = FunctionClassObj.EncryptString(dt.Rows[0]["channel"].ToString().Replace("''", "'"));
            FunctionClassObj.SelectValue(ref ESP, FunctionClassObj.EncryptString(dt.Rows[0]["ESP"].ToString()));
            omni_licence.Text = FunctionClassObj.EncryptString(dt.Rows[0]["omni_licence"].ToString().Replace("''", "'"));
            // This flag is stored in a different format from the other fields: it goes through
            // ELVAROCrypto with a fixed key and then StringToBoolean.
            Enable_Encryption.Checked = FunctionClassObj.StringToBoolean(ELVAROCrypto.DecryptText(dt.Rows[0]["Enable_Encryption"].ToString(), "ENCRYPTION_KEY_PLACEHOLDER"));

            // The CASE puts the groups in a fixed order: Master 0, Transaction 1, TMSMaster 2,
            // CaseAssignment 3, Attendance 4, Report 5, and any other type 6. Within each group,
            // rows are sorted by Sub_Menu_Type and then Order_No.
            gvFeatures.DataSource = FunctionClassObj.GetData("SELECT Form_Id,Menu_Type,Menu_Name,ISNULL(RegisteredModule,0) RegisteredModule FROM Menu_Master WHERE Menu_Type IS NOT NULL AND Menu_Type <> '' ORDER BY CASE WHEN Menu_Type = 'Master' THEN 0 WHEN Menu_Type = 'Transaction' THEN 1 WHEN Menu_Type = 'TMSMaster' THEN 2 WHEN Menu_Type = 'CaseAssignment' THEN 3 WHEN Menu_Type = 'Attendance' THEN 4 WHEN Menu_Type = 'Report' THEN 5 ELSE 6 END,Sub_Menu_Type,Order_No");
            gvFeatures.DataBind();

            gvReports.DataSource = FunctionClassObj.GetData("SELECT Auto_SrNo,Report_Type,Report_Name,Order_No,Report_Status FROM Registered_Report_Master ORDER BY Report_Type,Order_No");
            gvReports.DataBind();
        }
    }

    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        // Client name is the only field checked for being empty before the key is checked.
        if (Client_Name.Text == "")
        {
            DisplayError("Client Name Required !!");
            Client_Name.Focus();
            return;
        }

        // Sending the agent count through StringToInt and back stores a plain number text in the
        // field, which both hashes below and the update then use.
        Max_Agent.Text = FunctionClassObj.StringToInt(Max_Agent.Text).ToString();
        SW_Modules.Text = SW_Modules.SelectedValue.ToString();
        // A key is rejected only when it is 11 characters long and matches neither hash. One hash
        // is built from the fingerprint and the other from DEMO, each followed by CharSlNo of the
        // agent count and the module value (width 4) and the AMC date with its slashes removed.
        if (Software_Key.Text.Length == 11 && FunctionClassObj.GetHash(lblRegistrationNo.Text + FunctionClassObj.CharSlNo(FunctionClassObj.StringToInt(Max_Agent.Text), 4) + FunctionClassObj.CharSlNo(FunctionClassObj.StringToInt(SW_Modules.SelectedValue), 4) + AMC_Upto.Text.Replace("/", "")) != Software_Key.Text && FunctionClassObj.GetHash("DEMO" + FunctionClassObj.CharSlNo(FunctionClassObj.StringToInt(Max_Agent.Text), 4) + FunctionClassObj.CharSlNo(FunctionClassObj.StringToInt(SW_Modules.SelectedValue), 4) + AMC_Upto.Text.Replace("/", "")) != Software_Key.Text)
        {
            DisplayError("Invalid Software Key.");
            return;
        }
        else
        {
            //Update Registration details
            string Sql = "UPDATE Company_Setup SET " +
                         "Max_Agent = '" + FunctionClassObj.EncryptString(Max_Agent.Text) + "'," +
                         "Software_Key = '" + FunctionClassObj.EncryptString(Software_Key.Text).Replace("'", "''") + "'," +
                         "SW_Modules = '" + FunctionClassObj.EncryptString(SW_Modules.SelectedValue.ToString()) + "'," +
                         "AMC_Upto = '" + FunctionClassObj.EncryptString(FunctionClassObj.ConvertMdy(AMC_Upto.Text.Replace("'", ""))).Replace("'", "''") + "'," +
                         "Start_Date = '" + FunctionClassObj.EncryptString(FunctionClassObj.ConvertMdy(Start_Date.Text)).Replace("'", "''") + "'," +
                         "isDemo = '" + FunctionClassObj.EncryptString(isDemo.SelectedValue) + "'," +
                         "IVRBlasting_On = '" + FunctionClassObj.EncryptString(IVRBlasting_On.Checked == true ? "True" : "False") + "'," +
                         "Punter='" + FunctionClassObj.EncryptString(Client_Name.Text).Replace("'", "''") + "'," +
                         "channel='" + FunctionClassObj.EncryptString(ivr_channel.Text).Replace("'", "''") + "'," +
                         "omni_licence='" + FunctionClassObj.EncryptString(omni_licence.Text).Replace("'", "''") + "'," +
                         "ESP = '" + FunctionClassObj.EncryptString(ESP.Checked == true ? "True" : "False") + "'," +
                         "Enable_Encryption='" + ELVAROCrypto.EncryptText(Enable_Encryption.Checked.ToString(), "ENCRYPTION_KEY_PLACEHOLDER") + "'";
            // The UPDATE has no WHERE clause, so every row of Company_Setup gets these values.
            // This fits DisplayData, which reads only the first row.
            FunctionClassObj.ExecuteCommand(Sql);
            // The licence text is kept application-wide as it was entered, without being passed
            // through EncryptString.
            Application["OmniLicence"] = omni_licence.Text;

            //Update features of current sw edition
            try
            {
                for (int i = 0; i <= gvFeatures.Rows.Count - 1; i++)
                {
                    // Each row's checkbox carries its Form_Id in its ToolTip. A checked box sets
                    // RegisteredModule to 1 and any other state sets it to 0.
                    CheckBox RegisteredModule = (CheckBox)gvFeatures.Rows[i].FindControl("RegisteredModule");
                    if (RegisteredModule != null && RegisteredModule.Checked == true)
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE Menu_Master SET RegisteredModule = 1 WHERE Form_Id = " + FunctionClassObj.StringToInt(RegisteredModule.ToolTip));
                    }
                    else
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE Menu_Master SET RegisteredModule = 0 WHERE Form_Id = " + FunctionClassObj.StringToInt(RegisteredModule.ToolTip));
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure part way through stops the loop: rows already written stay changed,
                // and the reports loop below still runs.
                DisplayError("Error : " + ex.Message);
            }

            try
            {
                for (int i = 0; i <= gvReports.Rows.Count - 1; i++)
                {
                    // The ToolTip here carries Auto_SrNo, and Report_Status is set to 1 or 0 in
                    // the same way as the features.
                    CheckBox Chk_Report_Status = (CheckBox)gvReports.Rows[i].FindControl("Report_Status");
                    if (Chk_Report_Status != null && Chk_Report_Status.Checked == true)
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE Registered_Report_Master SET Report_Status = 1 WHERE Auto_SrNo = " + FunctionClassObj.StringToInt(Chk_Report_Status.ToolTip));
                    }
                    else
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE Registered_Report_Master SET Report_Status = 0 WHERE Auto_SrNo = " + FunctionClassObj.StringToInt(Chk_Report_Status.ToolTip));
                    }
                }
            }
            catch (Exception ex)
            {
                DisplayError("Error : " + ex.Message);
            }

            //update user permissions if database encryption enabled
            Session["EnableEncryption"] = Enable_Encryption.Checked;
            // The four encryption steps run only when the box is checked, and in this order.
            // Unchecking the box stores False but runs none of them.
            if (Enable_Encryption.Checked==true)
            {
                Session["EnableEncryption"] = Enable_Encryption.Checked;
                DatabaseEncryption dbenc = new DatabaseEncryption();
                dbenc.CreateNewUsers();   
                dbenc.ExecuteCommonTableEncryption();
                dbenc.CreateCertificate();
                dbenc.DisableWindowAuthOnSql();
            }

            // The form is reloaded from the database, so it shows what was actually stored rather
            // than what was typed.
            DisplayData();
            DisplayMessage("Your copy of software registered successfully.");
            // Reloads the parent window's menu frame so that changes to registered forms appear
            // without a manual refresh.
            ScriptManager.RegisterStartupScript(this, GetType(), "Script", "parent.menu.location.reload()", true);
        }
    }

    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        // Reloading the stored values throws away any unsaved edits on the page.
        DisplayData();
    }

    public void DisplayError(string error)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = error;
    }

    public void DisplayMessage(string message)
    {
        ShowMessage.Visible = true;
        lblMessage.Text = message;
    }

    /// <summary>
    /// Index 0 is the demo choice, so the same date field is labelled as a demo expiry there and as
    /// the AMC date otherwise.
    /// </summary>
    protected void isDemo_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (isDemo.SelectedIndex == 0)
        {
            AmcUptoLabel.Text = "Demo Upto";
        }
        else
        {
            AmcUptoLabel.Text = "AMC Upto";
        }
    }

    protected void btnConfirmCancel_Click(object sender, EventArgs e)
    {
        // Leaving the password popup goes back to the page recorded in the session, or to the
        // admin home when there is none.
        if (Session["LastPage"] != null)
        {
            Response.Redirect(Session["LastPage"].ToString());
        }
        else
        {
            Response.Redirect("~/Admin/Default.aspx");
        }
    }

    /// <summary>
    /// Does the same redirect as btnConfirmCancel_Click.
    /// </summary>
    protected void ImageButton12_Click(object sender, ImageClickEventArgs e)
    {
        if (Session["LastPage"] != null)
        {
            Response.Redirect(Session["LastPage"].ToString());
        }
        else
        {
            Response.Redirect("~/Admin/Default.aspx");
        }
    }
}
