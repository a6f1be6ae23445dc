public partial class CRMStatusPieChart
{
    protected global::System.Web.UI.WebControls.DropDownList ddlChartType;
    protected global::System.Web.UI.WebControls.CheckBox cbUse3D;
    protected global::System.Web.UI.WebControls.RadioButtonList rblInclinationAngle;
    protected global::System.Web.UI.WebControls.CheckBox ShowLegend;
    protected global::System.Web.UI.WebControls.CheckBox ShowValue;
    protected global::System.Web.UI.WebControls.TextBox chartWidth;
    protected global::System.Web.UI.WebControls.TextBox chartHeight;
    protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder1;
}
