/*
 * Builds the address the page's form posts to by filling placeholders in a configured base URL
 * with the agent's session values, the caller id stored for the agent's extension, and fields of
 * one master record chosen by the MasterId query value. Any placeholder with no matching value
 * stays in the URL as written.
 */
using System;
using System.Data;
using System.Web;

public partial class CustomUrl : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    private string Url = System.Configuration.ConfigurationManager.AppSettings["McgmCustomUrl"] + "?calledno=##Phone_No##&extnNo=##ExtNo##&agentName=##Agent_Name##&TaskId=##TaskID##";


    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (Request.QueryString["MasterId"] == null || Request.QueryString["MasterId"].ToString() == "")
            {
                Response.Write("MasterId Required");
                
            }
            else
            {
                Url = Url.Replace("##Agent_Name##", Session["Agent_Name"].ToString());
                Url = Url.Replace("##ExtNo##", Session["Extention_No"].ToString());
                string PID = Session["PID"].ToString();
                string Phone_No = FunctionClassObj.ExecuteScalarString("SELECT Caller_Id FROM Admin_Extention_Master Where Extention_No='" + Session["Extention_No"].ToString().Replace("'", "''") + "'");
                // If no caller id is found, ##Phone_No## is left unreplaced.
                if (Phone_No != "")
                {

                    Url = Url.Replace("##Phone_No##", Phone_No);
                }

                // The table name comes from the session's PID; single quotes in MasterId are
                // doubled.
                DataTable Dt_Master = FunctionClassObj.GetData("SELECT * FROM Process_" + PID + "_Master WHERE Master_Id='" + Request.QueryString["MasterId"].ToString().Replace("'", "''") + "'");
                if (Dt_Master.Rows.Count > 0)
                {
                    foreach (DataColumn x in Dt_Master.Columns)
                    {
                        // Only the first row is used, and each column fills the placeholder of the
                        // same name, so a TaskID column would fill ##TaskID##.
                        Url = Url.Replace("##" + x.ColumnName + "##", Dt_Master.Rows[0][x.ColumnName].ToString());
                    }


                }
                form1.Method = "post";
                form1.Action = Url;
            }
        }
        catch (Exception ex)
        {
            Response.Write(ex.Message);
        }
    }
}
