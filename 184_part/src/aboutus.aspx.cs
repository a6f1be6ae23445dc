/*
 * Shows licence and registration details for this install, read from the local Company_Setup
 * table, and refreshes them from a remote registration database on request. Page_Load fills the
 * version, company, logo and date labels on the first GET, then calls Getdata for the licence
 * fields. Button1_Click runs CheckOnlineRegistration, which copies the matching remote record into
 * Company_Setup and sets application and session values. It then calls Getdata again so the labels
 * show what was just written. Every local read and write goes through the one FunciotnClassObj
 * helper.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

/// <summary>
/// IRequiresSessionState gives the page read and write access to Session, which
/// CheckOnlineRegistration writes and Button1_Click reads.
/// </summary>
public class Admin_AboutUs : System.Web.UI.Page, IRequiresSessionState
{
    protected Image Image1;
    protected Label Label1;
    protected Label lblProductName;
    protected Label Label2;
    protected Label lblVersion;
    protected Label Label3;
    protected Label lblRegisteredTo;
    protected Label Label4;
    protected Label lblLatestUpdate;
    protected Label Label5;
    protected Label lblLastUpdated;
    protected Label Label6;
    protected Label No_OF_Licence;
    protected Label Label9;
    protected Label IVR_BLASTING;
    protected Label Label12;
    protected Label App_Agent_Licence;
    protected Label Label13;
    protected Label APP_USER_LICENCE;
    protected Label Label8;
    protected Label Register_On;
    protected Label Label7;
    protected Label Register_UpTo;
    protected Label Label10;
    protected Label SW_Modules;
    protected Label Label11;
    protected Label clientName;
    protected Label Label14;
    protected Label Working_Status;
    protected Label Label15;
    protected Label SoftwareMode;
    protected Label Label16;
    protected Label IVR_Channel;
    protected Label Label17;
    protected Label omni_licence;
    protected Label Label18;
    protected Label db_Encryption;
    protected Label lblMsg;
    protected Button Button1;
    protected TextBox TextBox1;

    /// <summary>
    /// A new page instance is created for each request, so each request gets its own helper.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();

    protected DefaultProfile Profile
    {
        get
        {
            // The cast throws if the context profile is not a DefaultProfile.
            return (DefaultProfile)this.Context.Profile;
        }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // These labels are filled only on the first GET and keep their values through view state
        // on postbacks; Button1_Click refreshes the licence labels itself.
        if (!Page.IsPostBack)
        {
            #region[Page Load First Time Function Are Loading]

            lblVersion.Text = FunciotnClassObj.SoftwareVersion();
            lblRegisteredTo.Text = FunciotnClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
            Image1.ImageUrl = FunciotnClassObj.ExecuteScalarString("SELECT TOP 1 Company_LOGO FROM Company_Setup");

            //--Last Update & Version Of Software
            lblLastUpdated.Text = FunciotnClassObj.ExecuteScalarString("SELECT Convert(Varchar,Last_Updated_On,13) FROM Company_Setup");
            // This is fixed text, not read from the database, so only a code edit changes it.
            lblLatestUpdate.Text = "18 Aug. 2022 21:12:33:310";

            Getdata();
            #endregion
        }
    }
    public void Getdata()
    {
        // The four AddColumn calls run before the SELECT below, which names each of these columns,
        // so they must stay ahead of it.
        FunciotnClassObj.AddColumn("Company_Setup", "App_user", "varchar(30)");
        FunciotnClassObj.AddColumn("Company_Setup", "App_agent", "varchar(30)");
        FunciotnClassObj.AddColumn("Company_Setup", "Software_Status", "varchar(30)");
        FunciotnClassObj.AddColumn("Company_Setup", "channel", "varchar(30)");
        // isDemo is selected twice, once under the alias Version_mode, and that alias is what the
        // SoftwareMode line reads.
        DataTable dt = FunciotnClassObj.GetData("SELECT Enable_encryption,omni_licence,isDemo Version_mode,channel,Software_Status,App_agent,App_user,Max_Agent,Software_Key,SW_Modules,AMC_Upto,Start_Date,isDemo,IVRBlasting_On,Punter FROM Company_Setup");
        // Only the first row is used; if the table is empty, every licence label keeps its
        // previous text.
        if (dt.Rows.Count > 0)
        {
            No_OF_Licence.Text = FunciotnClassObj.EncryptString(dt.Rows[0]["Max_Agent"].ToString());

            // The value passed through EncryptString maps "2" to TMS and "1" to CRM; anything
            // else, including an empty value, shows Both. The remote query stores Modules+1, so a
            // remote 1 is written as "2" and shows TMS.
            SW_Modules.Text = FunciotnClassObj.EncryptString(dt.Rows[0]["SW_Modules"].ToString()) == "2" ? "TMS" : FunciotnClassObj.EncryptString(dt.Rows[0]["SW_Modules"].ToString()) == "1" ? "CRM" : "Both";
            // The date was already passed through ConvertMdy when CheckOnlineRegistration wrote
            // it, and it goes through ConvertMdy again here for display.
            Register_UpTo.Text = FunciotnClassObj.ConvertMdy(FunciotnClassObj.EncryptString(dt.Rows[0]["AMC_Upto"].ToString()));
            Register_On.Text = FunciotnClassObj.ConvertMdy(FunciotnClassObj.EncryptString(dt.Rows[0]["Start_Date"].ToString()));
            // Only the exact text "True" shows Yes; "true" or "1" show No.
            IVR_BLASTING.Text = FunciotnClassObj.EncryptString(dt.Rows[0]["IVRBlasting_On"].ToString()) == "True" ? "Yes" : "No";
            clientName.Text = FunciotnClassObj.EncryptString(dt.Rows[0]["Punter"].ToString());
            APP_USER_LICENCE.Text = FunciotnClassObj.EncryptString(dt.Rows[0]["App_user"].ToString());
            App_Agent_Licence.Text = FunciotnClassObj.EncryptString(dt.Rows[0]["App_agent"].ToString());
            Working_Status.Text = FunciotnClassObj.EncryptString(dt.Rows[0]["Software_Status"].ToString());
            // Version_mode is written as the remote value plus one, so a remote 0 becomes "1" and
            // shows Demo, a remote 1 becomes "2" and shows Full, and any other value shows Rental.
            SoftwareMode.Text = FunciotnClassObj.EncryptString(dt.Rows[0]["Version_mode"].ToString()) == "1" ? "Demo" : FunciotnClassObj.EncryptString(dt.Rows[0]["Version_mode"].ToString()) == "2" ? "Full" : "Rental";
            IVR_Channel.Text = FunciotnClassObj.EncryptString(dt.Rows[0]["channel"].ToString());
            omni_licence.Text = FunciotnClassObj.EncryptString(dt.Rows[0]["omni_licence"].ToString());
            // Enable_encryption is stored with ELVAROCrypto rather than EncryptString, so it
            // must be read back with DecryptText and the same key used when it is written in
            // CheckOnlineRegistration.
            db_Encryption.Text = FunciotnClassObj.StringToBoolean(ELVAROCrypto.DecryptText(dt.Rows[0]["Enable_encryption"].ToString(), "<crypto-key>")) ? "Yes" : "No";
        }
    }

    #region ControlEvents
    protected void Button1_Click(object sender, EventArgs e)
    {
        string Message = "";
        CheckOnlineRegistration(out Message);

        // The status strings compared here must match the literals that CheckOnlineRegistration
        // assigns.
        if (Message == "Update")
        {
            // This needs Session["AmcExpire"] to hold a value; if nothing has set it, calling
            // ToString on null throws.
            if (Session["AmcExpire"].ToString() == "False")
            {
                lblMsg.Text = "Softwares update sucessfully!! Please login again !!";
            }
            else
            {
                lblMsg.Text = "Softwares update sucessfully!!";
            }
        }
        else if (Message == "No Internet")
        {
            lblMsg.Text = "No Internet connection !!";
        }
        else if (Message == "error")
        {
            lblMsg.Text = "Please contact Northwind Labs !!";
        }
        else
        {
            // Any other status, such as "Record not found !!", is shown as it is.
            lblMsg.Text = Message;
        }
        // Getdata runs after every outcome, so the labels always show the current contents of
        // Company_Setup.
        Getdata();
    }
    #endregion

    /// <summary>
    /// Status is "Update", "Record not found !!", "No Internet" or "error", assigned once at the
    /// end.
    /// </summary>
    public void CheckOnlineRegistration(out string Status)
    {
        string result = "";
        try
        {
            // A malformed RegistrationServer setting makes this constructor throw, which the outer
            // catch turns into "error".
            using (SqlConnection con = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["RegistrationServer"]))
            {
                DataTable dt = new DataTable();
                try
                {
                    try
                    {
                        // Any exception inside this try gives "No Internet". That includes a
                        // failed open or query, a failed local update and a failure in the
                        // encryption steps, so the status does not always mean a connection
                        // problem.
                        con.Open();
                        // Version_mode+1 and Modules+1 shift the remote codes to the local ones.
                        // Style 103 gives dd/mm/yyyy dates, which ConvertMdy then converts before
                        // they are stored.
                        SqlCommand selectCmd = new SqlCommand("SELECT ISNULL(Enable_encryption,0) Enable_encryption,ISNULL(omni_License,0) omni_License,App_User_License,App_Agent_License,IsWorking,CONVERT(VARCHAR,Date_Of_Registration,103)Date_Of_Registration,Version_mode+1 Version_mode,CONVERT(VARCHAR,Demo_UpTo,103) Demo_UpTo,Modules+1 Modules,Licence,Software_key FROM CRM_Registration WHERE Client_Name=@Client_Name AND Hardware_Key=@Hardware_Key", con);
                        // Doubled single quotes in the stored Punter value are collapsed to one
                        // before it goes through EncryptString and is bound as a parameter.
                        selectCmd.Parameters.AddWithValue("@Client_Name", FunciotnClassObj.EncryptString(FunciotnClassObj.ExecuteScalarString("SELECT Punter FROM Company_Setup").Replace("''", "'")));
                        // The remote row must match both the client name and this machine's
                        // FingerPrint value.
                        selectCmd.Parameters.AddWithValue("@Hardware_Key", FunciotnClass.FingerPrint());
                        SqlDataAdapter da = new SqlDataAdapter(selectCmd);
                        da.Fill(dt);
                        if (dt.Rows.Count > 0)
                        {
                            // Each value goes through EncryptString, and its single quotes are
                            // doubled so it fits inside the quoted literal. The statement has no
                            // WHERE clause, so it updates every row of Company_Setup.
                            string query = "UPDATE Company_Setup SET Max_Agent = '" + FunciotnClassObj.EncryptString(dt.Rows[0]["Licence"].ToString()).Replace("'", "''")
                                + "',Software_Key = '" + FunciotnClassObj.EncryptString(dt.Rows[0]["Software_key"].ToString()).Replace("'", "''")
                                + "',SW_Modules = '" + FunciotnClassObj.EncryptString(dt.Rows[0]["Modules"].ToString()).Replace("'", "''")
                                + "',AMC_Upto = '" + FunciotnClassObj.EncryptString(FunciotnClassObj.ConvertMdy(dt.Rows[0]["Demo_UpTo"].ToString())).Replace("'", "''")
                                + "',Start_Date = '" + FunciotnClassObj.EncryptString(FunciotnClassObj.ConvertMdy(dt.Rows[0]["Date_Of_Registration"].ToString())).Replace("'", "''")
                                + "',isDemo = '" + FunciotnClassObj.EncryptString(dt.Rows[0]["Version_mode"].ToString()).Replace("'", "''")
                                + "',App_user = '" + FunciotnClassObj.EncryptString(dt.Rows[0]["App_User_License"].ToString()).Replace("'", "''")
                                + "',App_agent = '" + FunciotnClassObj.EncryptString(dt.Rows[0]["App_Agent_License"].ToString()).Replace("'", "''")
                                + "',Software_Status = '" + FunciotnClassObj.EncryptString(dt.Rows[0]["IsWorking"].ToString()).Replace("'", "''")
                                + "',omni_licence = '" + FunciotnClassObj.EncryptString(dt.Rows[0]["omni_License"].ToString()).Replace("'", "''")
                                + "',Enable_Encryption='" + ELVAROCrypto.EncryptText(dt.Rows[0]["Enable_encryption"].ToString(), "<crypto-key>").Replace("'", "''")
                                + "',Online_Date=GETDATE()";
                            // This runs through the helper's own local connection, not through
                            // con.
                            FunciotnClassObj.ExecuteCommand(query);

                            // Application state is shared by all sessions and gets the raw remote
                            // value, not the EncryptString form.
                            Application["OmniLicence"] = dt.Rows[0]["omni_License"].ToString();
                            Session["EnableEncryption"] = FunciotnClassObj.StringToBoolean(dt.Rows[0]["Enable_encryption"].ToString());
                            db_Encryption.Text = FunciotnClassObj.StringToBoolean(dt.Rows[0]["Enable_encryption"].ToString()) ? "Yes" : "No";
                            // When the flag is true, these four calls run in this order on every
                            // successful check.
                            if (FunciotnClassObj.StringToBoolean(dt.Rows[0]["Enable_encryption"].ToString()))
                            {
                                DatabaseEncryption encryption = new DatabaseEncryption();
                                encryption.CreateNewUsers();
                                encryption.ExecuteCommonTableEncryption();
                                encryption.CreateCertificate();
                                encryption.DisableWindowAuthOnSql();
                            }
                            // The result is set before the Last_Online update and the AMC check.
                            // If either of those throws, the catch replaces it with "No Internet"
                            // even though Company_Setup has already been written.
                            result = "Update";

                            SqlCommand updateCmd = new SqlCommand("UPDATE CRM_Registration SET Last_Online=GETDATE() WHERE Client_Name=@Client_Name AND Hardware_Key=@Hardware_Key", con);
                            updateCmd.Parameters.AddWithValue("@Client_Name", FunciotnClassObj.EncryptString(FunciotnClassObj.ExecuteScalarString("SELECT Punter FROM Company_Setup").Replace("''", "'")));
                            updateCmd.Parameters.AddWithValue("@Hardware_Key", FunciotnClass.FingerPrint());
                            updateCmd.ExecuteNonQuery();

                            string versionMode = "";
                            // AmcExpire is set only for a demo copy or version mode "3"; otherwise
                            // it keeps whatever value it had before.
                            if (FunciotnClassObj.isDemoCopyOfSoftware(out versionMode) || versionMode == "3")
                            {
                                if (!FunciotnClassObj.isAMCExpired())
                                {
                                    Session["AmcExpire"] = "False";
                                }
                                else
                                {
                                    Session["AmcExpire"] = "True";
                                }
                            }
                        }
                        else
                        {
                            result = "Record not found !!";
                        }
                    }
                    catch (Exception)
                    {
                        // Close on an already closed SqlConnection does nothing, so the second
                        // call in finally and the Dispose from using have no further effect.
                        con.Close();
                        result = "No Internet";
                    }
                }
                finally
                {
                    con.Close();
                }
            }
        }
        catch
        {
            // This outer catch also covers exceptions thrown while the connection is closed or
            // disposed.
            result = "error";
        }
        Status = result;
    }
}
