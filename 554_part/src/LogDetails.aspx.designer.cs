public partial class LogDetails
{
    protected System.Web.UI.WebControls.Label lblRowNo;
    protected System.Web.UI.WebControls.Label lblMasterId;
    protected System.Web.UI.WebControls.Label lblMaxLog;
    protected System.Web.UI.WebControls.Button btnFirst;
    protected System.Web.UI.WebControls.Button btnNext;
    protected System.Web.UI.WebControls.Button btnPrevious;
    protected System.Web.UI.WebControls.Button btnLast;
    protected System.Web.UI.WebControls.PlaceHolder PlaceHolder_Log;
    protected System.Web.UI.WebControls.GridView gvRecordings;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
}
