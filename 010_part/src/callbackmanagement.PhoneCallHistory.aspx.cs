using System;
using System.Web.UI;
using System.Web.UI.WebControls;

// The part of 010_part/src/callbackmanagement.aspx.cs that the built CallBackManagement (484_part) lacks: a number's
// last calls, shown when its link in the callback list is clicked.
public partial class CallBackManagement
{
    protected GridView GridView1;

    protected void lnkPhoneNo_Click(object sender, EventArgs e)
    {
        LinkButton lnkPhoneNo = (LinkButton)sender;
        GridView1.DataSource = FunctionClassObj.GetData("SELECT TOP 10 " + (Hide_Phone_No.Checked ? " '******'+RIGHT(Phone_No,4) Phone_No," : "PHone_No,") + " CONVERT (VARCHAR,Start_Time,103)+' '+CONVERT (VARCHAR,Start_Time,108) Start_Time,'' Remark FROM Process_" + Session["Pid"].ToString() + "_Log Where Phone_No='" + (lnkPhoneNo.CommandArgument ?? "").Replace("'", "''") + "' ORDER BY Process_" + Session["Pid"].ToString() + "_Log.Start_Time DESC");
        GridView1.DataBind();
        ScriptManager.RegisterClientScriptBlock(Page, GetType(), "show", "fadeIn();", true);
    }
}
