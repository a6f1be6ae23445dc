public partial class Admin_ACDGraphReport
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected System.Web.UI.WebControls.DropDownList ddlChartType;
    protected System.Web.UI.WebControls.RadioButtonList rblInclinationAngle;
    protected System.Web.UI.WebControls.CheckBox UseLegendOutSide;
    protected System.Web.UI.WebControls.CheckBox cbUse3D;
    protected System.Web.UI.WebControls.TextBox chartWidth;
    protected System.Web.UI.WebControls.TextBox chartHeight;
    protected System.Web.UI.WebControls.CheckBox ShowValue;
    protected System.Web.UI.DataVisualization.Charting.Chart Chart1;
    protected System.Web.UI.WebControls.PlaceHolder PlaceHolder1;
}
