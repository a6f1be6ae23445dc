public partial class Evladex_ZENBEZA_encashonapp
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.TextBox Customer_Date_Of_Year;
    protected global::System.Web.UI.WebControls.TextBox Customer_Address_PinCode;
    protected global::System.Web.UI.WebControls.TextBox Principle_Amount_Booked1;
    protected global::System.Web.UI.WebControls.DropDownList Tenure1;
    protected global::System.Web.UI.WebControls.TextBox Booking_Date1;
    protected global::AjaxControlToolkit.CalendarExtender Booking_Date1Cal;
    protected global::System.Web.UI.WebControls.TextBox IFSC_Code;
    protected global::System.Web.UI.WebControls.TextBox account_No_Count;
    protected global::System.Web.UI.WebControls.TextBox PressDigit;
    protected global::System.Web.UI.WebControls.DropDownList Bank_Name;
    protected global::System.Web.UI.WebControls.DropDownList state1;
    protected global::System.Web.UI.WebControls.DropDownList city1;
    protected global::System.Web.UI.WebControls.HiddenField SelectedCity;
    protected global::System.Web.UI.WebControls.TextBox Location;
    protected global::System.Web.UI.WebControls.DropDownList Branch1;
    protected global::System.Web.UI.WebControls.HiddenField SelectedBranch;
    protected global::System.Web.UI.WebControls.TextBox address1;
    protected global::System.Web.UI.WebControls.TextBox address2;
    protected global::System.Web.UI.WebControls.TextBox pin1;
    protected global::System.Web.UI.WebControls.TextBox Beneficiary_Name;
    protected global::System.Web.UI.WebControls.DropDownList Call_Transfer;
    protected global::System.Web.UI.WebControls.Button ImgBtnCallTransferConfirm;
    protected global::System.Web.UI.WebControls.Button btnFENSANORFlexi;
    protected global::System.Web.UI.WebControls.TextBox txtExtensionNo;
    protected global::System.Web.UI.WebControls.Label lblagentName;
    protected global::System.Web.UI.WebControls.Label Master_Id;
    protected global::System.Web.UI.WebControls.Label lblCRM_Unique_ID;
    protected global::System.Web.UI.WebControls.Label Phone_No;
    protected global::System.Web.UI.WebControls.Label lblprocessid;
    protected global::System.Web.UI.WebControls.Label lblCampaignId;
    protected global::System.Web.UI.WebControls.HiddenField Auto_id;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
