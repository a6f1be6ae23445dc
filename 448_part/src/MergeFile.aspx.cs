/*
 * Lets a user move the rows of one campaign from one or more source files to a single target file
 * in a per-process mapping table named Campaign_<process>_Mapping. On first load the process
 * dropdown is filled. Choosing a process fills the campaigns, and choosing a campaign fills the
 * source list box and the target dropdown with the files mapped to it. The process must be chosen
 * before the campaign, because both the file queries and the save statements build their table
 * names from the selected process id.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.IO;

public partial class MergeFile : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, passing the page's file name, that name
        // without its extension, the session user id and the add/edit/delete labels by reference.
        IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
        if (!IsPostBack)
        {
            // Only processes the user may view and that are active are listed; single quotes in
            // the user id are doubled so it stays inside the SQL literal.
            FunctionClassObj.BindDropDown(ref Process_Name,
                                       "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") +
                                       "' AND Process_Status = 'True' AND View_Process = 'True' ORDER BY Process_Name");
        }
    }

    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Index 0 of each list is the unchosen entry, so all four selections are required
            // before anything runs.
            if (Process_Name.SelectedIndex > 0 && Campaign_Name.SelectedIndex > 0 && FileName_From.SelectedIndex > 0 &&
                FileName_To.SelectedIndex > 0)
            {
                string strFileIds = string.Empty;
                // Joins the selected source values with commas: if items with values 4 and 9 are
                // selected, the result is "4,9".
                for (int i = 0; i < FileName_From.Items.Count; i++)
                {
                    if (FileName_From.Items[i].Selected && string.IsNullOrEmpty(strFileIds))
                    {
                        strFileIds = FunctionClassObj.StringToInt(FileName_From.Items[i].Value).ToString();
                    }
                    else if (FileName_From.Items[i].Selected)
                    {
                        strFileIds = strFileIds + "," + FunctionClassObj.StringToInt(FileName_From.Items[i].Value).ToString();
                    }
                }
                // For process 3 this updates Campaign_3_Mapping, repointing this campaign's rows
                // from the listed files to the target file.
                string strSql = "UPDATE Campaign_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Mapping Set File_Id = " + FunctionClassObj.StringToInt(FileName_To.SelectedValue) + " WHERE Campaign_Id = " + FunctionClassObj.StringToInt(Campaign_Name.SelectedValue) + " AND File_Id IN (" + strFileIds + ")";
                int iResult = FunctionClassObj.ExecuteCommand(strSql);
                // The reported count comes from this update only, not from the cleanup that
                // follows.
                Master.DisplayMessage(iResult + " record(s) affected.");

                // Merging can leave one customer twice under the same campaign and file. Rows are
                // numbered within each such group by Dialed descending, then by Last_Call_Time
                // descending, and every row after the first is deleted. This runs over the whole
                // table, not just this campaign.
                strSql = "WITH CTE(Customer_Id,Campaign_Id,File_Id,Dialed,Last_Call_Time, DuplicateCount) AS ( SELECT Customer_Id,Campaign_Id,File_Id,Dialed,Last_Call_Time,ROW_NUMBER() OVER(PARTITION BY Customer_Id,Campaign_Id,File_Id ORDER BY Customer_Id,Campaign_Id,File_Id,Dialed DESC,Last_Call_Time DESC) AS DuplicateCount FROM Campaign_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Mapping) DELETE CTE WHERE DuplicateCount > 1";
                iResult = FunctionClassObj.ExecuteCommand(strSql);

                // Last_Log_Id is refreshed only when the cleanup deleted at least one row.
                if (iResult > 0)
                {
                    // Sets each row of the campaign to the highest Log_Id in Process_<process>_Log
                    // whose Master_Id is the row's Customer_Id. A customer with no log rows gets
                    // NULL.
                    strSql = "UPDATE Campaign_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Mapping SET Last_Log_Id = (SELECT TOP 1 Log_Id FROM Process_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Log WHERE Master_Id = Campaign_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Mapping.Customer_Id  ORDER BY Log_Id DESC) WHERE Campaign_Id = " + FunctionClassObj.StringToInt(Campaign_Name.SelectedValue);
                    FunctionClassObj.ExecuteCommand(strSql);
                }
            }
            else
            {
                Master.DisplayError("* fields are required");
            }
        }
        catch (Exception ex)
        {
            Master.DisplayError(ex.Message);
        }
    }

    /// <summary>
    /// Resets the process to its first entry, then rebinds the campaigns and files for that entry's
    /// value. The same queries run in the selection handlers below.
    /// </summary>
    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        Process_Name.SelectedIndex = 0;
        FunctionClassObj.BindDropDown(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id = " + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + " ORDER BY Campaign_Name");

        string strSQL = "SELECT DISTINCT File_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Master.File_Id,File_Name FROM File_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Master JOIN Campaign_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Mapping Campaign_Mapping ON Campaign_Mapping.File_Id = File_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Master.File_Id WHERE Campaign_Mapping.Campaign_Id  = " + FunctionClassObj.StringToInt(Campaign_Name.SelectedValue);
        FunctionClassObj.BindListBox(ref FileName_From, strSQL);
        FunctionClassObj.BindDropDown(ref FileName_To, strSQL);
    }

    protected void Process_Name_SelectedIndexChanged1(object sender, EventArgs e)
    {
        FunctionClassObj.BindDropDown(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id = " + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + " ORDER BY Campaign_Name");
    }
    protected void Campaign_Name_SelectedIndexChanged1(object sender, EventArgs e)
    {
        // DISTINCT keeps each file once, even when it maps many rows of the campaign.
        string strSQL = "SELECT DISTINCT File_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Master.File_Id,File_Name FROM File_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Master JOIN Campaign_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Mapping Campaign_Mapping ON Campaign_Mapping.File_Id = File_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Master.File_Id WHERE Campaign_Mapping.Campaign_Id  = " + FunctionClassObj.StringToInt(Campaign_Name.SelectedValue);
        FunctionClassObj.BindListBox(ref FileName_From, strSQL);
        FunctionClassObj.BindDropDown(ref FileName_To, strSQL);
    }
}
