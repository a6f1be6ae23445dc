public partial class QA_QualityPageMaster
{
    protected global::System.Web.UI.WebControls.Label hdnpid;
    protected global::System.Web.UI.WebControls.Label lblCurrentPosition;
    protected global::System.Web.UI.WebControls.Label lblRowId;
    protected global::System.Web.UI.WebControls.Label lblMode;
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    protected global::System.Web.UI.WebControls.Label CopyProcess;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnAdd;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnSave;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnCancel;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnDelete;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnFirst;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnPrevious;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnNext;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnLast;
    protected global::System.Web.UI.WebControls.DropDownList ddSearch;
    protected global::System.Web.UI.WebControls.DropDownList Search_Opr1;
    protected global::System.Web.UI.WebControls.TextBox txtSearch;
    protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
    protected global::System.Web.UI.WebControls.DropDownList ddSearch1;
    protected global::System.Web.UI.WebControls.DropDownList Search_Opr2;
    protected global::System.Web.UI.WebControls.TextBox txtSearch1;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
    protected global::AjaxControlToolkit.TabContainer TabContainer1;
    protected global::AjaxControlToolkit.TabPanel tblogic;
    protected global::System.Web.UI.WebControls.DropDownList searchProcess_name;
    protected global::System.Web.UI.WebControls.DropDownList Process_Name;
    protected global::System.Web.UI.WebControls.TextBox txtUserId;
    protected global::System.Web.UI.WebControls.CheckBox chkisparameterwisefatal;
    protected global::System.Web.UI.WebControls.ListBox ddlDisposition;
    protected global::System.Web.UI.WebControls.ListBox ddlsubDisposition;
    protected global::System.Web.UI.WebControls.DropDownList ddlleaddispo;
    protected global::System.Web.UI.WebControls.DropDownList ddlrectype;
    protected global::System.Web.UI.WebControls.TextBox txtQAID;
    protected global::System.Web.UI.WebControls.TextBox txtdate;
    protected global::System.Web.UI.WebControls.GridView GvAuditForm;
    protected global::System.Web.UI.WebControls.DropDownList ddlqadisposition;
    protected global::System.Web.UI.WebControls.TextBox txtmaxattmp;
    protected global::System.Web.UI.WebControls.GridView Gridview1;
    protected global::System.Web.UI.WebControls.ImageButton printExcel;
    protected global::System.Web.UI.WebControls.ImageButton printWord;
    protected global::System.Web.UI.WebControls.DataGrid dgvSearchGrid;

    public new global::Administrator_MasterPage Master
    {
        get { return ((global::Administrator_MasterPage)(base.Master)); }
    }
}
