/*
 * Runs a web form for logging customer enquiries brought in by a mechanic or volunteer. Page_Load
 * binds the fixed lists and, when the query string carries MId, bindDataWithMid preselects the
 * mechanic, customer and dealer cascades from that user's row. Each SelectedIndexChanged handler
 * rebinds the next dropdown from the SelectedValue of the one above, so a parent must be bound and
 * selected before its child is bound. ImgSave_Click takes the mechanic's number from the
 * "name:number" value of ddlMechNameNo, runs SaveCheck, inserts the enquiry and its campaign
 * mapping, then reloads today's grid and clears the form. btnSearch_Click fills dtTemp and binds
 * GridView3, and GridView3_RowDataBound reads that same dtTemp row by row.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class EscortLog1 : MyDataPage
{
    /// <summary>
    /// Three-part prefix put in front of region, user, model and enquiry tables so those queries
    /// reach that catalog and schema; Process_, Campaign_, Email_Accounts and Dealer_details tables
    /// carry no prefix and resolve against the connection's current database.
    /// </summary>
    string DataBase = "ESCORTESMS.PELTETO.dbo";
    #region Prospects
    /// <summary>
    /// Parsed with StringToInt and written as Campaign_Id in the mapping row created after each new
    /// enquiry.
    /// </summary>
    string CampaignId = "696";
    string MechPid = "114";
    /// <summary>
    /// Used to build table names: with "113" the code targets Process_113_Master, Process_113_Log
    /// and Campaign_113_Mapping.
    /// </summary>
    string CustPid = "113";
    string RedeemProcess = "115";
    #endregion


    /// <summary>
    /// Clears the message, binds the lists on first load and preselects the form when a mechanic id
    /// is passed.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Reset on every request so a message only shows on the postback that set it.
        lblMsg.Text = "";
        // Lists are bound only on the first request; on postbacks view state keeps their items and
        // selections, and rebinding here would wipe what the user picked.
        if (Page.IsPostBack == false)
        {
            // State lists use the region name as both value and text, so the district queries
            // further down match on state name rather than id.
            FunctionClassObj.BindDropDown(ref ddlCustomerState, "select name,name  from " + DataBase + ".Adm_MstRegions where Tag='S' order by 2");
            FunctionClassObj.BindDropDown(ref ddlDlrState, "select name,name  from " + DataBase + ".Adm_MstRegions where Tag='S' order by 2");

            // Lists the distinct state names of users whose occupation code is 8, joined through
            // their village.
            FunctionClassObj.BindDropDown(ref ddlMechState, "Select DISTINCT STATENAME,STATENAME from " + DataBase + ".ADM_OTHERUSERS MECH JOIN " + DataBase + ".VIEW_ADM_VILLAGEMASTER VM ON mech.OU_FKVillageID=vm.VILLAGEID JOIN " + DataBase + ".POLPOPUP PP ON PP.PH_Code=MECH.OU_UserOccupationID where PP.PH_Code =8 order by 1");

            // Request.QueryString is case-insensitive, so "MId" and "Mid" read the same key.
            if (Request.QueryString["MId"] != null && Request.QueryString["Mid"].ToString() != "")
            {
                // The id is passed through StringToInt and concatenated as a number; the row
                // returned has MECHNAME in "first name:contact" form, plus MECHSTATE, MECHDISTT
                // and PH_Desc, which bindDataWithMid selects in turn.
                dtTemp = FunctionClassObj.GetData("SELECT OU_FirstName+':'+OU_ContactNo MECHNAME,DISTT.NAme MECHDISTT,DISTT.PKRegionID DISTTID ,STATE.Name MECHSTATE,STATE.PKRegionID STATEID,PH_Desc FROM " + DataBase + ".ADM_OtherUsers  JOIN (Select NAME,PKRegionID From " + DataBase + ".Adm_MstRegions where tag='S') STATE  ON ADM_OtherUsers.OU_FKStateID=STATE.PKRegionID JOIN (Select NAME,PKRegionID From " + DataBase + ".Adm_MstRegions where tag='D') DISTT ON ADM_OtherUsers.OU_FKDisstID=DISTT.PKRegionID JOIN " + DataBase + ".POLPOPUP PP ON PP.PH_Code=ADM_OtherUsers.OU_UserOccupationID  where PP.PH_Code=8 AND PH_Tag='OUO' AND OU_PKUserID=" + FunctionClassObj.StringToInt(Request.QueryString["Mid"].ToString()));
                bindDataWithMid(dtTemp);
            }

            // Value is the model id and text the model name: the save writes the text to
            // Model_Interested and the value to Model_Id, and
            // ddlModelInterested_SelectedIndexChanged puts the value into its query as a number.
            FunctionClassObj.BindDropDown(ref ddlModelInterested, "select MKTMODELID,MKTMODEL from " + DataBase + ".View_ModelMaster where MakeID=11 and Status='A' order by 1");
            FunctionClassObj.BindDropDown(ref ddlManufacturers, "select PH_Desc ,PH_Desc from " + DataBase + ".POLPOPUP where PH_Tag='MK'");
            FunctionClassObj.BindDropDown(ref ddlYOM, "select PH_Desc,PH_Desc from " + DataBase + ".POLPOPUP where PH_Tag='YOM' order by 1");
            // Defaults to today in dd/MM/yyyy, the same form sClearData restores and that
            // DateToMDY receives on save.
            TxtEnquiryDate.Text = DateTime.Now.ToString("dd/MM/yyyy");

            // Only sets a message; the form still works, but ImgSave_Click calls ToString on this
            // key, so saving without it throws and the catch there writes the error into the
            // response.
            if (Request.QueryString["MechanicId"] == null || Request.QueryString["MechanicId"].ToString() == "")
            {
                lblMsg.Text = "Mechanic Id Required !!";
            }
        }
    }

    //Getting Data on the basis of Mid

    public void bindDataWithMid(DataTable dt)
    {
        // With no matching user nothing is preselected and the lists stay as Page_Load bound them.
        if (dt.Rows.Count > 0)
        {
            // Each SelectValue must come before the next BindDropDown, because every child query
            // reads its parent's SelectedValue.
            FunctionClassObj.SelectValue(ref ddlMechState, dt.Rows[0]["MECHSTATE"].ToString());
            // Districts come from users in the chosen state whose occupation code is not 8,
            // matched through their village.
            FunctionClassObj.BindDropDown(ref ddlMechDistrict, "Select DISTINCT DISTRICT,DISTRICT from " + DataBase + ".ADM_OTHERUSERS MECH JOIN " + DataBase + ".VIEW_ADM_VILLAGEMASTER VM ON mech.OU_FKVillageID=vm.VILLAGEID JOIN " + DataBase + ".POLPOPUP PP ON PP.PH_Code=MECH.OU_UserOccupationID where PP.PH_Code!=8 and STATENAME='" + ddlMechState.SelectedValue + "' Order by 1");
            FunctionClassObj.SelectValue(ref ddlMechDistrict, dt.Rows[0]["MECHDISTT"].ToString());
            // Volunteer types for occupation code 8 in the selected district and state.
            FunctionClassObj.BindDropDown(ref ddlVolunteerType, "SELECT DISTINCT PH_Desc,PH_Desc from " + DataBase + ".ADM_OTHERUSERS MECH JOIN " + DataBase + ".VIEW_ADM_VILLAGEMASTER VM ON mech.OU_FKDisstID=vm.DISTRICTID JOIN " + DataBase + ".POLPOPUP PP ON PP.PH_Code=MECH.OU_UserOccupationID where PP.PH_Code=8 and DISTRICT='" + ddlMechDistrict.SelectedValue + "' and STATENAME='" + ddlMechState.SelectedValue + "' and PH_Tag='OUO' Order by 1 ");
            FunctionClassObj.SelectValue(ref ddlVolunteerType, dt.Rows[0]["PH_Desc"].ToString());
            // Values take the form "first name:contact" so they can be matched with MECHNAME on
            // the next line and split on ':' later.
            FunctionClassObj.BindDropDown(ref ddlMechNameNo, "SELECT DISTINCT OU_FirstName+':'+OU_ContactNo,OU_FirstName+':'+OU_ContactNo,OU_PKUserID from " + DataBase + ".ADM_OTHERUSERS MECH JOIN " + DataBase + ".VIEW_ADM_VILLAGEMASTER VM ON mech.OU_FKDisstID=vm.DISTRICTID JOIN " + DataBase + ".POLPOPUP PP ON PP.PH_Code=MECH.OU_UserOccupationID where pp.PH_Tag='OUO' and  OU_UserOccupationID = 8  AND PH_Desc='" + ddlVolunteerType.SelectedValue + "' and STATENAME='" + ddlMechState.SelectedValue + "' and DISTRICT='" + ddlMechDistrict.SelectedValue + "' order by 2");
            FunctionClassObj.SelectValue(ref ddlMechNameNo, dt.Rows[0]["MECHNAME"].ToString());

            // Customer and dealer sections start out on the mechanic's state and district.
            FunctionClassObj.SelectValue(ref ddlCustomerState, dt.Rows[0]["MECHSTATE"].ToString());
            // Reads ddlMechState, which holds the same state that was just selected in
            // ddlCustomerState.
            FunctionClassObj.BindDropDown(ref ddlCustomerDistrict, "Select DISTINCT DISTRICT,DISTRICT from " + DataBase + ".VIEW_ADM_VILLAGEMASTER where STATENAME='" + ddlMechState.SelectedValue + "' Order by 1");
            FunctionClassObj.SelectValue(ref ddlCustomerDistrict, dt.Rows[0]["MECHDISTT"].ToString());
            // Tehsils are bound but none is selected; the village list stays unbound until a
            // tehsil is chosen.
            FunctionClassObj.BindDropDown(ref ddlCustomerTehsil, "select Adm_MstRegions.NAME,Adm_MstRegions.NAME from " + DataBase + ".Adm_MstRegions JOIN (Select pkregionID,name from " + DataBase + ".Adm_MstRegions where Tag='D') as Distt ON Distt.pkregionID=Adm_MstRegions.DISTRICTID where Distt.Name ='" + ddlCustomerDistrict.SelectedValue + "' order by 2");

            FunctionClassObj.SelectValue(ref ddlDlrState, dt.Rows[0]["MECHSTATE"].ToString());
            FunctionClassObj.BindDropDown(ref ddlDlrDist, "Select DISTINCT DISTRICT,DISTRICT from " + DataBase + ".VIEW_ADM_VILLAGEMASTER where STATENAME='" + ddlMechState.SelectedValue + "' Order by 1");
            FunctionClassObj.SelectValue(ref ddlDlrDist, dt.Rows[0]["MECHDISTT"].ToString());


            // Unlike the customer tehsil list, this list's value is the region id, because
            // ddlDlrTehsil.SelectedValue is later compared with Dealer_details.Tehsil_Id; it reads
            // ddlCustomerDistrict, which equals the dealer district at this point.
            FunctionClassObj.BindDropDown(ref ddlDlrTehsil, "select Adm_MstRegions.pkregionID,Adm_MstRegions.NAME from " + DataBase + ".Adm_MstRegions JOIN (Select pkregionID,name from " + DataBase + ".Adm_MstRegions where Tag='D') as Distt ON Distt.pkregionID=Adm_MstRegions.DISTRICTID where Distt.Name ='" + ddlCustomerDistrict.SelectedValue + "' order by 2");



            // Index 0 is skipped, so the lookup runs only when an entry after the first is
            // selected.
            if (ddlMechNameNo.SelectedIndex > 0)
            {
                // A value such as "Mech:9876543210" gives Value[1] = "9876543210"; if the first
                // name itself held a ':' the second part would be a piece of the name.
                string[] Value = ddlMechNameNo.SelectedValue.Split(':');


                // Looks the user id up again by contact number and shows it in lblMechanicId.
                lblMechanicId.Text = FunctionClassObj.ExecuteScalarString("select OU_PKUserID from " + DataBase + ".ADM_OtherUsers WHERE OU_ContactNo='" + Value[1].ToString() + "'");

                // The customer panel is only shown once a mechanic is selected.
                CustomerDetails.Visible = true;
            }
        }
    }


    //Bidnig Data with grid

    public void GetDataForMec()
    {
        // Needs the "name:number" form; a value without ':' leaves strNewName with one element and
        // indexing [1] throws.
        string strName = ddlMechNameNo.SelectedValue;
        string[] strNewName = strName.Split(':');

        // Lists enquiries inserted today for this mechanic number: CONVERT(DATE,...) on both sides
        // compares the day only, and style 103 returns the dates as dd/mm/yyyy.
        dtTemp = FunctionClassObj.GetData("SELECT MASTER_id [RefrenceID],Customer_Name [Customer Name],Phone_No [Phone No],Customer_State [State],Enquiry_type [Enq. Type],Customer_District [District],Customer_Tehsil [Tehsil],Customer_Village [Village],Manufacturers,Model,YOM,Model_Interested [Model Intesested],CONVERT(VARCHAR,Exp_Date_of_purchase,103) [Exp Pur. Date],CONVERT(VARCHAR,Enquiry_Date,103) [Enq Date] FROM Process_" + CustPid + "_Master WHERE CONVERT(DATE,SAN_InsertDate)=CONVERT(DATE,GETDATE()) AND PELTETOMechanic_Number='" + strNewName[1].ToString() + "'");
        GridView1.DataSource = dtTemp;
        GridView1.DataBind();

    }

    //Clear all fields

    public void sClearData()
    {
        // The chained assignment sets every list to -1, which clears its selection; mechanic and
        // dealer lists are left alone so several enquiries can be logged for one mechanic.
        ddlCustomerVillage.SelectedIndex = ddlCustomerTehsil.SelectedIndex = ddlCustomerDistrict.SelectedIndex = ddlCustomerState.SelectedIndex = ddlEnqType.SelectedIndex = ddlModel.SelectedIndex = ddlManufacturers.SelectedIndex = ddlModel.SelectedIndex = ddlYOM.SelectedIndex = -1;
        // Emptying lblCustomerId sends the next save down the insert path, and an empty
        // txtCustomerName.ToolTip makes Type_Of_Enq fall back to "New".
        txtFatherName.Text = lblCustomerId.Text = txtCustomerName.ToolTip = lblPELTETOId.Text = txtCustomerName.Text = txtCustomerNumber.Text = TxtEnquiryDate.Text = txtExpDatePur.Text = "";
        // Puts today's date back after the chain above blanked it.
        TxtEnquiryDate.Text = DateTime.Now.ToString("dd/MM/yyyy");
    }


    /// <summary>
    /// Turns a dd/MM/yyyy string into a quoted MM/dd/yyyy SQL literal: "D/M/Y" becomes "'M/D/Y'".
    /// </summary>
    public string DateToMDYWithNull(string dt)
    {
        // Only the exact empty string gives the unquoted NULL keyword, so the caller can splice
        // the result straight into SQL without adding quotes; whitespace does not count as empty.
        if (dt == "")
            return "NULL";
        else
        {
            string dtr = dt;
            string[] date = new string[2];
            // The split replaces the two-element array; input with fewer than two slashes has no
            // date[2] and throws IndexOutOfRangeException.
            date = dtr.Split('/');
            string testdate;
            testdate = dt.Replace('/', ' ');
            // Input made only of slashes and spaces, such as "//", leaves nothing after trimming
            // and returns "" instead of a literal.
            if (testdate.Trim() != "")
            {
                dtr = "'" + date[1] + "/" + date[0] + "/" + date[2] + "'";
                return dtr;
            }
            else
                return "";
        }
    }

    /// <summary>
    /// Binds column 0 as the value and column 1 as the text; items are cleared first so a rebind
    /// does not add to the old entries.
    /// </summary>
    public void BindDropDown(ref DropDownList templist, string sql)
    {
        try
        {
            templist.Items.Clear();
            DataTable tempDT;
            tempDT = FunctionClassObj.GetData(sql);
            templist.DataSource = tempDT;
            // No placeholder is added when rows come back, so the first data row becomes item 0.
            if (tempDT.Rows.Count > 0)
            {
                templist.DataValueField = tempDT.Columns[0].ToString();
                templist.DataTextField = tempDT.Columns[1].ToString();
                templist.DataBind();
            }
            else
            {
                // With no rows the list holds a single "--Select--" item, whose value is the same
                // text.
                templist.Items.Insert(0, "--Select--");
                templist.Items[0].Value = "--Select--";
                // SelectedItem is that single item, at index 0.
                templist.SelectedItem.Text = "--Select--";
            }
        }
        catch (Exception Ex)
        {
            // Only the message text is carried into the new exception.
            throw new Exception("Application Error Bind DropDown :" + Ex.Message);
        }
        finally
        {


        }
    }

    //Save click
    protected void ImgSave_Click(object sender, ImageClickEventArgs e)
    {
     
        // Holds the dealer lookup, whose emails are written into the enquiry row.
        DataTable dt;
        // Stay empty when the dealer code matches no row, so blank email columns are saved.
        string esmail = "", esmailcc = "";
        try
        {
            // The whole handler runs inside try, so a placeholder value without ':' fails at
            // strNewName[1] and the message is written out by the catch.
            string strName = ddlMechNameNo.SelectedValue;
            string[] strNewName = strName.Split(':');

            // Finds the region row that sits under the chosen district and has the chosen tehsil
            // name; its id goes into Cust_TehsilID.
            lblCustomerDistId.Text = FunctionClassObj.ExecuteScalarString("select Adm_MstRegions.PKRegionID from " + DataBase + ".Adm_MstRegions JOIN (Select pkregionID,name from " + DataBase + ".Adm_MstRegions where Tag='D') as Distt ON Distt.pkregionID=Adm_MstRegions.DISTRICTID where Distt.Name ='" + ddlCustomerDistrict.SelectedValue + "' and Adm_MstRegions.NAME='" + ddlCustomerTehsil.SelectedValue + "'");

            // Resolves the village id from the village and tehsil names, since the customer lists
            // hold names rather than ids; it goes into Cust_VillageID.
            lblCustomerVilId.Text = FunctionClassObj.ExecuteScalarString("SELECT VIEW_ADM_VILLAGEMASTER.VILLAGEID FROM " + DataBase + ".VIEW_ADM_VILLAGEMASTER WHERE VIEW_ADM_VILLAGEMASTER.VILLAGE='" + ddlCustomerVillage.SelectedValue + "' AND VIEW_ADM_VILLAGEMASTER.TEHSILNAME='" + ddlCustomerTehsil.SelectedValue + "'");

            // Worked out again at save time so the stored mechanic id matches the mechanic
            // selected now.
            lblMechanicId.Text = FunctionClassObj.ExecuteScalarString("select OU_PKUserID from " + DataBase + ".ADM_OtherUsers WHERE OU_ContactNo='" + strNewName[1].ToString() + "'");

            // SaveCheck sets lblMsg itself on failure; in that case nothing is inserted and the
            // form is not cleared.
            if (SaveCheck() == true)
            {
                // Inserts only when lblCustomerId does not hold a positive id; the INSERT below
                // returns SCOPE_IDENTITY(), and that new id is then used as Customer_Id in the
                // campaign mapping row.
                if (FunctionClassObj.StringToInt(lblCustomerId.Text) <= 0)
                {
                    // Joins the dealer to the user record of its TBMID; C_EmailID is aliased TBMID
                    // and saved as ABM_Email, while EmailID is saved as Dealer_Email.
                    dt = FunctionClassObj.GetData("select C_EmailID TBMID,RBMID,EmailID,DEALERCODE from " + DataBase + ".VIEW_DEALER JOIN " + DataBase + ".adm_mstusers ON VIEW_DEALER.TBMID=Adm_MstUsers.PKUserID WHERE DEALERCODE='" + ddlDlr.SelectedValue + "'");
                    esmail = esmailcc = "";
                    // First matching row only.
                    if (dt.Rows.Count > 0)
                    {
                        esmail = dt.Rows[0]["TBMID"].ToString();
                        esmailcc = dt.Rows[0]["EmailID"].ToString();
                    }

                    //Transfer data to Customer Master Table

                    lblCustomerId.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO Process_" + CustPid + "_master (Customer_Name,Phone_No,Customer_State,Customer_District,Customer_Tehsil,Customer_Village,Enquiry_type,Manufacturers,Model,YOM,Model_Interested,Exp_Date_of_purchase,Enquiry_Date,MechanicId,SAN_InsertDate,SAN_FileName,IsDNC,Cust_VillageID,Cust_TehsilID,PELTETOMechanic_ID,PELTETOMechanic_Name,PELTETOMechanic_Number,PELTETO_ID,Enq_Status,Tractor_Type,Type_Of_Enq,Volunteer_Type,Father_Name,Model_Id,Dealer_Code,Dealer_Name,ABM_Email,Dealer_Email) VALUES('" + txtCustomerName.Text.Replace("'", "''") + "','" + txtCustomerNumber.Text.Replace("'", "''") + "','" + ddlCustomerState.SelectedValue + "','" + ddlCustomerDistrict.SelectedValue + "','" + ddlCustomerTehsil.SelectedValue + "','" + ddlCustomerVillage.SelectedValue + "','" + (ddlEnqType.SelectedValue == "--Select--" ? "" : ddlEnqType.SelectedValue) + "','" + (ddlManufacturers.SelectedValue == "--Select--" ? "" : ddlManufacturers.SelectedValue) + "','" + (ddlModel.SelectedValue == "--Select--" ? "" : ddlModel.SelectedValue) + "','" + (ddlYOM.SelectedValue == "--Select--" ? "" : ddlYOM.SelectedValue) + "','" + (ddlModelInterested.SelectedItem.Text == "--Select--" ? "" : ddlModelInterested.SelectedItem.Text) + "','" + FunctionClassObj.DateToMDY(txtExpDatePur.Text) + "','" + FunctionClassObj.DateToMDY(TxtEnquiryDate.Text) + "','" + Request.QueryString["MechanicId"].ToString().Replace("'", "''") + "',GETDATE(),'INCOMING FILE',0," + FunctionClassObj.StringToInt(lblCustomerVilId.Text) + "," + FunctionClassObj.StringToInt(lblCustomerDistId.Text) + "," + FunctionClassObj.StringToInt(lblMechanicId.Text) + ",'" + strNewName[0].ToString().Replace("'", "''") + "','" + strNewName[1].ToString().Replace("'", "''") + "','" + lblPELTETOId.Text + "','" + lblPELTETOId.ToolTip + "','" + ddltractortype.SelectedValue + "','" + (txtCustomerName.ToolTip == "" ? "New" : txtCustomerName.ToolTip) + "','" + ddlVolunteerType.SelectedValue + "','" + txtFatherName.Text.Replace("'", "''") + "','" + ddlModelInterested.SelectedValue + "','" + ddlDlr.SelectedValue + "','" + ddlDlr.SelectedItem.Text.Replace("'", "''") + "','" + esmail.Replace("'", "''") + "','" + esmailcc.Replace("'", "''") + "') SELECT SCOPE_IDENTITY()");

                    //execute insert process locally
                    FunctionClassObj.ExecuteCommand("INSERT INTO Campaign_" + CustPid + "_Mapping (Campaign_Id,Customer_Id,Dialed,File_Id,Call_Again_Time) VALUES(" + FunctionClassObj.StringToInt(CampaignId) + "," + lblCustomerId.Text + ",0,1,GETDATE())");
                    // Set only on the insert path, after the mapping row is written.
                    lblMsg.Text = "Record save sucessfully !!";
                }

                // Runs even when no insert took place, so the grid always shows today's enquiries
                // for this mechanic after a save click that passes SaveCheck.
                GetDataForMec();
                sClearData();
            }
        }
        catch (Exception Ex)
        {
            // The error text is written straight into the response stream, ahead of the page
            // markup.
            Response.Write(Ex.Message);
        }
        finally
        {

        }
    }

    /// <summary>
    /// Sends one email through the default account configured for the process and logs the result
    /// either way.
    /// </summary>
    public void SendEmail(string Pid, string emailID, string emailCc, string Email_Subject, string emailTemplate, string sAgentName)
    {
        // Pid is parsed to an integer and then quoted; only the account marked isDefault = 1 is
        // read, first row.
        DataTable dtblEmailAcc = FunctionClassObj.GetData("SELECT account_Id,Email_Id,User_Name,Password,SMTP_Server,SMTP_IsSSl,SMTP_Port FROM Email_Accounts WHERE Process_Id = '" + FunctionClassObj.StringToInt(Pid) + "' AND isDefault = 1");
        // With no account configured, a log row is written with account id "0" and nothing is
        // sent.
        if (dtblEmailAcc.Rows.Count > 0)
        {
            // SMTP_isSSL must read "True" or "False" in any case, because Convert.ToBoolean on a
            // string throws FormatException for other text such as "1".
            string ResultEmail = FunctionClassObj.SendMail(emailID, emailCc, "", dtblEmailAcc.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate, dtblEmailAcc.Rows[0]["SMTP_Server"].ToString(), dtblEmailAcc.Rows[0]["User_Name"].ToString(), dtblEmailAcc.Rows[0]["Password"].ToString(), dtblEmailAcc.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dtblEmailAcc.Rows[0]["SMTP_isSSL"].ToString()));
            // Logs the sending account, the recipients joined as "to,cc" and the result string
            // SendMail returned.
            FunctionClassObj.generateEMailLog(dtblEmailAcc.Rows[0]["EMail_Id"].ToString(), emailID + "," + emailCc, Email_Subject, emailTemplate, ResultEmail, sAgentName, dtblEmailAcc.Rows[0]["Account_Id"].ToString());
        }
        else
        {
            FunctionClassObj.generateEMailLog("", emailID, Email_Subject, emailTemplate, "Error sending email : no account is configured to send email from this processs.", sAgentName, "0");
        }
    }

    //Enquiry Check for customer
    private Boolean SaveCheck()
    {
        // The number must pass both IsPhoneNo and IsMobileNo; either failure shows the same
        // message and puts focus back on the field.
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

        // Any earlier row with this phone number blocks the save, whatever its date, so a number
        // can be logged only once; the check and the insert run as separate statements.
        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process_" + CustPid + "_Master WHERE Phone_No='" + txtCustomerNumber.Text.Replace("'", "''") + "'") > 0)
        {
            lblMsg.Text = "Enquiry already exixts!";
            txtCustomerNumber.Focus();
            return false;
        }
        // Reached only when the number is valid and not yet in the master table.
        return true;
    }
    /// <summary>
    /// Rebinds customer districts for the new state and moves the dealer section to the same state
    /// and its districts.
    /// </summary>
    protected void ddlCustomerState_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindDropDown(ref ddlCustomerDistrict, "SELECT Dist.name,Dist.NAME FROM " + DataBase + ".Adm_MstRegions AS Dist JOIN (SELECT PKRegionID,Name FROM " + DataBase + ".Adm_MstRegions  WHERE TAG='S') AS ASM ON Dist.StateID=asm.PKRegionID WHERE  ASm.name='" + ddlCustomerState.SelectedValue + "' AND Tag='D' ORDER BY 2");
        //Dealer Section States
        FunctionClassObj.SelectValue(ref ddlDlrState, ddlCustomerState.SelectedValue);
        // Dealer districts are built from ddlCustomerState, which ddlDlrState was just set to.
        FunctionClassObj.BindDropDown(ref ddlDlrDist, "SELECT Dist.name,Dist.NAME FROM " + DataBase + ".Adm_MstRegions AS Dist JOIN (SELECT PKRegionID,Name FROM " + DataBase + ".Adm_MstRegions  WHERE TAG='S') AS ASM ON Dist.StateID=asm.PKRegionID WHERE  ASm.name='" + ddlCustomerState.SelectedValue + "' AND Tag='D' ORDER BY 2");
    }

    /// <summary>
    /// Keeps the selected "name:number" text and shows or hides the customer panel.
    /// </summary>
    protected void ddlMechNameNo_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Copied before the index check, so the placeholder text is copied too.
        mechnameno.Text = ddlMechNameNo.SelectedValue;

        if (ddlMechNameNo.SelectedIndex > 0)
        {
            string[] Value = ddlMechNameNo.SelectedValue.Split(':');

          
            // Value[1] is the contact number, which is used to look up the user id.
            lblMechanicId.Text = FunctionClassObj.ExecuteScalarString("select OU_PKUserID from " + DataBase + ".ADM_OtherUsers WHERE OU_ContactNo='" + Value[1].ToString() + "'");
            // The panel only opens for an entry after the first; picking the first item hides it
            // again.
            CustomerDetails.Visible = true;
        }
        else
            CustomerDetails.Visible = false;
    }

    protected void ddlCustomerTehsil_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Villages for the chosen tehsil name; value and text are both the village name, which the
        // save turns back into an id.
        FunctionClassObj.BindDropDown(ref ddlCustomerVillage, "SELECT VIEW_ADM_VILLAGEMASTER.VILLAGE,VIEW_ADM_VILLAGEMASTER.VILLAGE FROM (SELECT Name,PKRegionID FROM " + DataBase + ".Adm_MstRegions WHERE Tag='T') as TEH JOIN " + DataBase + ".VIEW_ADM_VILLAGEMASTER  ON TEH.PKRegionID=VIEW_ADM_VILLAGEMASTER.TEHSILID where TEH.name='" + ddlCustomerTehsil.SelectedValue + "' order by 2");
    }
    protected void ddlManufacturers_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Models whose make matches the chosen manufacturer name through the 'MK' popup codes.
        FunctionClassObj.BindDropDown(ref ddlModel, "select MM_ModelName,MM_ModelName from " + DataBase + ".ADM_MstMktModel JOIN (select ph_code,PH_Desc from " + DataBase + ".POLPOPUP  where POLPOPUP.PH_Tag='MK')as Manu ON ADM_MstMktModel.MM_FKMakeID=manu.PH_Code where Ph_Desc='" + ddlManufacturers.SelectedValue + "'");
    }
    /// <summary>
    /// Copies one row of GridView2 into the enquiry form so an existing prospect can be logged
    /// again.
    /// </summary>
    protected void lnkselect_Click(object sender, EventArgs e)
    {
        LinkButton ln = (LinkButton)sender;
        // CommandArgument must hold the row's index in GridView2; every FindControl below reads
        // that row.
        int r = FunctionClassObj.StringToInt(ln.CommandArgument);

        // The link's ToolTip is copied to lblPELTETOId and saved as PELTETO_ID; the status label's
        // text goes into its ToolTip and is saved as Enq_Status.
        lblPELTETOId.Text = ln.ToolTip;
        lblPELTETOId.ToolTip = ((Label)GridView2.Rows[r].FindControl("EnquiryStatus")).Text;
        txtCustomerName.Text = ((Label)GridView2.Rows[r].FindControl("CustName")).Text;
        // "Existing" is written as Type_Of_Enq on save, instead of the "New" default.
        txtCustomerName.ToolTip = "Existing";
        // The row's labels carry extra values in their ToolTip; each parent list is selected and
        // its child rebound before the child's value is selected, in state, district, tehsil,
        // village order.
        FunctionClassObj.SelectValue(ref ddlCustomerState, ((Label)GridView2.Rows[r].FindControl("CustName")).ToolTip);
        FunctionClassObj.BindDropDown(ref ddlCustomerDistrict, "SELECT Dist.name,Dist.NAME FROM " + DataBase + ".Adm_MstRegions AS Dist JOIN (SELECT PKRegionID,Name FROM " + DataBase + ".Adm_MstRegions  WHERE TAG='S') AS ASM ON Dist.StateID=asm.PKRegionID WHERE  ASm.name='" + ddlCustomerState.SelectedValue + "' AND Tag='D' ORDER BY 2");
        FunctionClassObj.SelectValue(ref ddlCustomerDistrict, ((Label)GridView2.Rows[r].FindControl("CustomerNo")).ToolTip);
        FunctionClassObj.BindDropDown(ref ddlCustomerTehsil, "select Adm_MstRegions.NAME,Adm_MstRegions.NAME from " + DataBase + ".Adm_MstRegions JOIN (Select pkregionID,name from " + DataBase + ".Adm_MstRegions where Tag='D') as Distt ON Distt.pkregionID=Adm_MstRegions.DISTRICTID where Distt.Name ='" + ddlCustomerDistrict.SelectedValue + "' order by 2");
        FunctionClassObj.SelectValue(ref ddlCustomerTehsil, ((Label)GridView2.Rows[r].FindControl("CustomerVillage")).ToolTip);
        FunctionClassObj.BindDropDown(ref ddlCustomerVillage, "SELECT VIEW_ADM_VILLAGEMASTER.VILLAGE,VIEW_ADM_VILLAGEMASTER.VILLAGE FROM (SELECT Name,PKRegionID FROM " + DataBase + ".Adm_MstRegions WHERE Tag='T') as TEH JOIN " + DataBase + ".VIEW_ADM_VILLAGEMASTER  ON TEH.PKRegionID=VIEW_ADM_VILLAGEMASTER.TEHSILID where TEH.name='" + ddlCustomerTehsil.SelectedValue + "' order by 2");
        FunctionClassObj.SelectValue(ref ddlCustomerVillage, ((Label)GridView2.Rows[r].FindControl("CVillage")).Text);
        TxtEnquiryDate.Text = ((Label)GridView2.Rows[r].FindControl("EnquiryDate")).Text;
        FunctionClassObj.SelectValue(ref ddlModelInterested, ((Label)GridView2.Rows[r].FindControl("InstrestedModel")).Text);
        // Selects within whatever ddlModel held before; the list is rebound for the row's
        // manufacturer at the end and the model is selected again.
        FunctionClassObj.SelectValue(ref ddlModel, ((Label)GridView2.Rows[r].FindControl("MechNo")).ToolTip);
        FunctionClassObj.SelectValue(ref ddlYOM, ((Label)GridView2.Rows[r].FindControl("EnquiryStatus")).ToolTip);
        FunctionClassObj.SelectValue(ref ddlEnqType, ((Label)GridView2.Rows[r].FindControl("InstrestedModel")).ToolTip);
        FunctionClassObj.SelectValue(ref ddlManufacturers, ((Label)GridView2.Rows[r].FindControl("MechName")).ToolTip);


        FunctionClassObj.BindDropDown(ref ddlModel, "select MM_ModelName,MM_ModelName from " + DataBase + ".ADM_MstMktModel JOIN (select ph_code,PH_Desc from " + DataBase + ".POLPOPUP  where POLPOPUP.PH_Tag='MK')as Manu ON ADM_MstMktModel.MM_FKMakeID=manu.PH_Code where Ph_Desc='" + ddlManufacturers.SelectedValue + "'");
        FunctionClassObj.SelectValue(ref ddlModel, ((Label)GridView2.Rows[r].FindControl("MechNo")).ToolTip);
        // The expected purchase date comes from the EnquiryDate label's ToolTip.
        txtExpDatePur.Text = ((Label)GridView2.Rows[r].FindControl("EnquiryDate")).ToolTip;

    }

    //REDEEM POINTS SEARCH CUSTOMER CLICK
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        string WhereCondition = "";
        // Each filter starts with " AND" so it can follow "where 1=1"; only sWhereCondition goes
        // into the query below.
        string sWhereCondition = "";

        string strName = ddlMechNameNo.SelectedValue;
        string[] strNewName = strName.Split(':');
        // The mechanic filter is added only when the selection has the "name:number" form.
        if (strNewName.Length > 1)
        {
            WhereCondition += " AND ADM_OtherUsers.OU_ContactNo='" + strNewName[1].ToString() + "'";
            sWhereCondition += " AND PELTETOMechanic_Number='" + strNewName[1].ToString() + "'";
        }

        if (CustMobNo.Text != "")
        {
            WhereCondition += " AND Edr_ProspectMst.PM_MobileNo='" + CustMobNo.Text.Replace("'", "''") + "'";
            sWhereCondition += " AND Process_" + CustPid + "_Master.Phone_No='" + CustMobNo.Text.Replace("'", "''") + "'";
        }
        if (Custname.Text != "")
        {
            WhereCondition += " AND PM_Name='" + Custname.Text.Replace("'", "''") + "'";
            sWhereCondition += " AND Customer_Name='" + Custname.Text.Replace("'", "''") + "'";
        }
        if (refrenceId.Text != "")
        {
            // The reference id is passed through StringToInt and concatenated as a number.
            WhereCondition += " AND Process_" + CustPid + "_Master.Master_Id=" + FunctionClassObj.StringToInt(refrenceId.Text);
            sWhereCondition += " AND Process_" + CustPid + "_Master.Master_Id=" + FunctionClassObj.StringToInt(refrenceId.Text);
        }
        if (EnqStatus.SelectedIndex > 0)
        {
            WhereCondition += " AND ED_FKEnqStatusID=" + EnqStatus.SelectedValue;
            // Compares the selected status text with the Enq_Status stored at save time.
            sWhereCondition += " AND Enq_STATUS='" + EnqStatus.SelectedItem.Text + "'";
        }
        if (EnqDateFrom.Text != "")
        {
            WhereCondition += " AND ED_EnquiryDate >='" + FunctionClassObj.DateToMDY(EnqDateFrom.Text) + "'";
            // The from and to dates get 00:00 and 23:59 appended, so a range of one day covers
            // that day's inserts.
            sWhereCondition += " AND SAN_InsertDate >='" + FunctionClassObj.DateToMDY(EnqDateFrom.Text) + " 00:00'";
        }
        if (EnqDateTo.Text != "")
        {
            WhereCondition += " AND ED_EnquiryDate <='" + FunctionClassObj.DateToMDY(EnqDateTo.Text) + "'";
            sWhereCondition += " AND SAN_InsertDate <='" + FunctionClassObj.DateToMDY(EnqDateTo.Text) + " 23:59'";
        }
        if (ddlEnqType.SelectedIndex > 0)
        {
            // ddlEnqType is reused here to filter on IsEnq_Unique.
            sWhereCondition += " AND IsEnq_Unique='" + ddlEnqType.SelectedValue + "'";
        }

        // The grouped MAX(LOG_ID) subquery joins each enquiry to its latest log row only, giving
        // one row per enquiry with its last CallStatus; enquiries with no log still appear, with a
        // null disposition; "Is Unique" is the column GridView3_RowDataBound reads.
        string stemp = "Select pm.Phone_No[Customer No.],pm.Customer_Name,pm.Father_Name,Customer_Tehsil,Customer_Village,Model_Interested,Dealer_Name,SAN_InsertDate[Enq tagging Date],IsEnq_Unique[Is Unique],CallStatus[Last Disposition] From Process_" + CustPid + "_Master PM LEFT JOIN " + " (Select MAX(LOG_ID)MAX_id,Master_id from Process_" + CustPid + "_Log GROUP BY Master_Id )PL on pm.Master_Id=pl.Master_Id" +
        "  LEFT JOIN Process_" + CustPid + "_Log on Process_" + CustPid + "_Log.Log_Id=pl.MAX_id where 1=1" + sWhereCondition;

        dtTemp = FunctionClassObj.GetData(stemp);
        // Marks every row unchanged before binding.
        dtTemp.AcceptChanges();
        GridView3.DataSource = dtTemp;
        GridView3.DataBind();
        // Blank message when rows are found; otherwise a not-found notice.
        if (dtTemp.Rows.Count > 0)
        {
            lblSmsg.Text = "";
        }
        else
            lblSmsg.Text = "No Record Found !!";
    }
    /// <summary>
    /// Rebinds mechanic districts and moves the customer and dealer sections to the same state and
    /// its districts.
    /// </summary>
    protected void ddlMechState_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Same query as in bindDataWithMid: districts of users in the state whose occupation code
        // is not 8.
        FunctionClassObj.BindDropDown(ref ddlMechDistrict, "Select DISTINCT DISTRICT,DISTRICT from " + DataBase + ".ADM_OTHERUSERS MECH JOIN " + DataBase + ".VIEW_ADM_VILLAGEMASTER VM ON mech.OU_FKVillageID=vm.VILLAGEID JOIN " + DataBase + ".POLPOPUP PP ON PP.PH_Code=MECH.OU_UserOccupationID where PP.PH_Code!=8 and STATENAME='" + ddlMechState.SelectedValue + "' Order by 1");

        FunctionClassObj.SelectValue(ref ddlCustomerState, ddlMechState.SelectedValue);
        FunctionClassObj.SelectValue(ref ddlDlrState, ddlMechState.SelectedValue);


        FunctionClassObj.BindDropDown(ref ddlCustomerDistrict, "Select DISTINCT DISTRICT,DISTRICT from " + DataBase + ".VIEW_ADM_VILLAGEMASTER where STATENAME='" + ddlMechState.SelectedValue + "' Order by 1");
        FunctionClassObj.BindDropDown(ref ddlDlrDist, "Select DISTINCT DISTRICT,DISTRICT from " + DataBase + ".VIEW_ADM_VILLAGEMASTER where STATENAME='" + ddlMechState.SelectedValue + "' Order by 1");
    }
    /// <summary>
    /// Loads volunteer types for occupation code 9 and copies the district into the customer and
    /// dealer sections.
    /// </summary>
    protected void ddlMechDistrict_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindDropDown(ref ddlVolunteerType, "SELECT DISTINCT PH_Desc,PH_Desc from " + DataBase + ".ADM_OTHERUSERS MECH JOIN " + DataBase + ".VIEW_ADM_VILLAGEMASTER VM ON mech.OU_FKDisstID=vm.DISTRICTID JOIN " + DataBase + ".POLPOPUP PP ON PP.PH_Code=MECH.OU_UserOccupationID where PP.PH_Code=9 and DISTRICT='" + ddlMechDistrict.SelectedValue + "' and STATENAME='" + ddlMechState.SelectedValue + "' and PH_Tag='OUO' Order by 1 ");
        FunctionClassObj.SelectValue(ref ddlCustomerDistrict, ddlMechDistrict.SelectedValue);
        FunctionClassObj.SelectValue(ref ddlDlrDist, ddlMechDistrict.SelectedValue);
    }
    /// <summary>
    /// Checks the number and the mechanic selections in order, and shows the first failure; only
    /// when all pass does it look the customer up.
    /// </summary>
    protected void txtCustomerNumber_TextChanged(object sender, EventArgs e)
    {
        // Checks only the length; digits are checked later by SaveCheck.
        if (txtCustomerNumber.Text.Length < 10)
        {
            lblMsg.Text = "Phone No should be 10 digits !!";
            txtCustomerNumber.Focus();
        }
        else if (ddlMechState.SelectedIndex <= 0)
        {
            lblMsg.Text = "Select Mechanics State !!";
            ddlMechState.Focus();
        }
        else if (ddlMechDistrict.SelectedIndex <= 0)
        {
            lblMsg.Text = "Select Mechanics District !!";
            ddlMechState.Focus();
        }
        else if (ddlMechNameNo.SelectedIndex <= 0)
        {
            lblMsg.Text = "Select Mechanics Name !!";
            ddlMechState.Focus();
        }

        else
        {
            // Pulls every enquiry for this mobile number with status code 1 to 5 shown as text,
            // the latest log's CallStatus, the interested model with the highest id in the
            // other-detail rows, and exchange make and model, newest first; SelectStatus is true
            // only for open enquiries with no linked mechanic name.
            string sSql = "SELECT CONVERT(VARCHAR,ED_UpdatedDate,103)ED_UpdatedDate,CASE WHEN (ADM_OtherUsers.OU_FirstName ='' OR  ADM_OtherUsers.OU_FirstName IS NULL) AND ED_FKEnqStatusID='1' THEN Convert(bit,1) ELSE Convert(bit,0) END SelectStatus,PM_Name CustomerName,PM_MobileNo CustomerNo,VIEW_ADM_VILLAGEMASTER.StateNAME CustomerState, VIEW_ADM_VILLAGEMASTER.DISTRICT CustomerDistrict, VIEW_ADM_VILLAGEMASTER.TEHSILNAME CustomerTehsil,VIEW_ADM_VILLAGEMASTER.Village CVillage,VIEW_ADM_VILLAGEMASTER.Village+'-'+VIEW_ADM_VILLAGEMASTER.TEHSILNAME  CustomerVillage,CASE WHEN ED_BuyerType='1' THEN 'New' WHEN ED_BuyerType='2' THEN 'Exchange' WHEN ED_BuyerType='3' THEN 'Additional' END EnquiryType,ADM_MstMktModel.MM_ModelName InstrestedModel, PH_Desc Manufacturer,EXchangeModel.MM_ModelName Model,Edr_ExchangeDetail.EX_FKModelID,CONVERT(VARCHAR,ED_ExpPurchaseDate,103) ExpPurchaseDate, CONVERT(VARCHAR,ED_EnquiryDate,103) EnquiryDate,ADM_OtherUsers.OU_FirstName MechName,ADM_OtherUsers.OU_ContactNo MechNo,CallStatus,ED_PKEnquiryID PELTETOEnquiryID, CASE WHEN ED_FKEnqStatusID='1' THEN 'OPEN' WHEN ED_FKEnqStatusID='2' THEN 'BOOKED' WHEN ED_FKEnqStatusID='3' THEN 'LOST' WHEN ED_FKEnqStatusID='4' THEN 'DROPPED' WHEN ED_FKEnqStatusID='5' THEN 'DELIVERED' END EnquiryStatus FROM " + DataBase + ".Edr_ProspectMst JOIN " +
                        " (Select PM_PKProspectID from " + DataBase + ".Edr_ProspectMst where Edr_ProspectMst.PM_MobileNo='" + txtCustomerNumber.Text.Trim().Replace("'", "''") + "') CustomerDetails ON CustomerDetails.PM_PKProspectID=Edr_ProspectMst.PM_PKProspectID" +
                        " JOIN " + DataBase + ".Edr_EnquiryDetail ON Edr_EnquiryDetail.ED_FKProspectID=Edr_ProspectMst.PM_PKProspectID" +
                        " JOIN " + DataBase + ".VIEW_ADM_VILLAGEMASTER ON VIEW_ADM_VILLAGEMASTER.villageID=Edr_ProspectMst.PM_FKVillageID" +
                        " LEFT JOIN " + DataBase + ".ADM_OtherUsers ON Edr_EnquiryDetail.inf_inflid=ADM_OtherUsers.OU_PKUserID " +
                        " LEFT JOIN Process_" + CustPid + "_Master ON " + "process_" + CustPid + "_master.master_id=Edr_EnquiryDetail.quaneno_id" +
                        " LEFT JOIN (Select Max(Log_id) max_log_id,master_id from process_" + CustPid + "_log Group by master_id) last_log ON Process_" + CustPid + "_Master.Master_Id=last_log.master_id" +
                        " LEFT JOIN Process_" + CustPid + "_log ON Process_" + CustPid + "_log .Log_Id=last_log.max_log_id" +
                        " LEFT JOIN (Select MAX(EO_FKRefID)MAX_Other_ID,EO_FKEnquiryID from " + DataBase + ".edr_otherdetail where eo_refTag='IME' Group by EO_FKEnquiryID)max_Interested_Model ON max_Interested_Model.EO_FKEnquiryID=Edr_EnquiryDetail.ED_PKEnquiryID" +
                        " LEFT JOIN (select MM_PKModelID,MM_ModelName from " + DataBase + ".ADM_MstMktModel where mm_FKMakeID =11)ADM_MstMktModel ON ADM_MstMktModel.MM_PKModelID=max_Interested_Model.MAX_Other_ID" +
                        " LEFT JOIN " + DataBase + ".Edr_ExchangeDetail ON Edr_ExchangeDetail.EX_FKEnquiryID=Edr_EnquiryDetail.ED_PKEnquiryID" +
                        " LEFT JOIN (select ph_code,PH_Desc from " + DataBase + ".POLPOPUP  where POLPOPUP.PH_Tag='MK')Manu ON Manu.PH_Code=Edr_ExchangeDetail.Ex_FKMakeID " +
                        " LEFT JOIN " + DataBase + ".ADM_MstMktModel EXchangeModel ON EXchangeModel.MM_PKModelID=Edr_ExchangeDetail.EX_FKModelID"
                        +
                        " WHERE ED_FKEnqStatusID IN ('1','2','3','4','5') and Edr_ProspectMst.PM_MobileNo='" + txtCustomerNumber.Text.Trim().Replace("'", "''") + "'" + " ORDER BY ED_CreatedDate DESC";


            // Column aliases such as CustomerName, CustomerNo and EnquiryStatus are the names the
            // merge below lines up with.
            dtTemp = FunctionClassObj.GetData(sSql);

            // Merge appends the locally saved enquiries for the same number, unless the tables
            // carry a primary key; same-named columns line up and the rest, such as
            // Customer_State, are added as new columns that stay null in the first set of rows.
            dtTemp.Merge(FunctionClassObj.GetData("Select Customer_Name CustomerName,Process_" + CustPid + "_Master.Phone_No CustomerNo,Customer_State,Customer_District,Customer_Tehsil, Customer_Village+' ('+Customer_Tehsil+')' CustomerVillage,Enquiry_type,Model_Interested InstrestedModel,Manufacturers,Model,'', Exp_Date_of_purchase,CONVERT(VARCHAR,Enquiry_Date,103) EnquiryDate,PELTETOMechanic_Name MechName,PELTETOMechanic_Number MechNo,CallStatus ,PELTETO_ID,Enq_Status EnquiryStatus FROM Process_" + CustPid + "_Master LEFT JOIN (Select MAX(Log_Id)max_id,master_id from process_" + CustPid + "_Log Group by Master_Id)Las_Log ON Las_Log.Master_Id=Process_" + CustPid + "_Master.Master_Id LEFT JOIN Process_" + CustPid + "_Log ON Process_" + CustPid + "_Log.Log_Id=Las_Log.max_id Where 1=1 AND Process_" + CustPid + "_Master.Phone_No='" + txtCustomerNumber.Text.Trim().Replace("'", "''") + "'"));

            // GridView2 now holds both sets of rows, and lnkselect_Click reads them back by row
            // index.
            GridView2.DataSource = dtTemp;
            GridView2.DataBind();
            // The client fade script runs in both cases; lblDisMsg is only set when nothing was
            // found.
            if (dtTemp.Rows.Count > 0)
            {

                ScriptManager.RegisterClientScriptBlock(this, GetType(), "script", "fadeInMsg()", true);
            }
            else if (dtTemp.Rows.Count <= 0)
            {
                lblDisMsg.InnerText = "No Record Found !!";
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "script", "fadeInMsg()", true);
            }
        }
    }
    /// <summary>
    /// Rebinds customer tehsils by name and dealer tehsils by id for the same district, and syncs
    /// the dealer district.
    /// </summary>
    protected void ddlCustomerDistrict_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindDropDown(ref ddlCustomerTehsil, "select Adm_MstRegions.NAME,Adm_MstRegions.NAME from " + DataBase + ".Adm_MstRegions JOIN (Select pkregionID,name from " + DataBase + ".Adm_MstRegions where Tag='D') as Distt ON Distt.pkregionID=Adm_MstRegions.DISTRICTID where Distt.Name ='" + ddlCustomerDistrict.SelectedValue + "' order by 2");
        FunctionClassObj.SelectValue(ref ddlDlrDist, ddlCustomerDistrict.SelectedValue);
        // Dealer tehsil values are region ids, which ddlDlrTehsil_SelectedIndexChanged compares
        // with Tehsil_Id.
        FunctionClassObj.BindDropDown(ref ddlDlrTehsil, "select Adm_MstRegions.pkregionID,Adm_MstRegions.NAME from " + DataBase + ".Adm_MstRegions JOIN (Select pkregionID,name from " + DataBase + ".Adm_MstRegions where Tag='D') as Distt ON Distt.pkregionID=Adm_MstRegions.DISTRICTID where Distt.Name ='" + ddlCustomerDistrict.SelectedValue + "' order by 2");

    }
    /// <summary>
    /// Lists "name:number" entries for users with occupation code 9 of the chosen volunteer type,
    /// state and district.
    /// </summary>
    protected void ddlVolunteerType_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindDropDown(ref ddlMechNameNo, "SELECT DISTINCT OU_FirstName+':'+OU_ContactNo,OU_FirstName+':'+OU_ContactNo,OU_PKUserID from " + DataBase + ".ADM_OTHERUSERS MECH JOIN " + DataBase + ".VIEW_ADM_VILLAGEMASTER VM ON mech.OU_FKDisstID=vm.DISTRICTID JOIN " + DataBase + ".POLPOPUP PP ON PP.PH_Code=MECH.OU_UserOccupationID where pp.PH_Tag='OUO' and  OU_UserOccupationID = 9  AND PH_Desc='" + ddlVolunteerType.SelectedValue + "' and STATENAME='" + ddlMechState.SelectedValue + "' and DISTRICT='" + ddlMechDistrict.SelectedValue + "' order by 2");
    }
    protected void ddlDlrState_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Districts come from users in the dealer state whose occupation code is not 8.
        FunctionClassObj.BindDropDown(ref ddlDlrDist, "Select DISTINCT DISTRICT,DISTRICT from " + DataBase + ".ADM_OTHERUSERS MECH JOIN " + DataBase + ".VIEW_ADM_VILLAGEMASTER VM ON mech.OU_FKVillageID=vm.VILLAGEID JOIN " + DataBase + ".POLPOPUP PP ON PP.PH_Code=MECH.OU_UserOccupationID where PP.PH_Code!=8 and STATENAME='" + ddlDlrState.SelectedValue + "' Order by 1");
    }
    protected void ddlDlrDist_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Value is TehsilID, so the dealer lookup can match on id.
        FunctionClassObj.BindDropDown(ref ddlDlrTehsil, "select DISTINCT TehsilID,TEHSILNAME from " + DataBase + ".VIEW_ADM_VILLAGEMASTER where District='" + ddlDlrDist.SelectedValue + "' order by 2");
    }
    protected void ddlDlrTehsil_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Dealers in the chosen tehsil, shown as name and type joined by '-'.
        FunctionClassObj.BindDropDown(ref ddlDlr, "select Dealer_code,Delership_Name+'-'+type from Dealer_details WHERE Tehsil_Id='" + ddlDlrTehsil.SelectedValue + "'");
    }
    /// <summary>
    /// Selects the dealer in the chosen tehsil whose type matches the model's product line.
    /// </summary>
    protected void ddlModelInterested_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The model id is concatenated unquoted, so the selected value must be numeric; the CASE
        // maps the Product column to one of two type codes.
        string product = FunctionClassObj.ExecuteScalarString("select CASE WHEN Product='POWERTRAC' THEN 'PT' ELSE 'FT' END  from " + DataBase + ".View_ModelMaster WHERE MKTModelID=" + ddlModelInterested.SelectedValue);
        // Dealer_details.Type is compared with that code inside the current dealer tehsil.
        FunctionClassObj.SelectValue(ref ddlDlr, FunctionClassObj.ExecuteScalarString("SELECT Dealer_Code FROM Dealer_details WHERE Tehsil_Id='" + ddlDlrTehsil.SelectedValue + "' AND Type='" + product + "'"));
    }
    /// <summary>
    /// Colours each search result row by its "Is Unique" value.
    /// </summary>
    protected void GridView3_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Relies on dtTemp still being the table just bound to GridView3, in the same order,
            // so RowIndex addresses the matching row; the comparison is upper-cased and so ignores
            // case.
            if (dtTemp.Rows[e.Row.RowIndex]["Is Unique"].ToString().ToUpper() == "UNIQUE")
            {
                e.Row.BackColor = System.Drawing.Color.FromName("#139322");
            }
            else if (dtTemp.Rows[e.Row.RowIndex]["Is Unique"].ToString().ToUpper() == "NON-UNIQUE")
            {
                // Non-unique rows get the second fixed colour; any other value, including empty,
                // gets gray.
                e.Row.BackColor = System.Drawing.Color.FromName("#F64545");
            }
            else
                e.Row.BackColor = System.Drawing.Color.Gray;
        }
    }
}
