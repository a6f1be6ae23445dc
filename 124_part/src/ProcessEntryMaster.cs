/*
 * Declares the page's server controls as protected fields so the code-behind half of this partial
 * class can reach them, and adds typed accessors for the profile, the application instance and the
 * master page. Warning 1591, for public members with no XML comment, is turned off around the
 * declarations and restored after them.
 */
#pragma warning disable 1591

/// <summary>
/// ProcessEntryMaster class.
/// </summary>
/// <remarks>
/// Auto-generated class.
/// </remarks>
public partial class ProcessEntryMaster : MyDataPage, System.Web.SessionState.IRequiresSessionState {
    
    /// <summary>
    /// The eight toolbar buttons, Add through Last, have their Enabled flags set together by
    /// ButtonEnableDisable according to the current mode.
    /// </summary>
    protected System.Web.UI.WebControls.ImageButton imgBtnAdd;
    protected System.Web.UI.WebControls.ImageButton imgBtnSave;
    protected System.Web.UI.WebControls.ImageButton imgBtnCancel;
    protected System.Web.UI.WebControls.ImageButton imgBtnDelete;
    protected System.Web.UI.WebControls.ImageButton imgBtnFirst;
    protected System.Web.UI.WebControls.ImageButton imgBtnPrevious;
    protected System.Web.UI.WebControls.ImageButton imgBtnNext;
    protected System.Web.UI.WebControls.ImageButton imgBtnLast;
    protected System.Web.UI.WebControls.ImageButton ImageButton1;
    protected AjaxControlToolkit.CollapsiblePanelExtender CollapsiblePanelExtender1;
    /// <summary>
    /// Search criteria. Each ddSearch and ddSearch1 item value starts with a one-character type
    /// flag, where "n" means numeric, followed by a column expression; searchRecords strips the
    /// flag with Substring(1).
    /// </summary>
    protected System.Web.UI.WebControls.DropDownList ddSearch;
    protected System.Web.UI.WebControls.DropDownList Search_Opr1;
    protected System.Web.UI.WebControls.TextBox txtSearch;
    protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
    protected System.Web.UI.WebControls.DropDownList ddSearch1;
    protected System.Web.UI.WebControls.DropDownList Search_Opr2;
    protected System.Web.UI.WebControls.TextBox txtSearch1;
    protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
    protected System.Web.UI.WebControls.Button BtnSearch;
    protected System.Web.UI.WebControls.Panel Panel2;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    /// <summary>
    /// Holds the Entry_Id of the record on screen. An empty text means no saved record, which stops
    /// the detail tabs from saving.
    /// </summary>
    protected System.Web.UI.WebControls.Label lblEntryId;
    protected System.Web.UI.WebControls.DropDownList ddlProcessName;
    protected System.Web.UI.WebControls.CompareValidator CompareValidator1;
    protected System.Web.UI.WebControls.TextBox txtEntryName;
    protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender2;
    protected AjaxControlToolkit.TabPanel TabPanel1;
    /// <summary>
    /// gvDetails1 edits the Master field list and gvDetails edits the Log field list. Each grid is
    /// bound to its own Session table.
    /// </summary>
    protected System.Web.UI.WebControls.GridView gvDetails1;
    protected System.Web.UI.WebControls.LinkButton LinkButtonAddLink1;
    protected AjaxControlToolkit.TabPanel TabPanel2;
    protected System.Web.UI.WebControls.GridView gvDetails;
    protected System.Web.UI.WebControls.LinkButton LinkButtonAddLink;
    protected AjaxControlToolkit.TabPanel TabPanel3;
    protected System.Web.UI.WebControls.ImageButton printButton;
    protected System.Web.UI.WebControls.ImageButton printExcel;
    protected System.Web.UI.WebControls.ImageButton printWord;
    protected System.Web.UI.WebControls.DataGrid dgvSearchGrid;
    protected AjaxControlToolkit.TabPanel TabPanel4;
    protected AjaxControlToolkit.TabContainer TabContainer1;
    protected System.Web.UI.UpdatePanel UpdatePanel2;
    /// <summary>
    /// These labels carry page state between postbacks. Page_Load parses lblCurrentPosition with
    /// Convert.ToInt32 on every request, so it must always hold an integer.
    /// </summary>
    protected System.Web.UI.WebControls.Label lblCurrentPosition;
    protected System.Web.UI.WebControls.Label lblRowId;
    protected System.Web.UI.WebControls.Label lblMode;
    /// <summary>
    /// IsAuthenticatedUser fills these three labels by ref, and MyRefresh reads the text "False" in
    /// lblAddRight to refuse Add.
    /// </summary>
    protected System.Web.UI.WebControls.Label lblAddRight;
    protected System.Web.UI.WebControls.Label lblEditRight;
    protected System.Web.UI.WebControls.Label lblDelRight;
    protected System.Web.UI.UpdateProgress UpdateProgress1;
    
    /// <summary>
    /// Profile property.
    /// </summary>
    /// <remarks>
    /// Auto-generated property.
    /// </remarks>
    protected System.Web.Profile.DefaultProfile Profile {
        get {
            // Casts the context's profile to the default profile type.
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    /// <summary>
    /// ApplicationInstance property.
    /// </summary>
    /// <remarks>
    /// Auto-generated property.
    /// </remarks>
    protected ASP.global_asax ApplicationInstance {
        get {
            // Casts the running application instance to the global.asax class.
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    
    /// <summary>
    /// Master property.
    /// </summary>
    /// <remarks>
    /// Auto-generated property.
    /// </remarks>
    public new Administrator_MasterPage Master {
        get {
            // Hides the base Master with the typed Administrator_MasterPage, so the code-behind
            // can call DisplayError, DisplayMessage and registerpostback. The explicit cast throws
            // InvalidCastException if the page runs under a different master.
            return ((Administrator_MasterPage)(base.Master));
        }
    }
}

#pragma warning restore 1591
