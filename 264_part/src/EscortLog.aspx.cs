/*
 * Lists the master records for a phone number taken from the query string and logs a call status
 * with remarks for any listed record. On the first request the grid is bound from
 * Process_234_Master, newest first, and the result is kept in dtMain. As each data row binds, its
 * Disposition dropdown is filled with the call statuses for process 234. Clicking a row's update
 * button finds that row's controls and inserts one row into Process_234_Log.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class FollowUp_EscortLog : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e) 
    { 
        // Cleared on every request so a message from an earlier postback does not stay on screen.
        lblMsg.Text = "";

        if (!IsPostBack)
        {
            // A phone number of "0" ends the load early and leaves the grid unbound.
            if (Request.QueryString["Phone_No"] == "0")
            {
                return;
            }

            if (Request.QueryString["Phone_No"] != null)
            {
                // Single quotes are doubled so the number stays inside the SQL string literal.
                // Style 103 formats the lead date as dd/mm/yyyy.
                gvFollowupDetails.DataSource = dtMain = FunctionClassObj.GetData("SELECT Master_Id,Phone_No,CONVERT(VARCHAR,SAN_InsertDate,103) Lead_Date,DealerId,Email_Sell,Email_Buy,Name_Sell,Name_Buy,Type,Month_Buy,Year_Buy,Owner_Buy,Color_Buy,Make_Buy,Model_Buy,Version_Buy,Fuel_Type_Buy,City_Buy,With_Without_Warranty_Buy,Price_Buy,Km_Driven_Buy,Month_Sell,Year_Sell,Owner_Sell,Color_Sell,Make_Sell,Model_Sell,Version_Sell,Fuel_Type_Sell,Reg_Place_Sell,Reg_No_Sell,Price_Sell from Process_234_Master WHERE Phone_No='" + Request.QueryString["Phone_No"].ToString().Replace("'","''") + "'ORDER BY SAN_InsertDate DESC");
                gvFollowupDetails.DataBind();

                if( dtMain.Rows.Count == 0)
                    lblMsg.Text = "Recort Not Found.";
            }
        }
    }

    protected void gvFollowupDetails_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList Disposition =(DropDownList) e.Row.FindControl("Disposition");
            Button btnUpdate = (Button)e.Row.FindControl("btnUpdate");

            if (Disposition != null)
            {
                // Value and text both come from Call_Status, so the selected value is the status
                // name itself.
                BindDropDown(ref Disposition, "select Call_Status,Call_Status from CallStatus where Pid=234");
            }
        }               
    }

    
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            Button btn =(Button) sender;
            // The button's CommandArgument is read as the index of its own row in the grid.
            GridViewRow row = (GridViewRow)gvFollowupDetails.Rows[FunctionClassObj.StringToInt(btn.CommandArgument)];

            // Index 0 is the "--Select--" placeholder that BindDropDown puts first.
            if (((DropDownList)row.FindControl("Disposition")).SelectedIndex == 0)
            {
                lblMsg.Text = "Please Select Disposition !!";
                return;
            }

            // Master_Id is read from the button's ToolTip. Start_Time and End_Time both get the
            // server's current time.
            FunctionClassObj.ExecuteCommand("Insert INTO Process_234_Log (Master_Id,Phone_No,Start_Time,End_Time,CallStatus,Remarks) VALUES('" + btn.ToolTip.Replace("'","''") + "','" + ((Label)row.FindControl("Phone_No")).Text.Trim().Replace("'","''") + "',GETDATE(),GETDATE(),'" + ((DropDownList)row.FindControl("Disposition")).SelectedValue.Replace("'","''") + "','" + ((TextBox)row.FindControl("Remarks")).Text.Trim().Replace("'","''") + "')");

            btn.Text = "Updated";
            btn.ForeColor = System.Drawing.Color.Red;           
            lblMsg.Text = "Record updated.";
        }

        catch (Exception ex)
        {
            // Any failure, such as a missing control or a database error, is shown in the label
            // rather than raised.
            lblMsg.Text = ex.Message;
        }
    }


    /// <summary>
    /// Turns "a/b/c" into the quoted SQL literal "'b/a/c'", which swaps the day and month parts. An
    /// empty input gives the unquoted word NULL.
    /// </summary>
    public string DateToMDYWithNull(string dt)
    {
        if (dt == "")
            return "NULL";

        string opDate = dt;
        string[] dttime = opDate.Split('/');
        string dttime1 = dt.Replace('/', ' ');

        // An input made only of slashes and spaces, such as "/", returns an empty string.
        if (dttime1.Trim() == "")
            return "";
        else
            return ("'" + dttime[1] + "/" + dttime[0] + "/" + dttime[2] + "'");
    }

    public void BindDropDown(ref DropDownList templist, string sql)
    {
        try
        {
            templist.Items.Clear();
            DataTable dt = FunctionClassObj.GetData(sql);
            templist.DataSource = dt;
            // The first column is used as the value and the second as the text. The placeholder's
            // value is "0" when there are rows and "--Select--" when there are none.
            if (dt.Rows.Count > 0)
            {                
                templist.DataValueField = dt.Columns[0].ToString();
                templist.DataTextField = dt.Columns[1].ToString();
                templist.DataBind();
                templist.Items.Insert(0, "--Select--");
                templist.Items[0].Value = "0";
                templist.SelectedItem.Text = "--Select--";
                
            }
            else
            {
                templist.Items.Insert(0, "--Select--");
                templist.Items[0].Value = "--Select--";
                templist.SelectedItem.Text = "--Select--";
            }
        }
        catch (Exception e)
        {
            // The original message is kept behind a fixed prefix.
            throw new Exception("Application Error Bind DropDown :" + e.Message);
        }
    }
  
}
