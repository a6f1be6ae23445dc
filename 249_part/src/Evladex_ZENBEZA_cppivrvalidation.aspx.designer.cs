public partial class Evladex_ZENBEZA_cppivrvalidation
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.DropDownList IVRLanguage;
    protected global::System.Web.UI.WebControls.DropDownList PACCHOLD;
    protected global::System.Web.UI.WebControls.TextBox Plan_Value;
    protected global::System.Web.UI.WebControls.DropDownList EMI_OFFERED;
    protected global::System.Web.UI.WebControls.DropDownList EMI_Tenure;
    protected global::System.Web.UI.WebControls.DropDownList ProductName;
    protected global::System.Web.UI.WebControls.TextBox CARD_TYPE;
    protected global::System.Web.UI.WebControls.TextBox PremiumAmount;
    protected global::System.Web.UI.WebControls.Button btnSendOtp;
    protected global::System.Web.UI.WebControls.Button btncallARIAPi;
    protected global::System.Web.UI.WebControls.Button btncallARIAPi1;
    protected global::System.Web.UI.WebControls.TextBox txtExtensionNo;
    protected global::System.Web.UI.WebControls.Label lblagentName;
    protected global::System.Web.UI.WebControls.Label lblCRM_Unique_ID;
    protected global::System.Web.UI.WebControls.Label Phone_No;
    protected global::System.Web.UI.WebControls.Label lblprocessid;
    protected global::System.Web.UI.WebControls.Label lblCampaignId;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
