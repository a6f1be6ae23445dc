/*
 * Searches tickets when the search button is clicked and shows them in a grid. The query joins
 * each ticket to its status, priority, queue and assigned login, and can be filtered by start
 * date. Date text goes through ConvertMdy and SqlEscape before it is added to the SQL.
 */
using System;
using System.Data;

using System.Data.SqlClient;


using System.Web;
using System.Web.Security;
using System.Web.UI; 
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class TMS_TMSReport : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        
    }

    protected void btnsearch_Click(object sender, EventArgs e)
    {
        // The trailing where 1=1 lets each filter start with And. Style 101 gives mm/dd/yyyy,
        // CHAR(5) of style 114 keeps hh:mm, and style 103 gives dd/mm/yyyy.
        string sb = "SELECT  Ticket_Prefix + '' + Convert(Varchar,Ticket_Id) + '' + Ticket_Suffix Ticket_Id,"+
            "Phone_No, CONVERT(char(11),Start_Date,101)+ CONVERT(CHAR(5),Start_Date,114) [Start_Date],"+
            "[FROM] + '(' + Start_Mode + ')' Start_Mode,[Subject],Status_Name,Priority_Name,Queue_Name,Login_Name Assigned_To,"+
            " CONVERT(char(11),Last_Updated_On,101)+ CONVERT(CHAR(5),Last_Updated_On,114) Last_Updated_On,"+
            "Read_Date,Last_Updated_By,Convert(Varchar,FollowUpDate,103) FollowUpDate "+
            "FROM TMS_Ticket_Master  "+
            "LEFT JOIN TMS_Status_Master ON TMS_Status_Master.Status_Id = TMS_Ticket_Master.Status_Id "+
            "LEFT JOIN TMS_Priority_Master ON TMS_Priority_Master.Priority_Id = TMS_Ticket_Master.Priority_Id "+
            "LEFT JOIN TMS_Queue_Master ON TMS_Queue_Master.Queue_Id = TMS_Ticket_Master.Queue_Id "+
            "LEFT JOIN TMS_Login_Master ON TMS_Login_Master.Login_Id = TMS_Ticket_Master.Assigned_To where 1=1";
        
        if (txtfromdate.Text.Trim() != "")
        {
            sb = sb+" And CONVERT(date,Start_Date,101)>='" + SqlEscape(FunctionClassObj.ConvertMdy(txtfromdate.Text.Trim())) + "'";
        }

        // With both dates this adds an inclusive range on the date part of Start_Date. A to-date
        // on its own adds no filter.
        if (txtfromdate.Text.Trim() != "" && txttodate.Text.Trim() != "")
        {
            sb = sb + "  And CONVERT(date,Start_Date,101)>='" + SqlEscape(FunctionClassObj.ConvertMdy(txtfromdate.Text.Trim())) + "' AND CONVERT(date,Start_Date,101)<='" + SqlEscape(FunctionClassObj.ConvertMdy(txttodate.Text.Trim())) + "'";
        }
        dtTemp = FunctionClassObj.GetData(sb);
        gvSearchResult.DataSource = dtTemp;
        gvSearchResult.DataBind();

    }

    private static string SqlEscape(string value)
    {
        // Doubling quotes keeps the value inside a SQL literal, so O'Neil becomes O''Neil. Null is
        // returned unchanged.
        return value == null ? value : value.Replace("'", "''");
    }
}
