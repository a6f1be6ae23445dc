/*
 * Builds a T-SQL upgrade script when the button is clicked and writes it to a fixed text file on
 * the server, replacing any earlier copy. It first reads the process ids and the campaign/process
 * pairs through FunctionClassObj. Then, for each ticked checkbox in order, it appends statements
 * that create and fill File_Master, add and fill File_Id on Campaign_Mapping, add SrNo columns,
 * copy SrNo into per-process log tables, and set Last_Log_Id. Per-process statements are added
 * only when the matching Process_{id}_Master or _Log table exists when the script is generated.
 * The script is only written to the file, not run; if any exception occurs, its message is written
 * to the response instead.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Caching;
using System.Web.Profile;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class Update_GenerateScript : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {

    protected global::System.Web.UI.WebControls.CheckBox CheckBox1;

    protected global::System.Web.UI.WebControls.CheckBox CheckBox2;

    protected global::System.Web.UI.WebControls.CheckBox CheckBox3;

    protected global::System.Web.UI.WebControls.CheckBox CheckBox4;

    protected global::System.Web.UI.WebControls.CheckBox CheckBox5;

    protected global::System.Web.UI.WebControls.Button Button1;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    protected global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    /// <summary>
    /// One helper instance per page object, used both for the two data reads and for every
    /// table-existence check.
    /// </summary>
    private FunciotnClass FunctionClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        try
        {
            // The file is deleted first and then written with AppendAllText, so each click leaves
            // only the newly generated script in it.
            string FilePath = @"c:\sqlscript.txt";
            System.Text.StringBuilder Sqlstr = new System.Text.StringBuilder();
            if (System.IO.File.Exists(FilePath))
            {
                System.IO.File.Delete(FilePath);
            } 
            // Both queries run on every click, even when no checkbox is ticked.
            System.Data.DataTable dtProcess = FunctionClassObj.GetData("SELECT Pid FROM Process");
            System.Data.DataTable dtCampaign = FunctionClassObj.GetData("SELECT Process_Id,Campaign_Id FROM Campaign_Master ORDER BY Process_Id,Campaign_Id");
            if (CheckBox1.Checked)
            {                    
                // The if-not-exists guard lets the script be rerun; the table and its seed
                // 'Incoming Call' row are created only once.
                Sqlstr.Append("if not exists(select name from sys.Tables where name='file_master')");
                Sqlstr.Append(Environment.NewLine+ "begin");
                Sqlstr.Append(Environment.NewLine + "Create Table File_Master(File_Id int IDENTITY(1,1) NOT NULL Primary Key,File_Name varchar(200),Inserted_On Datetime,Updated_On Datetime,isActive bit);");
                Sqlstr.Append(Environment.NewLine + "INSERT INTO File_Master(File_Name,Inserted_On,isActive) Values('Incoming Call',GETDATE(),'True')");
                Sqlstr.Append(Environment.NewLine + "end");
                for (int i = 0; i < dtProcess.Rows.Count; i++)
                {
                    if (FunctionClassObj.IsTableExist("Process_"+ dtProcess.Rows[i][0].ToString() + "_Master"))
                    {
                        // These inserts are outside the begin/end block, so they run on every
                        // execution. The NOT IN filter keeps file names from being inserted twice.
                        Sqlstr.Append(Environment.NewLine + "INSERT INTO File_Master(File_Name,Inserted_On,isActive) SELECT DISTINCT SAN_Filename,GETDATE(),1 Inserted_On FROM Process_"+dtProcess.Rows[i][0].ToString() + "_Master WHERE SAN_Filename NOT IN (SELECT File_Name FROM File_Master) AND (SAN_Filename IS NOT NULL OR SAN_Filename <> '') ORDER BY SAN_Filename;");
                    }
                }
            }
            if (CheckBox2.Checked)
            {
                Sqlstr.Append(Environment.NewLine + "if not exists(SELECT NAME FROM Sys.Columns WHERE NAME = 'File_Id' AND Object_Id = OBJECT_ID(N'Campaign_Mapping'))");
                // A single ALTER follows the guard, so no begin/end block is needed here.
                Sqlstr.Append(Environment.NewLine + "ALTER TABLE Campaign_Mapping ADD File_Id Int");
                for (int i = 0; i < dtProcess.Rows.Count; i++)
                {
                    if (FunctionClassObj.IsTableExist("Process_" + dtProcess.Rows[i][0].ToString() + "_Master"))
                    {
                        // The UPDATE is wrapped in EXEC so it is compiled only when it runs, after
                        // the File_Id column has been added. For Pid 7 it joins Process_7_Master
                        // and only touches campaigns whose Process_Id is 7.
                        Sqlstr.Append(Environment.NewLine + "EXEC('UPDATE Campaign_Mapping SET File_Id = t1.File_Id FROM File_Master t1 JOIN Process_"+ dtProcess.Rows[i][0].ToString() + "_Master t2 ON t2.SAN_FileName = t1.file_name WHERE t2.Master_Id = Campaign_Mapping.Customer_Id AND Campaign_Mapping.Campaign_Id IN (SELECT Campaign_Id FROM Campaign_Master WHERE Process_Id = " + dtProcess.Rows[i][0].ToString() + ")');");
                    }
                }
            }
            if (CheckBox3.Checked)
            {
                Sqlstr.Append(Environment.NewLine + "if not exists(SELECT NAME FROM Sys.Columns WHERE NAME = 'SrNo' AND Object_Id = OBJECT_ID(N'Admin_Extention_Master'))");
                Sqlstr.Append(Environment.NewLine + "Begin");
                Sqlstr.Append(Environment.NewLine + "ALTER TABLE Admin_Extention_Master Add SrNo Int");
                // EXEC defers compiling until SrNo exists, and it sets SrNo to 0 on rows that
                // already exist.
                Sqlstr.Append(Environment.NewLine + "EXEC('UPDATE Admin_Extention_Master SET SrNo = 0')");
                Sqlstr.Append(Environment.NewLine + "End");
                for (int i = 0; i < dtProcess.Rows.Count; i++)
                {
                    if (FunctionClassObj.IsTableExist("Process_" + dtProcess.Rows[i][0].ToString() + "_Log"))
                    {
                        // Each log table gets its own guard, so rerunning the script skips tables
                        // that already have SrNo.
                        Sqlstr.Append(Environment.NewLine+"if not exists(SELECT NAME FROM Sys.Columns WHERE NAME = 'SrNo' AND Object_Id = OBJECT_ID(N'Process_"+dtProcess.Rows[i][0].ToString()+ "_Log'))");
                        Sqlstr.Append(Environment.NewLine + "ALTER TABLE Process_" + dtProcess.Rows[i][0].ToString() +"_Log Add SrNo Int;");
                    }
                }
            }
            if (CheckBox4.Checked)
            {
                for (int i = 0; i < dtProcess.Rows.Count; i++)
                {
                    if (FunctionClassObj.IsTableExist("Process_" + dtProcess.Rows[i][0].ToString() + "_Log"))
                    {
                        // This reads the log table's SrNo column, which the CheckBox3 block adds;
                        // without that column the generated statement fails when run.
                        Sqlstr.Append(Environment.NewLine +"EXEC('UPDATE Process_" + dtProcess.Rows[i][0].ToString() +"_Log SET SrNo = t1.SrNo FROM Campaign_Mapping t1 WHERE t1.Customer_Id = Process_"+ dtProcess.Rows[i][0].ToString() + "_Log.Master_Id AND t1.Campaign_Id = Process_" + dtProcess.Rows[i][0].ToString()+"_Log.Campaign_Id')");
                    }
                }
            }
            if (CheckBox5.Checked)
            {
                for (int i = 0; i < dtCampaign.Rows.Count; i++)
                {
                    // Column 0 is Process_Id and column 1 is Campaign_Id. For the row (3, 12) this
                    // emits an update from Process_3_Log limited to Campaign_Id = 12, one
                    // statement for each campaign row.
                    if (FunctionClassObj.IsTableExist("Process_" + dtCampaign.Rows[i][0].ToString() + "_Log"))
                    {
                        // TOP 1 with ORDER BY Log_Id DESC picks each customer's newest log entry.
                        // Customers with no log entry get NULL.
                        Sqlstr.Append(Environment.NewLine+"UPDATE Campaign_Mapping  SET Last_Log_Id = (SELECT TOP 1 Log_Id FROM Process_" + dtCampaign.Rows[i][0].ToString() + "_Log WHERE Master_Id = Campaign_Mapping.Customer_Id  ORDER BY Log_Id DESC) WHERE Campaign_Id = " + dtCampaign.Rows[i][1].ToString()+";");
                    }
                }
            }
                // Because the file was deleted above, AppendAllText creates it fresh. If no
                // checkbox is ticked, it creates an empty file.
                System.IO.File.AppendAllText(FilePath, Sqlstr.ToString());
                Response.Write("Script  Generated at :" + FilePath);
        }
        catch (Exception ex)
        {
            // Only the exception message is shown, and no partial script is written.
            Response.Write(ex.Message);
        }
       
    }

    public Update_GenerateScript()
    {
    }
}
