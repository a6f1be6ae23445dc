/*
 * Records a complaint or feedback entry for a caller who is a Customer, an Influencer or a DSE.
 * Page_Load reads the caller's phone number for the MasterId in the query string and fills the two
 * state lists. Choosing a caller type shows that type's panel and clears the other types' inputs.
 * Cascading dropdown handlers then rebind each next list from SQL built on the current selections,
 * and ViewState carries Caller_type, Calling_Purpose, PKDealerID, INfluncer_Name and Phone_No
 * across postbacks. Submit_Click validates the fields for the chosen type, inserts the record,
 * picks a campaign from the state's language, upserts the campaign mapping and writes a call log
 * row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;

public partial class CallerForm : MyDataPage
{
    private String Compaign_ID = "1";
   
    
  
   /// <summary>
   /// On the first request this loads the caller's phone number and fills the two state lists. On
   /// every request, postbacks included, it also sets whether Submit is enabled.
   /// </summary>
   protected void Page_Load(object sender, EventArgs e)
    {   
        if( !IsPostBack)
         {
            
             // A missing or empty MasterId returns before any dropdown is bound, so both state
             // lists stay empty for this page view.
             if ((Request.QueryString["MasterId"] == null || Request.QueryString["MasterId"].ToString()=="" ))
            {
                lblError.Text = "Master_Id not found";
                return;
            }
             else
            {
                 // The session value picks the table, so each pid reads its own
                 // Process_<pid>_Master table. The next lines expect at least one row for the
                 // given MasterId.
                 string pid = Session["pid"].ToString();
                // Single quotes in MasterId are doubled so the value stays inside the SQL string
                // literal.
                DataTable DT= FunctionClassObj.GetData("SELECT Phone_No FROM Process_" + pid + "_Master WHERE Master_Id='" + Request.QueryString["MasterId"].Replace("'", "''") + "'");
                // Kept in ViewState so the number survives postbacks and does not need to be
                // queried again.
                ViewState["Phone_No"] = DT.Rows[0]["Phone_No"].ToString();
                CMobileTB.Text = ViewState["Phone_No"].ToString();
                CMobileTB.Text = ViewState["Phone_No"].ToString();
            }
             lblsuccess.Text = "";
                // Dealer states come only from rows with STATUS 'A'. Customer states come from the
                // village master with no status filter. Each query selects the state name in both
                // columns.
                FunctionClassObj.BindDropDown(ref DStateDD, "SELECT DISTINCT STATENAME,STATENAME FROM MELNORIO.PELTETO.dbo.VIEW_DEALER WHERE STATUS='A' ORDER BY 1");
                FunctionClassObj.BindDropDown(ref CStateDD, "SELECT DISTINCT STATENAME,STATENAME FROM MELNORIO.PELTETO.dbo.VIEW_ADM_VILLAGEMASTER Order by 1");
            
            }

        // For Disabling Submit button
        if (string.IsNullOrEmpty(caller.SelectedValue) || caller.SelectedValue.ToString() == "Select Customer")
        {
            // Submit stays disabled while the caller list has no value or holds the "Select
            // Customer" value. Because this check runs after the first-load block on every
            // request, it follows the caller list after any postback.
            Submit.Enabled = false;
        }
        else
        {
            Submit.Enabled = true;
        }
        
    }
    /// <summary>
    /// Saves the chosen caller type and switches the CSS class of each field container between
    /// "show" and "hide". It then clears the inputs that belong to the other two types. Assigning
    /// the class attribute replaces any class set in markup.
    /// </summary>
    protected void caller_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Index 0 is treated as the placeholder. Only a real choice clears the messages and
        // reveals the complaint/feedback section.
        if (caller.SelectedIndex > 0)
        {
            lblError.Text = "";
            lblsuccess.Text = "";
            divcomplaint_feedback.Visible = true;
        }

        string Caller_type = caller.SelectedValue.ToString();

        // Submit_Click and both category-binding handlers read this value. The caller type
        // therefore has to be chosen before the calling type, or the category lists are filtered
        // by an empty type.
        ViewState["Caller_type"] = caller.SelectedValue.ToString();
        lbl2.Visible = true;
        switch (Caller_type)
        {
            case "Customer":
                // Customer shows the full location chain (state, district, tehsil, village) and
                // the customer name. It hides the influencer and DSE fields.
                main.Attributes["class"] = "show";
                CState.Attributes["class"] = "show";
                CDistrict.Attributes["class"] = "show";
                CTehsil.Attributes["class"] = "show";
                CVillage.Attributes["class"] = "show";
                CName.Attributes["class"] = "show";
                
                IName.Attributes["class"] = "hide";
                IID.Attributes["class"] = "hide";
                DSEName.Attributes["class"] = "hide";
                DSEid.Attributes["class"] = "hide";
                Submit.Enabled = true;
                IC_Type.Attributes["class"] = "hide";
                
                // Both clear routines also reset the shared dealer, category and remarks fields,
                // so switching type starts the form almost empty. The mobile number box is kept.
                Infu_Clear();
                Dsc_Clear();
                break;

            case "Influencer":
                // Influencer keeps state and district for locating the influencer but hides
                // tehsil, village and customer name. It shows the influencer category, name and id
                // fields.
                main.Attributes["class"] = "show";
                CState.Attributes["class"] = "show";
                CDistrict.Attributes["class"] = "show";
                CTehsil.Attributes["class"] = "hide";
                IC_Type.Attributes["class"] = "show";
                CVillage.Attributes["class"] = "hide";
                CName.Attributes["class"] = "hide";
                IName.Attributes["class"] = "show";
                IID.Attributes["class"] = "show";
                DSEName.Attributes["class"] = "hide";
                DSEid.Attributes["class"] = "hide";
                Submit.Enabled = true;

                Cust_Clear();
                Dsc_Clear();
                break;

            case "DSE":
                // DSE hides every customer location field and shows only the DSE name and id next
                // to the main section.
                main.Attributes["class"] = "show";
                CState.Attributes["class"] = "hide";
                CDistrict.Attributes["class"] = "hide";
                CTehsil.Attributes["class"] = "hide";
                CVillage.Attributes["class"] = "hide";
                CName.Attributes["class"] = "hide";
                IName.Attributes["class"] = "hide";
                IID.Attributes["class"] = "hide";
                DSEName.Attributes["class"] = "show";
                DSEid.Attributes["class"] = "show";
                Submit.Enabled = true;
                IC_Type.Attributes["class"] = "hide";
                Cust_Clear();
                Infu_Clear();
                break;
            // Any other value, such as the placeholder, leaves the visibility as it was.
            // ViewState["Caller_type"] and lbl2 have still been updated above.
            default:
                break;
        }
    }
    /// <summary>
    /// Rebinds dealer districts to active dealers in the chosen state. Choosing the placeholder
    /// state also clears the dealer code and the DSE selection and id.
    /// </summary>
    protected void DStateLBL_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindDropDown(ref DDistrictDD, "SELECT DISTINCT DISTTNAME,DISTTNAME FROM MELNORIO.PELTETO.dbo.VIEW_DEALER Where STATUS='A' AND STATENAME='" + SqlText(DStateDD.SelectedValue) + "' ORDER BY 1");
        // Setting -1 removes any dealer selection, so a dealer picked under the previous state
        // cannot be submitted with the new one.
        DDealerNameDD.SelectedIndex = -1;
        if (DStateDD.SelectedIndex > 0)
        {
            DivError.Visible = false;
            lblError.Text = "";
        }
        else
        {
            DCodeTB.Text = "";
            DDSENameTB.SelectedIndex = 0;
            DSEidTB.Text = "";
        }
    }
    /// <summary>
    /// Rebinds customer districts for the new state. It also drops the tehsil, village, influencer
    /// category and influencer name selections and the influencer id, because all of them depend on
    /// state and district.
    /// </summary>
    protected void CStateDD_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindDropDown(ref CDistrictDD, "SELECT DISTINCT DISTRICT,DISTRICT FROM MELNORIO.PELTETO.dbo.VIEW_ADM_VILLAGEMASTER  WHERE STATENAME='" + SqlText(CStateDD.SelectedValue) + "' Order by 1");

        // The chained assignment runs right to left and gives all four lists the same -1, which
        // means no selection.
        CTehsilDD.SelectedIndex = CVillageDD.SelectedIndex = DDI_C_Category.SelectedIndex = INameTB.SelectedIndex = -1;
        if (CStateDD.SelectedIndex > 0)
        {
            DivError.Visible = false;
            lblError.Text = "";
        }
        IidTB.Text = "";
    }
    /// <summary>
    /// A district change rebinds two lists: the tehsils, and the influencer categories available in
    /// that district. The category query joins the other-users table to the village master on
    /// district id and to the popup table on occupation code. It keeps only codes 8 and 9 with tag
    /// 'OUO'.
    /// </summary>
    protected void CDistrictDD_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindDropDown(ref CTehsilDD, "SELECT DISTINCT TEHSILNAME,TEHSILNAME FROM MELNORIO.PELTETO.dbo.VIEW_ADM_VILLAGEMASTER  WHERE STATENAME='" + SqlText(CStateDD.SelectedValue) + "' and DISTRICT='" + SqlText(CDistrictDD.SelectedValue) + "' ORDER BY 1");
        FunctionClassObj.BindDropDown(ref DDI_C_Category, "SELECT DISTINCT PH_Desc,PH_Desc from MelnoRio.PELTETO.dbo.ADM_OTHERUSERS MECH JOIN MelnoRio.PELTETO.dbo.VIEW_ADM_VILLAGEMASTER VM  ON mech.OU_FKDisstID = vm.DISTRICTID JOIN MelnoRio.PELTETO.dbo.POLPOPUP PP ON PP.PH_Code = MECH.OU_UserOccupationID  where PP.PH_Code IN(8, 9) and DISTRICT = '" + SqlText(CDistrictDD.SelectedValue) + "' and STATENAME = '" + SqlText(CStateDD.SelectedValue) + "' and PH_Tag = 'OUO' Order by 1");
        if (CDistrictDD.SelectedIndex > 0)
        {
            DivError.Visible = false;
            lblError.Text = "";
        }
    }
    /// <summary>
    /// Filters villages by state, district and tehsil together, so a tehsil with the same name
    /// under another district or state is not matched.
    /// </summary>
    protected void CTehsilDD_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindDropDown(ref CVillageDD, "SELECT DISTINCT VILLAGE,VILLAGE FROM MELNORIO.PELTETO.dbo.VIEW_ADM_VILLAGEMASTER  WHERE STATENAME='" + SqlText(CStateDD.SelectedValue) + "' and DISTRICT='" + SqlText(CDistrictDD.SelectedValue) + "' AND TEHSILNAME='" + SqlText(CTehsilDD.SelectedValue) + "' ORDER BY 1");
        if (CTehsilDD.SelectedIndex > 0)
        {
            DivError.Visible = false;
            lblError.Text = "";
        }
    }
    /// <summary>
    /// Lists active dealers for the dealer state and district. The second column shows the name
    /// followed by the dealer code in parentheses. DDealerNameDD_SelectedIndexChanged matches the
    /// selected value against DEALERNAME, so the plain-name column has to be the value.
    /// </summary>
    protected void DDistrictDD_SelectedIndexChanged(object sender, EventArgs e)
    {

        FunctionClassObj.BindDropDown(ref DDealerNameDD, "Select DISTINCT DEALERNAME,DEALERNAME +''+ +'('+ +''+ DealerCode +''+ ')' DEALERNAME FROM MELNORIO.PELTETO.dbo.VIEW_DEALER Where STATUS='A' AND STATENAME='" + SqlText(DStateDD.SelectedValue) + "' AND DISTTNAME='" + SqlText(DDistrictDD.SelectedValue) + "' ORDER BY 1");
        if (DDistrictDD.SelectedIndex > 0)
        {
            DivError.Visible = false;
            lblError.Text = "";
        }
        else
        {
            // When the district placeholder is chosen, the code, influencer id and DSE fields are
            // cleared so they cannot refer to a dealer from a different district.
            DCodeTB.Text = "";
            IidTB.Text = "";
            DDSENameTB.SelectedIndex = 0;
            DSEidTB.Text = "";
        }
    }
    /// <summary>
    /// Looks up the chosen dealer's code and key first, then binds that dealer's DSEs. The order
    /// matters, because the DSE query filters on DCodeTB, which the lookup fills. When no row
    /// matches, DCodeTB and ViewState["PKDealerID"] keep the values they already had.
    /// </summary>
    protected void DDealerNameDD_SelectedIndexChanged(object sender, EventArgs e)
    {
        DataTable dt = FunctionClassObj.GetData("Select DISTINCT DealerCode,DealerCode,PKDealerID FROM MELNORIO.PELTETO.dbo.VIEW_DEALER Where STATUS='A' AND STATENAME='" + SqlText(DStateDD.SelectedValue) + "' AND DISTTNAME='" + SqlText(DDistrictDD.SelectedValue) + "' AND DEALERNAME='" + SqlText(DDealerNameDD.SelectedValue) + "' ORDER BY 1");
        if (dt.Rows.Count > 0)
        {
            DCodeTB.Text = dt.Rows[0]["DealerCode"].ToString();
            // DDSENameTB_SelectedIndexChanged reads this key to find the employee id, so a dealer
            // must be chosen before a DSE.
            ViewState["PKDealerID"] = dt.Rows[0]["PKDealerID"].ToString();            
        }
        // Lists active employees (De_STATUS '1', designation '1') of the dealer whose code is in
        // DCodeTB. The plain full name comes first, and the second column adds the employee id in
        // parentheses.
        FunctionClassObj.BindDropDown(ref DDSENameTB, "SELECT DISTINCT DE_FirstName+' '+DE_LastName DSE_NAME,DE_FirstName+' '+DE_LastName +'('+ +''+convert(varchar,DE_PKEmployeeID) +''+ ')' DSE_NAME,DE_PKEmployeeID,PKDealerID  FROM MELNORIO.PELTETO.dbo.VIEW_DEALER JOIN MELNORIO.PELTETO.DBO.ADM_DealerEmployee on VIEW_DEALER.PKDealerID=ADM_DealerEmployee.DE_FKDealerID WHERE De_STATUS ='1' AND DE_FKDESIGNATIONID='1'  AND DealerCode = '" + SqlText(DCodeTB.Text) + "'  ORDER BY 1");
        if (DDealerNameDD.SelectedIndex > 0)
        {
            DivError.Visible = false;
            lblError.Text = "";
        }
        else
        {
            // On the placeholder the code and DSE fields are cleared. This happens after the DSE
            // list was bound with the code that was in DCodeTB.
            DCodeTB.Text = "";
            DDSENameTB.SelectedIndex = 0;
            DSEidTB.Text = "";
        }

    }
    /// <summary>
    /// Binds subcategories for the chosen category from Process_136_master. For calling type
    /// Feedback it filters on type 'Feedback'. Otherwise it filters on the saved caller type, which
    /// matches how ddlcallingtype_SelectedIndexChanged bound the categories.
    /// </summary>
    protected void CCategoryDD_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlcallingtype.SelectedValue == "Feedback")
        {
            FunctionClassObj.BindDropDown(ref CSCategoryDD, "SELECT COMPLAINT_SUBCATEGORY,COMPLAINT_SUBCATEGORY FROM Process_136_master WHERE COMPLAINT_CATEGORY='" + SqlText(CCategoryDD.SelectedValue) + "' AND COMPLAINT_TYPE='Feedback' AND Status='A' ORDER BY 1");
            return;
        }
        else
        {
            // Convert.ToString turns a missing ViewState entry into an empty string instead of
            // throwing.
            FunctionClassObj.BindDropDown(ref CSCategoryDD, "SELECT COMPLAINT_SUBCATEGORY,COMPLAINT_SUBCATEGORY FROM Process_136_master WHERE COMPLAINT_CATEGORY='" + SqlText(CCategoryDD.SelectedValue) + "' AND COMPLAINT_TYPE='" + SqlText(Convert.ToString(ViewState["Caller_type"])) + "' AND Status='A' ORDER BY 1");
        }
        if (CCategoryDD.SelectedIndex > 0)
        {
            DivError.Visible = false;
            lblError.Text = "";
        }
    }
    /// <summary>
    /// Finds the employee id for the chosen DSE name under the dealer key saved in ViewState, then
    /// fills DSEidTB. The name is matched as first name, a space, then last name, and the first
    /// returned row is used.
    /// </summary>
    protected void DDSENameTB_SelectedIndexChanged(object sender, EventArgs e)
    {
        DataTable dt = FunctionClassObj.GetData("Select DISTINCT DE_FirstName+' '+DE_LastName DSE_NAME,DE_FirstName+' '+DE_LastName DSE_NAME,DE_PKEmployeeID  from MELNORIO.PELTETO.dbo.VIEW_DEALER JOIN MELNORIO.PELTETO.DBO.ADM_DealerEmployee on VIEW_DEALER.PKDealerID=ADM_DealerEmployee.DE_FKDealerID Where STATUS = 'A' " +
            "AND DE_FirstName+' '+DE_LastName='" + SqlText(DDSENameTB.SelectedValue) + "' AND PKDealerID='" + SqlText(ViewState["PKDealerID"].ToString()) + "' ORDER BY 1");
        if (dt.Rows.Count > 0)
        {
            DSEidTB.Text = dt.Rows[0]["DE_PKEmployeeID"].ToString();

        }
        if (DDSENameTB.SelectedIndex > 0)
        {
            DivError.Visible = false;
            lblError.Text = "";
        }
        else
        {
            // The placeholder clears the id, so Submit's DSE ID check fails until a real DSE is
            // picked.
            DSEidTB.Text = "";
        }

    }
    /// <summary>
    /// Binds the influencers of the chosen category in the current customer state and district. The
    /// contact number comes first, and the display text is "first name : contact number", ordered
    /// by that text. INameTB_SelectedIndexChanged matches the selected value against OU_ContactNo.
    /// </summary>
    protected void DDI_C_Category_SelectedIndexChanged(object sender, EventArgs e)
    {

        FunctionClassObj.BindDropDown(ref INameTB, "SELECT DISTINCT MECH.OU_ContactNo,MECH.OU_FirstName+' : '+MECH.OU_ContactNo,MECH.OU_FirstName+' : '+MECH.OU_ContactNo FROM MelnoRio.PELTETO.dbo.ADM_OTHERUSERS MECH " +
                     " JOIN MelnoRio.PELTETO.dbo.VIEW_ADM_VILLAGEMASTER VM ON mech.OU_FKDisstID = vm.DISTRICTID JOIN MelnoRio.PELTETO.dbo.POLPOPUP PP ON PP.PH_Code = MECH.OU_UserOccupationID " +
                     " where PP.PH_Desc = '" + SqlText(DDI_C_Category.SelectedValue) + "' and DISTRICT = '" + SqlText(CDistrictDD.SelectedValue) + "' and STATENAME = '" + SqlText(CStateDD.SelectedValue) + "' and PH_Tag = 'OUO' Order by 2");
        if (DDI_C_Category.SelectedIndex > 0)
        {
            DivError.Visible = false;
            lblError.Text = "";
        }
        else
        {
            IidTB.Text = "";
        }
    }
    /// <summary>
    /// Resolves the selected influencer to a user id and saves the name for the insert. The id box
    /// is cleared first, so a failed lookup leaves it empty and Submit's "Influncer ID Required"
    /// check catches it.
    /// </summary>
    protected void INameTB_SelectedIndexChanged(object sender, EventArgs e)
    {
        IidTB.Text = "";
        DataTable dt;
        dt = FunctionClassObj.GetData("SELECT DISTINCT OU_PKUserID,OU_PKUserID FROM MelnoRio.PELTETO.dbo.ADM_OTHERUSERS MECH " +
                    " JOIN MelnoRio.PELTETO.dbo.VIEW_ADM_VILLAGEMASTER VM ON mech.OU_FKDisstID = vm.DISTRICTID JOIN MelnoRio.PELTETO.dbo.POLPOPUP PP ON PP.PH_Code = MECH.OU_UserOccupationID " +
                    " where PP.PH_Desc = '" + SqlText(DDI_C_Category.SelectedValue) + "' and DISTRICT = '" + SqlText(CDistrictDD.SelectedValue) + "' and STATENAME = '" + SqlText(CStateDD.SelectedValue) + "' and PH_Tag = 'OUO' And OU_ContactNo = '" + SqlText(INameTB.SelectedValue) + "' Order by 1");
        if (dt.Rows.Count > 0)
        {
            IidTB.Text = dt.Rows[0]["OU_PKUserID"].ToString();
        }
        else
        {
            lblError.Text = "Influncer ID Not Found!";
            // The early return skips the name lookup, so ViewState["INfluncer_Name"] keeps
            // whatever it held before.
            return;
        }

        // This second lookup matches on contact number alone, without category or location, and
        // takes the first name found.
        DataTable dt2 = FunctionClassObj.GetData("SELECT DISTINCT MECH.OU_FirstName [INfluncer_Name],MECH.OU_ContactNo+' : '+MECH.OU_FirstName FROM MelnoRio.PELTETO.dbo.ADM_OTHERUSERS MECH " +
                            " JOIN MelnoRio.PELTETO.dbo.VIEW_ADM_VILLAGEMASTER VM ON mech.OU_FKDisstID = vm.DISTRICTID JOIN MelnoRio.PELTETO.dbo.POLPOPUP PP ON PP.PH_Code = MECH.OU_UserOccupationID " +
                            " where MECH.OU_ContactNo = '" + SqlText(INameTB.SelectedValue) + "' Order by 1");
        if (dt2.Rows.Count > 0)
        {
            ViewState["INfluncer_Name"] = dt2.Rows[0]["INfluncer_Name"];
        }

        if (INameTB.SelectedIndex > 0)
        {
            DivError.Visible = false;
            lblError.Text = "";
        }
    }
    /// <summary>
    /// Validates the fields of the current caller type one at a time, so only the first missing
    /// field is reported. After that it saves the record, links it to a campaign and logs the call.
    /// The caller type comes from ViewState, and the calling purpose must already be in ViewState
    /// for the log step. Any exception ends in the catch block, which shows its message.
    /// </summary>
    protected void Submit_Click(object sender, EventArgs e)
    {
        try
        {
            // Index 0 is the caller placeholder, so no type-specific checks run without a chosen
            // type.
            if (caller.SelectedIndex == 0)
            {
                DivError.Visible = true;
                lblError.Text = "Please Select Caller Type";
                lblError.Focus();
                return;
            }
            else
            {
                // Branches on the type saved when the caller list changed, which is the type whose
                // panel is showing.
                if (ViewState["Caller_type"].ToString() == "Customer")
                {
                    // The empty block is the waiver: for these three category/subcategory pairs a
                    // blank dealer code is accepted. Every other pair requires one.
                    if ((CCategoryDD.SelectedValue == "Behavior Issue" && CSCategoryDD.SelectedValue == "Escorts Employee") || (CCategoryDD.SelectedValue == "Contact Centre" && CSCategoryDD.SelectedValue == "Agent behaviour issue") || (CCategoryDD.SelectedValue == "Others" && CSCategoryDD.SelectedValue == "Others"))
                    { }
                    else
                    {
                        if (DCodeTB.Text == "")
                        {
                            DivError.Visible = true;
                            lblError.Text = "Dealer Code Required!!";
                            lblError.Focus();
                            return;
                        }
                    }
                    // Customer checks run in this order: name, state, district, tehsil, village,
                    // mobile, category, subcategory, remarks.
                    if (CNameTB.Text == "")
                    {
                        DivError.Visible = true;
                        lblError.Text = "Customer Name Required!!";
                        lblError.Focus();
                        return;
                    }
                    else
                    {
                        lblError.Text = "";
                    }
                    if (CStateDD.SelectedIndex == 0)
                    {
                        DivError.Visible = true;
                        lblError.Text = "Customer State Required!!";
                        lblError.Focus();
                        return;
                    }
                    else
                    {
                        lblError.Text = "";
                    }
                    if (CDistrictDD.SelectedIndex == 0)
                    {
                        DivError.Visible = true;
                        lblError.Text = "Customer District Required!!";
                        lblError.Focus();
                        return;
                    }
                    else
                    {
                        lblError.Text = "";
                    }
                    if (CTehsilDD.SelectedIndex == 0)
                    {
                        DivError.Visible = true;
                        lblError.Text = "Customer Tehshil Required!!";
                        lblError.Focus();
                        return;
                    }
                    else
                    {
                        lblError.Text = "";
                    }
                    if (CVillageDD.SelectedIndex == 0)
                    {
                        DivError.Visible = true;
                        lblError.Text = "Customer village Required!!";
                        lblError.Focus();
                        return;
                    }
                    else
                    {
                        lblError.Text = "";
                    }
                    if (CMobileTB.Text == "")
                    {
                        DivError.Visible = true;
                        lblError.Text = "Customer Mobile Required!!";
                        lblError.Focus();
                        return;
                    }
                    else
                    {
                        lblError.Text = "";
                    }
                    if (CCategoryDD.SelectedIndex == 0)
                    {
                        DivError.Visible = true;
                        lblError.Text = "Category Required!!";
                        lblError.Focus();
                        return;
                    }
                    else
                    {
                        lblError.Text = "";
                    }
                    if (CSCategoryDD.SelectedIndex == 0)
                    {
                        DivError.Visible = true;
                        lblError.Text = "Sub Category Required!!";
                        lblError.Focus();
                        return;
                    }
                    else
                    {
                        lblError.Text = "";
                    }
                    if (RemarksTB.Text == "")
                    {
                        DivError.Visible = true;
                        lblError.Text = "Remkars Required!!";
                        lblError.Focus();
                        return;
                    }
                    else
                    {
                        lblError.Text = "";
                    }

                }
                else if (ViewState["Caller_type"].ToString() == "Influencer")
                {
                    // Influencer calls waive the dealer code for two category/subcategory pairs
                    // only.
                    if ((CCategoryDD.SelectedValue == "Contact Centre" && CSCategoryDD.SelectedValue == "Agent behaviour issue") || (CCategoryDD.SelectedValue == "Others" && CSCategoryDD.SelectedValue == "Others"))
                    { }
                    else
                    {
                        if (DCodeTB.Text == "")
                        {
                            DivError.Visible = true;
                            lblError.Text = "Dealer Code Required!!";
                            lblError.Focus();
                            return;
                        }
                    }
                    // Influencer checks cover state, district, influencer category, name and id.
                    // Customer name and mobile are not checked here.
                    if (CStateDD.SelectedIndex == 0)
                    {
                        DivError.Visible = true;
                        lblError.Text = "Customer State Required!!";
                        lblError.Focus();
                        return;
                    }
                    else
                    {
                        lblError.Text = "";
                    }
                    if (CDistrictDD.SelectedIndex == 0)
                    {
                        DivError.Visible = true;
                        lblError.Text = "Customer District Required!!";
                        lblError.Focus();
                        return;
                    }
                    else
                    {
                        lblError.Text = "";
                    }
                    if (DDI_C_Category.SelectedIndex == 0)
                    {
                        DivError.Visible = true;
                        lblError.Text = "Influncer Category Required!!";
                        lblError.Focus();
                        return;
                    }
                    else
                    {
                        lblError.Text = "";
                    }
                    if (INameTB.SelectedIndex == 0)
                    {
                        DivError.Visible = true;
                        lblError.Text = "Influncer Name Required!!";
                        lblError.Focus();
                        return;
                    }
                    else
                    {
                        lblError.Text = "";
                    }
                    // IidTB is filled only by the lookup in INameTB_SelectedIndexChanged, so a
                    // chosen name with no matching user id stops here.
                    if (IidTB.Text == "")
                    {
                        DivError.Visible = true;
                        lblError.Text = "Influncer ID Required!!";
                        lblError.Focus();
                        return;
                    }
                    else
                    {
                        lblError.Text = "";
                    }
                    if (RemarksTB.Text == "")
                    {
                        DivError.Visible = true;
                        lblError.Text = "Remarks Required!!";
                        lblError.Focus();
                        return;
                    }
                    else
                    {
                        lblError.Text = "";
                    }

                }
                else
                {
                    // Every caller type other than Customer and Influencer, DSE included, is
                    // validated by this branch, with the same three-pair waiver as Customer.
                    if ((CCategoryDD.SelectedValue == "Behavior Issue" && CSCategoryDD.SelectedValue == "Escorts Employee") || (CCategoryDD.SelectedValue == "Contact Centre" && CSCategoryDD.SelectedValue == "Agent behaviour issue") || (CCategoryDD.SelectedValue == "Others" && CSCategoryDD.SelectedValue == "Others"))
                    { }
                    else
                    {
                        if (DCodeTB.Text == "")
                        {
                            DivError.Visible = true;
                            lblError.Text = "Dealer Code Required!!";
                            lblError.Focus();
                            return;
                        }
                    }
                    if (DDSENameTB.SelectedIndex == 0)
                    {
                        DivError.Visible = true;
                        lblError.Text = "DSE Name Required!!";
                        lblError.Focus();
                        return;
                    }
                    else
                    {
                        lblError.Text = "";
                    }
                    if (DSEidTB.Text == "")
                    {
                        DivError.Visible = true;
                        lblError.Text = "DSE ID Required!!";
                        lblError.Focus();
                        return;
                    }
                    else
                    {
                        lblError.Text = "";
                    }
                    if (CMobileTB.Text == "")
                    {
                        DivError.Visible = true;
                        lblError.Text = "Customer No Required!!";
                        lblError.Focus();
                        return;
                    }
                    else
                    {
                        lblError.Text = "";
                    }
                    if (CCategoryDD.SelectedIndex == 0)
                    {
                        DivError.Visible = true;
                        lblError.Text = "Category Required!!";
                        lblError.Focus();
                        return;
                    }
                    else
                    {
                        lblError.Text = "";
                    }
                    // Using <= 0 also rejects -1, the index a list has when nothing is selected.
                    if (CSCategoryDD.SelectedIndex <= 0)
                    {
                        DivError.Visible = true;
                        lblError.Text = "Sub Category Required!!";
                        lblError.Focus();
                        return;
                    }
                    else
                    {
                        lblError.Text = "";
                    }
                    if (RemarksTB.Text == "")
                    {
                        DivError.Visible = true;
                        lblError.Text = "Remarks Required!!";
                        lblError.Focus();
                        return;
                    }
                    else
                    {
                        lblError.Text = "";
                    }
                }
            }

            DataTable DT, DTC, DTCID;
            DT = FunctionClassObj.GetData("SELECT DISTINCT OU_PKUserID,OU_PKUserID FROM MelnoRio.PELTETO.dbo.ADM_OTHERUSERS MECH " +
                                 " JOIN MelnoRio.PELTETO.dbo.VIEW_ADM_VILLAGEMASTER VM ON mech.OU_FKDisstID = vm.DISTRICTID JOIN MelnoRio.PELTETO.dbo.POLPOPUP PP ON PP.PH_Code = MECH.OU_UserOccupationID " +
                                 " where PP.PH_Desc = '" + INameTB.SelectedValue.Trim().Replace("'", "") + "' and DISTRICT = '" + IidTB.Text.Trim().Replace("'", "") + "' and STATENAME = '" + CStateDD.SelectedValue.Trim().Replace("'", "") + "' and PH_Tag = 'OUO' And OU_ContactNo = '" + INameTB.SelectedValue.Trim().Replace("'", "") + "' Order by 1");

            // Builds the insert from all inputs, including those of hidden panels, which are
            // normally empty after the clear routines. Each text value is trimmed and its single
            // quotes are removed rather than doubled, so apostrophes are dropped from saved text.
            // The caller type is stored in Complaint_Type, and the insert date comes from the
            // database server.
            string ins = "INSERT INTO process_4_master(Phone_No,Customer_Name,Dealer_Code,Dealership_Name,[State],District,Tehsil,Village,Complaint_Type,Complaint_Category,Complaint_Sub_Category,Voice_of_Customer,DSE_ID,DSE_NAME,Influencer_Name,Influencer_ID,SAN_InsertDate,SAN_FileName) " +
                " Values('" + CMobileTB.Text.Trim().Replace("'", "") + "','" + CNameTB.Text.Trim().Replace("'", "") + "','" + DCodeTB.Text.Trim().Replace("'", "") + "','" + DDealerNameDD.SelectedValue.Trim().Replace("'", "") + "','" + CStateDD.SelectedValue.Trim().Replace("'", "") + "','" + CDistrictDD.SelectedValue.Trim().Replace("'", "") + "','" + CTehsilDD.SelectedValue.Trim().Replace("'", "") + "','" + CVillageDD.SelectedValue.Trim().Replace("'", "") + "','" + SqlText(ViewState["Caller_type"].ToString()) + "','" +
                CCategoryDD.SelectedValue.Trim().Replace("'", "") + "','" + CSCategoryDD.SelectedValue.Trim().Replace("'", "") + "','" + RemarksTB.Text.Trim().Replace("'", "") + "','" +
                DSEidTB.Text.Trim().Replace("'", "") + "','" + DDSENameTB.SelectedValue.Trim().Replace("'", "") + "','" + Convert.ToString(ViewState["INfluncer_Name"]).Replace("'", "") + "','" + IidTB.Text.Trim().Replace("'", "") + "',GETDATE(),' SAN Complaint file')";
            FunctionClassObj.ExecuteCommand(ins);


            // Reads back the newest row for this phone number, taking the highest Master_Id as the
            // row just inserted. Its id and phone number are used by the campaign and log steps.
            DataTable DT1 = FunctionClassObj.GetData("SELECT TOP 1 Master_Id,Phone_No FROM PROCESS_4_MASTER WHERE Phone_No='" + CMobileTB.Text.Trim().Replace("'", "") + "'  ORDER BY Master_Id DESC");
            // When both a customer state and a dealer state are chosen, the customer state is
            // reset to the placeholder. The region lookup below then matches on the dealer state.
            // For example, customer state A with dealer state B looks up B.
            if (CStateDD.SelectedIndex > 0 && DStateDD.SelectedIndex > 0)
            {
                CStateDD.SelectedIndex = 0;
            }

            // A CASE expression maps the state's Language to a campaign id, and any language not
            // listed gives NULL. Only region rows with tag 'S' and a non-empty language count, and
            // either state name can match. Only the first returned row is used.
            DataTable DT3 = FunctionClassObj.GetData("SELECT CASE WHEN Language='Hindi' then 93 WHEN Language = 'Punjabi' then 90 WHEN Language = 'Telagu' then 88 WHEN Language IN('Tamil', 'Malyalam') then 7 WHEN Language = 'Gujrati' then 91 WHEN Language = 'Marathi' then 97 WHEN Language IN('Bengali', 'Oriya') then 715 WHEN Language = 'karnatka' then 89  END COMPAIGN_ID FROM MELNORIO.PELTETO.dbo.Adm_MstRegions WHERE (Name = '" + SqlText(CStateDD.SelectedValue) + "' or Name = '" + SqlText(DStateDD.SelectedValue) + "') and tag = 'S' and Language is not null and Language != ''");
            // When no region row matches or the language has no campaign, the else branch keeps
            // the inserted record but writes no mapping or log.
            if (DT3.Rows.Count > 0 && DT3.Rows[0]["COMPAIGN_ID"] != DBNull.Value)
            {
                // If this record is already mapped to the campaign, the mapping is reset to Dialed
                // 0 with Call_Again_Time set to now. Otherwise a new mapping is inserted with
                // Dialed 0 and File_Id 1.
                DTC = FunctionClassObj.GetData("SELECT Customer_Id FROM Campaign_4_Mapping WHERE Customer_Id =" + DT1.Rows[0]["Master_Id"].ToString() + " AND Campaign_Id = " + DT3.Rows[0]["COMPAIGN_ID"].ToString() + "");
                if (DTC.Rows.Count > 0)
                {
                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_4_Mapping SET Dialed = 0,Call_Again_Time =GETDATE() where Customer_Id='" + DT1.Rows[0]["Master_Id"].ToString() + "' and Campaign_Id='" + DT3.Rows[0]["COMPAIGN_ID"].ToString() + "'");
                }
                else
                {
                    string insertcampaign = "INSERT INTO Campaign_4_Mapping(Customer_Id,Dialed,Campaign_Id,File_Id)  Values('" + DT1.Rows[0]["Master_Id"].ToString() + "','0','" + DT3.Rows[0]["COMPAIGN_ID"].ToString() + "','1')";
                    FunctionClassObj.ExecuteCommand(insertcampaign);
                }

                // Sorting SrNo in descending order takes the latest mapping row for this record as
                // the SrNo written to the log.
                DTCID = FunctionClassObj.GetData("SELECT SrNo FROM Campaign_4_Mapping WHERE Customer_Id='" + DT1.Rows[0]["Master_Id"].ToString() + "' order by SrNo desc");

                // The purpose saved by ddlcallingtype_SelectedIndexChanged decides the log text.
                // Feedback logs 'General Feedback' and anything else logs 'General Complaint'.
                // Start and end time are both the current server time.
                if (ViewState["Calling_Purpose"].ToString() == "Feedback")
                {
                    FunctionClassObj.ExecuteCommand("INSERT INTO process_4_log(Master_Id,SrNo,Phone_No,CallStatus,CallType,Enq_Remarks,Agent_Name, Campaign_Id,Start_Time,End_Time)  Values('" + DT1.Rows[0]["Master_Id"].ToString() + "', '" + DTCID.Rows[0]["SrNo"].ToString() + "','" + DT1.Rows[0]["Phone_No"].ToString() + "','General Feedback','General Feedback','" + RemarksTB.Text.Trim().Replace("'", "") + "','" + Session["Agent_Name"] + "','" + DT3.Rows[0]["COMPAIGN_ID"].ToString() + "',GETDATE(),GETDATE())");
                }
                else
                {
                    FunctionClassObj.ExecuteCommand("INSERT INTO process_4_log(Master_Id,SrNo,Phone_No,CallStatus,CallType,Enq_Remarks,Agent_Name, Campaign_Id,Start_Time,End_Time)  Values('" + DT1.Rows[0]["Master_Id"].ToString() + "', '" + DTCID.Rows[0]["SrNo"].ToString() + "','" + DT1.Rows[0]["Phone_No"].ToString() + "','General Complaint','General Complaint','" + RemarksTB.Text.Trim().Replace("'", "") + "','" + Session["Agent_Name"] + "','" + DT3.Rows[0]["COMPAIGN_ID"].ToString() + "',GETDATE(),GETDATE())");

                }
                // After a full save the form is reset and a client script asks the browser to
                // close the window.
                clearall();
                DivError.Visible = true;
                lblsuccess.Text = "Record saved successfully";
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();",
            true);
            }
            else
            {
                // This path means the record exists in process_4_master with no campaign mapping
                // or log row, and the message tells the user so.
                clearall();
                DivError.Visible = true;
                lblsuccess.Text = "";
                lblError.Text = "Record saved, but no campaign found for the selected state";
            }
        }
        catch (Exception ex)
        {
            // The user sees the raw exception message. Any inserts run before the failure have
            // already been sent.
            lblsuccess.Text = "";
            lblError.Text = ex.Message;
        }
    }
    /// <summary>
    /// Runs when switching to Influencer or DSE. It resets the customer location and name, the
    /// dealer chain, category, subcategory and remarks, and the saved influencer name and dealer
    /// key.
    /// </summary>
    private void Cust_Clear()
    {
        DStateDD.SelectedIndex = DDistrictDD.SelectedIndex = DDealerNameDD.SelectedIndex = -1;
        DCodeTB.Text = CNameTB.Text = "";
        CStateDD.SelectedIndex = -1;
        RemarksTB.Text = "";
        CDistrictDD.SelectedIndex = CTehsilDD.SelectedIndex = CVillageDD.SelectedIndex = CCategoryDD.SelectedIndex = CSCategoryDD.SelectedIndex = -1;
        ViewState["INfluncer_Name"] = "";
        ViewState["PKDealerID"] = "";
    }
    /// <summary>
    /// Runs when switching to Customer or DSE. Influencers share the state, district and dealer
    /// fields, so those are reset as well. Tehsil and village are left alone.
    /// </summary>
    private void Infu_Clear()
    {
        IidTB.Text = DCodeTB.Text = "";
        DDI_C_Category.SelectedIndex = INameTB.SelectedIndex = -1;
        DStateDD.SelectedIndex = DDistrictDD.SelectedIndex = DDealerNameDD.SelectedIndex = -1;
        CStateDD.SelectedIndex = CDistrictDD.SelectedIndex = CCategoryDD.SelectedIndex = CSCategoryDD.SelectedIndex = -1;
        RemarksTB.Text = "";
        ViewState["INfluncer_Name"] = "";
        ViewState["PKDealerID"] = "";
    }
    /// <summary>
    /// Runs when switching to Customer or Influencer. It resets the DSE and dealer fields,
    /// categories and remarks and leaves customer location untouched.
    /// </summary>
    private void Dsc_Clear()
    {
        DSEidTB.Text = DCodeTB.Text = "";
        DStateDD.SelectedIndex = DDistrictDD.SelectedIndex = DDealerNameDD.SelectedIndex = DDSENameTB.SelectedIndex = -1;
        CCategoryDD.SelectedIndex = CSCategoryDD.SelectedIndex = -1;
        RemarksTB.Text = "";
        ViewState["INfluncer_Name"] = "";
        ViewState["PKDealerID"] = "";
    }
    /// <summary>
    /// Resets the whole form after a submit, including the mobile number and the caller type. With
    /// no caller selected, Page_Load disables Submit on the next request.
    /// </summary>
    private void clearall()
    {
        DSEidTB.Text = DCodeTB.Text = "";
        DStateDD.SelectedIndex = DDistrictDD.SelectedIndex = DDealerNameDD.SelectedIndex = DDSENameTB.SelectedIndex = -1;
        CCategoryDD.SelectedIndex = CSCategoryDD.SelectedIndex = -1;
        IidTB.Text = DCodeTB.Text = "";
        DDI_C_Category.SelectedIndex = INameTB.SelectedIndex = -1;
        CStateDD.SelectedIndex = CDistrictDD.SelectedIndex = CCategoryDD.SelectedIndex = CSCategoryDD.SelectedIndex = -1;
        DCodeTB.Text = CNameTB.Text = CMobileTB.Text = "";
        RemarksTB.Text = "";
        CDistrictDD.SelectedIndex = CTehsilDD.SelectedIndex = CVillageDD.SelectedIndex = CCategoryDD.SelectedIndex = CSCategoryDD.SelectedIndex = -1;
        ViewState["Caller_type"] = "";
        ViewState["INfluncer_Name"] = "";
        caller.SelectedIndex = -1;
    }

    /// <summary>
    /// Doubles single quotes so the value stays inside a T-SQL string literal, and returns an empty
    /// string for null. For example, O'Neil becomes O''Neil.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }

    /// <summary>
    /// A real choice reveals the details section and saves the purpose that Submit_Click reads for
    /// the log text. Choosing the placeholder hides the details, shows a message and returns
    /// without rebinding categories.
    /// </summary>
    protected void ddlcallingtype_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlcallingtype.SelectedIndex > 0)
        {
            div_Details.Visible = true;
            ViewState["Calling_Purpose"] = ddlcallingtype.SelectedValue.ToString();

        }
        else
        {
            div_Details.Visible = false;
            lblError.Text = "Please select Complaint/Feedback Type";
            return;
        }
         // Feedback lists categories of type 'Feedback'. Any other purpose lists categories whose
         // type equals the saved caller type, so the caller type has to be chosen first.
         if (ddlcallingtype.SelectedValue == "Feedback")
         {
             FunctionClassObj.BindDropDown(ref CCategoryDD, "SELECT DISTINCT COMPLAINT_CATEGORY,COMPLAINT_CATEGORY FROM Process_136_master WHERE COMPLAINT_TYPE='Feedback' AND Status='A' ORDER BY 1");
         }
         else
         {
             FunctionClassObj.BindDropDown(ref CCategoryDD, "SELECT DISTINCT COMPLAINT_CATEGORY,COMPLAINT_CATEGORY FROM Process_136_master WHERE COMPLAINT_TYPE='" + SqlText(Convert.ToString(ViewState["Caller_type"])) + "' AND Status='A' ORDER BY 1");
         }
    }
}
