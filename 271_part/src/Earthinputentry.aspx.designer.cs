public partial class ProcessInputEntry
{
    protected global::System.Web.UI.WebControls.DropDownList Input_Name, ddlCampaign, ddlCallStatus, SANBranch_Master, callbacktimeHr, callbacktimeMm;
    protected global::System.Web.UI.WebControls.TextBox Master_Id, Phone_No, Call_Again_PhoneNo, txtCallBackDate;
    protected global::System.Web.UI.WebControls.Label lblProcessId, lblProcessName, lblCampaignId, lblOldCampaignId, lblCampaignName, lblCampaign, lblLogId, lblUniqueId, lblPickTime, lblstartTime,
        lblUserName, lblMessage, ErrorMessage, Mode, lblAddRight, lblEditRight, lblDelRight, lblBranch, lblCallBack, lblCallBackNo, lblCallLogName, lblDisposition;
    protected global::System.Web.UI.WebControls.ImageButton ImgBtnSMS, ImgBtnEMail, imgBtnSave;
    protected global::System.Web.UI.WebControls.LinkButton lnkAttachements, lnkShowCenterDetails;
    protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder1, PlaceHolder_Master, PlaceHolder_Log;
    protected global::System.Web.UI.WebControls.Panel ShowError, ShowMessage;
    protected global::System.Web.UI.WebControls.GridView gvLogTable, gvSearchResult;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1, Search;
    protected global::AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
}
