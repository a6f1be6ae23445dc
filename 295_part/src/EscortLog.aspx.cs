/*
 * Drives a web page where a user logs customer enquiries for a mechanic, searches that mechanic's
 * enquiries, and redeems the mechanic's points for products. Most actions start from
 * ddlMechNameNo, whose value has the form name:number. Handlers split that value on ':' and use
 * the number to find the mechanic's OU_PKUserID, which is held in lblMechanicId for the enquiry
 * insert, PointsUpdate and the redeemed-points list. Region lists cascade by name, from state to
 * district to tehsil to village, so a parent must be selected before its child is bound. The
 * redeem grid's rows live in ViewState["Redeem_Point"] and are copied back from the grid text
 * boxes before each add, delete, edit or redeem. Meanwhile lblpointAvailable.ToolTip carries the
 * balance left after the products picked so far.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Web.Services;
using System.Web.Script.Services;
using AjaxControlToolkit;

public partial class EscortLog : MyDataPage
{
    /// <summary>
    /// Prefix placed before table names, so DataBase + ".Adm_MstRegions" becomes a three-part SQL
    /// Server name. Tables written without it, such as the Process_... tables, resolve in the
    /// connection's default database instead.
    /// </summary>
    string DataBase = "MELNORIO.PELTETO.dbo";
    /// <summary>
    /// Holds its initial value only until ImgSave_Click overwrites it with the campaign chosen from
    /// the customer's state. Page fields are recreated on every request, so that overwrite lasts
    /// only for the postback that made it.
    /// </summary>
    string CampaignId = "436";
    string MechPid = "88";
    /// <summary>
    /// Spliced into the table names Process_{CustPid}_Master, Process_{CustPid}_log and
    /// Campaign_{CustPid}_Mapping. The search queries in btnSearch_Click write Process_89
    /// literally, so changing this value alone leaves those queries on the same tables as before.
    /// </summary>
    string CustPid = "89";
    /// <summary>
    /// Spliced into the name of the master table that stores both the points a mechanic earned and
    /// the points redeemed. PointsUpdate, btnRedeem_Click and btnSubmit_Click all read or write it.
    /// </summary>
    string RedeemProcess = "98";

    #region PageLoad

    /// <summary>
    /// Only the first GET seeds the form. On postbacks the dropdown contents come back through view
    /// state, so rebinding here would wipe the user's selections before the event handlers run.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Cleared before any handler runs, so any message visible afterwards is one set during
        // this request.
        lblMsg.Text = "";

        if (!IsPostBack)
        {
            // Defaults the search tab to a 30-day window written as dd/MM/yyyy text. For example,
            // on the 31st of January the From date becomes the 1st of January.
            EnqDateFrom.Text = DateTime.Now.AddDays(-30).ToString("dd/MM/yyyy");

            // Both state lists use the region name as value and text. Every later cascade query
            // and SelectValue call matches regions by name rather than by PKRegionID.
            FunctionClassObj.BindDropDown(ref ddlCustomerState, "select name,name  from " + DataBase + ".Adm_MstRegions where Tag='S' order by 2");
            FunctionClassObj.BindDropDown(ref ddlMechState, "select name,name  from " + DataBase + ".Adm_MstRegions where Tag='S' order by 2");

            // Mid holds an ADM_OtherUsers key. When it is present, the mechanic's name, district
            // and state are fetched so the form opens already pointed at that mechanic.
            if (Request.QueryString["Mid"] != null && Request.QueryString["Mid"].ToString() != "")
            {
                // The two derived tables split Adm_MstRegions by Tag, with S rows as states and D
                // rows as districts. MECHNAME is built as first name, colon, contact number, the
                // same shape as the ddlMechNameNo items, so SelectValue can match it exactly.
                dtTemp = FunctionClassObj.GetData("SELECT OU_FirstName+':'+OU_ContactNo MECHNAME,DISTT.NAme MECHDISTT,DISTT.PKRegionID DISTTID ,STATE.Name MECHSTATE,STATE.PKRegionID STATEID FROM " + DataBase +
                                                  ".ADM_OtherUsers JOIN  (Select NAME,PKRegionID From " + DataBase + ".Adm_MstRegions where tag='S') STATE  ON ADM_OtherUsers.OU_FKStateID=STATE.PKRegionID JOIN " +
                                                  "(Select NAME,PKRegionID From " + DataBase + ".Adm_MstRegions where tag='D') DISTT ON ADM_OtherUsers.OU_FKDisstID=DISTT.PKRegionID where OU_PKUserID=" + FunctionClassObj.StringToInt(Request.QueryString["Mid"].ToString()) + "");
                // If the id matches no mechanic, the table is empty and bindDataWithMid leaves
                // every list unselected.
                bindDataWithMid(dtTemp);
            }

            // The interested-model list is filtered to MM_FKMakeID 11 and status A and bound once.
            // ddlModel, by contrast, is refilled per manufacturer.
            FunctionClassObj.BindDropDown(ref ddlModelInterested, "select MM_ModelName,MM_ModelName from " + DataBase + ".ADM_MstMktModel where MM_FKMakeID=11 and MM_Status='A' order by 1");
            FunctionClassObj.BindDropDown(ref ddlManufacturers, "select PH_Desc ,PH_Desc from " + DataBase + ".POLPOPUP where PH_Tag='MK'");
            FunctionClassObj.BindDropDown(ref ddlYOM, "select PH_Desc,PH_Desc from "+ DataBase + ".POLPOPUP where PH_Tag='YOM' order by 1");
            TxtEnquiryDate.Text = DateTime.Now.ToString("dd/MM/yyyy");

            // This only warns. ImgSave_Click reads the MechanicId query value again with ToString,
            // so without it a save fails inside the try block and only the exception text is
            // written to the response.
            if (Request.QueryString["MechanicId"] == null || Request.QueryString["MechanicId"].ToString() == "")
            {
                lblMsg.Text = "Mechanic Id Required !!";
            }

            // Creates the one-row redeem template so that ViewState["Redeem_Point"] and
            // gvAddProducts exist before any redeem postback reads them.
            AddBlankRecord();
        }

    }

    /// <summary>
    /// Replays the cascade a user would click through: pick the state, fill its districts, pick the
    /// district, fill its mechanics, pick the mechanic. Each BindDropDown must come after the
    /// SelectValue above it, because its query reads that parent's SelectedValue. The customer
    /// state and district are also set to the mechanic's, so a new enquiry defaults to the
    /// mechanic's area. The method expects the columns MECHSTATE, MECHDISTT and MECHNAME.
    /// </summary>
    public void bindDataWithMid(DataTable dt)
    {
        if (dt.Rows.Count > 0)
        {

            FunctionClassObj.SelectValue(ref ddlMechState, dt.Rows[0]["MECHSTATE"].ToString());
            FunctionClassObj.BindDropDown(ref ddlMechDistrict, @"SELECT Dist.name,Dist.NAME FROM " + DataBase + @".Adm_MstRegions AS Dist JOIN (SELECT PKRegionID,Name FROM " + DataBase + @".Adm_MstRegions  WHERE TAG='S') AS ASM
                                                   ON Dist.StateID=asm.PKRegionID WHERE  ASm.name='" + ddlMechState.SelectedValue + "' AND Tag='D' ORDER BY 2");
            FunctionClassObj.SelectValue(ref ddlMechDistrict, dt.Rows[0]["MECHDISTT"].ToString());
            // Lists only users with OU_UserOccupationID 8 in the chosen district. Each item's
            // value and text are both name:number.
            FunctionClassObj.BindDropDown(ref ddlMechNameNo, @"SELECT OU_FirstName+':'+OU_ContactNo,OU_FirstName+':'+OU_ContactNo  FROM " + DataBase + @".ADM_OtherUsers MECH JOIN " + DataBase + @".Adm_MstRegions 
                                                              REG ON MECH.OU_FKDisstID=REG.PKRegionID  where REG.Name='" + ddlMechDistrict.SelectedValue + @"' and tag='D' and  OU_UserOccupationID = 8 order by 2");
            FunctionClassObj.SelectValue(ref ddlMechNameNo, dt.Rows[0]["MECHNAME"].ToString());

            FunctionClassObj.SelectValue(ref ddlCustomerState, dt.Rows[0]["MECHSTATE"].ToString());
            FunctionClassObj.BindDropDown(ref ddlCustomerDistrict, @"SELECT Dist.name,Dist.NAME FROM " + DataBase + @".Adm_MstRegions AS Dist JOIN (SELECT PKRegionID,Name FROM " + DataBase + @".Adm_MstRegions  WHERE TAG='S') AS ASM
                                                   ON Dist.StateID=asm.PKRegionID WHERE  ASm.name='" + ddlCustomerState.SelectedValue + "' AND Tag='D' ORDER BY 2");
            FunctionClassObj.SelectValue(ref ddlCustomerDistrict, dt.Rows[0]["MECHDISTT"].ToString());

            // Here tehsils come from the village view, keyed by state and district names.
            // ddlCustomerDistrict_SelectedIndexChanged and the prefill paths instead fill this
            // list from Adm_MstRegions rows linked by DISTRICTID.
            FunctionClassObj.BindDropDown(ref ddlCustomerTehsil, @"select distinct tehsilname,tehsilname from  "+ DataBase + @".VIEW_ADM_VILLAGEMASTER where statename='"+ddlCustomerState.SelectedValue +@"' 
                                                                and district='"+ddlCustomerDistrict.SelectedValue+@"' order by 1");

            // Copies the chosen mechanic, state and district into labels on each tab, so every tab
            // shows the same mechanic.
            lblRpMechnic.Text=lblPTMechanic.Text= mechnameno.Text = ddlMechNameNo.SelectedValue;
            lblRpState.Text=lblPTState.Text= mechState.Text = ddlMechState.SelectedValue;
            lblPTCity.Text =lblRpCity.Text= mechDist.Text = ddlMechDistrict.SelectedValue;

            // Index 0 is the placeholder, so only a real selection resolves the mechanic id, shows
            // the customer panel and loads points.
            if (ddlMechNameNo.SelectedIndex > 0)
            {
                // Splitting on ':' gives [name, number]. For example, "X:9000000001" gives temp[1]
                // = "9000000001".
                string[] temp = ddlMechNameNo.SelectedValue.Split(':');
                // The mechanic is found by contact number alone. The id placed in lblMechanicId is
                // spliced unquoted into the PointsUpdate and btnSubmit_Click queries, so those
                // queries need a numeric value here.
                lblMechanicId.Text = FunctionClassObj.ExecuteScalarString("select OU_PKUserID from " + DataBase + ".ADM_OtherUsers WHERE OU_ContactNo='" + temp[1].ToString() + "'");

                CustomerDetails.Visible = true;
                PointsUpdate();
            }

        }
    }

    /// <summary>
    /// Lists only the enquiries whose SAN_InsertDate falls on today's date and whose
    /// PELTETOMechanic_Number is the selected mechanic's number. After a save, GridView1 therefore
    /// shows that mechanic's entries for the day. The bracketed aliases become the grid headers. A
    /// mechanic must be selected, because temp[1] comes from the split value.
    /// </summary>
    public void GetDataForMec()
    {
        string[] temp = ddlMechNameNo.SelectedValue.Split(':');


        dtTemp = FunctionClassObj.GetData(@"SELECT MASTER_id [RefrenceID],Customer_Name [Customer Name],Phone_No [Phone No],Customer_State [State],Enquiry_type [Enq. Type],Customer_District 
            [District],Customer_Tehsil [Tehsil],Customer_Village [Village],Manufacturers,Model,YOM,Model_Interested [Model Intesested],CONVERT(VARCHAR,Exp_Date_of_purchase,103) [Exp Pur. Date],
            CONVERT(VARCHAR,Enquiry_Date,103) [Enq Date] " +
                                                                   "FROM Process_" + CustPid + "_Master " +
                                                                   "WHERE CONVERT(DATE,SAN_InsertDate)=CONVERT(DATE,GETDATE()) " +
                                                                   "AND PELTETOMechanic_Number='" + temp[1].ToString() + "'");

        GridView1.DataSource = dtTemp;
        GridView1.DataBind();


    }

    /// <summary>
    /// Resets the enquiry form after a save, with SelectedIndex -1 clearing each list's selection.
    /// Blanking lblCustomerId, lblPELTETOId and the name ToolTip means the next save starts with no
    /// customer id, no linked enquiry, and Type_Of_Enq falling back to New. The mechanic lists are
    /// left untouched, so the same mechanic stays selected for the next entry.
    /// </summary>
    public void sClearData()
    {
        ddlCustomerVillage.SelectedIndex = ddlCustomerTehsil.SelectedIndex = ddlCustomerDistrict.SelectedIndex = ddlCustomerState.SelectedIndex = ddlEnqType.SelectedIndex = ddlModel.SelectedIndex = ddlManufacturers.SelectedIndex = ddlModel.SelectedIndex = ddlYOM.SelectedIndex = -1;
        lblCustomerId.Text = txtCustomerName.ToolTip = lblPELTETOId.Text = txtCustomerName.Text = txtCustomerNumber.Text = TxtEnquiryDate.Text = txtExpDatePur.Text = "";

        // Restores today's date, which the blanking on the line above had cleared.
        TxtEnquiryDate.Text = DateTime.Now.ToString("dd/MM/yyyy");
    }

    /// <summary>
    /// Turns dd/MM/yyyy text into a quoted SQL date literal in MM/dd/yyyy order by swapping the
    /// first two parts. For example, "dd/MM/yyyy" becomes "'MM/dd/yyyy'".
    /// </summary>
    public string DateToMDYWithNull(string dt)
    {
        // Empty input returns the unquoted keyword NULL, so a caller can splice the result
        // straight into SQL.
        if (dt == "")
        {
            return "NULL";
        }
        string[] dt1 = dt.Split('/');

        // Input made only of slashes and spaces, such as "//", returns an empty string instead of
        // a literal. Text with fewer than two slashes throws IndexOutOfRangeException at the final
        // return.
        string space = dt.Replace('/', ' ');
        if (space.Trim() == "")
        {
            return "";
        }
        return "'" + dt1[1] + "/" + dt1[0] + "/" + dt1[2] + "'";
    }

    /// <summary>
    /// Fills a list from a two-column query: column 0 supplies the item values and column 1 the
    /// item text. With no rows, the list ends up with a single "--Select--" item whose value is
    /// also "--Select--". That is the same placeholder ImgSave_Click turns into an empty string.
    /// Any exception is rethrown as a new Exception carrying only the original message.
    /// </summary>
    public void BindDropDown(ref DropDownList templist, string sql)
    {
        try
        {
            // Clearing matters for the empty-result branch, where no DataBind runs and the old
            // items would otherwise remain.
            templist.Items.Clear();
            DataTable tDataTable = FunctionClassObj.GetData(sql);
            templist.DataSource = tDataTable;
            if (tDataTable.Rows.Count > 0)
            {
                templist.DataValueField = tDataTable.Columns[0].ToString();
                templist.DataTextField = tDataTable.Columns[1].ToString();
                templist.DataBind();
            }
            else
            {
                templist.Items.Insert(0, "--Select--");
                templist.Items[0].Value = "--Select--";
                templist.SelectedItem.Text = "--Select--";
            }
        }
        catch (Exception e)
        {
            throw new Exception("Application Error Bind DropDown :" + e.Message);
        }

    }

    #endregion

    #region Add Enquiry Tab
    /// <summary>
    /// Saves a new enquiry in this order: resolve the tehsil, village and mechanic ids; validate
    /// with SaveCheck; insert the master row; insert a campaign mapping row chosen by the
    /// customer's state; refresh today's grid; clear the form. The two inserts are separate
    /// commands inside one try. If the mapping insert fails, the master row stays and only the
    /// exception text reaches the response.
    /// </summary>
    protected void ImgSave_Click(object sender, ImageClickEventArgs e)
    {
        try
        {


            // A mechanic must be selected, since temp[1] is the number after the colon and temp[0]
            // the name.
            string[] temp = ddlMechNameNo.SelectedValue.Split(':');
            // Stores the TehsilID for the chosen state, district and tehsil names. The insert
            // later writes it to Cust_TehsilID.
            lblCustomerDistId.Text = FunctionClassObj.ExecuteScalarString("SELECT TehsilID FROM " + DataBase + ".VIEW_ADM_VILLAGEMASTER WHERE StateName='" + ddlCustomerState.SelectedValue + "' AND District='" + ddlCustomerDistrict.SelectedValue + "' AND Tehsilname='" + ddlCustomerTehsil.SelectedValue + "' ");
            // Stores the VillageID, which the insert writes to Cust_VillageID.
            lblCustomerVilId.Text = FunctionClassObj.ExecuteScalarString("SELECT VillageID FROM " + DataBase + ".VIEW_ADM_VILLAGEMASTER WHERE StateName='" + ddlCustomerState.SelectedValue + "' AND District='" + ddlCustomerDistrict.SelectedValue + "' AND Tehsilname='" + ddlCustomerTehsil.SelectedValue + "' AND Village='" + ddlCustomerVillage.SelectedValue + "' ");
            // Resolved again here so the insert uses the mechanic selected now, whatever the label
            // held from an earlier postback.
            lblMechanicId.Text = FunctionClassObj.ExecuteScalarString("select OU_PKUserID from " + DataBase + ".ADM_OtherUsers WHERE OU_ContactNo='" + temp[1].ToString() + "'");

            if (SaveCheck())
            {
                // A label holding a positive id skips the insert and campaign mapping, but the
                // grid refresh and form clearing below still run.
                if (FunctionClassObj.StringToInt(lblCustomerId.Text) <= 0)
                {
                    // Placeholder "--Select--" values become empty strings. Type_Of_Enq is
                    // "Existing" when a prior enquiry was picked through lnkselect_Click or the
                    // phone lookup, and "New" otherwise. PELTETO_ID and Enq_Status come from
                    // lblPELTETOId's Text and ToolTip. The trailing SELECT SCOPE_IDENTITY()
                    // returns the new Master_Id as the scalar result, which becomes lblCustomerId.
                    lblCustomerId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO Process_" + CustPid + "_master (Customer_Name,Phone_No,Customer_State,Customer_District,Customer_Tehsil,"
                        + "Customer_Village,Enquiry_type,Manufacturers,Model,YOM,Model_Interested,Exp_Date_of_purchase,Enquiry_Date,MechanicId,SAN_InsertDate,SAN_FileName,IsDNC,Cust_VillageID,Cust_TehsilID,"
                        + "PELTETOMechanic_ID,PELTETOMechanic_Name,PELTETOMechanic_Number,PELTETO_ID,Enq_Status,Tractor_Type,Type_Of_Enq,Quantity)"
                        + "VALUES('" + txtCustomerName.Text.Replace("'", "''") + "','" + txtCustomerNumber.Text.Replace("'", "''") + "','" + ddlCustomerState.SelectedValue + "','" + ddlCustomerDistrict.SelectedValue
                        + "','" + ddlCustomerTehsil.SelectedValue + "','" + ddlCustomerVillage.SelectedValue + "','" + (ddlEnqType.SelectedValue == "--Select--" ? "" : ddlEnqType.SelectedValue) + "'"
                        + ",'" + (ddlManufacturers.SelectedValue == "--Select--" ? "" : ddlManufacturers.SelectedValue) + "','" + (ddlModel.SelectedValue == "--Select--" ? "" : ddlModel.SelectedValue) + "'"
                        + ",'" + (ddlYOM.SelectedValue == "--Select--" ? "" : ddlYOM.SelectedValue) + "','" + (ddlModelInterested.SelectedValue == "--Select--" ? "" : ddlModelInterested.SelectedValue) + "'"
                        + ",'" + FunctionClassObj.DateToMDY(txtExpDatePur.Text) + "','" + FunctionClassObj.DateToMDY(TxtEnquiryDate.Text) + "','" + Request.QueryString["MechanicId"].ToString().Replace("'", "''") + "',GETDATE(),'INCOMING FILE',0," + FunctionClassObj.StringToInt(lblCustomerVilId.Text)
                        + "," + FunctionClassObj.StringToInt(lblCustomerDistId.Text)
                        + "," + FunctionClassObj.StringToInt(lblMechanicId.Text) + ",'" + temp[0].ToString().Replace("'", "''") + "'"
                        + ",'" + temp[1].ToString().Replace("'", "''") + "','" + lblPELTETOId.Text + "'"
                        + ",'" + lblPELTETOId.ToolTip + "','" + ddltractortype.SelectedValue + "','" + (txtCustomerName.ToolTip == "" ? "New" : txtCustomerName.ToolTip) + "','" + Quantity.SelectedValue + "') SELECT SCOPE_IDENTITY()");

                    // Chooses a campaign number from the Language column of the customer's state
                    // row in EDMS.dbo rather than the DataBase prefix. Haryana is matched by name,
                    // but only when no language branch matched first. A state matching no branch
                    // yields NULL.
                    CampaignId = FunctionClassObj.ExecuteScalarString("select CASE WHEN [Language] ='Bengali' THEN 488  WHEN [Language] ='Gujrati' THEN 489 WHEN [Language] ='Hindi' THEN 490 WHEN [Language] ='karnatka' THEN 491 WHEN [Language] ='Malyalam' THEN 492 WHEN [Language] ='Marathi' THEN 493 WHEN [Language] ='Oriya' THEN 494 WHEN [Language] ='Punjabi' THEN 495 WHEN [Language] ='Tamil' THEN 496 WHEN [Language] ='Telagu' THEN 497  WHEN [Name] ='Haryana' THEN 498   END FROM  EDMS.dbo.Adm_MstRegions where Tag='S' AND name='" + ddlCustomerState.SelectedValue + "'");
                    // Links the new Master_Id to the chosen campaign, with Dialed 0, File_Id 1 and
                    // Call_Again_Time set to the current server time.
                    FunctionClassObj.ExecuteCommand("INSERT INTO Campaign_" + CustPid + "_Mapping (Campaign_Id,Customer_Id,Dialed,File_Id,Call_Again_Time) VALUES(" + FunctionClassObj.StringToInt(CampaignId) + "," + lblCustomerId.Text + ",0,1,GETDATE())");

                    lblMsg.Text = "Record save sucessfully !!";
                }

                // Runs whether or not an insert happened, as long as SaveCheck passed.
                GetDataForMec();

                sClearData();
            }
           
           
                       
        }

        catch (Exception ex)
        {
            Response.Write(ex.Message);
        }
    }

    /// <summary>
    /// Validation gate for ImgSave_Click. At the first failure it sets lblMsg, focuses the number
    /// box and returns false. The number must pass both IsPhoneNo and IsMobileNo before the
    /// duplicate check runs.
    /// </summary>
    private bool SaveCheck()
    {
        if (!FunctionClassObj.IsPhoneNo(txtCustomerNumber.Text))
        {
            lblMsg.Text = "Phone No not valid !";
            txtCustomerNumber.Focus();
            return false;
        }

        if (!FunctionClassObj.IsMobileNo(txtCustomerNumber.Text))
        {
            lblMsg.Text = "Phone No not valid !";
            txtCustomerNumber.Focus();
            return false;
        }

        // Blocks any number already in the master table with an insert date fewer than 60 day
        // boundaries ago. DATEDIFF(DD) counts calendar days, so a row inserted 59 days ago blocks
        // and one inserted 60 days ago passes, whatever the time of day.
        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process_" + CustPid + "_Master WHERE Phone_No='" + txtCustomerNumber.Text.Replace("'", "''") + "' AND DATEDIFF(DD,SAN_InsertDate,GETDATE())<60") > 0)
        {
            lblMsg.Text = "Enquiry already exixts!";
            txtCustomerNumber.Focus();
            return false;
        }

        return true;
    }
    #endregion

    #region Serach Tab


    #region Stete/City/Mech SelectedInedx Changed

    /// <summary>
    /// Refills districts for the chosen state. The tehsil and village lists are not cleared here,
    /// so they keep the previous district's entries until the district changes.
    /// </summary>
    protected void ddlCustomerState_SelectedIndexChanged(object sender, EventArgs e)
    {


        FunctionClassObj.BindDropDown(ref ddlCustomerDistrict, @"SELECT Dist.name,Dist.NAME FROM " + DataBase + @".Adm_MstRegions AS Dist JOIN (SELECT PKRegionID,Name FROM " + DataBase + @".Adm_MstRegions  WHERE TAG='S') AS ASM
                                                   ON Dist.StateID=asm.PKRegionID WHERE  ASm.name='" + ddlCustomerState.SelectedValue + "' AND Tag='D' ORDER BY 2");
    }

    /// <summary>
    /// Besides resolving the mechanic, this refills the customer tehsils from the current customer
    /// state and district. Choosing the placeholder hides the customer details panel and leaves
    /// lblMechanicId unchanged.
    /// </summary>
    protected void ddlMechNameNo_SelectedIndexChanged(object sender, EventArgs e)
    {


        FunctionClassObj.BindDropDown(ref ddlCustomerTehsil, @"select distinct tehsilname,tehsilname from  " + DataBase + @".VIEW_ADM_VILLAGEMASTER where statename='" + ddlCustomerState.SelectedValue + @"' 
                                                                and district='" + ddlCustomerDistrict.SelectedValue + @"' order by 1");
        lblRpMechnic.Text=lblPTMechanic.Text = mechnameno.Text = ddlMechNameNo.SelectedValue;

        if ( ddlMechNameNo.SelectedIndex>0)
        {
            string[] temp = ddlMechNameNo.SelectedValue.Split(':');
            lblMechanicId.Text = FunctionClassObj.ExecuteScalarString("select OU_PKUserID from " + DataBase + ".ADM_OtherUsers WHERE OU_ContactNo='" + temp[1].ToString() + "'");
            CustomerDetails.Visible = true;
            PointsUpdate();
        }
        else
        {
            CustomerDetails.Visible = false;
        }
    }

    protected void ddlCustomerTehsil_SelectedIndexChanged(object sender, EventArgs e)
    {


        // Villages are matched by state, district and tehsil names, and empty village names are
        // excluded.
        FunctionClassObj.BindDropDown(ref ddlCustomerVillage, "SELECT village,village from " + DataBase + ".VIEW_ADM_VILLAGEMASTER where statename='" + ddlCustomerState.SelectedValue + "' and district='" + ddlCustomerDistrict.SelectedValue + "' and tehsilname ='" + ddlCustomerTehsil.SelectedValue + "' and village !='' order by 1");
    }
    protected void ddlManufacturers_SelectedIndexChanged(object sender, EventArgs e)
    {

        // Joins models to manufacturers through POLPOPUP rows tagged MK, matching MM_FKMakeID to
        // PH_Code. The selected description picks the make.
        FunctionClassObj.BindDropDown(ref ddlModel, "select MM_ModelName,MM_ModelName from " + DataBase + ".ADM_MstMktModel JOIN (select ph_code,PH_Desc from " + DataBase + ".POLPOPUP " +
                                                                  "where POLPOPUP.PH_Tag='MK')as Manu ON ADM_MstMktModel.MM_FKMakeID=manu.PH_Code where Ph_Desc='" + ddlManufacturers.SelectedValue + "'");
    }
    #endregion

    #region Select Button Clikked (Pop up Grid)
    /// <summary>
    /// Copies the prior enquiry chosen in the popup grid GridView2 into the enquiry form. The
    /// link's CommandArgument holds the row index and its ToolTip the enquiry id. Several fields
    /// are read from label ToolTips rather than Text: state from CustName, district from
    /// CustomerNo, tehsil from CustomerVillage, model from MechNo, year from EnquiryStatus, type
    /// from InstrestedModel, manufacturer from MechName and expected purchase date from
    /// EnquiryDate. Each dependent list is rebound before its value is selected.
    /// </summary>
    protected void lnkselect_Click(object sender, EventArgs e)
    {
        LinkButton lnkredirect = (LinkButton)sender;
        int row = FunctionClassObj.StringToInt(lnkredirect.CommandArgument);

        // The enquiry id and status held here are written to PELTETO_ID and Enq_Status when the
        // form is saved.
        lblPELTETOId.Text = lnkredirect.ToolTip;
        lblPELTETOId.ToolTip = ((Label)GridView2.Rows[row].FindControl("EnquiryStatus")).Text;
        
        txtCustomerName.Text = ((Label)GridView2.Rows[row].FindControl("CustName")).Text;

        // Marks the customer as existing; ImgSave_Click writes this value to Type_Of_Enq.
        txtCustomerName.ToolTip = "Existing";
      
        FunctionClassObj.SelectValue(ref ddlCustomerState, ((Label)GridView2.Rows[row].FindControl("CustName")).ToolTip);
        FunctionClassObj.BindDropDown(ref ddlCustomerDistrict, "SELECT Dist.name,Dist.NAME FROM " + DataBase + ".Adm_MstRegions AS Dist JOIN (SELECT PKRegionID,Name FROM " + DataBase + ".Adm_MstRegions  WHERE TAG='S') AS ASM "
                                                                  +"ON Dist.StateID=asm.PKRegionID WHERE  ASm.name='" + ddlCustomerState.SelectedValue + "' AND Tag='D' ORDER BY 2");
        FunctionClassObj.SelectValue(ref ddlCustomerDistrict, ((Label)GridView2.Rows[row].FindControl("CustomerNo")).ToolTip);

        // Tehsils are rows of Adm_MstRegions whose DISTRICTID is the chosen district, so the
        // ToolTip value must match a region name.
        FunctionClassObj.BindDropDown(ref ddlCustomerTehsil, "select Adm_MstRegions.NAME,Adm_MstRegions.NAME from " + DataBase + ".Adm_MstRegions JOIN " +
                                                             @"(Select pkregionID,name from " + DataBase + @".Adm_MstRegions where Tag='D') as Distt ON Distt.pkregionID=Adm_MstRegions.DISTRICTID where Distt.Name ='" +
                                                             ddlCustomerDistrict.SelectedValue + "' order by 2");

        FunctionClassObj.SelectValue(ref ddlCustomerTehsil, ((Label)GridView2.Rows[row].FindControl("CustomerVillage")).ToolTip);
        // Villages come from the view rows whose TEHSILID is the Tag T region with the chosen
        // tehsil name.
        FunctionClassObj.BindDropDown(ref ddlCustomerVillage, @"SELECT VIEW_ADM_VILLAGEMASTER.VILLAGE,VIEW_ADM_VILLAGEMASTER.VILLAGE FROM (SELECT Name,PKRegionID FROM " + DataBase + @".Adm_MstRegions WHERE Tag='T')
                                                         as TEH JOIN " + DataBase + @".VIEW_ADM_VILLAGEMASTER  ON TEH.PKRegionID=VIEW_ADM_VILLAGEMASTER.TEHSILID where TEH.name='" +
                                                    ddlCustomerTehsil.SelectedValue + "' order by 2 ");

        FunctionClassObj.SelectValue(ref ddlCustomerVillage, ((Label)GridView2.Rows[row].FindControl("CVillage")).Text);


        TxtEnquiryDate.Text = ((Label)GridView2.Rows[row].FindControl("EnquiryDate")).Text;

        FunctionClassObj.SelectValue(ref ddlModelInterested, ((Label)GridView2.Rows[row].FindControl("InstrestedModel")).Text);
        FunctionClassObj.SelectValue(ref ddlModel, ((Label)GridView2.Rows[row].FindControl("MechNo")).ToolTip);
        FunctionClassObj.SelectValue(ref ddlYOM, ((Label)GridView2.Rows[row].FindControl("EnquiryStatus")).ToolTip);
        FunctionClassObj.SelectValue(ref ddlEnqType, ((Label)GridView2.Rows[row].FindControl("InstrestedModel")).ToolTip);
        FunctionClassObj.SelectValue(ref ddlManufacturers, ((Label)GridView2.Rows[row].FindControl("MechName")).ToolTip);
        // Models depend on the manufacturer chosen just above, so the list is rebound and the
        // model selected again after it.
        FunctionClassObj.BindDropDown(ref ddlModel, "select MM_ModelName,MM_ModelName from " + DataBase + ".ADM_MstMktModel JOIN (select ph_code,PH_Desc from " + DataBase + ".POLPOPUP " +
                                                                 "where POLPOPUP.PH_Tag='MK')as Manu ON ADM_MstMktModel.MM_FKMakeID=manu.PH_Code where Ph_Desc='" + ddlManufacturers.SelectedValue + "'");
        FunctionClassObj.SelectValue(ref ddlModel, ((Label)GridView2.Rows[row].FindControl("MechNo")).ToolTip);
        txtExpDatePur.Text = ((Label)GridView2.Rows[row].FindControl("EnquiryDate")).ToolTip;
    }
    #endregion


    /// <summary>
    /// Searches the selected mechanic's enquiries in two sources and shows them together in
    /// GridView3. The first source is enquiries tagged in Edr_EnquiryDetail under DataBase; the
    /// second is enquiries logged through this page in Process_89_Master. Each filter is written
    /// twice: strCondPELTETO uses the first source's columns and strCondECS the second's.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {

        // Stops when no mechanic is chosen, because both filters start from the mechanic's number.
        if (ddlMechNameNo.SelectedIndex <= 0)
        {
            lblSmsg.Text = "Plese select mech. Name in Add enquiry Tab !!";
            return;
        }
        string strCondPELTETO = "";
        string strCondECS = "";
        string[] temp = ddlMechNameNo.SelectedValue.Split(':');

        // Limits the first source to enquiries whose linked ADM_OtherUsers contact number is the
        // mechanic's. The second source matches PELTETOMechanic_Number instead.
        strCondPELTETO += @" AND ADM_OtherUsers.OU_ContactNo='" + temp[1].ToString() + "'";
        strCondECS += @" AND PELTETOMechanic_Number='" + temp[1].ToString() + "'";

        if (CustMobNo.Text != "")
        {
            strCondPELTETO += @" AND Edr_ProspectMst.PM_MobileNo='" + CustMobNo.Text.Replace("'", "''") + "'";
            strCondECS += @" AND Process_" + CustPid + "_Master.Phone_No='" + CustMobNo.Text.Replace("'", "''") + "'";
        }
        if (Custname.Text != "")
        {
            strCondPELTETO += @" AND PM_Name='" + Custname.Text.Replace("'", "''") + "'";
            strCondECS += @" AND Customer_Name='" + Custname.Text.Replace("'", "''") + "'";
        }
        if (refrenceId.Text != "")
        {
            // The reference id filters Master_Id in both sources. The first source reaches it
            // through its LEFT JOIN on inf_urn.
            strCondPELTETO += @" AND Process_"+CustPid+ "_Master.Master_Id=" + FunctionClassObj.StringToInt(refrenceId.Text);
            strCondECS += @" AND Process_" + CustPid + "_Master.Master_Id=" + FunctionClassObj.StringToInt(refrenceId.Text);
        }
        // Status is compared by list value against the numeric ED_FKEnqStatusID, and by item text
        // against Enq_STATUS. EnqStatus items must therefore pair value and text as in the CASE
        // below: 1 OPEN, 2 BOOKED, 3 LOST, 4 DROPPED, 5 DELIVERED.
        if (EnqStatus.SelectedIndex > 0)
        {
            strCondPELTETO += @" AND ED_FKEnqStatusID=" + EnqStatus.SelectedValue;
            strCondECS += @" AND Enq_STATUS='" + EnqStatus.SelectedItem.Text + "'";
        }
        // The date range filters ED_EnquiryDate in the first source but SAN_InsertDate in the
        // second.
        if (EnqDateFrom.Text != "")
        {
            strCondPELTETO += @" AND ED_EnquiryDate >='" + FunctionClassObj.DateToMDY(EnqDateFrom.Text) + "'";
            strCondECS += @" AND SAN_InsertDate >='" + FunctionClassObj.DateToMDY(EnqDateFrom.Text) + "'";
        }
        if (EnqDateTo.Text != "")
        {
            strCondPELTETO += @" AND ED_EnquiryDate <='" + FunctionClassObj.DateToMDY(EnqDateTo.Text) + "'";
            strCondECS += @" AND SAN_InsertDate <='" + FunctionClassObj.DateToMDY(EnqDateTo.Text) + "'";
        }

        // The tagging date is the later of ED_CreatedDate and SAN_InsertDate, and Ageing counts
        // days from it to today. For example, a row created 10 days ago and inserted 4 days ago
        // has Ageing 4. When no Process row joins, SAN_InsertDate is NULL, the comparison is
        // unknown, and ED_CreatedDate is used.
        string SqlPELTETOEnq = @"Select PM_Name CustomerName,PM_MobileNo CustomerNo,RTRIM(LTRIM(VILLAGE))+'('+RTRIM(LTRIM(TEHSILNAME)) +')'
                            CustomerVillage,'' CallStatus,CASE WHEN ED_FKEnqStatusID='1' THEN 'OPEN'  
            WHEN ED_FKEnqStatusID='2' THEN 'BOOKED'  
            WHEN ED_FKEnqStatusID='3' THEN 'LOST' 
            WHEN ED_FKEnqStatusID='4' THEN 'DROPPED'  
            WHEN ED_FKEnqStatusID='5' THEN 'DELIVERED' END EnquiryStatus,

            CONVERT(VARCHAR,ED_EnquiryDate,103) EnquiryDate, 
            CONVERT(VARCHAR,Case WHEN ED_CreatedDate<=SAN_InsertDate THEN SAN_InsertDate ELSE ED_CreatedDate END,103) EnquiryTaggingDate,
            DATEDIFF(DD,Case WHEN ED_CreatedDate<=SAN_InsertDate THEN SAN_InsertDate ELSE ED_CreatedDate END,GETDATE()) Ageing,
            CONVERT(VARCHAR,ED_UpdatedDate,103) LastUpdatedDate, Adm_MstDealer.FirmName DEALERNAME,Adm_MstDealer.VIPMobile DEALERNO,
            ADM_DealerEmployee.DE_FirstName+' '+ADM_DealerEmployee.DE_LastName DSENAME,ADM_DealerEmployee.DE_ContactNo DSENO FROM " + DataBase + @".Edr_EnquiryDetail 
                             
            JOIN "+ DataBase + @".Edr_ProspectMst ON Edr_EnquiryDetail.ED_FKProspectID=Edr_ProspectMst.PM_PKProspectID 
            JOIN " + DataBase + @".VIEW_ADM_VILLAGEMASTER ON VIEW_ADM_VILLAGEMASTER.villageID=Edr_ProspectMst.PM_FKVillageID
            JOIN " + DataBase + @".Adm_MstDealer ON Adm_MstDealer.PKDealerID=Edr_EnquiryDetail.ED_FKDealerID 
            JOIN " + DataBase + @".ADM_DealerEmployee ON ADM_DealerEmployee.DE_PKEmployeeID=Edr_EnquiryDetail.ED_FKDSPID
            LEFT JOIN Process_89_master ON process_89_master.master_id=Edr_EnquiryDetail.inf_urn
            LEFT JOIN "+ DataBase + @".ADM_OtherUsers ON Edr_EnquiryDetail.inf_inflid=ADM_OtherUsers.OU_PKUserID 
            WHERE 1=1" + strCondPELTETO;
        // CallStatus comes from each master row's newest log entry, the highest Log_id per
        // Master_Id. Some aliases here, such as PELTETOStatus and DESNO, have no counterpart in
        // the first query.
        string SqlECSEnq = @" SELECT  Customer_Name CustomerName,PRocess_89_master.Phone_No CustomerNo,Customer_Village+'('+ Customer_Tehsil +')' CustomerVillage,
                                CallStatus,'' PELTETOStatus,''EnquiryDate,CONVERT(VARCHAR,SAN_InsertDate,103)EnquiryTaggingDate,''LastUpdatedDate, NULL Ageing,'' DEALERNAME,''DEALERNO, '' DSENAME, '' DESNO FROM Process_89_Master  
                                LEFT JOIN (Select Max(Log_id)Max_log_id,Master_Id from process_89_log Group by master_id)Last_log ON Process_89_Master.Master_Id=last_log.master_id
                                LEFT JOIN Process_89_log ON Process_89_log.Log_Id=last_log.max_log_id
                                 WHERE 1=1" + strCondECS+"Order by CustomerNo,EnquiryDate desc";
        // Merge appends the second result's rows by column name and adds columns the first table
        // lacks, leaving nulls in them for the other source's rows. The combined table is then
        // passed to SortDataTable keyed on CustomerNo.
        dtTemp = FunctionClassObj.GetData(SqlPELTETOEnq);
        dtTemp.Merge(FunctionClassObj.GetData(SqlECSEnq));
        dtTemp = FunctionClassObj.SortDataTable(dtTemp, "CustomerNo");
        dtTemp.AcceptChanges();
        GridView3.DataSource = dtTemp;
        GridView3.DataBind();

        if (dtTemp.Rows.Count <= 0)
        {
            lblSmsg.Text = "No Record Found !!";
        }
        else
        {
            lblSmsg.Text = "";
        }
    }
    #endregion
    #region Redeem Points Tab


    #region State and District & Mech Selection Changed

    /// <summary>
    /// Copies the mechanic's state onto the customer state and refills both district lists, so a
    /// new enquiry defaults to the mechanic's area. The mechanic list is refilled only when a
    /// district is picked.
    /// </summary>
    protected void ddlMechState_SelectedIndexChanged(object sender, EventArgs e)
    {

        FunctionClassObj.BindDropDown(ref ddlMechDistrict, @"SELECT Dist.name,Dist.NAME FROM " + DataBase + @".Adm_MstRegions AS Dist JOIN (SELECT PKRegionID,Name FROM " + DataBase + @".Adm_MstRegions  WHERE TAG='S') AS ASM
                                                   ON Dist.StateID=asm.PKRegionID WHERE  ASm.name='" + ddlMechState.SelectedValue + "' AND Tag='D' ORDER BY 2");
        FunctionClassObj.SelectValue(ref ddlCustomerState, ddlMechState.SelectedValue);
        FunctionClassObj.BindDropDown(ref ddlCustomerDistrict, @"SELECT Dist.name,Dist.NAME FROM " + DataBase + @".Adm_MstRegions AS Dist JOIN (SELECT PKRegionID,Name FROM " + DataBase + @".Adm_MstRegions  WHERE TAG='S') AS ASM
                                                   ON Dist.StateID=asm.PKRegionID WHERE  ASm.name='" + ddlCustomerState.SelectedValue + "' AND Tag='D' ORDER BY 2");
        lblRpState.Text=lblPTState.Text = mechState.Text = ddlMechState.SelectedValue;

    }
    protected void ddlMechDistrict_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Mechanic items keep the name:number shape that every later split on ':' depends on.
        FunctionClassObj.BindDropDown(ref  ddlMechNameNo, @"SELECT OU_FirstName+':'+OU_ContactNo,OU_FirstName+':'+OU_ContactNo  FROM " + DataBase + @".ADM_OtherUsers MECH JOIN "
           + DataBase + @".Adm_MstRegions 
               REG ON MECH.OU_FKDisstID=REG.PKRegionID  where REG.Name='" + ddlMechDistrict.SelectedValue + @"' and tag='D' and  OU_UserOccupationID = 8 order by 2");
        // Copies the mechanic's district onto the customer district. Customer tehsils are not
        // refilled until the customer district changes or a mechanic is picked.
        FunctionClassObj.SelectValue(ref ddlCustomerDistrict, ddlMechDistrict.SelectedValue);
        lblPTCity.Text = lblRpCity.Text = mechDist.Text = ddlMechDistrict.SelectedValue;
    }
    #endregion

    #region Auto Pop Up After Mobile No
    /// <summary>
    /// Looks up a typed customer number. The guards are: at least 10 characters, plus mechanic
    /// state, district and name all chosen. A number with an unlinked enquiry from the last 60 days
    /// stops here. Otherwise the number's prior tagged enquiries are fetched. A single selectable
    /// row fills the form directly; any other result opens the popup grid through the client
    /// function fadeInMsg.
    /// </summary>
    protected void txtCustomerNumber_TextChanged(object sender, EventArgs e)
    {

        // Only length is checked here, so longer text passes; the format checks run in SaveCheck
        // when saving.
        if (txtCustomerNumber.Text.Length < 10)
        {
            lblMsg.Text = "Phone No should be 10 digits !!";
            txtCustomerNumber.Focus();
            return;
        }

        if (ddlMechState.SelectedIndex <= 0)
        {
            lblMsg.Text = "Select Mechanics State !!";
            ddlMechState.Focus();
            return;
        }

        if (ddlMechDistrict.SelectedIndex <= 0)
        {
            lblMsg.Text = "Select Mechanics District !!";
            // Each of the three mechanic guards puts focus on the state list.
            ddlMechState.Focus();
            return;
        }

        if (ddlMechNameNo.SelectedIndex <= 0)
        {
            lblMsg.Text = "Select Mechanics Name !!";
            ddlMechState.Focus();
            return;
        }


        // Unlike SaveCheck, this counts only rows with an empty or NULL PELTETO_ID and measures
        // age from Enquiry_Date. A number already linked to a tagged enquiry can therefore reach
        // the lookup.
        if (FunctionClassObj.ExecuteScalar("SELECT Count(*) FROM Process_" + CustPid + "_Master WHERE Phone_No='" + txtCustomerNumber.Text.Replace("'", "''") + "' AND (PELTETO_ID IS NULL OR  PELTETO_ID='') AND DATEDIFF(DD,Enquiry_Date,GETDATE())<60") > 0)
        {
            lblMsg.Text = "Enquiry already exixts!";
            txtCustomerNumber.Focus();
            return;
        }




        // SelectStatus is 1 only for an OPEN enquiry (status 1) with no mechanic first name
        // attached. The interested model is the highest EO_FKRefID tagged IME per enquiry, limited
        // to make 11. The exchange make and model come from Edr_ExchangeDetail. Rows are ordered
        // newest first by ED_CreatedDate.
        string SqlPELTETOEnq = @"SELECT CONVERT(VARCHAR,ED_UpdatedDate,103)ED_UpdatedDate,CASE WHEN (ADM_OtherUsers.OU_FirstName ='' OR  ADM_OtherUsers.OU_FirstName IS NULL) AND ED_FKEnqStatusID='1' THEN Convert(bit,1) ELSE Convert(bit,0) END SelectStatus,
        PM_Name CustomerName,PM_MobileNo CustomerNo,VIEW_ADM_VILLAGEMASTER.StateNAME CustomerState, VIEW_ADM_VILLAGEMASTER.DISTRICT CustomerDistrict, VIEW_ADM_VILLAGEMASTER.TEHSILNAME CustomerTehsil,VIEW_ADM_VILLAGEMASTER.Village CVillage,           
            VIEW_ADM_VILLAGEMASTER.Village+'-'+VIEW_ADM_VILLAGEMASTER.TEHSILNAME  CustomerVillage, 
            CASE WHEN ED_BuyerType='1' THEN 'New' WHEN ED_BuyerType='2' THEN 'Exchange' WHEN ED_BuyerType='3' THEN 'Additional' END EnquiryType,ADM_MstMktModel.MM_ModelName InstrestedModel,
            PH_Desc Manufacturer,EXchangeModel.MM_ModelName Model,Edr_ExchangeDetail.EX_FKModelID,EX_YOM YOM,CONVERT(VARCHAR,ED_ExpPurchaseDate,103) ExpPurchaseDate, 
            CONVERT(VARCHAR,ED_EnquiryDate,103) EnquiryDate,ADM_OtherUsers.OU_FirstName MechName,ADM_OtherUsers.OU_ContactNo MechNo,CallStatus,ED_PKEnquiryID PELTETOEnquiryID, 
            CASE WHEN ED_FKEnqStatusID='1' THEN 'OPEN'  WHEN ED_FKEnqStatusID='2' THEN 'BOOKED'  WHEN ED_FKEnqStatusID='3' THEN 'LOST' 
            WHEN ED_FKEnqStatusID='4' THEN 'DROPPED'  WHEN ED_FKEnqStatusID='5' THEN 'DELIVERED' END EnquiryStatus FROM " + DataBase + @".Edr_ProspectMst 
            JOIN  (Select PM_PKProspectID from " + DataBase + @".Edr_ProspectMst where Edr_ProspectMst.PM_MobileNo='" + txtCustomerNumber.Text.Trim().Replace("'", "''") + @"')
            CustomerDetails ON CustomerDetails.PM_PKProspectID=Edr_ProspectMst.PM_PKProspectID
            JOIN " + DataBase + @".Edr_EnquiryDetail ON Edr_EnquiryDetail.ED_FKProspectID=Edr_ProspectMst.PM_PKProspectID
            JOIN " + DataBase + @".VIEW_ADM_VILLAGEMASTER ON VIEW_ADM_VILLAGEMASTER.villageID=Edr_ProspectMst.PM_FKVillageID
            LEFT JOIN " + DataBase + @".ADM_OtherUsers ON Edr_EnquiryDetail.inf_inflid=ADM_OtherUsers.OU_PKUserID 
            LEFT JOIN Process_" + CustPid + @"_Master ON process_" + CustPid + @"_master.master_id=Edr_EnquiryDetail.quaneno_id
            LEFT JOIN (Select Max(Log_id) max_log_id,master_id from process_" + CustPid + @"_log Group by master_id) last_log ON Process_" + CustPid + @"_Master.Master_Id=last_log.master_id
            LEFT JOIN Process_" + CustPid + @"_log ON Process_" + CustPid + @"_log .Log_Id=last_log.max_log_id
            LEFT JOIN (Select MAX(EO_FKRefID)MAX_Other_ID,EO_FKEnquiryID from " + DataBase + @".edr_otherdetail where eo_refTag='IME' Group by EO_FKEnquiryID)max_Interested_Model                    
            ON max_Interested_Model.EO_FKEnquiryID=Edr_EnquiryDetail.ED_PKEnquiryID
            LEFT JOIN (select MM_PKModelID,MM_ModelName from " + DataBase + @".ADM_MstMktModel where mm_FKMakeID =11)ADM_MstMktModel ON ADM_MstMktModel.MM_PKModelID=max_Interested_Model.MAX_Other_ID
            LEFT JOIN " + DataBase + @".Edr_ExchangeDetail ON Edr_ExchangeDetail.EX_FKEnquiryID=Edr_EnquiryDetail.ED_PKEnquiryID 
            LEFT JOIN (select ph_code,PH_Desc from " + DataBase + @".POLPOPUP  where POLPOPUP.PH_Tag='MK')Manu ON Manu.PH_Code=Edr_ExchangeDetail.Ex_FKMakeID 
            LEFT JOIN " + DataBase + @".ADM_MstMktModel EXchangeModel ON EXchangeModel.MM_PKModelID=Edr_ExchangeDetail.EX_FKModelID 

            WHERE ED_FKEnqStatusID IN ('1','2','3','4','5') and Edr_ProspectMst.PM_MobileNo='" + txtCustomerNumber.Text.Trim().Replace("'", "''") + "' ORDER BY ED_CreatedDate DESC";

        dtTemp = FunctionClassObj.GetData(SqlPELTETOEnq);

        // Auto-fill needs exactly one row that is also selectable. A single row with SelectStatus
        // 0 goes to the popup, where lnkselect_Click can still copy it.
        if (dtTemp.Rows.Count == 1)
        {
            if (Convert.ToBoolean(dtTemp.Rows[0]["SelectStatus"]))
            {
                lblPELTETOId.Text = dtTemp.Rows[0]["PELTETOEnquiryID"].ToString();
                lblPELTETOId.ToolTip = dtTemp.Rows[0]["EnquiryStatus"].ToString();

                txtCustomerName.Text = dtTemp.Rows[0]["CustomerName"].ToString();

                txtCustomerName.ToolTip = "Existing";
                FunctionClassObj.SelectValue(ref ddlCustomerState, dtTemp.Rows[0]["CustomerState"].ToString());
                // Follows the same cascade as lnkselect_Click but reads the fetched row's columns
                // instead of grid labels.
                FunctionClassObj.BindDropDown(ref ddlCustomerDistrict, "SELECT Dist.name,Dist.NAME FROM " + DataBase + ".Adm_MstRegions AS Dist JOIN (SELECT PKRegionID,Name FROM " + DataBase + ".Adm_MstRegions  WHERE TAG='S') AS ASM "
                                                                          + "ON Dist.StateID=asm.PKRegionID WHERE  ASm.name='" + ddlCustomerState.SelectedValue + "' AND Tag='D' ORDER BY 2");
                FunctionClassObj.SelectValue(ref ddlCustomerDistrict, dtTemp.Rows[0]["CustomerDistrict"].ToString());

                FunctionClassObj.BindDropDown(ref ddlCustomerTehsil, "select Adm_MstRegions.NAME,Adm_MstRegions.NAME from " + DataBase + ".Adm_MstRegions JOIN " +
                                                                     @"(Select pkregionID,name from " + DataBase + @".Adm_MstRegions where Tag='D') as Distt ON Distt.pkregionID=Adm_MstRegions.DISTRICTID where Distt.Name ='" +
                                                                     ddlCustomerDistrict.SelectedValue + "' order by 2");
                FunctionClassObj.SelectValue(ref ddlCustomerTehsil, dtTemp.Rows[0]["CustomerTehsil"].ToString());


                FunctionClassObj.BindDropDown(ref ddlCustomerVillage, @"SELECT VIEW_ADM_VILLAGEMASTER.VILLAGE,VIEW_ADM_VILLAGEMASTER.VILLAGE FROM (SELECT Name,PKRegionID FROM " + DataBase + @".Adm_MstRegions WHERE Tag='T')
                                                         as TEH JOIN " + DataBase + @".VIEW_ADM_VILLAGEMASTER  ON TEH.PKRegionID=VIEW_ADM_VILLAGEMASTER.TEHSILID where TEH.name='" +
                                                                    ddlCustomerTehsil.SelectedValue + "' order by 2 ");

                FunctionClassObj.SelectValue(ref ddlCustomerVillage, dtTemp.Rows[0]["CVillage"].ToString());


                TxtEnquiryDate.Text = dtTemp.Rows[0]["EnquiryDate"].ToString();

                FunctionClassObj.SelectValue(ref ddlModelInterested, dtTemp.Rows[0]["InstrestedModel"].ToString());
                FunctionClassObj.SelectValue(ref ddlModel, dtTemp.Rows[0]["Model"].ToString());
                FunctionClassObj.SelectValue(ref ddlYOM, dtTemp.Rows[0]["YOM"].ToString());
                FunctionClassObj.SelectValue(ref ddlEnqType, dtTemp.Rows[0]["EnquiryType"].ToString());
                FunctionClassObj.SelectValue(ref ddlManufacturers, dtTemp.Rows[0]["Manufacturer"].ToString());
                // The model is selected once before this rebinding and again after it, because the
                // rebinding replaces the items.
                FunctionClassObj.BindDropDown(ref ddlModel, "select MM_ModelName,MM_ModelName from " + DataBase + ".ADM_MstMktModel JOIN (select ph_code,PH_Desc from " + DataBase + ".POLPOPUP " +
                                                                     "where POLPOPUP.PH_Tag='MK')as Manu ON ADM_MstMktModel.MM_FKMakeID=manu.PH_Code where Ph_Desc='" + ddlManufacturers.SelectedValue + "'");

                FunctionClassObj.SelectValue(ref ddlModel, dtTemp.Rows[0]["Model"].ToString());
                txtExpDatePur.Text = dtTemp.Rows[0]["ExpPurchaseDate"].ToString();
            }
            else
            {
                GridView2.DataSource = dtTemp;
                GridView2.DataBind();
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "script", "fadeInMsg()", true);
            }
        }

        else if (dtTemp.Rows.Count > 1)
        {
            GridView2.DataSource = dtTemp;
            GridView2.DataBind();
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "script", "fadeInMsg()", true);
        }
        // An empty result still binds GridView2, which clears rows left from an earlier lookup,
        // and shows the popup with a no-record message.
        if (dtTemp.Rows.Count <= 0)
        {
            GridView2.DataSource = dtTemp;
            GridView2.DataBind();
            lblDisMsg.InnerText = @"No Record Found !!";
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "script", "fadeInMsg()", true);
        }


    }


    #endregion

    protected void ddlCustomerDistrict_SelectedIndexChanged(object sender, EventArgs e)
    {

        // Fills tehsils from Adm_MstRegions rows whose DISTRICTID is the chosen district, the same
        // source the prefill paths use.
        FunctionClassObj.BindDropDown(ref ddlCustomerTehsil, "select Adm_MstRegions.NAME,Adm_MstRegions.NAME from " + DataBase + ".Adm_MstRegions JOIN " +
                                                                     @"(Select pkregionID,name from " + DataBase + @".Adm_MstRegions where Tag='D') as Distt ON Distt.pkregionID=Adm_MstRegions.DISTRICTID where Distt.Name ='" +
                                                                     ddlCustomerDistrict.SelectedValue + "' order by 2");


    }

    /// <summary>
    /// After SaveCheckRed passes, writes one row per product to the RedeemProcess master table with
    /// Trn_Code "Redeem", an empty Enq_ID and the row's Redeem_Points. Product and ProductId keep
    /// only the text before the first '#'. For example, "Name#CODE#50" in the name box stores
    /// "Name", and "CODE#Name#50" in the code box stores "CODE".
    /// </summary>
    protected void btnRedeem_Click(object sender, EventArgs e)
    {
        if (SaveCheckRed())
        {
            dtTemp = (DataTable)ViewState["Redeem_Point"];
            string[] temp = ddlMechNameNo.SelectedValue.Split(':');
            string[] temp1, temp2;
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                temp1 = dtTemp.Rows[i]["Product_name"].ToString().Split('#');
                temp2 = dtTemp.Rows[i]["Product_Code"].ToString().Split('#');
                FunctionClassObj.ExecuteCommand("INSERT INTO Process_" + RedeemProcess + "_Master (Phone_No,Branch_Id,SAN_InsertDate,SAN_FileName,Mechanic_Id,Trn_Code,Product,Enq_ID,Points_Redeemed,ProductId) " +
                   "VALUES('" + temp[1] + "',0,GETDATE(),'Redeem File','" + lblMechanicId.Text + "','Redeem','" + temp1[0].Replace("'", "''") + "','',"+ FunctionClassObj.StringToInt(dtTemp.Rows[i]["Redeem_Points"].ToString()) + ",'"+ temp2[0].Replace("'", "''") + "')");
            }
            // Must be cleared before AddBlankRecord, which builds a fresh one-row template only
            // when this entry is null.
            ViewState["Redeem_Point"] = null;
            // Recomputing from the stored rows also resets lblpointAvailable.ToolTip to the new
            // balance, discarding the running deductions.
            PointsUpdate();
            AddBlankRecord();
            lblMsgRed.ForeColor = System.Drawing.Color.Green;
            lblMsgRed.Text = "Points redeemed Sucessfully !!";
            gvAddProducts.Visible = false;
            ViewState["Redeem_Point"] = null;
        }


    }

    #region help Method

    /// <summary>
    /// Reuses the redeem table already in view state when there is one. Otherwise it builds a
    /// one-row template from a constant SELECT, giving the columns Product_Code, Product_Name,
    /// Redeem_Points and Points_After_Redemption. Binding that row gives gvAddProducts its first
    /// editable line.
    /// </summary>
    private void AddBlankRecord()
    {
        dtTemp = (DataTable)ViewState["Redeem_Point"];
        if (dtTemp == null)
        {
            dtTemp = FunctionClassObj.GetData("SELECT '' Product_Code,'' Product_Name,NULL Redeem_Points,'' Points_After_Redemption");
        }
        ViewState["Redeem_Point"] = dtTemp;
        gvAddProducts.DataSource = dtTemp;
        gvAddProducts.DataBind();
        lblMsgRed.Text = "";
    }

    /// <summary>
    /// Validates the redeem grid after copying its text boxes into the table. Each row needs a
    /// product name and code whose parts before '#' match one ProductMaster row together. The first
    /// failing row is reported with a 1-based number.
    /// </summary>
    private bool SaveCheckRed()
    {

        if (ddlMechNameNo.SelectedIndex <= 0)
        {
            lblMsgRed.Text = "Please select Mechanic !!";
            return false;
        }

        dtTemp = (DataTable)ViewState["Redeem_Point"];
        UpdateDtWithGridView(gvAddProducts, dtTemp);

        // An untouched template row passes this count and then fails the product name check.
        if (dtTemp.Rows.Count <= 0)
        {
            lblMsgRed.Text = "Please add atleast one Product !!";
            return false;
        }

        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {

            string[] temp1, temp2;
            temp1 = dtTemp.Rows[i]["Product_name"].ToString().Split('#');
            temp2 = dtTemp.Rows[i]["Product_Code"].ToString().Split('#');
            if (dtTemp.Rows[i]["Product_name"].ToString() == "")
            {
                lblMsgRed.Text = "Please add Product name at row no :" + (i + 1) + "!!";
                return false;
            }
            if (dtTemp.Rows[i]["Product_code"].ToString() == "")
            {
                lblMsgRed.Text = "Please add Product code at row no :" + (i + 1) + "!!";
                return false;
            }


            // The name and code must belong to the same ProductMaster row; a valid code paired
            // with another product's name fails.
            if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM ProductMaster Where Product_Name='" + temp1[0].Replace("'", "''") + "' AND Product_Code='" + temp2[0].Replace("'", "''") + "'") <= 0)
            {
                lblMsgRed.Text = "either Product code or Product Name not found in data base at row no :" + (i + 1) + "!!";
                return false;
            }
        }
        // Compares against lblpointAvailable.Text, the balance last loaded by PointsUpdate, not
        // the running ToolTip. For example, rows of 40 and 30 against 60 available sum to 70 and
        // fail, while a total of exactly 60 passes. Null Redeem_Points are skipped by SUM.
        if (FunctionClassObj.StringToInt((dtTemp.Compute("SUM(Redeem_Points)", "")).ToString()) > FunctionClassObj.StringToInt(lblpointAvailable.Text))
        {
            lblMsgRed.Text = "Total redeemed points are greater than available points !!";
            return false;
        }

        return true;
    }

    /// <summary>
    /// Recomputes the mechanic's points from the RedeemProcess master table. Opening_Balance sums
    /// Point_Earned for rows tagged in an earlier month or year. TOTAL_Earned and TOTALRedeemed sum
    /// every matching row, and PointsAvailable is their difference; for example, 500 earned and 120
    /// redeemed give 380. lblMechanicId is spliced in unquoted, so it must hold a number.
    /// </summary>
    private void PointsUpdate()
    {
        // Redeemed rows are inserted with Enq_ID '', which is not NULL, so this filter keeps them
        // and their Points_Redeemed lower the balance.
        dtTemp = FunctionClassObj.GetData(@"SELECT

        ISNULL(SUM (CASE WHEN MONTH(enq_tagging_date)!=MONTH(GETDATE()) OR YEAR(enq_tagging_date)!=YEAR(GETDATE())  
        THEN POint_Earned ELSE 0 END),0) Opening_Balance,
        ISNULL(SUM(CONVERT(INT,Point_Earned)),0) TOTAL_Earned,
        ISNULL(SUM(CONVERT(INT,Points_Redeemed)),0) TOTALRedeemed,
        ISNULL(SUM(CONVERT(INT,Point_Earned)),0)-ISNULL(SUM(CONVERT(INT,Points_Redeemed)),0) PointsAvailable
        FROM process_" + RedeemProcess + "_master WHERE (enq_id is not null or enq_id!='') AND MEchanic_ID=" + lblMechanicId.Text + "");

        if (dtTemp.Rows.Count > 0)
        {
            lblopBal.Text = dtTemp.Rows[0]["Opening_Balance"].ToString();
            // The balance is written to three places. The ToolTip is the running figure the
            // product handlers draw down, and the Text is the figure SaveCheckRed compares
            // against.
            lblpointAvailable.ToolTip = lblpointAvailable.Text = lbltotalAvailable.Text = dtTemp.Rows[0]["PointsAvailable"].ToString();
            lblEarnedTm.Text = dtTemp.Rows[0]["TOTAL_Earned"].ToString();
            lblRedeemedTM.Text = dtTemp.Rows[0]["TOTALRedeemed"].ToString();
        }

    }

    #endregion


    #region Add Remove Record in Product Details

    /// <summary>
    /// Adds an empty product row. Grid text is copied into the table first; otherwise values typed
    /// but not yet stored would be lost when the grid is rebound. The new row holds DBNull in every
    /// column.
    /// </summary>
    protected void LinkButtonAddProcessBreak_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)ViewState["Redeem_Point"];

        if (dtTemp == null)
        {
            dtTemp = FunctionClassObj.GetData("SELECT '' Product_Code,'' Product_Name,NULL Redeem_Points,'' Points_After_Redemption");
        }


        UpdateDtWithGridView(gvAddProducts, dtTemp);
        DataRow dr = dtTemp.NewRow();
        dtTemp.Rows.Add(dr);
        ViewState["Redeem_Point"] = dtTemp;
        gvAddProducts.DataSource = dtTemp;
        gvAddProducts.DataBind();
        lblMsgRed.Text = "";
        gvAddProducts.Visible = true;

    }



    #endregion

    #region Add REmove Record in Redeem Point List

    protected void gvRedeemPoints_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        switch (e.Row.RowType)
        {

            case DataControlRowType.DataRow:
                break;

        }

    }


    #endregion

    #region Redeem Button Click

    /// <summary>
    /// Lists the mechanic's earned and redeemed rows newest first, with Sr_No numbered in that
    /// order. The From and To dates get 00:00 and 23:59 appended so each bound covers its whole
    /// day. lblMechanicId is spliced unquoted, so a mechanic must have been resolved first.
    /// </summary>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {

        string strCondPELTETO = "";
        if (From_Date.Text != "")
        {
            strCondPELTETO += @" AND Process_"+RedeemProcess+"_Master.San_insertdate>='"+FunctionClassObj.DateToMDY(From_Date.Text)+@" 00:00'";
        }
        if (To_Date.Text != "")
        {
            strCondPELTETO += @" AND Process_" + RedeemProcess + "_Master.San_insertdate<='" + FunctionClassObj.DateToMDY(To_Date.Text) +@" 23:59'";
        }
        gvRedeemedPoints.DataSource = FunctionClassObj.GetData(@"SELECT Row_Number() OVER (ORDER BY San_insertDate Desc) Sr_No,Process_"+RedeemProcess+@"_Master.Phone_No,CONVERT(VARCHAR,Process_"+RedeemProcess+@"_Master.SAN_InsertDate,103) SAN_InsertDate,
            Point_Earned,Points_Redeemed,
            Customer_Name,Village+'('+Tehsil+')' Customer_Village,CONVERT(VARCHAR,Enq_tagging_date,103)Enq_tagging_date,enquiry_status,Product FROM 
            Process_" + RedeemProcess + @"_Master WHERE 1=1 " + strCondPELTETO + @" AND (enq_id IS not  NULL OR enq_id !='') AND Process_" + RedeemProcess + @"_Master.MEchanic_ID =" + lblMechanicId.Text + " ORDER BY San_insertDate DESC");
        gvRedeemedPoints.DataBind();
    }
    #endregion

    #endregion



    #region AutoComplete

    /// <summary>
    /// Static page method that supplies product code suggestions. It returns at most 10 strings
    /// shaped Code#Name#Points, and the TextChanged handlers split them on '#'. A prefix under 4
    /// characters matches the start of the code or name, for example "AB1" becomes LIKE 'AB1%'.
    /// Longer prefixes match anywhere, so "AB12" becomes LIKE '%AB12%'.
    /// </summary>
    [WebMethod]
    public static string[] GetCompletionList(string prefixText, int count, string contextKey)
    {
        FunciotnClass obj = new FunciotnClass();
        MyDataPage mydat = new MyDataPage();
        DataTable dt;
        if (prefixText.Length < 4)
            dt = obj.GetData("select top 10 Product_Code + '#' + Product_Name + '#'+POINTS Product_Code from productmaster WHERE Product_Code LIKE '" + prefixText.Replace("'", "''") + "%' OR  Product_Name LIKE '" + prefixText.Replace("'", "''") + "%'   ORDER BY Product_Code");
        else

            dt = obj.GetData("select top 10 Product_Code+ '#' + Product_Name + '#'+POINTS Product_Code from productmaster WHERE Product_Code LIKE '%" + prefixText.Replace("'", "''") + "%' OR Product_Name LIKE '%" + prefixText.Replace("'", "''") + "%' ORDER BY Product_Code");

        string[] items = new string[dt.Rows.Count];

        for (int i = 0; i < dt.Rows.Count; i++)
        {
            items[i] = dt.Rows[i]["Product_Code"].ToString();
        }
        return items;
    }
    [WebMethod]
    public static string[] GetCompletionListProduct(string prefixText, int count, string contextKey)
    {
        FunciotnClass obj = new FunciotnClass();
        MyDataPage mydat = new MyDataPage();
        DataTable dt;
        if (prefixText.Length < 4)
            dt = obj.GetData("select top 10 Product_Name+ '#' + Product_Code + '#'+POINTS Product_Name from productmaster WHERE Product_Name LIKE '" + prefixText.Replace("'", "''") + "%'  OR Product_Code LIKE '" + prefixText.Replace("'", "''") + "%' ORDER BY Product_Name");
        else
            dt = obj.GetData("select top 10 Product_Name+ '#' + Product_Code + '#'+POINTS Product_Name from productmaster WHERE  Product_Name LIKE '%" + prefixText.Replace("'", "''") + "%' OR Product_Code LIKE '%" + prefixText.Replace("'", "''") + "%' ORDER BY Product_Name");

        string[] items = new string[dt.Rows.Count];

        for (int i = 0; i < dt.Rows.Count; i++)
        {
            items[i] = dt.Rows[i]["Product_Name"].ToString();
        }
        return items;
    }


    /// <summary>
    /// Fills a product row from the code typed or picked, looking up the trimmed text before '#'.
    /// The sender's ToolTip holds its grid row index. On acceptance it fills the name, points and
    /// remaining balance, and deducts the points from lblpointAvailable.ToolTip so each later row
    /// sees what is left.
    /// </summary>
    protected void Product_Code_TextChanged(object sender, EventArgs e)
    {
        TextBox txt=(TextBox)sender;
        string[] temp = txt.Text.Split('#');
        DataTable dtProduct = FunctionClassObj.GetData("SELECT * FROM ProductMaster where Product_Code='" + temp[0].Trim().Replace("'", "''") + "'");
        if (dtProduct.Rows.Count > 0)
        {
            // Acceptance needs the running balance to be strictly greater than the product's
            // points. For example, with a balance of 100, a product of 100 points is refused,
            // while one of 99 is accepted and leaves 1.
            if (FunctionClassObj.StringToInt(lblpointAvailable.ToolTip) > FunctionClassObj.StringToInt(dtProduct.Rows[0]["Points"].ToString()))
            {
                ((TextBox)gvAddProducts.Rows[FunctionClassObj.StringToInt(txt.ToolTip)].FindControl("Product_Name")).Text = dtProduct.Rows[0]["Product_Name"].ToString();
                ((TextBox)gvAddProducts.Rows[FunctionClassObj.StringToInt(txt.ToolTip)].FindControl("Redeem_Points")).Text = dtProduct.Rows[0]["points"].ToString();
                TextBox Points_After_Redemption = ((TextBox)gvAddProducts.Rows[FunctionClassObj.StringToInt(txt.ToolTip)].FindControl("Points_After_Redemption"));
                Points_After_Redemption.Text = (FunctionClassObj.StringToInt(lblpointAvailable.ToolTip) - FunctionClassObj.StringToInt(dtProduct.Rows[0]["Points"].ToString())).ToString();
                // Each accepted change deducts again. The only code shown that adds points back is
                // gvAddProducts_RowDeleting.
                lblpointAvailable.ToolTip = (FunctionClassObj.StringToInt(lblpointAvailable.ToolTip) - FunctionClassObj.StringToInt(dtProduct.Rows[0]["Points"].ToString())).ToString();
                lblMsgRed.Text = "";
            }
            else
            {
                lblMsgRed.Text = "You cant not buy this product because Avaliable points (" + lblpointAvailable.ToolTip + ") are less than Product points(" + dtProduct.Rows[0]["Points"].ToString()+") !! ";
            }
        }
        else
        {
            lblMsgRed.Text = "Product not found !!";
        }

    }
    /// <summary>
    /// Mirror of Product_Code_TextChanged keyed on the product name; it fills the code box instead
    /// of the name box.
    /// </summary>
    protected void Product_Name_TextChanged(object sender, EventArgs e)
    {
        TextBox txt = (TextBox)sender;
        string[] temp = txt.Text.Split('#');
        DataTable dtProduct = FunctionClassObj.GetData("SELECT * FROM ProductMaster where Product_name='" + temp[0].Trim().Replace("'", "''") + "'");
        if (dtProduct.Rows.Count > 0)
        {
            if (FunctionClassObj.StringToInt(lblpointAvailable.ToolTip) > FunctionClassObj.StringToInt(dtProduct.Rows[0]["Points"].ToString()))
            {
                {
                    ((TextBox)gvAddProducts.Rows[FunctionClassObj.StringToInt(txt.ToolTip)].FindControl("Product_Code")).Text = dtProduct.Rows[0]["Product_Code"].ToString();
                    ((TextBox)gvAddProducts.Rows[FunctionClassObj.StringToInt(txt.ToolTip)].FindControl("Redeem_Points")).Text = dtProduct.Rows[0]["points"].ToString();
                    TextBox Points_After_Redemption = ((TextBox)gvAddProducts.Rows[FunctionClassObj.StringToInt(txt.ToolTip)].FindControl("Points_After_Redemption"));
                    Points_After_Redemption.Text = (FunctionClassObj.StringToInt(lblpointAvailable.ToolTip) - FunctionClassObj.StringToInt(dtProduct.Rows[0]["Points"].ToString())).ToString();
                    lblpointAvailable.ToolTip = (FunctionClassObj.StringToInt(lblpointAvailable.ToolTip) - FunctionClassObj.StringToInt(dtProduct.Rows[0]["Points"].ToString())).ToString();
                    lblMsgRed.Text = "";
                }
            }
            else
            {
                lblMsgRed.Text = "You cant not buy this product because Avaliable points (" + lblpointAvailable.ToolTip + ") are less than Product points(" + dtProduct.Rows[0]["Points"].ToString() + ") !! ";
            }
        }
        else
        {
            lblMsgRed.Text = "Product not found !!";
        }

    }

    /// <summary>
    /// Returns the row's Redeem_Points to the running ToolTip balance before removing the row; for
    /// example, a balance of 30 and a deleted row of 70 gives 100. Grid text is copied into the
    /// table first so edits in the other rows survive the rebind.
    /// </summary>
    protected void gvAddProducts_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {

        dtTemp = (DataTable)ViewState["Redeem_Point"];
        UpdateDtWithGridView(gvAddProducts, dtTemp);
        lblpointAvailable.ToolTip = (FunctionClassObj.StringToInt(lblpointAvailable.ToolTip) + FunctionClassObj.StringToInt(dtTemp.Rows[e.RowIndex]["Redeem_Points"].ToString())) + "";
        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();
        ViewState["Redeem_Point"] = dtTemp;
        gvAddProducts.DataSource = dtTemp;
        gvAddProducts.DataBind();
        lblMsgRed.Text = "";

    }

    /// <summary>
    /// Inserts an empty row at the clicked row's index, shifting that row and every row after it
    /// down by one. The grid is not put into edit mode here, and grid text is copied into the table
    /// first as in the other row handlers.
    /// </summary>
    protected void gvAddProducts_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtTemp = (DataTable)ViewState["Redeem_Point"];
        UpdateDtWithGridView(gvAddProducts, dtTemp);
        DataRow dr = dtTemp.NewRow();
        dtTemp.Rows.InsertAt(dr, e.NewEditIndex);
        dtTemp.AcceptChanges();
        ViewState["Redeem_Point"] = dtTemp;
        gvAddProducts.DataSource = dtTemp;
        gvAddProducts.DataBind();
        lblMsgRed.Text = "";
    }
    #endregion

}
