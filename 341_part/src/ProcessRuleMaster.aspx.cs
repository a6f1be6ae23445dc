/*
 * Lets a user pick a process and edit that process's ordered list of rules in a grid, where each
 * rule pairs a field, a value and an agent. Choosing a process loads its stored rules into a table
 * kept in ViewState. The add, delete and save handlers each first rebuild that table from the
 * grid's current controls through GetGvData, so unsaved edits carry across postbacks. Row binding
 * fills each row's field and agent lists and reselects the stored values. Saving checks every row,
 * then deletes the process's stored rules and inserts the grid's rows in their place.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Web.UI.WebControls.Expressions;

public partial class Admin_ProcessRuleMaster : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    MyDataPage MyDataPage = new MyDataPage();
    
    /// <summary>
    /// Holds a fresh value on each request, set either by the process selection handler or by
    /// GetGvData; RowDataBound reads it by grid row index, so it must be the table the grid was
    /// bound to.
    /// </summary>
    DataTable dtTemp;
    
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Only active processes whose ids appear in the session's id list are offered; the
            // save and add handlers treat index 0 as no selection.
            FunctionClassObj.BindDropDown(ref ddlProcessName, "SELECT Pid,Process_Name FROM Process WHERE Process_Status = 'True' AND Pid IN (" + Convert.ToString(Session["UserProcessId"]) + ") ORDER BY Process_Name");
            
        }
    }
   
    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        
        // The table is kept in ViewState because GetGvData later reuses its columns, clearing its
        // rows and refilling them from the grid.
        ViewState["Process_rule"] = dtTemp = FunctionClassObj.GetData("SELECT * FROM Process_Rule_Master WHERE Process_Id =" + FunctionClassObj.StringToInt(ddlProcessName.SelectedValue));
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();
    }
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        if (ddlProcessName.SelectedIndex <= 0)
        {
            Master.DisplayError("Please select Process Name");
            return;
        }

        // Takes the rows from the grid controls, so edits not yet saved are the ones validated and
        // stored.
        GetGvData();
        if (dtTemp.Rows.Count <= 0)
        {
            Master.DisplayError("Add atleast one rule");
            return;
        }
        // Stops at the first row that fails a check and focuses that row's control, so only one
        // error shows at a time.
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            if (dtTemp.Rows[i]["Field_Name"].ToString() == "--Select--")
            {
                Master.DisplayError("Please Select field name");
                ((DropDownList)gvDetails.Rows[i].FindControl("Field_Name")).Focus();
                return;
            }
            if ( dtTemp.Rows[i]["Field_Value"].ToString() == "" )
            {
                Master.DisplayError("Please fill filed value");
                ((TextBox)gvDetails.Rows[i].FindControl("Field_Value")).Focus();
                return;
            }
            if (dtTemp.Rows[i]["Agent_Name"].ToString() == "--Select--")
            {
                Master.DisplayError("Please select Agent Name");
                ((DropDownList)gvDetails.Rows[i].FindControl("Agent_Name")).Focus();
                return;
            }
        }
     // The stored rules for the process are replaced wholesale: every old row is deleted, then
     // each grid row is inserted with the order number shown in the grid.
     FunctionClassObj.ExecuteCommand("delete from Process_Rule_Master where Process_id="+FunctionClassObj.StringToInt(ddlProcessName.SelectedValue));
     for (int j = 0; j < dtTemp.Rows.Count; j++)
     {
         FunctionClassObj.ExecuteCommand("INSERT INTO Process_Rule_Master(Process_Id,Order_no,Field_Name,Field_Value,Agent_Name ) VALUES('" + ddlProcessName.SelectedValue.Replace("'", "''") + "'," + FunctionClassObj.StringToInt(dtTemp.Rows[j]["Order_No"].ToString()) + ",'" + dtTemp.Rows[j]["Field_Name"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[j]["Field_Value"].ToString().Replace("'", "''") + "','"+dtTemp.Rows[j]["Agent_Name"].ToString().Replace("'", "''") +"')");
     }
     Master.DisplayMessage("Recrod saved successfully!!");
    }
    protected void gvDetails_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            
            DropDownList fldName = (DropDownList)e.Row.FindControl("Field_Name");
            DropDownList agentName = (DropDownList)e.Row.FindControl("Agent_Name");

            if (fldName != null)
            {
                // The UNION puts a '--Formula' entry, used as both value and text, alongside the
                // selected process's own fields.
                FunctionClassObj.BindDropDown(ref fldName, "SELECT '--Formula','--Formula' UNION SELECT Field_Name,Field_Description FROM Process_Master WHERE Pid=" + FunctionClassObj.StringToInt(ddlProcessName.SelectedValue) );
                // The grid row index matches the table row index because the grid is bound
                // straight to dtTemp.
                FunctionClassObj.SelectValue(ref fldName, dtTemp.Rows[e.Row.RowIndex]["Field_Name"].ToString());
            }
            if (agentName != null)
            {
                // User id "1" sees every agent; any other user sees only agents whose team leader
                // id is 0 or their own id.
                if (Session["UserId"].ToString() == "1")
                {
                    FunctionClassObj.BindDropDown(ref agentName, "SELECT Agent_Name,Agent_Name FROM Admin_Agent_Master ORDER BY 1");
                }
                else
                {
                    FunctionClassObj.BindDropDown(ref agentName, "SELECT Agent_Name,Agent_Name FROM Admin_Agent_Master WHERE Team_Leader_Id IN (0," + Session["UserId"].ToString() + ") ORDER BY 1");
                }
                FunctionClassObj.SelectValue(ref agentName, dtTemp.Rows[e.Row.RowIndex]["Agent_Name"].ToString());
            }
        }
    }
    protected void gvDetails_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        GetGvData();
        // After removal the order numbers are rewritten to run from 1; deleting the middle one of
        // three rows leaves them numbered 1 and 2.
        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            dtTemp.Rows[i]["Order_No"] = i + 1;
        }
        dtTemp.AcceptChanges();
        gvDetails.DataSource = dtTemp;
        gvDetails.DataBind();
    }
    protected void LinkButtonAddLink_Click(object sender, EventArgs e)
    {
        if (ddlProcessName.SelectedIndex <= 0)
        {
            Master.DisplayError("Please select Process Name");
            return;
        }
        GetGvData();
        // The new row starts blank, and renumbering gives it the last order number, so with two
        // existing rows it becomes 3.
        DataRow dr = dtTemp.NewRow();
        dtTemp.Rows.Add(dr);
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            dtTemp.Rows[i]["Order_No"] = i + 1;
        }
        dtTemp.AcceptChanges();
        FillGrid(dtTemp);
    }

    public void FillGrid(DataTable paraDt)
    {
        if (paraDt != null)
        {

            if (paraDt.Rows.Count > 0)
            {
                gvDetails.DataSource = paraDt;
                gvDetails.DataBind();

            }
            else
            {

                // Binds one blank row so the grid still draws a row, then turns that row into a
                // single message cell.
                paraDt.Rows.Add(dtTemp.NewRow());
                gvDetails.DataSource = paraDt;
                gvDetails.DataBind();

                // The column count is read before the cells are cleared so the message cell can
                // span the full width.
                int TotalColumns = gvDetails.Rows[0].Cells.Count;
                gvDetails.Rows[0].Cells.Clear();
                gvDetails.Rows[0].Cells.Add(new TableCell());
                gvDetails.Rows[0].Cells[0].ColumnSpan = TotalColumns;
                gvDetails.Rows[0].Cells[0].Text = "No Field Added.";

            }

        }
    }
    public void GetGvData()
    {
        // Needs the process selection handler to have stored the table first.
        dtTemp = (DataTable)this.ViewState["Process_rule"];
        // The rows are cleared so the table ends up mirroring exactly the rows currently in the
        // grid.
        dtTemp.Rows.Clear();
        for (int i = 0; i < gvDetails.Rows.Count; i++)
        {
            DataRow drow = dtTemp.NewRow();
            drow["Order_no"] = ((TextBox)gvDetails.Rows[i].FindControl("Order_no")).Text;
            drow["Field_Name"] = ((DropDownList)gvDetails.Rows[i].FindControl("Field_Name")).SelectedValue;
            drow["Field_Value"] = ((TextBox)gvDetails.Rows[i].FindControl("Field_Value")).Text;
            drow["Agent_Name"] = ((DropDownList)gvDetails.Rows[i].FindControl("Agent_Name")).SelectedValue;
            dtTemp.Rows.Add(drow);
            dtTemp.AcceptChanges();
        }
    }
}
