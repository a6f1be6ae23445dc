// The controls of SendSMS.aspx that 361_part's designer file does not declare.
public partial class SendSMS
{
    protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
    protected global::System.Web.UI.WebControls.RadioButtonList MessageType;
    protected global::System.Web.UI.WebControls.HyperLink lnkattachement;
}
