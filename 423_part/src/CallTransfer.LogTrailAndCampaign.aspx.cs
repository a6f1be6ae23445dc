using AMS_Agent;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web.Configuration;
using System.Web.Script.Services;
using System.Web.Services;
using System.Web.UI.WebControls;

// The part of 423_part/src/CallTransfer.aspx.cs that the built CallTransfer (511_CallBack) lacks: the campaign change
// (the idle agents of the chosen campaign to transfer to) and the log trail's media icons and agent location.
public partial class CallTransfer : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    private static string SqlQuote(string value)
    {
        return (value ?? "").Replace("'", "''");
    }

    protected void gvLogTable_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            string sMediaType = e.Row.Cells[12].Text.Trim();
            if (sMediaType.ToUpper() == "FB CHAT")
            {
                e.Row.Cells[1].Text = "<a style='color:#3b579d;font-size: 18px;cursor:pointer;' onclick='showOmniDetail(`" + e.Row.Cells[3].Text.Trim() + "`)' ><i class='fa fa-facebook-square'></i></a>";
            }
            else if (sMediaType.ToUpper() == "TWITTER")
            {
                e.Row.Cells[1].Text = "<a style='color:#5ca9dd;font-size: 18px;cursor:pointer;' onclick='showOmniDetail(`" + e.Row.Cells[3].Text.Trim() + "`)' ><i class='fa fa-twitter-square'></i></a>";
            }
            else if (sMediaType.ToUpper() == "CHAT")
            {
                e.Row.Cells[1].Text = "<a style='color:#FF9800;font-size: 18px;cursor:pointer;' onclick='showOmniDetail(`" + e.Row.Cells[3].Text.Trim() + "`)' ><i class='fa fa-comments'></i></a>";
            }
            else if (sMediaType.ToUpper() == "WHATSAPP")
            {
                e.Row.Cells[1].Text = "<a style='color:#449b44;font-size: 18px;cursor:pointer;' onclick='showOmniDetail(`" + e.Row.Cells[3].Text.Trim() + "`)' ><i class='fa fa-whatsapp'></i></a>";
            }
            else
            {
                e.Row.Cells[1].Text = "<span style='color:#04c28f;font-size: 18px;'><i class='fa fa-phone-square'></i></span>";
            }
            if (dtProcessLogTemp.Columns.Contains("SAN_Lat") && dtProcessLogTemp.Columns.Contains("SAN_Long"))
            {
                HyperLink SANAgentLoc = (HyperLink)e.Row.FindControl("SANAgentLoc");
                SANAgentLoc.Text = "Loc<img src='../Images/location.png'/>";
                if (dtProcessLogTemp.Rows[e.Row.RowIndex]["SAN_Lat"].ToString() != "")
                {
                    SANAgentLoc.Visible = true;
                }
                SANAgentLoc.NavigateUrl = "https://www.google.co.in/maps/place/" + dtProcessLogTemp.Rows[e.Row.RowIndex]["SAN_Lat"].ToString() + "," + dtProcessLogTemp.Rows[e.Row.RowIndex]["SAN_Long"].ToString();
                if (SANAgentLoc.NavigateUrl == "")
                {
                    SANAgentLoc.Visible = false;
                }
            }
        }
    }

    protected void DropDown_Campaign_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindDropDown(ref Call_Transfer, "SELECT Admin_Extention_Master.Extention_No,Agent_Name + '-' + Admin_Extention_Master.Extention_No + '-' + Campaign_Name  Agent_Name FROM Admin_Extention_Master JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id WHERE Process_Id = " + lblprocessid.Text + " AND Agent_Name IS NOT NULL AND Admin_Extention_Master.Extention_No != '" + SqlQuote(txtExtensionNo.Text) + "' AND Admin_Extention_Master.State = 'IDLE' AND Campaign_Master.Campaign_Id=" + FunctionClassObj.StringToInt(DropDown_Campaign.SelectedValue) + "  --SELECT Phone_no,CONTACT_Pers+'-'+ Phone_no FROM Address_Book_Master JOIN Address_Book_Detail On Address_Book_Master.Ad_Id=Address_Book_Detail.Ad_Id  ORDER BY 1");
    }
}
