using System.Web.UI.WebControls;

public partial class FENSANORDetails
{
    protected ImageButton imgBtnSave, imgBtnCancel;
    protected TextBox SFTPhost, SFTPport, SFTPuserName, SFTPPassword, SFTPdestinationpath, ExcelPwd, CloseEmail, FromEmail, SMTP_server, EmailUserName, EmailPassword, SMTP_Port, Success_Mail;
    protected CheckBox SMTP_isSSL;
    protected Label lblAddRight, lblEditRight, lblDelRight;

    public new Administrator_MasterPage Master
    {
        get { return (Administrator_MasterPage)base.Master; }
    }
}
