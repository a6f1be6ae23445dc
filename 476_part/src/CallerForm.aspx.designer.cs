public partial class CallerForm
{
    protected global::System.Web.UI.WebControls.DropDownList caller, ddlcallingtype, CCategoryDD, CSCategoryDD, CStateDD, CDistrictDD, CTehsilDD, CVillageDD, DStateDD, DDistrictDD, DDealerNameDD, DDSENameTB, DDI_C_Category, INameTB;
    protected global::System.Web.UI.WebControls.TextBox CMobileTB, CNameTB, DCodeTB, DSEidTB, IidTB, RemarksTB;
    protected global::System.Web.UI.WebControls.Button Submit;
    protected global::System.Web.UI.WebControls.Label lblError, lblsuccess, lbl2;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl main, CState, CDistrict, CTehsil, CVillage, CName, IName, IID, DSEName, DSEid, IC_Type, DivError, div_Details, divcomplaint_feedback;
}
