/*
 * ASP.NET Web Forms page for one mechanic at a time. The operator narrows state, district and
 * volunteer type to pick a mechanic, and can then record customer enquiries tagged to that
 * mechanic, search enquiries across the EDMS enquiry tables and the local Process master, and
 * redeem the mechanic's points for catalogue products. Many handlers split ddlMechNameNo's
 * "name:contact" value, and lblMechanicId carries the mechanic's user id into the points queries.
 * Between postbacks, ViewState["Redeem_Point"] holds the product rows being redeemed, and
 * lblpointAvailable.ToolTip holds a running balance. A mechanic must be chosen before saving,
 * searching or redeeming, because those paths read the second part of the split value.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Web.Services;

public partial class EscortLog : MyDataPage
{
    /// <summary>
    /// Schema prefix for the shared EDMS tables. Tables named without it, such as the Process_,
    /// Campaign_ and ProductMaster tables, resolve against the connection's default database.
    /// </summary>
    string DataBase = "EDMS.dbo";
    /// <summary>
    /// Campaign number written into the Campaign_&lt;CustPid&gt;_Mapping row created for each newly
    /// saved customer; it is parsed with StringToInt before being concatenated.
    /// </summary>
    string CampaignId = "10";
    String MechPid = "256";
    /// <summary>
    /// Infix in the customer enquiry table names: Process_&lt;CustPid&gt;_Master,
    /// Process_&lt;CustPid&gt;_Log and Campaign_&lt;CustPid&gt;_Mapping.
    /// </summary>
    String CustPid = "267";
    /// <summary>
    /// Infix in the points tables: Process_&lt;RedeemProcess&gt;_Master holds both earned and
    /// redeemed points, which PointsUpdate, btnRedeem_Click and btnSubmit_Click all read or write.
    /// </summary>
    String RedeemProcess = "263";

    /// <summary>
    /// Fills the static lookup lists on the first request only; later postbacks keep the lists and
    /// their selections through view state.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Cleared on every request so a message from a previous postback does not linger.
        lblMsg.Text = "";
        if (!IsPostBack)
        {
            // Customer states come from the region master, while the mechanic and dealer state
            // lists below come from states where matching users actually live.
            FunctionClassObj.BindDropDown(ref ddlCustomerState, "select name,name  from " + DataBase + ".Adm_MstRegions where Tag='S' order by 2");
            FunctionClassObj.BindDropDown(ref ddldealerstate, "Select DISTINCT STATENAME,STATENAME from " + DataBase + ".ADM_OTHERUSERS MECH JOIN " + DataBase + ".VIEW_ADM_VILLAGEMASTER VM ON mech.OU_FKVillageID=vm.VILLAGEID JOIN " + DataBase + ".POLPOPUP PP ON PP.PH_Code=MECH.OU_UserOccupationID where PP.PH_Code!=8 order by 1");
            FunctionClassObj.BindDropDown(ref ddlMechState, "Select DISTINCT STATENAME,STATENAME from " + DataBase + ".ADM_OTHERUSERS MECH JOIN " + DataBase + ".VIEW_ADM_VILLAGEMASTER VM ON mech.OU_FKVillageID=vm.VILLAGEID JOIN " + DataBase + ".POLPOPUP PP ON PP.PH_Code=MECH.OU_UserOccupationID where PP.PH_Code!=8 order by 1");
            // The interested-model list is limited to one fixed make id and to models with status
            // 'A'; the value is the model id.
            FunctionClassObj.BindDropDown(ref ddlModelInterested, "select MM_PKmODELiD,MM_ModelName from " + DataBase + ".ADM_MstMktModel where MM_FKMakeID=11 and MM_Status='A' order by 1");
            FunctionClassObj.BindDropDown(ref ddlManufacturers, "select PH_Desc ,PH_Desc from " + DataBase + ".POLPOPUP where PH_Tag='MK'");
            FunctionClassObj.BindDropDown(ref ddlYOM, "select PH_Desc,PH_Desc from " + DataBase + ".POLPOPUP where PH_Tag='YOM' order by 1");
            // Enquiry date defaults to today in dd/MM/yyyy, the same format sClearData restores
            // after a save.
            TxtEnquiryDate.Text = DateTime.Now.ToString("dd/MM/yyyy");
            // A missing MechanicId only shows a message and does not stop the page; ImgSave_Click
            // later reads this query value without a null check.
            if (Request.QueryString["MechanicId"] == null || Request.QueryString["MechanicId"].ToString() == "")
            {
                lblMsg.Text = "Mechanic Id Required !!";
            }
            // Seeds the redemption grid with one blank row so the product autocomplete boxes exist
            // on first display.
            AddBlankRecord();
        }
    }
    /// <summary>
    /// Shows the enquiries saved today for the selected mechanic by matching the contact-number
    /// half of ddlMechNameNo's value; this only works once a real mechanic is selected, because the
    /// "--Select--" placeholder has no ':' and so no second part.
    /// </summary>
    public void GetDataForMec()
    {
        string[] MechDetail = ddlMechNameNo.SelectedValue.Split(':');
        // CONVERT style 103 renders dates as dd/MM/yyyy; the date comparison drops the time so
        // anything inserted at any hour today is listed.
        dtTemp = FunctionClassObj.GetData("SELECT MASTER_id [RefrenceID],Customer_Name [Customer Name],Phone_No [Phone No],Customer_State [State],Enquiry_type [Enq. Type],Customer_District [District],Customer_Tehsil [Tehsil],Customer_Village [Village],Manufacturers,Model,YOM,Model_Interested [Model Intesested],CONVERT(VARCHAR,Exp_Date_of_purchase,103) [Exp Pur. Date],CONVERT(VARCHAR,Enquiry_Date,103) [Enq Date] FROM Process_" + CustPid + "_Master WHERE CONVERT(DATE,SAN_InsertDate)=CONVERT(DATE,GETDATE()) AND PELTETOMechanic_Number='" + SqlString(MechDetail[1].ToString()) + "'");
        GridView1.DataSource = dtTemp;
        GridView1.DataBind();
    }
    /// <summary>
    /// Resets the customer-entry form after a save while leaving the mechanic selection intact, so
    /// the next enquiry is tagged to the same mechanic.
    /// </summary>
    public void sClearData()
    {
        ddlCustomerVillage.SelectedIndex = ddlCustomerTehsil.SelectedIndex = ddlCustomerDistrict.SelectedIndex = ddlCustomerState.SelectedIndex = ddlEnqType.SelectedIndex = ddlModel.SelectedIndex = ddlManufacturers.SelectedIndex = ddlModel.SelectedIndex = ddlYOM.SelectedIndex = -1;
        // Clearing lblCustomerId makes the next save insert a new row, and clearing
        // txtCustomerName.ToolTip makes the next save record the enquiry type as "New".
        txtFatherName.Text = lblCustomerId.Text = txtCustomerName.ToolTip= lblPELTETOId.Text = txtCustomerName.Text = txtCustomerNumber.Text = TxtEnquiryDate.Text = txtExpDatePur.Text = "";
        // The chained assignment above blanks the enquiry date, so it is set back to today here.
        TxtEnquiryDate.Text = DateTime.Now.ToString("dd/MM/yyyy");
    }
    /// <summary>
    /// Turns a dd/MM/yyyy string into a quoted MM/dd/yyyy SQL literal, or the unquoted word NULL
    /// for an empty input.
    /// </summary>
    public string DateToMDYWithNull(string dt)
    {
        // An empty string becomes the SQL keyword NULL without quotes, so callers concatenate the
        // result directly into the statement.
        if (dt == "")
        {
            return "NULL";
        }
        else
        {
            // Expects at least three slash-separated parts, day first; a value with fewer parts
            // fails at the indexing below.
            string[] sArray = dt.Split('/');
            String blnk = dt.Replace('/', ' ');
            // Catches input made only of slashes and spaces, such as "//", which yields an empty
            // string rather than a date.
            if (blnk.Trim() == "")
            {
                return "";
            }
            else
            {
                // Swaps the first two parts: "3/4/5" becomes '4/3/5', moving the day into the
                // second position.
                return "'" + sArray[1] + "/" + sArray[0] + "/" + sArray[2] + "'";
            }
        }

    }

    /// <summary>
    /// Doubles every single quote so a value can sit inside a quoted SQL literal, for example
    /// O'Neil becomes O''Neil; null becomes an empty string.
    /// </summary>
    private static string SqlString(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }

    /// <summary>
    /// Fills a dropdown from a two-column query: column 0 becomes the item values and column 1 the
    /// visible text.
    /// </summary>
    public void BindDropDown(ref DropDownList templist, string sql)
    {
        try
        {
            // Items are cleared first so repeated binds replace the list rather than append to it.
            templist.Items.Clear();
            DataTable dt = FunctionClassObj.GetData(sql);
            templist.DataSource = dt;

            // When rows exist, no placeholder is added, so the first data row starts out selected.
            if (dt.Rows.Count > 0)
            {
                templist.DataValueField = dt.Columns[0].ToString();
                templist.DataTextField = dt.Columns[1].ToString();
                templist.DataBind();
            }
            else
            {
                // An empty result leaves a single "--Select--" item, which is the sentinel the
                // save code maps to an empty string.
                templist.Items.Insert(0, "--Select--");
                templist.Items[0].Value = "--Select--";
                templist.SelectedItem.Text = "--Select--";
            }
        }
        catch (Exception ex)
        {
            // Any failure, including a null table, is rethrown with this prefix and the original
            // message, losing the original exception type.
            throw new Exception("Application Error Bind DropDown :" + ex.Message);
        }
    }

    /// <summary>
    /// Saves a new customer enquiry for the selected mechanic and queues it in the campaign
    /// mapping. Existing records picked through lnkselect_Click leave lblCustomerId unchanged, so
    /// they are not inserted again.
    /// </summary>
    protected void ImgSave_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Parts are [name, contact]; index 1 is used for lookups and both parts are stored on
            // the enquiry.
            string[] MechDetail = ddlMechNameNo.SelectedValue.Split(':');
            // Looks up a region id whose DISTRICTID belongs to the district named in the form;
            // ExecuteScalarString keeps only the first value, and the result is saved into the
            // Cust_TehsilID column below.
            lblCustomerDistId.Text = FunctionClassObj.ExecuteScalarString("select Adm_MstRegions.PKRegionID from " + DataBase + ".Adm_MstRegions JOIN (Select pkregionID,name from " + DataBase + ".Adm_MstRegions where Tag='D') as Distt ON Distt.pkregionID=Adm_MstRegions.DISTRICTID where Distt.Name ='" + SqlString(ddlCustomerDistrict.SelectedValue) + "'");
            // Village id is matched on both village and tehsil name, because the same village name
            // can occur under different tehsils.
            lblCustomerVilId.Text = FunctionClassObj.ExecuteScalarString("SELECT VIEW_ADM_VILLAGEMASTER.VILLAGEID FROM " + DataBase + ".VIEW_ADM_VILLAGEMASTER WHERE VIEW_ADM_VILLAGEMASTER.VILLAGE='" + SqlString(ddlCustomerVillage.SelectedValue) + "' AND VIEW_ADM_VILLAGEMASTER.TEHSILNAME='" + SqlString(ddlCustomerTehsil.SelectedValue) + "'");
            // Re-derives the mechanic's user id from the contact number so the insert does not
            // depend on the value set when the mechanic was picked.
            lblMechanicId.Text = FunctionClassObj.ExecuteScalarString("select OU_PKUserID from " + DataBase + ".ADM_OtherUsers WHERE OU_ContactNo='" + SqlString(MechDetail[1].ToString()) + "'");

            // SaveCheck writes its own message and sets focus when it fails, so nothing else is
            // shown here.
            if (SaveCheck())
            {
                // Zero or a non-number means no stored record is loaded yet, so a new master row
                // is created.
                if (FunctionClassObj.StringToInt(lblCustomerId.Text) <= 0)
                {
                    // The trailing SELECT SCOPE_IDENTITY() returns the identity of the row just
                    // inserted, which becomes lblCustomerId and feeds the mapping insert.
                    // Dropdowns still on "--Select--" are stored as empty strings, and Type_Of_Enq
                    // is "New" unless lnkselect_Click set the tooltip to "Existing".
                    lblCustomerId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO Process_" + CustPid + "_master (Customer_Name,Phone_No,Customer_State,Customer_District,Customer_Tehsil,Customer_Village,Enquiry_type,Manufacturers,Model,YOM,Model_Interested,Exp_Date_of_purchase,Enquiry_Date,MechanicId,SAN_InsertDate,SAN_FileName,IsDNC,Cust_VillageID,Cust_TehsilID,PELTETOMechanic_ID,PELTETOMechanic_Name,PELTETOMechanic_Number,PELTETO_ID,Enq_Status,Tractor_Type,Type_Of_Enq,Volunteer_Type,Father_Name,Model_Id) " +
                        "VALUES('" + txtCustomerName.Text.Replace("'", "''") +
                        "','" + txtCustomerNumber.Text.Replace("'", "''") +
                        "','" + SqlString(ddlCustomerState.SelectedValue) +
                        "','" + SqlString(ddlCustomerDistrict.SelectedValue) +
                        "','" + SqlString(ddlCustomerTehsil.SelectedValue) +
                        "','" + SqlString(ddlCustomerVillage.SelectedValue) +
                        "','" + SqlString(ddlEnqType.SelectedValue == "--Select--" ? "" : ddlEnqType.SelectedValue) +
                        "','" + SqlString(ddlManufacturers.SelectedValue == "--Select--" ? "" : ddlManufacturers.SelectedValue) +
                        "','" + SqlString(ddlModel.SelectedValue == "--Select--" ? "" : ddlModel.SelectedValue) +
                        "','" + SqlString(ddlYOM.SelectedValue == "--Select--" ? "" : ddlYOM.SelectedValue) +
                        "','" + SqlString(ddlModelInterested.SelectedValue == "--Select--" ? "" : ddlModelInterested.SelectedValue) +
                        "','" + SqlString(FunctionClassObj.DateToMDY(txtExpDatePur.Text)) +
                        "','" + SqlString(FunctionClassObj.DateToMDY(TxtEnquiryDate.Text)) +
                        "','" + Request.QueryString["MechanicId"].ToString().Replace("'", "''") +
                        "',GETDATE(),'INCOMING FILE',0," + FunctionClassObj.StringToInt(lblCustomerVilId.Text) +
                        "," + FunctionClassObj.StringToInt(lblCustomerDistId.Text) +
                        "," + FunctionClassObj.StringToInt(lblMechanicId.Text) +
                        ",'" + MechDetail[0].ToString().Replace("'", "''") +
                        "','" + MechDetail[1].ToString().Replace("'", "''") +
                        "','" + SqlString(lblPELTETOId.Text) +
                        "','" + SqlString(lblPELTETOId.ToolTip) +
                        "','" + SqlString(ddltractortype.SelectedValue) +
                        "','" + SqlString(txtCustomerName.ToolTip == "" ? "New" : txtCustomerName.ToolTip) +
                        "','" + SqlString(ddlVolunteerType.SelectedValue) +
                        "','" + txtFatherName.Text.Replace("'", "''") +
                        "','" + SqlString(ddlModelInterested.SelectedValue) +
                        "') SELECT SCOPE_IDENTITY()");
                    // Runs after the insert because it needs the new identity; Dialed 0 with
                    // Call_Again_Time of now makes the customer eligible for calling straight
                    // away.
                    FunctionClassObj.ExecuteCommand("INSERT INTO Campaign_" + CustPid + "_Mapping (Campaign_Id,Customer_Id,Dialed,File_Id,Call_Again_Time) VALUES(" + FunctionClassObj.StringToInt(CampaignId) + "," + lblCustomerId.Text + ",0,1,GETDATE())");
                    lblMsg.Text = "Record save sucessfully !!";
                }
                // Refreshes today's list for the mechanic before clearing the form; sClearData
                // does not touch ddlMechNameNo, so the split in GetDataForMec still works.
                GetDataForMec();
                sClearData();
            }
        }
        catch (Exception err)
        {
            // Errors are written straight into the response stream instead of lblMsg.
            Response.Write(err.Message);
        }
    }
    /// <summary>
    /// Accepts the customer number only if it passes both the phone and the mobile format checks
    /// and is not already in the enquiry master.
    /// </summary>
    private Boolean SaveCheck()
    {
        if (!FunctionClassObj.IsPhoneNo(txtCustomerNumber.Text)) { lblMsg.Text = "Phone No not valid !"; txtCustomerNumber.Focus(); return false; }
        if (!FunctionClassObj.IsMobileNo(txtCustomerNumber.Text)) { lblMsg.Text = "Phone No not valid !"; txtCustomerNumber.Focus(); return false; }
        // Any existing row with the same Phone_No blocks the save, so a number can be entered only
        // once in this master table.
        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process_" + CustPid + "_Master WHERE Phone_No='" + txtCustomerNumber.Text.Replace("'", "''") + "'") > 0)
        {
            lblMsg.Text = "Enquiry already exixts!";
            txtCustomerNumber.Focus(); return false;
        }
        return true;
    }

    /// <summary>
    /// Rebinds customer districts after the customer state changes and mirrors the district choice
    /// into the dealer state list.
    /// </summary>
    protected void ddlCustomerState_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindDropDown(ref ddlCustomerDistrict, "SELECT Dist.name,Dist.NAME FROM " + DataBase + ".Adm_MstRegions AS Dist JOIN (SELECT PKRegionID,Name FROM " + DataBase + ".Adm_MstRegions  WHERE TAG='S') AS ASM ON Dist.StateID=asm.PKRegionID WHERE  ASm.name='" + SqlString(ddlCustomerState.SelectedValue) + "' AND Tag='D' ORDER BY 2");
        // This second bind replaces the list from the line above with districts where matching
        // users live in the mechanic's state, not the customer's state.
        FunctionClassObj.BindDropDown(ref ddlCustomerDistrict, "Select DISTINCT DISTRICT,DISTRICT from " + DataBase + ".ADM_OTHERUSERS MECH JOIN " + DataBase + ".VIEW_ADM_VILLAGEMASTER VM ON mech.OU_FKVillageID=vm.VILLAGEID JOIN " + DataBase + ".POLPOPUP PP ON PP.PH_Code=MECH.OU_UserOccupationID where PP.PH_Code!=8 and STATENAME='" + SqlString(ddlMechState.SelectedValue) + "' Order by 1");
        FunctionClassObj.SelectValue(ref ddldealerstate, ddlCustomerDistrict.SelectedValue);
    }

    /// <summary>
    /// Mirrors the chosen mechanic into three display labels, loads the mechanic's user id and
    /// reveals the customer panel with the current points.
    /// </summary>
    protected void ddlMechNameNo_SelectedIndexChanged(object sender, EventArgs e)
    {
        lblRpMechnic.Text = lblPTMechanic.Text = mechnameno.Text = ddlMechNameNo.SelectedValue;
        // Index 0 is the placeholder row, which hides the customer panel instead.
        if (ddlMechNameNo.SelectedIndex > 0)
        {
            string[] MechDetail = ddlMechNameNo.SelectedValue.Split(':');
            // Must be set before PointsUpdate, whose query concatenates lblMechanicId.Text as a
            // number.
            lblMechanicId.Text = FunctionClassObj.ExecuteScalarString("select OU_PKUserID from " + DataBase + ".ADM_OtherUsers WHERE OU_ContactNo='" + SqlString(MechDetail[1].ToString()) + "'");

            CustomerDetails.Visible = true;
            PointsUpdate();
        }
        else { CustomerDetails.Visible = false; }
    }
    /// <summary>
    /// Lists villages of the chosen tehsil; value and text are both the village name, which
    /// ImgSave_Click later resolves back to an id.
    /// </summary>
    protected void ddlCustomerTehsil_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindDropDown(ref ddlCustomerVillage, "SELECT VIEW_ADM_VILLAGEMASTER.VILLAGE,VIEW_ADM_VILLAGEMASTER.VILLAGE FROM (SELECT Name,PKRegionID FROM " + DataBase + ".Adm_MstRegions WHERE Tag='T') as TEH JOIN " + DataBase + ".VIEW_ADM_VILLAGEMASTER  ON TEH.PKRegionID=VIEW_ADM_VILLAGEMASTER.TEHSILID where TEH.name='" + SqlString(ddlCustomerTehsil.SelectedValue) + "' order by 2");
    }
    /// <summary>
    /// Model values here are model ids; lnkselect_Click rebinds the same list with the model name
    /// as the value instead.
    /// </summary>
    protected void ddlManufacturers_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindDropDown(ref ddlModel, "select MM_PKmODELiD,MM_ModelName from " + DataBase + ".ADM_MstMktModel JOIN (select ph_code,PH_Desc from " + DataBase + ".POLPOPUP  where POLPOPUP.PH_Tag='MK')as Manu ON ADM_MstMktModel.MM_FKMakeID=manu.PH_Code where Ph_Desc='" + SqlString(ddlManufacturers.SelectedValue) + "'");
    }
    /// <summary>
    /// Copies an existing enquiry from GridView2 into the entry form. Besides the label texts, the
    /// row's labels carry extra fields in their ToolTips, such as state, district, tehsil, model,
    /// year, enquiry type and manufacturer.
    /// </summary>
    protected void lnkselect_Click(object sender, EventArgs e)
    {
        LinkButton btn = (LinkButton)sender;
        // CommandArgument holds the row index in GridView2.
        int tmpInt = FunctionClassObj.StringToInt(btn.CommandArgument);
        lblPELTETOId.Text = btn.ToolTip;
        // The enquiry status travels in this tooltip and is saved as Enq_Status if the record is
        // stored.
        lblPELTETOId.ToolTip = ((Label)GridView2.Rows[tmpInt].FindControl("EnquiryStatus")).Text;
        txtCustomerName.Text = ((Label)GridView2.Rows[tmpInt].FindControl("CustName")).Text;
        // Marks the enquiry as coming from an existing record; ImgSave_Click stores this as
        // Type_Of_Enq.
        txtCustomerName.ToolTip = "Existing";
        // The location lists cascade, so each parent is selected before its child list is rebound
        // from the parent's selected value; reversing any pair would bind children of the old
        // parent.
        FunctionClassObj.SelectValue(ref ddlCustomerState, ((Label)GridView2.Rows[tmpInt].FindControl("CustName")).ToolTip);
        FunctionClassObj.BindDropDown(ref ddlCustomerDistrict, "SELECT Dist.name,Dist.NAME FROM " + DataBase + ".Adm_MstRegions AS Dist JOIN (SELECT PKRegionID,Name FROM " + DataBase + ".Adm_MstRegions  WHERE TAG='S') AS ASM ON Dist.StateID=asm.PKRegionID WHERE  ASm.name='" + SqlString(ddlCustomerState.SelectedValue) + "' AND Tag='D' ORDER BY 2");
        FunctionClassObj.SelectValue(ref ddlCustomerDistrict, ((Label)GridView2.Rows[tmpInt].FindControl("CustomerNo")).ToolTip);
        FunctionClassObj.BindDropDown(ref ddlCustomerTehsil, "select Adm_MstRegions.NAME,Adm_MstRegions.NAME from " + DataBase + ".Adm_MstRegions JOIN (Select pkregionID,name from " + DataBase + ".Adm_MstRegions where Tag='D') as Distt ON Distt.pkregionID=Adm_MstRegions.DISTRICTID where Distt.Name ='" + SqlString(ddlCustomerDistrict.SelectedValue) + "' order by 2");
        FunctionClassObj.SelectValue(ref ddlCustomerTehsil, ((Label)GridView2.Rows[tmpInt].FindControl("CustomerVillage")).ToolTip);
        FunctionClassObj.BindDropDown(ref ddlCustomerVillage, "SELECT VIEW_ADM_VILLAGEMASTER.VILLAGE,VIEW_ADM_VILLAGEMASTER.VILLAGE FROM (SELECT Name,PKRegionID FROM " + DataBase + ".Adm_MstRegions WHERE Tag='T') as TEH JOIN " + DataBase + ".VIEW_ADM_VILLAGEMASTER  ON TEH.PKRegionID=VIEW_ADM_VILLAGEMASTER.TEHSILID where TEH.name='" + SqlString(ddlCustomerTehsil.SelectedValue) + "' order by 2");
        FunctionClassObj.SelectValue(ref ddlCustomerVillage, ((Label)GridView2.Rows[tmpInt].FindControl("CVillage")).Text);
        TxtEnquiryDate.Text = ((Label)GridView2.Rows[tmpInt].FindControl("EnquiryDate")).Text;
        FunctionClassObj.SelectValue(ref ddlModelInterested, ((Label)GridView2.Rows[tmpInt].FindControl("InstrestedModel")).Text);
        FunctionClassObj.SelectValue(ref ddlModel, ((Label)GridView2.Rows[tmpInt].FindControl("MechNo")).ToolTip);
        FunctionClassObj.SelectValue(ref ddlYOM, ((Label)GridView2.Rows[tmpInt].FindControl("EnquiryStatus")).ToolTip);
        FunctionClassObj.SelectValue(ref ddlEnqType, ((Label)GridView2.Rows[tmpInt].FindControl("InstrestedModel")).ToolTip);
        FunctionClassObj.SelectValue(ref ddlManufacturers, ((Label)GridView2.Rows[tmpInt].FindControl("MechName")).ToolTip);
        // Rebinding with the model name as both value and text lets the following SelectValue
        // match a model name rather than an id.
        FunctionClassObj.BindDropDown(ref ddlModel, "select MM_ModelName,MM_ModelName from " + DataBase + ".ADM_MstMktModel JOIN (select ph_code,PH_Desc from " + DataBase + ".POLPOPUP  where POLPOPUP.PH_Tag='MK')as Manu ON ADM_MstMktModel.MM_FKMakeID=manu.PH_Code where Ph_Desc='" + SqlString(ddlManufacturers.SelectedValue) + "'");
        FunctionClassObj.SelectValue(ref ddlModel, ((Label)GridView2.Rows[tmpInt].FindControl("MechNo")).ToolTip);
        // The expected purchase date is stored in the tooltip of the EnquiryDate label.
        txtExpDatePur.Text = ((Label)GridView2.Rows[tmpInt].FindControl("EnquiryDate")).ToolTip;
    }
    /// <summary>
    /// Searches enquiries for the selected mechanic in two sources and shows the union in
    /// GridView3: EDMS enquiry details joined to prospects, and the local enquiry master joined to
    /// its latest log row.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // A mechanic must be chosen first, because both queries filter on the contact-number half
        // of its value.
        if (ddlMechNameNo.SelectedIndex <= 0)
        {
            lblSmsg.Text = "Plese select mech. Name in Add enquiry Tab !!";
            return;
        }
        // where targets the EDMS query and whereCommon the local master; each filter below is
        // written twice, once for each side's column names.
        String where = "", whereCommon = "";
        string[] MechDetail = ddlMechNameNo.SelectedValue.Split(':');
        where = where + " AND ADM_OtherUsers.OU_ContactNo='" + SqlString(MechDetail[1].ToString()) + "'";
        whereCommon = whereCommon + " AND PELTETOMechanic_Number='" + SqlString(MechDetail[1].ToString()) + "'";
        if (CustMobNo.Text != "")
        {
            where = where + " AND Edr_ProspectMst.PM_MobileNo='" + CustMobNo.Text.Replace("'", "''") + "'";
            whereCommon = whereCommon + " AND Process_" + CustPid + "_Master.Phone_No='" + CustMobNo.Text.Replace("'", "''") + "'";
        }
        if (Custname.Text != "") { where = where + " AND PM_Name='" + Custname.Text.Replace("'", "''") + "'"; whereCommon = whereCommon + " AND Customer_Name='" + Custname.Text.Replace("'", "''") + "'"; }
        // The reference id is passed through StringToInt, so it is concatenated as a number rather
        // than a quoted string.
        if (refrenceId.Text != "") { where = where + " AND Process_" + CustPid + "_Master.Master_Id=" + FunctionClassObj.StringToInt(refrenceId.Text) + ""; whereCommon = whereCommon + " AND Process_" + CustPid + "_Master.Master_Id=" + FunctionClassObj.StringToInt(refrenceId.Text) + ""; }
        // The EDMS side stores a status code and the local side stores status text, so the value
        // is used for one and the item text for the other.
        if (EnqStatus.SelectedIndex > 0) { where = where + " AND ED_FKEnqStatusID='" + SqlString(EnqStatus.SelectedValue) + "'"; whereCommon = whereCommon + " AND Enq_STATUS='" + SqlString(EnqStatus.SelectedItem.Text) + "'"; }
        // The date range applies to the enquiry date on the EDMS side but to the insert date on
        // the local side.
        if (EnqDateFrom.Text != "") { where = where + " AND ED_EnquiryDate >='" + SqlString(FunctionClassObj.DateToMDY(EnqDateFrom.Text)) + "'"; whereCommon = whereCommon + " AND SAN_InsertDate >='" + SqlString(FunctionClassObj.DateToMDY(EnqDateFrom.Text)) + "'"; }
        if (EnqDateTo.Text != "") { where = where + " AND ED_EnquiryDate <='" + SqlString(FunctionClassObj.DateToMDY(EnqDateTo.Text)) + "'"; whereCommon = whereCommon + " AND SAN_InsertDate <='" + SqlString(FunctionClassObj.DateToMDY(EnqDateTo.Text)) + "'"; }
        // Status codes 1 to 5 are spelled out as OPEN, BOOKED, LOST, DROPPED and DELIVERED. The
        // tagging date and the Ageing day count use the later of the EDMS creation date and the
        // local insert date. The last-log subquery picks each master row's highest Log_Id so
        // CallStatus comes from its latest call.
        String sqlCre = "SELECT CONVERT(VARCHAR,Case WHEN ED_CreatedDate<=SAN_InsertDate THEN SAN_InsertDate ELSE ED_CreatedDate END,103) EnquiryTaggingDate,DATEDIFF(DD,Case WHEN ED_CreatedDate<=SAN_InsertDate THEN SAN_InsertDate ELSE ED_CreatedDate END,GETDATE()) Ageing,CONVERT(VARCHAR,ED_UpdatedDate,103) LastUpdatedDate,Process_" + CustPid + "_Master.Master_ID,CASE WHEN (ADM_OtherUsers.OU_FirstName ='' OR  ADM_OtherUsers.OU_FirstName IS NULL) AND ED_FKEnqStatusID='1' THEN Convert(bit,1) ELSE Convert(bit,0) END SelectStatus,PM_Name CustomerName,PM_MobileNo CustomerNo,VIEW_ADM_VILLAGEMASTER.StateNAME CustomerState, VIEW_ADM_VILLAGEMASTER.DISTRICT CustomerDistrict, VIEW_ADM_VILLAGEMASTER.TEHSILNAME CustomerTehsil,VIEW_ADM_VILLAGEMASTER.Village +' ('+VIEW_ADM_VILLAGEMASTER.TEHSILNAME+') ' CustomerVillage,CASE WHEN ED_BuyerType='1' THEN 'New' WHEN ED_BuyerType='2' THEN 'Exchange' WHEN ED_BuyerType='3' THEN 'Additional' END EnquiryType,ADM_MstMktModel.MM_ModelName InstrestedModel, PH_Desc Manufacturer,EXchangeModel.MM_ModelName Model,Edr_ExchangeDetail.EX_FKModelID,CONVERT(VARCHAR,EX_YOM) YOM,CONVERT(VARCHAR,ED_ExpPurchaseDate,103) ExpPurchaseDate, CONVERT(VARCHAR,ED_EnquiryDate,103) EnquiryDate,ADM_OtherUsers.OU_FirstName MechName,ADM_OtherUsers.OU_ContactNo MechNo,CallStatus,ED_PKEnquiryID PELTETOEnquiryID, CASE WHEN ED_FKEnqStatusID='1' THEN 'OPEN' WHEN ED_FKEnqStatusID='2' THEN 'BOOKED'  WHEN ED_FKEnqStatusID='3' THEN 'LOST' WHEN ED_FKEnqStatusID='4' THEN 'DROPPED' WHEN ED_FKEnqStatusID='5' THEN 'DELIVERED' END EnquiryStatus FROM " + DataBase + ".Edr_EnquiryDetail LEFT JOIN " + DataBase + ".Edr_ProspectMst ON Edr_EnquiryDetail.ED_FKProspectID=Edr_ProspectMst.PM_PKProspectID LEFT JOIN " + DataBase + ".ADM_OtherUsers ON Edr_EnquiryDetail.inf_inflid=ADM_OtherUsers.OU_PKUserID  LEFT JOIN Process_" + CustPid + "_Master ON process_" + CustPid + "_master.master_id=Edr_EnquiryDetail.quaneno_id LEFT JOIN (Select Max(Log_id) max_log_id,master_id from process_" + CustPid + "_log Group by master_id) last_log ON Process_" + CustPid + "_Master.Master_Id=last_log.master_id LEFT JOIN Process_" + CustPid + "_log ON Process_" + CustPid + "_log .Log_Id=last_log.max_log_id LEFT JOIN " + DataBase + ".VIEW_ADM_VILLAGEMASTER ON VIEW_ADM_VILLAGEMASTER.villageID=Edr_ProspectMst.PM_FKVillageID LEFT JOIN (Select MAX(EO_FKRefID)MAX_Other_ID,EO_FKEnquiryID from " + DataBase + ".edr_otherdetail where eo_refTag='IME' Group by EO_FKEnquiryID)max_Interested_Model ON max_Interested_Model.EO_FKEnquiryID=Edr_EnquiryDetail.ED_PKEnquiryID LEFT JOIN (select MM_PKModelID,MM_ModelName from " + DataBase + ".ADM_MstMktModel where mm_FKMakeID =11)ADM_MstMktModel ON ADM_MstMktModel.MM_PKModelID=max_Interested_Model.MAX_Other_ID LEFT JOIN " + DataBase + ".Edr_ExchangeDetail ON Edr_ExchangeDetail.EX_FKEnquiryID=Edr_EnquiryDetail.ED_PKEnquiryID LEFT JOIN (select ph_code,PH_Desc from " + DataBase + ".POLPOPUP  where POLPOPUP.PH_Tag='MK')Manu ON Manu.PH_Code=Edr_ExchangeDetail.Ex_FKMakeID  LEFT JOIN " + DataBase + ".ADM_MstMktModel EXchangeModel ON EXchangeModel.MM_PKModelID=Edr_ExchangeDetail.EX_FKModelID WHERE ED_FKEnqStatusID IN ('1','2','3','4','5') " + where + " ORDER BY ED_UpdatedDate DESC";
        // Ageing and LastUpdatedDate are filled with placeholders so these rows line up under the
        // same names as the EDMS query when the tables are merged.
        String sqlMec = " Select CONVERT(VARCHAR,SAN_InsertDate,103) EnquiryTaggingDate,NULL Ageing,'' LastUpdatedDate,Process_" + CustPid + "_Master.Master_ID,'',Customer_Name CustomerName,Process_" + CustPid + "_Master.Phone_No CustomerNo,Customer_State,Customer_District,Customer_Tehsil,Customer_Village+' ('+Customer_Tehsil+')' CustomerVillage,Enquiry_type,Model_Interested InstrestedModel,Manufacturers,Model,'',YOM,Exp_Date_of_purchase,CONVERT(VARCHAR,Enquiry_Date,103) EnquiryDate,PELTETOMechanic_Name MechName,PELTETOMechanic_Number MechNo,CallStatus ,PELTETO_ID,Enq_Status EnquiryStatus FROM Process_" + CustPid + "_Master LEFT JOIN (Select MAX(Log_Id)max_id,master_id from process_" + CustPid + "_Log Group by Master_Id)Las_Log ON Las_Log.Master_Id=Process_" + CustPid + "_Master.Master_Id LEFT JOIN Process_" + CustPid + "_Log ON Process_" + CustPid + "_Log.Log_Id=Las_Log.max_id Where 1=1 " + whereCommon;

        dtTemp = FunctionClassObj.GetData(sqlCre);
        // DataTable.Merge matches columns by name and, without a primary key, appends the rows;
        // columns found only in this result, such as Customer_State, are added as extra columns.
        dtTemp.Merge(FunctionClassObj.GetData(sqlMec));
        // Marks the merged rows as unchanged so the table holds no pending row states.
        dtTemp.AcceptChanges();
        GridView3.DataSource = dtTemp;
        GridView3.DataBind();
        // An empty result shows a message in the search tab; otherwise any earlier message is
        // cleared.
        if (dtTemp.Rows.Count <= 0) { lblSmsg.Text = "No Record Found !!"; return; } else { lblSmsg.Text = ""; }
    }

    /// <summary>
    /// Changing the mechanic state cascades into the mechanic districts and also copies the state
    /// into the customer and dealer selections, so one choice sets all three location blocks.
    /// </summary>
    protected void ddlMechState_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindDropDown(ref ddlMechDistrict, "Select DISTINCT DISTRICT,DISTRICT from " + DataBase + ".ADM_OTHERUSERS MECH JOIN " + DataBase + ".VIEW_ADM_VILLAGEMASTER VM ON mech.OU_FKVillageID=vm.VILLAGEID JOIN " + DataBase + ".POLPOPUP PP ON PP.PH_Code=MECH.OU_UserOccupationID where PP.PH_Code!=8 and STATENAME='" + SqlString(ddlMechState.SelectedValue) + "' Order by 1");
        // The customer state is selected before its districts are rebound below, and the dealer
        // state is then copied from the customer state rather than directly from the mechanic
        // state.
        FunctionClassObj.SelectValue(ref ddlCustomerState, ddlMechState.SelectedValue);
        FunctionClassObj.SelectValue(ref ddldealerstate, ddlCustomerState.SelectedValue);
        FunctionClassObj.BindDropDown(ref ddlCustomerDistrict, "SELECT Dist.name,Dist.NAME FROM " + DataBase + ".Adm_MstRegions AS Dist JOIN (SELECT PKRegionID,Name FROM " + DataBase + ".Adm_MstRegions  WHERE TAG='S') AS ASM ON Dist.StateID=asm.PKRegionID WHERE  ASm.name='" + SqlString(ddlCustomerState.SelectedValue) + "' AND Tag='D' ORDER BY 2");
        FunctionClassObj.BindDropDown(ref ddldealerdistrict, "Select DISTINCT DISTRICT,DISTRICT from " + DataBase + ".ADM_OTHERUSERS MECH JOIN " + DataBase + ".VIEW_ADM_VILLAGEMASTER VM ON mech.OU_FKVillageID=vm.VILLAGEID JOIN " + DataBase + ".POLPOPUP PP ON PP.PH_Code=MECH.OU_UserOccupationID where PP.PH_Code!=8 and STATENAME='" + SqlString(ddldealerstate.SelectedValue) + "' Order by 1");
        // Copies the state into three display labels used elsewhere on the page.
        lblRpState.Text = lblPTState.Text = mechState.Text = ddlMechState.SelectedValue;
    }
    /// <summary>
    /// Loads the mechanic list for the chosen district and volunteer type and pushes the district
    /// choice into the customer and dealer district lists.
    /// </summary>
    protected void ddlMechDistrict_SelectedIndexChanged(object sender, EventArgs e)
    {
       // Builds the "name:contact" value that other handlers split on ':'. The join on district id
       // matches every village row in that district, so DISTINCT keeps each mechanic once.
       FunctionClassObj.BindDropDown(ref ddlMechNameNo, "SELECT DISTINCT OU_FirstName+':'+OU_ContactNo,OU_FirstName+':'+OU_ContactNo from " + DataBase + ".ADM_OTHERUSERS MECH JOIN " + DataBase + ".VIEW_ADM_VILLAGEMASTER VM ON mech.OU_FKDisstID=vm.DISTRICTID JOIN " + DataBase + ".POLPOPUP PP ON PP.PH_Code=MECH.OU_UserOccupationID where PH_Desc='" + SqlString(ddlVolunteerType.SelectedValue) + "' and pp.PH_Tag='OUO' and STATENAME='" + SqlString(ddlMechState.SelectedValue) + "' and DISTRICT='" + SqlString(ddlMechDistrict.SelectedValue) + "' and  OU_UserOccupationID = 9 order by 2");
       // Selecting a customer district by name here does not rebind the customer tehsil list; that
       // happens only in ddlCustomerDistrict_SelectedIndexChanged.
       FunctionClassObj.SelectValue(ref ddlCustomerDistrict, ddlMechDistrict.SelectedValue);
        FunctionClassObj.BindDropDown(ref ddldealerdistrict, "Select DISTINCT DISTRICT,DISTRICT from " + DataBase + ".ADM_OTHERUSERS MECH JOIN " + DataBase + ".VIEW_ADM_VILLAGEMASTER VM ON mech.OU_FKVillageID=vm.VILLAGEID JOIN " + DataBase + ".POLPOPUP PP ON PP.PH_Code=MECH.OU_UserOccupationID where PP.PH_Code!=8 and STATENAME='" + SqlString(ddldealerstate.SelectedValue) + "' Order by 1");
        FunctionClassObj.SelectValue(ref ddldealerdistrict, ddlMechDistrict.SelectedValue);
        // Copies the district into three display labels.
        lblPTCity.Text = lblRpCity.Text = mechDist.Text = ddlMechDistrict.SelectedValue;
    }
    /// <summary>
    /// After a number of at least ten characters is typed and a mechanic chosen, shows every
    /// enquiry already held for that customer number in GridView2, from both EDMS and the local
    /// master.
    /// </summary>
    protected void txtCustomerNumber_TextChanged(object sender, EventArgs e)
    {
        // Only the length is checked here; the digit format is checked at save time by SaveCheck.
        if (txtCustomerNumber.Text.Length<10)
        {
            lblMsg.Text = "Phone No should be 10 digits !!";
            txtCustomerNumber.Focus();
            return;
        }

        if (ddlMechState.SelectedIndex<=0)
        {
            lblMsg.Text = "Select Mechanics State !!";
            ddlMechState.Focus();
            return;
        }

        if (ddlMechDistrict.SelectedIndex <= 0)
        {
            lblMsg.Text = "Select Mechanics District !!";
            ddlMechState.Focus();
            return;
        }

        if (ddlMechNameNo.SelectedIndex <= 0)
        {
            lblMsg.Text = "Select Mechanics Name !!";
            ddlMechState.Focus();
            return;
        }

        // The CustomerDetails subquery narrows prospects to this mobile number before the joins.
        // CVillage keeps the bare village name that lnkselect_Click selects, while CustomerVillage
        // adds the tehsil for display.
        String sqlCre = "SELECT CONVERT(VARCHAR,ED_UpdatedDate,103)ED_UpdatedDate,CASE WHEN (ADM_OtherUsers.OU_FirstName ='' OR  ADM_OtherUsers.OU_FirstName IS NULL) AND ED_FKEnqStatusID='1' THEN Convert(bit,1) ELSE Convert(bit,0) END SelectStatus,PM_Name CustomerName,PM_MobileNo CustomerNo,VIEW_ADM_VILLAGEMASTER.StateNAME CustomerState, VIEW_ADM_VILLAGEMASTER.DISTRICT CustomerDistrict, VIEW_ADM_VILLAGEMASTER.TEHSILNAME CustomerTehsil,VIEW_ADM_VILLAGEMASTER.Village CVillage,VIEW_ADM_VILLAGEMASTER.Village+'-'+VIEW_ADM_VILLAGEMASTER.TEHSILNAME  CustomerVillage,CASE WHEN ED_BuyerType='1' THEN 'New' WHEN ED_BuyerType='2' THEN 'Exchange' WHEN ED_BuyerType='3' THEN 'Additional' END EnquiryType,ADM_MstMktModel.MM_ModelName InstrestedModel, PH_Desc Manufacturer,EXchangeModel.MM_ModelName Model,Edr_ExchangeDetail.EX_FKModelID,CONVERT(VARCHAR,ED_ExpPurchaseDate,103) ExpPurchaseDate, CONVERT(VARCHAR,ED_EnquiryDate,103) EnquiryDate,ADM_OtherUsers.OU_FirstName MechName,ADM_OtherUsers.OU_ContactNo MechNo,CallStatus,ED_PKEnquiryID PELTETOEnquiryID, CASE WHEN ED_FKEnqStatusID='1' THEN 'OPEN' WHEN ED_FKEnqStatusID='2' THEN 'BOOKED' WHEN ED_FKEnqStatusID='3' THEN 'LOST' WHEN ED_FKEnqStatusID='4' THEN 'DROPPED' WHEN ED_FKEnqStatusID='5' THEN 'DELIVERED' END EnquiryStatus FROM " + DataBase + ".Edr_ProspectMst JOIN  (Select PM_PKProspectID from " + DataBase + ".Edr_ProspectMst where Edr_ProspectMst.PM_MobileNo='" + txtCustomerNumber.Text.Trim().Replace("'", "''") + "') CustomerDetails ON CustomerDetails.PM_PKProspectID=Edr_ProspectMst.PM_PKProspectID JOIN " + DataBase + ".Edr_EnquiryDetail ON Edr_EnquiryDetail.ED_FKProspectID=Edr_ProspectMst.PM_PKProspectID JOIN " + DataBase + ".VIEW_ADM_VILLAGEMASTER ON VIEW_ADM_VILLAGEMASTER.villageID=Edr_ProspectMst.PM_FKVillageID LEFT JOIN " + DataBase + ".ADM_OtherUsers ON Edr_EnquiryDetail.inf_inflid=ADM_OtherUsers.OU_PKUserID  LEFT JOIN Process_" + CustPid + "_Master ON process_" + CustPid + "_master.master_id=Edr_EnquiryDetail.quaneno_id LEFT JOIN (Select Max(Log_id) max_log_id,master_id from process_" + CustPid + "_log Group by master_id) last_log ON Process_" + CustPid + "_Master.Master_Id=last_log.master_id LEFT JOIN Process_" + CustPid + "_log ON Process_" + CustPid + "_log .Log_Id=last_log.max_log_id LEFT JOIN (Select MAX(EO_FKRefID)MAX_Other_ID,EO_FKEnquiryID from " + DataBase + ".edr_otherdetail where eo_refTag='IME' Group by EO_FKEnquiryID)max_Interested_Model ON max_Interested_Model.EO_FKEnquiryID=Edr_EnquiryDetail.ED_PKEnquiryID LEFT JOIN (select MM_PKModelID,MM_ModelName from " + DataBase + ".ADM_MstMktModel where mm_FKMakeID =11)ADM_MstMktModel ON ADM_MstMktModel.MM_PKModelID=max_Interested_Model.MAX_Other_ID LEFT JOIN " + DataBase + ".Edr_ExchangeDetail ON Edr_ExchangeDetail.EX_FKEnquiryID=Edr_EnquiryDetail.ED_PKEnquiryID LEFT JOIN (select ph_code,PH_Desc from " + DataBase + ".POLPOPUP  where POLPOPUP.PH_Tag='MK')Manu ON Manu.PH_Code=Edr_ExchangeDetail.Ex_FKMakeID  LEFT JOIN " + DataBase + ".ADM_MstMktModel EXchangeModel ON EXchangeModel.MM_PKModelID=Edr_ExchangeDetail.EX_FKModelID WHERE ED_FKEnqStatusID IN ('1','2','3','4','5') and Edr_ProspectMst.PM_MobileNo='" + txtCustomerNumber.Text.Trim().Replace("'", "''") + "' ORDER BY ED_CreatedDate DESC";
        dtTemp = FunctionClassObj.GetData(sqlCre);
        // The local rows are merged onto the EDMS rows by column name, so the grid shows both
        // sources for the same number.
        dtTemp.Merge(FunctionClassObj.GetData("Select Customer_Name CustomerName,Process_" + CustPid + "_Master.Phone_No CustomerNo,Customer_State,Customer_District,Customer_Tehsil, Customer_Village+' ('+Customer_Tehsil+')' CustomerVillage,Enquiry_type,Model_Interested InstrestedModel,Manufacturers,Model,'', Exp_Date_of_purchase,CONVERT(VARCHAR,Enquiry_Date,103) EnquiryDate,PELTETOMechanic_Name MechName,PELTETOMechanic_Number MechNo,CallStatus ,PELTETO_ID,Enq_Status EnquiryStatus FROM Process_" + CustPid + "_Master LEFT JOIN (Select MAX(Log_Id)max_id,master_id from process_" + CustPid + "_Log Group by Master_Id)Las_Log ON Las_Log.Master_Id=Process_" + CustPid + "_Master.Master_Id LEFT JOIN Process_" + CustPid + "_Log ON Process_" + CustPid + "_Log.Log_Id=Las_Log.max_id Where 1=1 AND Process_" + CustPid + "_Master.Phone_No='" + txtCustomerNumber.Text.Trim().Replace("'", "''") + "'"));
        GridView2.DataSource = dtTemp;
        GridView2.DataBind();

        // Both branches trigger the client fadeInMsg script, so the panel is shown whether or not
        // rows were found, with a message only in the empty case.
        if (dtTemp.Rows.Count > 0)
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "script", "fadeInMsg()", true);
        }
        else if (dtTemp.Rows.Count <= 0)
        {
            lblDisMsg.InnerText = "No Record Found !!";
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "script", "fadeInMsg()", true);
        }
    }
    /// <summary>
    /// Lists tehsils under the chosen customer district and reloads dealer districts for the dealer
    /// state, trying to select the same district there.
    /// </summary>
    protected void ddlCustomerDistrict_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindDropDown(ref ddlCustomerTehsil, "select Adm_MstRegions.NAME,Adm_MstRegions.NAME from " + DataBase + ".Adm_MstRegions JOIN (Select pkregionID,name from " + DataBase + ".Adm_MstRegions where Tag='D') as Distt ON Distt.pkregionID=Adm_MstRegions.DISTRICTID where Distt.Name ='" + SqlString(ddlCustomerDistrict.SelectedValue) + "' order by 2");
        // Here dealer district values are DISTRICTID with the name as text, while SelectValue
        // below is given a district name.
        FunctionClassObj.BindDropDown(ref ddldealerdistrict, "SELECT DISTINCT DISTRICTID,DISTRICT FROM " + DataBase + ".VIEW_ADM_VILLAGEMASTER  WHERE  STATENAME='" + SqlString(ddldealerstate.SelectedValue) + "' ORDER BY 2");
        FunctionClassObj.SelectValue(ref ddldealerdistrict, ddlCustomerDistrict.SelectedValue);
    }
    /// <summary>
    /// Writes one redemption row per product after SaveCheckRed passes, then resets the product
    /// grid and recalculates the points.
    /// </summary>
    protected void btnRedeem_Click(object sender, EventArgs e)
    {
        if (SaveCheckRed())
        {
            // This is the same table object that SaveCheckRed just refreshed from the grid inputs,
            // so typed values are included.
            dtTemp = ((DataTable)ViewState["Redeem_Point"]);
            string[] MechDetail = ddlMechNameNo.SelectedValue.Split(':');
            for (int itmp = 0; dtTemp.Rows.Count > itmp; itmp++)
            {
                // Autocomplete text looks like "part#part#points", so only the first segment is
                // kept: the name for the name box and the code for the code box.
                string[] tempProductName = dtTemp.Rows[itmp]["Product_name"].ToString().Split('#');
                string[] tempProductCode = dtTemp.Rows[itmp]["Product_Code"].ToString().Split('#');
                // Enq_ID is written as an empty string rather than NULL, which keeps these rows
                // inside PointsUpdate's filter so redeemed points are subtracted.
                FunctionClassObj.ExecuteCommand("INSERT INTO Process_" + RedeemProcess + "_Master (Phone_No,Branch_Id,SAN_InsertDate,SAN_FileName,Mechanic_Id,Trn_Code,Product,Enq_ID,Points_Redeemed,ProductId) VALUES('" +
                    MechDetail[1].Replace("'", "''") +
                    "',0,GETDATE(),'Redeem File','" +
                    SqlString(lblMechanicId.Text) +
                    "','Redeem','" +
                    tempProductName[0].Replace("'", "''") +
                    "','',"  +
                    FunctionClassObj.StringToInt(dtTemp.Rows[itmp]["Redeem_Points"].ToString()) +
                    ",'" + tempProductCode[0].Replace("'", "''") +
                    "')");
            }
            // The table is cleared before AddBlankRecord, which then builds a fresh one-row table
            // instead of reusing the submitted rows.
            ViewState["Redeem_Point"] = null;
            PointsUpdate();
            // PointsUpdate resets lblpointAvailable.ToolTip to the stored balance, discarding the
            // running deductions made while products were chosen.
            AddBlankRecord();
            lblMsgRed.ForeColor = System.Drawing.Color.Green;
            lblMsgRed.Text = "Points redeemed Sucessfully !!";
            gvAddProducts.Visible = false;
            ViewState["Redeem_Point"] = null;
        }
    }
    /// <summary>
    /// Rebinds the redemption grid from the table kept in view state, creating a one-row blank
    /// table when none exists yet.
    /// </summary>
    private void AddBlankRecord()
    {
        dtTemp = (DataTable)ViewState["Redeem_Point"];
        if (dtTemp == null)
        {
            // A literal SELECT gives the table its four columns and one row of blanks;
            // Redeem_Points starts as NULL.
            dtTemp = FunctionClassObj.GetData("SELECT '' Product_Code,'' Product_Name,NULL Redeem_Points,'' Points_After_Redemption");
        }
        ViewState["Redeem_Point"] = dtTemp;
        gvAddProducts.DataSource = dtTemp;
        gvAddProducts.DataBind();
        lblMsgRed.Text = "";
    }
    /// <summary>
    /// Validates the redemption rows and returns false with a message in lblMsgRed at the first
    /// failure; on success dtTemp holds the synced rows.
    /// </summary>
    private bool SaveCheckRed()
    {
        if (ddlMechNameNo.SelectedIndex <= 0)
        {
            lblMsgRed.Text = "Please select Mechanic !!";
            return false;
        }

        // UpdateDtWithGridView copies the grid's text boxes into the view-state table before any
        // checks read it.
        dtTemp = (DataTable)ViewState["Redeem_Point"];
        UpdateDtWithGridView(gvAddProducts, dtTemp);
        // After AddBlankRecord the table always holds at least one row, so this only trips when
        // every row has been deleted.
        if (dtTemp.Rows.Count <= 0)
        {
            lblMsgRed.Text = "Please add atleast one Product !!";
            return false;
        }
        // Column lookups by name on a DataRow are case-insensitive, so "Product_name" and
        // "Product_code" find Product_Name and Product_Code.
        for (int itmp = 0; dtTemp.Rows.Count > itmp; itmp++)
        {
            string[] tempProductName = dtTemp.Rows[itmp]["Product_name"].ToString().Split('#');
            string[] tempProductCode = dtTemp.Rows[itmp]["Product_Code"].ToString().Split('#');

            // Row numbers in messages are one-based: the first row is reported as row no :1.
            if (dtTemp.Rows[itmp]["Product_name"].ToString() == "")
            { lblMsgRed.Text = "Please add Product name at row no :" + (itmp + 1) + "!!"; return false; }
            if (dtTemp.Rows[itmp]["Product_code"].ToString() == "") { lblMsgRed.Text = "Please add Product code at row no :" + (itmp + 1) + "!!"; return false; }

            // The code and name must belong to the same ProductMaster row; a valid code paired
            // with another product's name is rejected.
            if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM ProductMaster Where Product_Name='" + tempProductName[0].Replace("'", "''") + "' AND Product_Code='" + tempProductCode[0].Replace("'", "''") + "'") <= 0)
            { lblMsgRed.Text = "either Product code or Product Name not found in data base at row no :" + (itmp + 1) + "!!"; return false; }
        }

        // The total is compared with the stored balance in lblpointAvailable.Text, not the running
        // ToolTip; with 500 available, rows of 200 and 250 (450) pass while 200 and 350 (550)
        // fail.
        if (FunctionClassObj.StringToInt(dtTemp.Compute("SUM(Redeem_Points)", "").ToString()) > FunctionClassObj.StringToInt(lblpointAvailable.Text))
        { lblMsgRed.Text = "Total redeemed points are greater than available points !!"; return false; }
        return true;
    }
    /// <summary>
    /// Loads the selected mechanic's point totals into the summary labels and resets the running
    /// balance that product selection draws down.
    /// </summary>
    private void PointsUpdate()
    {
        // Opening balance sums points earned outside the current month and year. Available is
        // total earned minus total redeemed: earned 300 last month and 100 this month with 150
        // redeemed gives opening 300, total 400, redeemed 150, available 250. ISNULL makes a
        // mechanic with no rows show zeros.
        dtTemp = FunctionClassObj.GetData("SELECT ISNULL(SUM (CASE WHEN MONTH(enq_tagging_date)!=MONTH(GETDATE()) OR YEAR(enq_tagging_date)!=YEAR(GETDATE())  THEN POint_Earned ELSE 0 END),0) Opening_Balance, ISNULL(SUM(CONVERT(INT,Point_Earned)),0) TOTAL_Earned, ISNULL(SUM(CONVERT(INT,Points_Redeemed)),0) TOTALRedeemed, ISNULL(SUM(CONVERT(INT,Point_Earned)),0)-ISNULL(SUM(CONVERT(INT,Points_Redeemed)),0) PointsAvailable FROM process_" + RedeemProcess + "_master WHERE (enq_id is not null or enq_id!='') AND MEchanic_ID=" + lblMechanicId.Text);
        // Aggregates without GROUP BY return one row even when nothing matches, so this branch
        // runs whenever the query succeeds.
        if (dtTemp.Rows.Count > 0)
        {
            lblopBal.Text = dtTemp.Rows[0]["Opening_Balance"].ToString();
            // Text keeps the stored balance for validation, while ToolTip becomes the running
            // balance reduced as products are picked.
            lblpointAvailable.ToolTip = lblpointAvailable.Text = lbltotalAvailable.Text = dtTemp.Rows[0]["PointsAvailable"].ToString();
            lblEarnedTm.Text = dtTemp.Rows[0]["TOTAL_Earned"].ToString();
            lblRedeemedTM.Text = dtTemp.Rows[0]["TOTALRedeemed"].ToString();
        }
    }

    /// <summary>
    /// Adds an empty product row to the redemption grid, keeping whatever was already typed into
    /// the existing rows.
    /// </summary>
    protected void LinkButtonAddProcessBreak_Click(object sender, EventArgs e)
    {
        dtTemp = (DataTable)ViewState["Redeem_Point"];
        if (dtTemp == null)
        {
            dtTemp = FunctionClassObj.GetData("SELECT '' Product_Code,'' Product_Name,NULL Redeem_Points,'' Points_After_Redemption");
        }
        // Syncing before adding the row matters: rebinding from the table alone would wipe unsaved
        // input in the grid.
        UpdateDtWithGridView(gvAddProducts, dtTemp);
        DataRow dr1;
        dr1 = dtTemp.NewRow();
        // NewRow gives a row with the table's columns but no values.
        dtTemp.Rows.Add(dr1);
        ViewState["Redeem_Point"] = dtTemp;
        gvAddProducts.DataSource = dtTemp;
        gvAddProducts.DataBind();
        lblMsgRed.Text = "";
        gvAddProducts.Visible = true;
    }
    protected void gvRedeemPoints_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
        }

    }
    /// <summary>
    /// Lists the selected mechanic's point history, optionally limited by insert date, numbered
    /// from the newest row.
    /// </summary>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        String where = "";
        // From and to dates are widened to 00:00 and 23:59, so both end days are included.
        if (From_Date.Text != "")
        {
            where = where + " AND Process_" + RedeemProcess + "_Master.San_insertdate>='" + SqlString(FunctionClassObj.DateToMDY(From_Date.Text)) + " 00:00'";

        }

        if (To_Date.Text != "")
        {
            where = where + " AND Process_" + RedeemProcess + "_Master.San_insertdate<='" + SqlString(FunctionClassObj.DateToMDY(To_Date.Text)) + " 23:59'";
        }

        // Row_Number orders by insert date descending, so Sr_No 1 is the latest entry; the
        // mechanic id is concatenated as a bare number.
        gvRedeemedPoints.DataSource = FunctionClassObj.GetData("SELECT Row_Number() OVER (ORDER BY Process_" + RedeemProcess + "_Master.San_Insertdate Desc) Sr_No,Process_" + RedeemProcess + "_Master.Phone_No,CONVERT(VARCHAR,Process_" + RedeemProcess + "_Master.SAN_InsertDate,103) SAN_InsertDate,Point_Earned,Points_Redeemed,Customer_Name,Village+'('+Tehsil+')' Customer_Village,CONVERT(VARCHAR,Enq_tagging_date,103)Enq_tagging_date,enquiry_status,Product FROM Process_" + RedeemProcess + "_Master WHERE 1=1 " + where + " AND Process_" + RedeemProcess + "_Master.MEchanic_ID =" + lblMechanicId.Text + " ORDER BY San_insertDate DESC");
        gvRedeemedPoints.DataBind();
    }
    /// <summary>
    /// Page method for product-code autocomplete; returns up to ten "code#name#points" strings, a
    /// limit set in the query rather than by count.
    /// </summary>
    [System.Web.Services.WebMethod]
    public static string[] GetCompletionList(string prefixText, int count, string contextKey)
    {
        FunciotnClass FunctionClassObj = new FunciotnClass();
        MyDataPage SendBaseObj = new MyDataPage();
        DataTable dt;
        // Fewer than four characters matches from the start of the code or name, while four or
        // more matches anywhere inside them.
        if (prefixText.Length < 4)
        {
            dt = FunctionClassObj.GetData("select top 10 Product_Code + '#' + Product_Name + '#'+POINTS Product_Code from productmaster WHERE Product_Code LIKE '" + prefixText.Replace("'", "''") + "%' OR  Product_Name LIKE '" + prefixText.Replace("'", "''") + "%'   ORDER BY Product_Code");
        }
        else
        {
            dt = FunctionClassObj.GetData("select top 10 Product_Code+ '#' + Product_Name + '#'+POINTS Product_Code from productmaster WHERE Product_Code LIKE '%" + prefixText.Replace("'", "''") + "%' OR Product_Name LIKE '%" + prefixText.Replace("'", "''") + "%' ORDER BY Product_Code");
        }
        // The concatenated value is aliased Product_Code, which is why each item is read from that
        // column.
        string[] items = new string[dt.Rows.Count];
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            items[i] = dt.Rows[i]["Product_Code"].ToString();
        }
        return items;
    }
    /// <summary>
    /// Same search as GetCompletionList, but each item is "name#code#points", so the name comes
    /// first for the name box.
    /// </summary>
    [System.Web.Services.WebMethod]
    public static string[] GetCompletionListProduct(string prefixText, int count, string contextKey)
    {
        FunciotnClass FunctionClassObj = new FunciotnClass();
        MyDataPage SendBaseObj = new MyDataPage();
        DataTable dt;
        // Same rule: prefix match under four characters, substring match from four on.
        if (prefixText.Length < 4)
        {
            dt = FunctionClassObj.GetData("select top 10 Product_Name+ '#' + Product_Code + '#'+POINTS Product_Name from productmaster WHERE Product_Name LIKE '" + prefixText.Replace("'", "''") + "%'  OR Product_Code LIKE '" + prefixText.Replace("'", "''") + "%' ORDER BY Product_Name");
        }
        else
        {
            dt = FunctionClassObj.GetData("select top 10 Product_Name+ '#' + Product_Code + '#'+POINTS Product_Name from productmaster WHERE  Product_Name LIKE '%" + prefixText.Replace("'", "''") + "%' OR Product_Code LIKE '%" + prefixText.Replace("'", "''") + "%' ORDER BY Product_Name");
        }
        string[] items = new string[dt.Rows.Count];
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            items[i] = dt.Rows[i]["Product_Name"].ToString();
        }
        return items;
    }

    /// <summary>
    /// Fills the row's name and points from the product whose code was entered and deducts its
    /// points from the running balance. The text box ToolTip holds the grid row index.
    /// </summary>
    protected void Product_Code_TextChanged(object sender, EventArgs e)
    {
        TextBox tb = (TextBox)sender;
        // Keeps the text before the first '#', so both a bare code and a full autocomplete string
        // work.
        string[] tempProductName = tb.Text.Split('#');
        DataTable datesql = FunctionClassObj.GetData("SELECT * FROM ProductMaster where Product_Code='" + tempProductName[0].Trim().Replace("'", "''") + "'");
        if (datesql.Rows.Count > 0)
        {
            // The balance must be strictly greater than the product's points, so a product costing
            // exactly the remaining balance is refused.
            if (FunctionClassObj.StringToInt(lblpointAvailable.ToolTip) > FunctionClassObj.StringToInt(datesql.Rows[0]["Points"].ToString()))
            {
                ((TextBox)gvAddProducts.Rows[FunctionClassObj.StringToInt(tb.ToolTip)].FindControl("Product_Name")).Text = datesql.Rows[0]["Product_Name"].ToString();
                ((TextBox)gvAddProducts.Rows[FunctionClassObj.StringToInt(tb.ToolTip)].FindControl("Redeem_Points")).Text = datesql.Rows[0]["points"].ToString();
                // With 500 available and a 120-point product, the row shows 380 after redemption.
                TextBox TempPoint = ((TextBox)gvAddProducts.Rows[FunctionClassObj.StringToInt(tb.ToolTip)].FindControl("Points_After_Redemption"));
                TempPoint.Text = (FunctionClassObj.StringToInt(lblpointAvailable.ToolTip) - FunctionClassObj.StringToInt(datesql.Rows[0]["Points"].ToString())).ToString();
                // The running balance drops to 380 too, so the next row is checked against what is
                // left.
                lblpointAvailable.ToolTip = (FunctionClassObj.StringToInt(lblpointAvailable.ToolTip) - FunctionClassObj.StringToInt(datesql.Rows[0]["Points"].ToString())).ToString();
                lblMsgRed.Text = "";
                return;
            }
            else
            {
                lblMsgRed.Text = "You cant not buy this product because Avaliable points (" + lblpointAvailable.ToolTip + ") are less than Product points(" + datesql.Rows[0]["Points"].ToString() + ") !! ";
                return;
            }
        }
        else
        {
            lblMsgRed.Text = "Product not found !!";
        }
    }
    /// <summary>
    /// Mirror of Product_Code_TextChanged: looks the product up by name and fills the code, points
    /// and remaining balance of the same row.
    /// </summary>
    protected void Product_Name_TextChanged(object sender, EventArgs e)
    {
        TextBox tb = (TextBox)sender;
        string[] tempProductName = tb.Text.Split('#');
        DataTable datesql = FunctionClassObj.GetData("SELECT * FROM ProductMaster where Product_name='" + tempProductName[0].Trim().Replace("'", "''") + "'");
        if (datesql.Rows.Count > 0)
        {
            // Same strict comparison: equal points are refused.
            if (FunctionClassObj.StringToInt(lblpointAvailable.ToolTip) > FunctionClassObj.StringToInt(datesql.Rows[0]["Points"].ToString()))
            {
                ((TextBox)gvAddProducts.Rows[FunctionClassObj.StringToInt(tb.ToolTip)].FindControl("Product_Code")).Text = datesql.Rows[0]["Product_Code"].ToString();
                ((TextBox)gvAddProducts.Rows[FunctionClassObj.StringToInt(tb.ToolTip)].FindControl("Redeem_Points")).Text = datesql.Rows[0]["points"].ToString();
                TextBox TempPoint = ((TextBox)gvAddProducts.Rows[FunctionClassObj.StringToInt(tb.ToolTip)].FindControl("Points_After_Redemption"));
                TempPoint.Text = (FunctionClassObj.StringToInt(lblpointAvailable.ToolTip) - FunctionClassObj.StringToInt(datesql.Rows[0]["Points"].ToString())).ToString();
                lblpointAvailable.ToolTip = (FunctionClassObj.StringToInt(lblpointAvailable.ToolTip) - FunctionClassObj.StringToInt(datesql.Rows[0]["Points"].ToString())).ToString();
                lblMsgRed.Text = "";
                return;
            }
            else
            {
                lblMsgRed.Text = "You cant not buy this product because Avaliable points (" + lblpointAvailable.ToolTip + ") are less than Product points(" + datesql.Rows[0]["Points"].ToString() + ") !! ";
                return;
            }
        }
        else
        {
            lblMsgRed.Text = "Product not found !!";
        }
    }
    /// <summary>
    /// Removes a product row and gives its points back to the running balance.
    /// </summary>
    protected void gvAddProducts_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)ViewState["Redeem_Point"];
        UpdateDtWithGridView(gvAddProducts, dtTemp);
        // The refund uses the synced table, so a row showing 120 points returns 120 to the balance
        // before it is removed.
        lblpointAvailable.ToolTip = (FunctionClassObj.StringToInt(lblpointAvailable.ToolTip) + FunctionClassObj.StringToInt(dtTemp.Rows[e.RowIndex]["Redeem_Points"].ToString())).ToString();

        // AcceptChanges after RemoveAt keeps the stored table free of pending row states.
        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();
        ViewState["Redeem_Point"] = dtTemp;
        gvAddProducts.DataSource = dtTemp;
        gvAddProducts.DataBind();
        lblMsgRed.Text = "";
    }
    /// <summary>
    /// Inserts a blank row at the clicked row's position, moving that row down; the grid's
    /// EditIndex is not set, so no row enters edit mode.
    /// </summary>
    protected void gvAddProducts_RowEditing(object sender, GridViewEditEventArgs e)
    {
        dtTemp = (DataTable)ViewState["Redeem_Point"];
        UpdateDtWithGridView(gvAddProducts, dtTemp);
        DataRow dr1;
        dr1 = dtTemp.NewRow();
        // InsertAt with the edit index places the new row above the row that was clicked.
        dtTemp.Rows.InsertAt(dr1, e.NewEditIndex);
        dtTemp.AcceptChanges();
        ViewState["Redeem_Point"] = dtTemp;
        gvAddProducts.DataSource = dtTemp;
        gvAddProducts.DataBind();
        lblMsgRed.Text = "";
    }

    /// <summary>
    /// Reloads mechanics when the volunteer type changes, using the same "name:contact" values as
    /// the district handler but joined through each user's village and filtered with != rather than
    /// =.
    /// </summary>
    protected void ddlVolunteerType_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindDropDown(ref ddlMechNameNo, "SELECT OU_FirstName+':'+OU_ContactNo,OU_FirstName+':'+OU_ContactNo from " + DataBase + ".ADM_OTHERUSERS MECH JOIN " + DataBase + ".VIEW_ADM_VILLAGEMASTER VM ON mech.OU_FKVillageID=vm.VILLAGEID JOIN " + DataBase + ".POLPOPUP PP ON PP.PH_Code=MECH.OU_UserOccupationID where PH_Desc='" + SqlString(ddlVolunteerType.SelectedValue) + "' and pp.PH_Tag='OUO' and STATENAME='" + SqlString(ddlMechState.SelectedValue) + "' and DISTRICT='" + SqlString(ddlMechDistrict.SelectedValue) + "' and  OU_UserOccupationID != 8 order by 2");
    }

    /// <summary>
    /// Dealer districts are bound with the district id as value and the name as text.
    /// </summary>
    protected void ddldealerstate_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindDropDown(ref ddldealerdistrict, "SELECT DISTINCT DISTRICTID,DISTRICT FROM " + DataBase + ".VIEW_ADM_VILLAGEMASTER  WHERE  STATENAME='" + SqlString(ddldealerstate.SelectedValue) + "' ORDER BY 2");
    }
    /// <summary>
    /// Lists the dealer tehsils for the selected dealer district, matching on the district name
    /// column.
    /// </summary>
    protected void ddldealerdistrict_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindDropDown(ref ddldealertehsil, "SELECT DISTINCT TEHSILID,TEHSILNAME from " + DataBase + ".VIEW_ADM_VILLAGEMASTER where DISTRICT ='" + SqlString(ddldealerdistrict.SelectedValue) + "'");
    }
    /// <summary>
    /// Fills both dealer lists from the same rows with value and text swapped, so the code list
    /// shows codes and the name list shows names.
    /// </summary>
    protected void ddldealertehsil_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindDropDown(ref ddldealercode, "SELECT DISTRICT Dealer_code,Delership_Name from "+DataBase+".dealer_details join "+DataBase+".VIEW_ADM_VILLAGEMASTER on dealer_details.Tehsil_Id=VIEW_ADM_VILLAGEMASTER.TEHSILID where dealer_details.Tehsil_Name='"+SqlString(ddldealertehsil.SelectedValue)+"'");
        FunctionClassObj.BindDropDown(ref ddldealername, "SELECT DISTRICT Delership_Name,Dealer_code from " + DataBase + ".dealer_details join " + DataBase + ".VIEW_ADM_VILLAGEMASTER on dealer_details.Tehsil_Id=VIEW_ADM_VILLAGEMASTER.TEHSILID where dealer_details.Tehsil_Name='" + SqlString(ddldealertehsil.SelectedValue) + "'");
    }
}
