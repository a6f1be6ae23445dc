public partial class melvariosSettings
{
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.Label Label5;
    protected System.Web.UI.WebControls.Label Label4;
    protected System.Web.UI.WebControls.Label lblProject;
    protected System.Web.UI.WebControls.TextBox Broker_Records;
    protected System.Web.UI.WebControls.Label Label2;
    protected System.Web.UI.WebControls.TextBox Broker_Table_Name;
    protected System.Web.UI.WebControls.Label lblProject0;
    protected System.Web.UI.WebControls.TextBox Developer_Records;
    protected System.Web.UI.WebControls.Label lblProject1;
    protected System.Web.UI.WebControls.TextBox Developer_Table_Name;
    protected System.Web.UI.WebControls.TextBox Max_Developer_Records;
    protected System.Web.UI.WebControls.TextBox Locality_Table_Name;
    protected System.Web.UI.WebControls.TextBox Montly_Target_Per;
    protected System.Web.UI.WebControls.TextBox Process_Table_Name;
    protected System.Web.UI.WebControls.TextBox Leads_Per_Day;
    protected System.Web.UI.WebControls.TextBox Budget_Per;
    protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
    protected AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator1_ValidatorCalloutExtender;
    protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
    protected AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator2_ValidatorCalloutExtender;
    protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
    protected AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator3_ValidatorCalloutExtender;
    protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
    protected AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator4_ValidatorCalloutExtender;
    protected System.Web.UI.WebControls.Button btnSubmit;
    protected System.Web.UI.WebControls.Label lblMessage;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
}
