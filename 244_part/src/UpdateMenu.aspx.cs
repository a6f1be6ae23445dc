/*
 * Lets a logged-in admin rebuild the Menu_Master navigation table after re-entering the admin
 * password. On first load, Page_Load sends users without a UserId session value to the login page
 * and otherwise opens the modal password prompt. btnOk_Click reopens that prompt only for the user
 * named admin. btnConfirmOk_Click checks the typed password against the stored admin hash, then
 * creates and seeds Menu_Master if it is missing, adds the Sub_Menu_Type column and assigns
 * submenu groups. Every outcome is reported through the shared ShowError panel and ErrorMessage
 * label.
 */
using System;
using System.Data;

using System.Threading;

public partial class UpdateMenu : System.Web.UI.Page
{
    /// <summary>
    /// All database work on this page goes through this helper: hashing, scalar lookup, table check
    /// and creation, adding a column and running commands. A new instance is built for each
    /// request.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    DataTable dtTemp = new DataTable();

    /// <summary>
    /// Runs before any button handler on the same postback, so a handler's message always
    /// overwrites the reset done here.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Hides the message and clears its text on every request, so text left from an earlier
            // postback does not stay on screen.
            ShowError.Visible = false;
            ErrorMessage.Text = string.Empty;
            if (!IsPostBack)
            {

                // On the first request without a UserId session value, the user is sent to the
                // login page with form data not preserved.
                if (Session["UserId"] == null)
                    Server.Transfer("~/Login.aspx", false);

               
                // Opens the password popup straight away, so the admin is asked to confirm before
                // any update can run.
                Modalpopupextender2.Show();

            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }
    protected void btnOk_Click(object sender, EventArgs e)
    {
        // Convert.ToString turns a missing session value into an empty string, so an absent
        // UserName falls to the else branch instead of throwing; the ToLower call makes "Admin"
        // and "ADMIN" pass as well.
        if (Convert.ToString(Session["UserName"]).ToLower() == "admin")
        {
            
            Modalpopupextender2.Show();
        }
        else
        {
            DisplayMessage("Only Admin can update software.");
        }
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        Response.Redirect("~//Admin//Home.aspx");
    }
    /// <summary>
    /// Does nothing to the database unless the hash of the trimmed password equals the User_Pwd
    /// stored for the admin row.
    /// </summary>
    protected void btnConfirmOk_Click(object sender, EventArgs e)
    {
        try
        {
            // Check if Admin Password is correct or not
            if (FunctionClassObj.GetHash(Admin_Password.Text.Trim()) == FunctionClassObj.ExecuteScalarString("SELECT User_Pwd FROM User_Master WHERE User_Name = 'admin'"))
            {
                // Blocks the request thread for two seconds before any database work starts.
                Thread.Sleep(2000);
                

                // With IDENTITY_INSERT on, each INSERT copies Form_Id from the Form_Details row
                // whose Form_Name matches, so menu ids equal form ids. A form missing from
                // Form_Details adds no row. After IDENTITY_INSERT is turned off, the final Call
                // Log row gets an identity-generated Form_Id. Order_No runs from 1 to 31 without
                // 26, and Call Log takes 29.
                string SqlCmdText=" SET IDENTITY_INSERT [Menu_Master] ON " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'Company Setup','Master',1 FROM Form_Details WHERE Form_Name = 'CompanySetup.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'User Master','Master',2 FROM Form_Details WHERE Form_Name = 'UserMaster.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'User Rights','Master',3 FROM Form_Details WHERE Form_Name = 'UserRights.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'Branch Master','Master',4 FROM Form_Details WHERE Form_Name = 'BranchMaster.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'Branch Rights','Master',5 FROM Form_Details WHERE Form_Name = 'BranchRights.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'Script Master','Master',6 FROM Form_Details WHERE Form_Name = 'ScriptMaster.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'Template Master','Master',7 FROM Form_Details WHERE Form_Name = 'TemplateMaster.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'Process Master','Master',8 FROM Form_Details WHERE Form_Name = 'ProcessMaster.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'Process Rights','Master',9 FROM Form_Details WHERE Form_Name = 'ProcessRights.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'Process Report Master','Master',10 FROM Form_Details WHERE Form_Name = 'ProcessReportMaster.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'Campaign Master','Master',11 FROM Form_Details WHERE Form_Name = 'CampignMaster.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'Process Sub Master','Master',12 FROM Form_Details WHERE Form_Name = 'ProcessSubMaster.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'Process Entry Master','Master',13 FROM Form_Details WHERE Form_Name = 'ProcessEntryMaster.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'Contact Master','Master',14 FROM Form_Details WHERE Form_Name = 'ContactMaster.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'Computer Master','Master',15 FROM Form_Details WHERE Form_Name = 'ComputerMaster.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'Extention Master','Master',16 FROM Form_Details WHERE Form_Name = 'ExtentionMaster.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'Agent Master','Master',17 FROM Form_Details WHERE Form_Name = 'AgentMaster.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'Trunk Master','Master',18 FROM Form_Details WHERE Form_Name = 'TrunkMaster.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'Hangup Cause Master','Master',19 FROM Form_Details WHERE Form_Name = 'HangupCause.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'Import Master','Master',20 FROM Form_Details WHERE Form_Name = 'ImportMaster.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'Import SubMaster','Master',21 FROM Form_Details WHERE Form_Name = 'ImportSubMaster.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'Data Management','Master',22 FROM Form_Details WHERE Form_Name = 'DataManagement.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'SAN IP PBX ','Master',23 FROM Form_Details WHERE Form_Name = 'ShutDown.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'Log Entry','Transaction',24 FROM Form_Details WHERE Form_Name = 'AdminLogEntry.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'Disposition Entry','Transaction',25 FROM Form_Details WHERE Form_Name = 'UpdateDisposition.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'Campaign Monitoring','Report',27 FROM Form_Details WHERE Form_Name = 'CampaignMonitoring.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'Campaign Report','Report',28 FROM Form_Details WHERE Form_Name = 'CampaignReport.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'SMS Report','Report',30 FROM Form_Details WHERE Form_Name = 'SMSReport.aspx' " +

 "INSERT INTO Menu_Master(Form_Id,Form_Url,Menu_Name,Menu_Type,Order_No) SELECT Form_Id,Form_Name,'Import Log Report','Report',31 FROM Form_Details WHERE Form_Name = 'ImportLogReport.aspx' " +

 "SET IDENTITY_INSERT [Menu_Master] OFF;" +
 " INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No) Values('AdminReport.aspx','Call Log','Report',29)";
                // Seeding happens only when the table is found missing. An existing Menu_Master
                // keeps its rows and gets none of these inserts.
                if (!FunctionClassObj.IsTableExist("Menu_Master"))
                {
                    // The column list matches the seed statements. Form_Id is an identity starting
                    // at 1, which is why the inserts need IDENTITY_INSERT.
                    FunctionClassObj.CreateTable("Menu_Master", "Form_Id int IDENTITY(1,1),Form_Url varchar(60),Menu_Name varchar(60),Menu_Type varchar(30),Order_No int");
                    FunctionClassObj.ExecuteCommand(SqlCmdText);
                }
                
                // Runs on every confirmed update, whether or not the table was just created.
                FunctionClassObj.AddColumn("Menu_Master", "Sub_Menu_Type", "int");


                // Groups menu rows by Order_No. For example, Order_No 1 gets group 1, 2–3 get 2,
                // 4–5 get 3, 6–7 get 4, 8–14 get 5, 15–19 get 6, 20–21 get 7 and 22 gets 8.
                // Order_No 10 (Process Report Master) therefore lands in group 5. Rows with
                // Order_No 23 or higher are not touched.
                string SqlCmdText1 = "UPDATE Menu_Master SET Sub_Menu_Type=1 WHERE Order_No =1 " +
"UPDATE Menu_Master SET Sub_Menu_Type=2 WHERE Order_No =2" +
"UPDATE Menu_Master SET Sub_Menu_Type=2 WHERE Order_No =3" +
"UPDATE Menu_Master SET Sub_Menu_Type=3 WHERE Order_No =4" +
"UPDATE Menu_Master SET Sub_Menu_Type=3 WHERE Order_No =5" +
"UPDATE Menu_Master SET Sub_Menu_Type=4 WHERE Order_No =6" +
"UPDATE Menu_Master SET Sub_Menu_Type=4 WHERE Order_No =7" +
"UPDATE Menu_Master SET Sub_Menu_Type=5 WHERE Order_No =8" +
"UPDATE Menu_Master SET Sub_Menu_Type=5 WHERE Order_No =9" +
"UPDATE Menu_Master SET Sub_Menu_Type=5 WHERE Order_No =10" +
"UPDATE Menu_Master SET Sub_Menu_Type=5 WHERE Order_No =11" +
"UPDATE Menu_Master SET Sub_Menu_Type=5 WHERE Order_No =12" +
"UPDATE Menu_Master SET Sub_Menu_Type=5 WHERE Order_No =13" +
"UPDATE Menu_Master SET Sub_Menu_Type=5 WHERE Order_No =14" +
"UPDATE Menu_Master SET Sub_Menu_Type=6 WHERE Order_No =15" +
"UPDATE Menu_Master SET Sub_Menu_Type=6 WHERE Order_No =16" +
"UPDATE Menu_Master SET Sub_Menu_Type=6 WHERE Order_No =17" +
"UPDATE Menu_Master SET Sub_Menu_Type=6 WHERE Order_No =18" +
"UPDATE Menu_Master SET Sub_Menu_Type=6 WHERE Order_No =19" +
"UPDATE Menu_Master SET Sub_Menu_Type=7 WHERE Order_No =20" +
"UPDATE Menu_Master SET Sub_Menu_Type=7 WHERE Order_No =21" +
"UPDATE Menu_Master SET Sub_Menu_Type=8 WHERE Order_No =22";
                FunctionClassObj.ExecuteCommand(SqlCmdText1);
                



                // Success is shown in the same panel used for errors. The message asks the admin
                // to log in again, so menus are reloaded from the updated table.
                ShowError.Visible = true;
                ErrorMessage.Text = " CRM Updated Successfully !! Now Please Close Your Browser and Re-Login.";
            }
            else
            {
                DisplayMessage("Invalid Password.Unable to update software.");
            }
        }
        catch (Exception ex)
        {
            // Any exception from the hash check, the table steps or the commands ends up here.
            // Steps finished before the exception are not undone by this handler.
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }
    /// <summary>
    /// Shared by the button handlers to show plain messages in the ShowError panel without an
    /// "Error :" prefix.
    /// </summary>
    public void DisplayMessage(string msg)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = msg;
    }
}
