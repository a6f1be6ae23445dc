/*
 * Lets a user pick a process they may report on, set a sort direction for each of its fields, save
 * the combined calling order, and rebuild an indexed view over that process's numbered tables.
 * Page_Load checks rights and fills the process list on the first request. Choosing a process
 * loads its fields, the stored order string and the DNC flag. Saving writes each chosen direction
 * and joins them into one order string. CreateAlterView compares the stored string with the text
 * box and recreates the view and its indexes when they differ or the view is missing.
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

using System.IO;


public partial class Admin_UpdateProcess : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Done only on the first request so postbacks do not rebind the list and reset the
        // selected process.
        if (!IsPostBack)
        {
            // Passes the page file name with and without extension plus the session user id; the
            // three rights labels go by ref so the check can set them.
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
           
            // Lists only processes where this user has View_Report rights and IsClosed is 0; the
            // name column gets a prefix from LanguageTable.
            FunctionClassObj.BindDropDown(ref ddlProcess, "SELECT Process.Pid,Process." + FunctionClassObj.LanguageTable() + "Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND View_Report = 'True' AND IsClosed = 0 ORDER BY Process_Name");
            
        }

    }


  

    protected void ddlProcess_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Only fields with a non-empty Calling_Order_By_New are listed.
        GridView1.DataSource = FunctionClassObj.GetData("SELECT Field_Name,Calling_Order_By_New,Field_Description FROM Process_Master Where Calling_Order_By_New!='' AND  PID=" + FunctionClassObj.StringToInt(ddlProcess.SelectedValue)); 
        GridView1.DataBind();
        // The stored combined order string lands here, and CreateAlterView later compares against
        // it.
        Calling_Order_By.Text = FunctionClassObj.ExecuteScalarString("SELECT Calling_Order_By FROM Process WHERE PID=" + FunctionClassObj.StringToInt(ddlProcess.SelectedValue));
        // ISNULL turns a missing flag into 0, so Convert.ToBoolean never receives DBNull.
        Allow_Set_DNC.Checked = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Allow_Set_DNC,0) FROM Process WHERE PID=" + FunctionClassObj.StringToInt(ddlProcess.SelectedValue)));
    }


    protected void btnSave_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {


        
        try
        {
            // Builds a list such as "Field_A Asc,Field_B Desc" in grid row order.
            string orderby = "";
            for (int i1 = 0; i1 < GridView1.Rows.Count; i1++)
            {
                string arrangement = ((DropDownList)GridView1.Rows[i1].FindControl("Calling_Order_By_New")).SelectedValue;

                // Rows left blank are neither added to the list nor updated, so their stored value
                // stays as it is.
                if (arrangement != "")
                {
                    // The first entry gets no leading comma.
                    if (string.IsNullOrEmpty(orderby))
                    {
                        orderby = ((Label)GridView1.Rows[i1].FindControl("Field_Name")).Text + " " + arrangement;
                    }
                    else
                    {
                        orderby = orderby + "," + ((Label)GridView1.Rows[i1].FindControl("Field_Name")).Text + " " + arrangement;
                    }



                    FunctionClassObj.ExecuteCommand("Update Process_Master Set Calling_Order_BY_New='" + arrangement.Replace("'", "''") + "' WHERE Field_Name='" + ((Label)GridView1.Rows[i1].FindControl("Field_Name")).Text.Replace("'", "''") + "' AND PID=" + FunctionClassObj.StringToInt(ddlProcess.SelectedValue));
                }
            }

            // If every row is blank, Process.Calling_Order_By is left unchanged rather than
            // cleared.
            if (orderby != "")
            {
                FunctionClassObj.ExecuteCommand(@"UPDATE Process SET Calling_Order_By = '" + orderby.Replace("'", "''") + "' WHERE Pid = " + FunctionClassObj.StringToInt(ddlProcess.SelectedValue));
            }

            Master.DisplayMessage("Record Save successfully !!");
        }
        catch (Exception ex)
        {
            Master.DisplayError("Error :" + ex.Message);
        }
    }

    protected void CreateAlterView()
    {
        // The selection is normalised to a number so table and view names come out like
        // Process_5_Master and IPCapture5.
        string pid = Convert.ToString(FunctionClassObj.StringToInt(ddlProcess.SelectedValue));
        // Nothing is done unless both per-process tables exist.
        if (FunctionClassObj.IsTableExist("Process_" + pid + "_Master") && FunctionClassObj.IsTableExist("Campaign_" + pid + "_Mapping"))
        {
            string orderby = FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Calling_Order_By,'') FROM Process WHERE pid = " + pid);
            string view_name = "IPCapture" + pid;
            // The check ignores case and surrounding spaces, so "a asc" matches "A Asc ".
            if (orderby.ToLower().Trim() != Calling_Order_By.Text.ToLower().Trim() || FunctionClassObj.IsViewExist(view_name) == false)
            {
                if (FunctionClassObj.IsViewExist(view_name))
                {
                    // The view is dropped first because CREATE VIEW fails when the name is already
                    // taken.
                    FunctionClassObj.ExecuteCommand("DROP VIEW " + view_name);
                }
                // Strips directions to leave a plain column list for SELECT: "A Asc,B Desc"
                // becomes "A,B".
                String orderby_new = orderby.Replace(" Asc", "").Replace(" Desc", "");
                string create_view;

                // SCHEMABINDING and dbo-qualified names are what allow the view to be indexed.
                // Rows are kept only if not dialed, not stopped and not marked DNC, and they must
                // come from an active file or from an inactive one that retains callbacks and has
                // a Call_Again_Time.
                create_view = "CREATE VIEW " + view_name + " with SCHEMABINDING AS SELECT SrNo,SAN_Unique_Id,ISNULL(Call_Again_PhoneNo,Phone_No) Phone_No,Call_Again_Time,Map_To_Agent,Valid_Up_To,Campaign_" + pid + "_Mapping.Agent_Id,Campaign_" + pid + "_Mapping.Customer_ID,Campaign_Id,No_Of_Attempts,Disposition" + ((orderby.Length > 0) ? "," + orderby_new : "") + ",SAN_InsertDate FROM dbo.Campaign_" + pid + "_Mapping,dbo.Process_" + pid + "_Master as Process_Master,dbo.File_" + pid + "_Master WHERE Campaign_" + pid + "_Mapping.Customer_ID = Process_Master.Master_ID  AND Campaign_" + pid + "_Mapping.File_Id = File_" + pid + "_Master.File_Id AND (File_" + pid + "_Master.isActive = 1 or (File_" + pid + "_Master.isActive = 0 and Retain_CallBack = 1 and Campaign_" + pid + "_Mapping.Call_Again_Time is not null )) AND Dialed = 0 AND (Stop_Calling IS NULL OR Stop_Calling = 0) AND (Do_Not_Call IS NULL OR Do_Not_Call = 0) AND (SAN_DNC = 0 OR SAN_DNC IS NULL) ";

                if (Allow_Set_DNC.Checked)
                {
                    create_view += " AND (IsDNC IS NULL OR IsDNC = 0) ";
                }
                FunctionClassObj.ExecuteCommand(create_view);


                // SQL Server needs a unique clustered index on a view before any other index can
                // be built on it.
                if (FunctionClassObj.IsIndexExist(view_name, view_name + "_SrNo") == false)
                    FunctionClassObj.ExecuteCommand("CREATE UNIQUE CLUSTERED INDEX " + view_name + "_SrNo ON " + view_name + "(SrNo ASC)");

                if (FunctionClassObj.IsIndexExist(view_name, view_name + "_Condition") == false)
                {
                    string orderbynew;
                    // Key columns start with these four, and the saved order columns follow with
                    // their directions.
                    orderbynew = "SrNo,Call_Again_Time,Campaign_Id,No_Of_Attempts";
                    if (!String.IsNullOrEmpty(orderby))
                    {
                        orderbynew = orderbynew + "," + orderby;
                    }
                    FunctionClassObj.CreateIndex(view_name + "_Condition", view_name, orderbynew, "Customer_ID,Phone_No");
                }

                // The log records the order string read from the database at the start of this
                // method.
                AddUserLog("Calling Order by change" + orderby);
            }

        }
    }
}
