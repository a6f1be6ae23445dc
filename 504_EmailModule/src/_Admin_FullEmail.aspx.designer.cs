public partial class Admin_FullEmail
{
    protected global::System.Web.UI.WebControls.LinkButton lnkReply;
    protected global::System.Web.UI.WebControls.LinkButton lnkReplyAll;
    protected global::System.Web.UI.WebControls.LinkButton lnkForward;
    protected global::System.Web.UI.WebControls.Label lblSrNo;
    protected global::System.Web.UI.WebControls.Label lblTicketId;
    protected global::System.Web.UI.WebControls.Label lblMasterId;
    protected global::System.Web.UI.WebControls.Button ImgBtnSearch1;
    protected global::System.Web.UI.WebControls.Button ImgBtnSearch;
    protected global::AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
    protected global::System.Web.UI.WebControls.Label lblFromEMail;
    protected global::System.Web.UI.WebControls.TextBox FollowupDate;
    protected global::System.Web.UI.WebControls.TextBox Assign_To_Br;
    protected global::System.Web.UI.WebControls.Label lblToEMail;
    protected global::System.Web.UI.WebControls.Label lblEmailCc;
    protected global::System.Web.UI.WebControls.Label lblBcc;
    protected global::System.Web.UI.WebControls.Label lblDate;
    protected global::System.Web.UI.WebControls.Label lblSubject;
    protected global::System.Web.UI.WebControls.Repeater gvDocument;
    protected global::System.Web.UI.WebControls.Label lblMsg;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl EmailContent;
    protected global::System.Web.UI.WebControls.GridView gvOutboxEmail;
    protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder1;
    protected global::System.Web.UI.WebControls.GridView gvSearchResult;
}
