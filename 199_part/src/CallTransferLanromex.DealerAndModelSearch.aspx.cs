/*
 * Lets an agent search dealers, either by pin code or by state and city, and search model records
 * by model, state, city, color and variant. Dealer results are stored in ViewState["dtTemp"] in
 * grid row order, so the row-binding colouring and the checkbox handler can read each row's
 * SearchType by the same index as the grid. Model searches read the column list for the selected
 * model's Pid from Process_Master and then query that model's own Process_<id>_Master table.
 * SelectedModelProcessId checks that this id is digits only before it goes into a table name.
 * GetPrePopulateData fills both search panels from one record on the first request, and ticking a
 * dealer copies that dealer's details into text boxes found on the page. Errors are shown in
 * ErrorMessage and inserted into Error_Log.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

public partial class CallTransferLanromex : MyDataPage
{
    private DataTable dtProcessMaster_Act = new DataTable();
    public DataTable dtSubDDLDetails = new DataTable();
    public DataTable dtMailDetail = new DataTable();
    private string orderBy = " ORDER BY No_Of_Attempts,SrNo ";

    #region EventMethods
    //Used to Search Dealers by Pin Code
    protected void txtDealerSearchPinCode_TextChanged(object sender, EventArgs e)
    {
        try
        {
            // Rows whose Customer_Pincode matches the typed pin are tagged SearchType 'Pincode',
            // which later colours them white and marks a chosen dealer as "Lead by PIN". Quotes
            // are removed from the pin, not doubled.
            DataTable dt = FunctionClassObj.GetData("SELECT Panda_Code_Sales Master_Id,Cat_Code,Panda_Code_Sales,Dealer_Name,ISNULL(Address_1,'') + ' ' + ISNULL(Address_2,'') + ISNULL(',' + City,'')  + ISNULL(',' + State,'') + ISNULL(',' + 'PIN ' + Pincode,'') [Address],LMC_Contact_Name Dealer_Principals_Name,LMC_Contact_Mobile Dealer_Principal_Mob_No,State,City,'Pincode' SearchType FROM Process_164_Master WHERE Customer_Pincode = '" + txtDealerSearchPinCode.Text.Replace("'", "") + "' ORDER BY 1");
            // Only when the pin matched something are the state and city lists synced and the
            // nearby dealers added. With no match, an empty grid is bound.
            if (dt.Rows.Count > 0)
            {
                // Builds a quoted, comma-separated id list for the NOT IN below, doubling any
                // embedded quote; for example ids A1 and B2 give 'A1','B2'. This keeps pin-matched
                // dealers from appearing twice.
                string strMasterID = "'" + dt.Rows[0]["Master_Id"].ToString().Replace("'", "''") + "'";
                for (int I = 1; I < dt.Rows.Count; I++)
                {
                    strMasterID = strMasterID + ",'" + dt.Rows[I]["Master_Id"].ToString().Replace("'", "''") + "'";
                }

                // The state is selected first and the city list rebound for it, because
                // SelectValue can only pick a city that is already in the list.
                FunctionClassObj.SelectValue(ref ddlDealerSearchStateMaster, dt.Rows[0]["State"].ToString());
                FunctionClassObj.BindDropDown(ref ddlDealerSearchCityMaster, "SELECT DISTINCT City,City FROM Process_164_Master WHERE City IS NOT NULL AND State = '" + ddlDealerSearchStateMaster.SelectedValue.Replace("'", "''") + "' ORDER BY 1");
                FunctionClassObj.SelectValue(ref ddlDealerSearchCityMaster, dt.Rows[0]["City"].ToString());
                
                // The model search panel follows the dealer's state and city. Its city list is
                // filled from Process_164_Master by the dealer state, not from the model's own
                // table.
                FunctionClassObj.SelectValue(ref ddlModelSearchState, dt.Rows[0]["State"].ToString());
                FunctionClassObj.BindDropDown(ref ddlModelSearchCity, "SELECT DISTINCT City,City FROM Process_164_Master WHERE City IS NOT NULL AND State = '" + ddlDealerSearchStateMaster.SelectedValue.Replace("'", "''") + "' ORDER BY 1");
                FunctionClassObj.SelectValue(ref ddlModelSearchCity, dt.Rows[0]["City"].ToString());
                // Has an effect only when a model is already chosen; BindModelDetails checks this
                // itself.
                BindModelDetails();

                // Adds dealers in the same city and state as the first pin match, tagged 'Other',
                // so pin matches come first and these follow in the grid.
                dt.Merge(FunctionClassObj.GetData("SELECT DISTINCT Panda_Code_Sales Master_Id,Cat_Code,Panda_Code_Sales,Dealer_Name,ISNULL(Address_1,'') + ' ' + ISNULL(Address_2,'') + ISNULL(',' + City,'')  + ISNULL(',' + State,'') + ISNULL(',' + 'PIN ' + Pincode,'') [Address],LMC_Contact_Name Dealer_Principals_Name,LMC_Contact_Mobile Dealer_Principal_Mob_No,State,City,'Other' SearchType FROM Process_164_Master WHERE City = '" + ddlDealerSearchCityMaster.SelectedValue.Replace("'", "''") + "' AND State = '" + ddlDealerSearchStateMaster.SelectedValue.Replace("'", "''") + "' AND Panda_Code_Sales NOT IN (" + strMasterID + ") ORDER BY 1"));
            }

            // The grid's rows are later matched to this table by row index, so the stored table
            // must keep the same order as the bound rows.
            this.ViewState["dtTemp"] = dt;
            gvDataDealerSearchResult.DataSource = dt;
            gvDataDealerSearchResult.DataBind();
            UpdateName();
        }
        catch (Exception ex)
        {
            ErrorMessage.Visible = true;
            ErrorMessage.Text = "Error Page Loading : " + ex.Message;
            // The agent name and message have quotes doubled so the insert statement stays well
            // formed.
            FunctionClassObj.ExecuteCommand("INSERT INTO Error_Log(User_Name,Error_Desc) Values('" + lblagentName.Text.Replace("'", "''") + "','" + ex.Message.Replace("'", "''") + "')");
        }
    }

    /// <summary>
    /// One query returns dealers in the chosen city and state, or with the typed pin. Every row
    /// gets an empty SearchType, so RowDataBound leaves the colours unchanged and the checkbox
    /// handler keeps the default lead type.
    /// </summary>
    protected void BindDealerDetails()
    {
        try
        {
            DataTable dt = FunctionClassObj.GetData("SELECT DISTINCT Panda_Code_Sales Master_Id,Cat_Code,Panda_Code_Sales,Dealer_Name,ISNULL(Address_1,'') + ' ' + ISNULL(Address_2,'') + ISNULL(',' + City,'') + ' '  + ISNULL(',' + State,'') + ISNULL(',' + 'PIN ' + Pincode,'') [Address],LMC_Contact_Name Dealer_Principals_Name,LMC_Contact_Mobile Dealer_Principal_Mob_No,State,City,'' SearchType FROM Process_164_Master WHERE (City = '" + ddlDealerSearchCityMaster.SelectedValue.Replace("'", "''") + "' AND State = '" + ddlDealerSearchStateMaster.SelectedValue.Replace("'", "''") + "') OR Customer_Pincode = '" + txtDealerSearchPinCode.Text.Replace("'", "") + "' ORDER BY 1");

            this.ViewState["dtTemp"] = dt;
            gvDataDealerSearchResult.DataSource = dt;
            gvDataDealerSearchResult.DataBind();
            UpdateName();
        }
        catch (Exception ex)
        {
            ErrorMessage.Visible = true;
            ErrorMessage.Text = "Error Page Loading : " + ex.Message;
            FunctionClassObj.ExecuteCommand("INSERT INTO Error_Log(User_Name,Error_Desc) Values('" + lblagentName.Text.Replace("'", "''") + "','" + ex.Message.Replace("'", "''") + "')");
        }
    }

    //Used to Search After Select Model
    protected void ddlModelSearchModelMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Index 0 counts as no model chosen, so nothing is rebound.
        if (ddlModelSearchModelMaster.SelectedIndex > 0)
        {
            // A non-numeric selection throws FormatException here. No try block catches it in this
            // handler.
            string modelId = SelectedModelProcessId();
            // State, color and variant lists are filled from the selected model's table before the
            // grid is refreshed with the new lists.
            FunctionClassObj.BindDropDown(ref ddlModelSearchState, "SELECT DISTINCT State,State FROM Process_" + modelId + "_Master WHERE State IS NOT NULL ORDER BY 1");
            FunctionClassObj.BindDropDown(ref ddlModelSearchColorMaster, "SELECT DISTINCT Color,Color FROM Process_" + modelId + "_Master WHERE Color IS NOT NULL ORDER BY 1");
            FunctionClassObj.BindDropDown(ref ddlModelSearchVarientMaster, "SELECT DISTINCT Variant,Variant FROM Process_" + modelId + "_Master WHERE Variant IS NOT NULL ORDER BY 1");
            BindModelDetails();
        }
    }

    //Used to Search Data on Grid
    protected void BindModelDetails()
    {
        try
        {
            // Without a model, the grid is left as it was and only UpdateName runs.
            if (ddlModelSearchModelMaster.SelectedIndex > 0)
            {
                //Select Columns from Process Master 
                DataTable dtProcessMaster = FunctionClassObj.GetData("SELECT Field_Name FROM Process_Master WHERE Pid= " + SelectedModelProcessId() + " ORDER BY Order_No");
                // Joins the Field_Name values in Order_No order; for example rows Model, Color and
                // Variant give "Model,Color,Variant". If Pid has no rows, the list stays empty,
                // the query cannot run, and the catch block below reports the error.
                string ColumnNames = "";
                //To Append Array of Columns to String
                foreach (DataRow dr in dtProcessMaster.Rows)
                {
                    if (string.IsNullOrEmpty(ColumnNames))
                    {
                        ColumnNames = dr[0].ToString();
                    }
                    else
                    {
                        ColumnNames = ColumnNames + "," + dr[0].ToString();
                    }
                }
                // City and state are always filtered. Color and variant are added only when
                // something past index 0 is selected.
                string strQuery = "SELECT " + ColumnNames + " FROM Process_" + SelectedModelProcessId() + "_Master WHERE City = '" + ddlModelSearchCity.SelectedValue.Replace("'", "''") + "' AND State = '" + ddlModelSearchState.SelectedValue.Replace("'", "''") + "' ";
                if (ddlModelSearchColorMaster.SelectedIndex > 0) { strQuery = strQuery + " AND Color = '" + ddlModelSearchColorMaster.SelectedValue.Replace("'", "''") + "'"; }
                if (ddlModelSearchVarientMaster.SelectedIndex > 0) { strQuery = strQuery + " AND Variant = '" + ddlModelSearchVarientMaster.SelectedValue.Replace("'", "''") + "'"; }
                // The model result goes into the dtTemp field and is not put in ViewState.
                // RowDataBound reloads dtTemp from ViewState, so the field holds whichever table
                // was set last.
                dtTemp = FunctionClassObj.GetData(strQuery + " ORDER BY 1");

                gvDataModelSearch.DataSource = dtTemp;
                gvDataModelSearch.DataBind();
            }
            UpdateName();
        }
        catch (Exception ex)
        {
            ErrorMessage.Visible = true;
            ErrorMessage.Text = "Error Page Loading : " + ex.Message;
            FunctionClassObj.ExecuteCommand("INSERT INTO Error_Log(User_Name,Error_Desc) Values('" + lblagentName.Text.Replace("'", "''") + "','" + ex.Message.Replace("'", "''") + "')");
        }
    }

    /// <summary>
    /// Rebinds the city list for the new state from the model's table, then refreshes the grid with
    /// whatever city is then selected.
    /// </summary>
    protected void ddlModelSearchState_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlModelSearchModelMaster.SelectedIndex > 0)
        {
            FunctionClassObj.BindDropDown(ref ddlModelSearchCity, "SELECT DISTINCT City,City FROM Process_" + SelectedModelProcessId() + "_Master WHERE City IS NOT NULL AND State = '" + ddlModelSearchState.SelectedValue.Replace("'", "''") + "' ORDER BY 1");
            BindModelDetails();
        }
    }

    /// <summary>
    /// City and color changes only refresh the grid, and only when a model is chosen.
    /// </summary>
    protected void ddlModelSearchCity_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlModelSearchModelMaster.SelectedIndex > 0)
        {
            BindModelDetails();
        }
    }

    protected void ddlModelSearchColorMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlModelSearchModelMaster.SelectedIndex > 0)
        {
            BindModelDetails();
        }
    }
    #endregion

    #region OTHER_METHODS
    /// <summary>
    /// Handles a tick on a dealer row's checkbox, whose ToolTip is matched against
    /// Panda_Code_Sales. Unticking skips everything but UpdateName.
    /// </summary>
    protected void CheckBoxMasterId_CheckedChanged(object sender, EventArgs e)
    {
        CheckBox cb = (CheckBox)sender;
        if (cb != null ? cb.Checked : false)
        {
            // Stays "Lead by Cust Pref" unless the ticked row came from the pin search.
            string strMasterID = cb.ToolTip; string strLeadByType = "Lead by Cust Pref";

            // Clears every other ticked box so only one dealer stays chosen. A box with the same
            // ToolTip as the clicked one is left ticked.
            for (int I = 0; I < gvDataDealerSearchResult.Rows.Count; I++)
            {
                CheckBox cbM = (CheckBox)gvDataDealerSearchResult.Rows[I].FindControl("CheckBoxMasterId");
                if (cbM != null ? cbM.Checked && cb.ToolTip != cbM.ToolTip : false)
                {
                    cbM.Checked = false;
                }
                // Finds the clicked box's row and reads SearchType at the same index from the
                // stored table. This depends on that table's rows matching the grid rows one to
                // one.
                if (cbM != null && cbM == cb && ViewState["dtTemp"] != null ? ((DataTable)ViewState["dtTemp"]).Rows[I]["SearchType"].ToString() == "Pincode" : false)
                {
                    strLeadByType = "Lead by PIN";
                }
            }

            // An empty ToolTip skips the lookup, so no fields are filled.
            if (!string.IsNullOrEmpty(strMasterID))
            {
                //Getting Dealer Details
                DataTable dtDetails = FunctionClassObj.GetData("SELECT Dealer_Name,Panda_Code_Sales,LMC_Contact_Name,LMC_Contact_Mobile,LMC_Contact_Mobile,LMC_Contact_eMail FROM  Process_164_Master WHERE Panda_Code_Sales = '" + strMasterID.Replace("'", "''") + "'");
                // With several matches, only the first row's values are copied.
                if (dtDetails.Rows.Count > 0)
                {
                    //Assigning Dealer details to Main page.
                    TextBox1 = (TextBox)Page.FindControl("Closing_Dealer_Name");
                    if (TextBox1 != null) { TextBox1.Text = dtDetails.Rows[0]["Dealer_Name"].ToString(); }
                    TextBox1 = (TextBox)Page.FindControl("Dealer_Contact_Person_Name");
                    if (TextBox1 != null) { TextBox1.Text = dtDetails.Rows[0]["LMC_Contact_Name"].ToString(); }
                    TextBox1 = (TextBox)Page.FindControl("Dealer_Contact_Person");
                    if (TextBox1 != null) { TextBox1.Text = dtDetails.Rows[0]["LMC_Contact_Name"].ToString(); }
                    TextBox1 = (TextBox)Page.FindControl("Last_Dealer_Assigned");
                    if (TextBox1 != null) { TextBox1.Text = dtDetails.Rows[0]["Panda_Code_Sales"].ToString(); }
                    TextBox1 = (TextBox)Page.FindControl("Dealer_Contact_No");
                    if (TextBox1 != null) { TextBox1.Text = dtDetails.Rows[0]["LMC_Contact_Mobile"].ToString(); }
                    TextBox1 = (TextBox)Page.FindControl("Dealer_Email_Id");
                    if (TextBox1 != null) { TextBox1.Text = dtDetails.Rows[0]["LMC_Contact_eMail"].ToString(); }
                    TextBox1 = (TextBox)Page.FindControl("Lead_By_Type");
                    if (TextBox1 != null) { TextBox1.Text = strLeadByType; }
                }
            }
        }
        UpdateName();
    }

    protected void ddlModelSearchVarientMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
        // BindModelDetails does its own model check and calls UpdateName itself, so no check is
        // made here.
        BindModelDetails();
        UpdateName();
    }

    #endregion

    #region CUSTOM_METHOD

    /// <summary>
    /// Runs only on the first request. Row 0 of the given table supplies the Car, State, City and
    /// Pin columns, and an empty table does nothing.
    /// </summary>
    protected void GetPrePopulateData(DataTable dtProcessMaster)
    {
        if (!IsPostBack)
        {
            if (dtProcessMaster.Rows.Count > 0)
            {
                // The model is matched by its display text, not by its value.
                FunctionClassObj.SelectText(ref ddlModelSearchModelMaster, dtProcessMaster.Rows[0]["Car"].ToString());
                if (ddlModelSearchModelMaster.SelectedIndex > 0)
                {
                    string modelId = SelectedModelProcessId();
                    FunctionClassObj.BindDropDown(ref ddlModelSearchState, "SELECT DISTINCT State,State FROM Process_" + modelId + "_Master WHERE State IS NOT NULL ORDER BY 1");
                    FunctionClassObj.BindDropDown(ref ddlModelSearchColorMaster, "SELECT DISTINCT Color,Color FROM Process_" + modelId + "_Master WHERE Color IS NOT NULL ORDER BY 1");
                    FunctionClassObj.BindDropDown(ref ddlModelSearchVarientMaster, "SELECT DISTINCT Variant,Variant FROM Process_" + modelId + "_Master WHERE Variant IS NOT NULL ORDER BY 1");
                    // The same state is selected in both the model and the dealer state lists.
                    FunctionClassObj.SelectValue(ref ddlModelSearchState, dtProcessMaster.Rows[0]["State"].ToString());
                    FunctionClassObj.SelectValue(ref ddlDealerSearchStateMaster, dtProcessMaster.Rows[0]["State"].ToString());
                    // The model grid loads only if the state was found in the model's list.
                    if(ddlModelSearchState.SelectedIndex > 0)
                    {
                        FunctionClassObj.BindDropDown(ref ddlModelSearchCity, "SELECT DISTINCT City,City FROM Process_" + modelId + "_Master WHERE City IS NOT NULL AND State = '" + dtProcessMaster.Rows[0]["State"].ToString().Replace("'", "''") + "' ORDER BY 1");
                        FunctionClassObj.SelectValue(ref ddlModelSearchCity, dtProcessMaster.Rows[0]["City"].ToString());

                        //Select Columns from Process Master 
                        DataTable dtProcessMaster1 = FunctionClassObj.GetData("SELECT Field_Name FROM Process_Master WHERE Pid= " + modelId + " ORDER BY Order_No");
                        string ColumnNames = "";
                        //To Append Array of Columns to String
                        foreach (DataRow dr in dtProcessMaster1.Rows)
                        {
                            if (string.IsNullOrEmpty(ColumnNames))
                            {
                                ColumnNames = dr[0].ToString();
                            }
                            else
                            {
                                ColumnNames = ColumnNames + "," + dr[0].ToString();
                            }
                        }
                        // Filters on the record's City and State directly, not on the list
                        // selection, so the grid loads even if the city is missing from the list.
                        // No color or variant filter applies here.
                        string strQuery1 = "SELECT " + ColumnNames + " FROM Process_" + modelId + "_Master WHERE City = '" + dtProcessMaster.Rows[0]["City"].ToString().Replace("'", "''") + "' AND State = '" + dtProcessMaster.Rows[0]["State"].ToString().Replace("'", "''") + "' ";
                        dtTemp = FunctionClassObj.GetData(strQuery1 + " ORDER BY 1");
                        gvDataModelSearch.DataSource = dtTemp;
                        gvDataModelSearch.DataBind();
                    }

                    // The dealer panel loads only if the record's state was found in the dealer
                    // state list.
                    if (ddlDealerSearchStateMaster.SelectedIndex > 0)
                    {
                        FunctionClassObj.BindDropDown(ref ddlDealerSearchCityMaster, "SELECT DISTINCT City,City FROM Process_164_Master WHERE City IS NOT NULL AND State = '" + ddlDealerSearchStateMaster.SelectedValue.Replace("'", "''") + "' ORDER BY 1");
                        // The pin box is filled so later dealer searches include it.
                        txtDealerSearchPinCode.Text = dtProcessMaster.Rows[0]["Pin"].ToString();
                        FunctionClassObj.SelectValue(ref ddlDealerSearchCityMaster, dtProcessMaster.Rows[0]["City"].ToString());

                        // Unlike the pin handler, these rows get an empty SearchType, so they are
                        // not coloured and ticking one keeps "Lead by Cust Pref".
                        DataTable dt = FunctionClassObj.GetData("SELECT DISTINCT Panda_Code_Sales Master_Id,Cat_Code,Panda_Code_Sales,Dealer_Name,ISNULL(Address_1,'') + ' ' + ISNULL(Address_2,'') + ISNULL(',' + City,'')  + ISNULL(',' + State,'') + ISNULL(',' + 'PIN ' + Pincode,'') [Address],LMC_Contact_Name Dealer_Principals_Name,LMC_Contact_Mobile Dealer_Principal_Mob_No,State,City,'' SearchType FROM Process_164_Master WHERE Customer_Pincode = '" + dtProcessMaster.Rows[0]["Pin"].ToString().Replace("'", "''") + "' ORDER BY 1");
                        if (dt.Rows.Count > 0)
                        {
                            // Same quoted id list as in the pin handler, used to leave pin matches
                            // out of the city and state query.
                            string strMasterID = "'" + dt.Rows[0]["Master_Id"].ToString().Replace("'", "''") + "'";
                            for (int I = 1; I < dt.Rows.Count; I++)
                            {
                                strMasterID = strMasterID + ",'" + dt.Rows[I]["Master_Id"].ToString().Replace("'", "''") + "'";
                            }
                        
                            FunctionClassObj.SelectValue(ref ddlDealerSearchStateMaster, dt.Rows[0]["State"].ToString());
                            FunctionClassObj.BindDropDown(ref ddlDealerSearchCityMaster, "SELECT DISTINCT City,City FROM Process_164_Master WHERE City IS NOT NULL AND State = '" + ddlDealerSearchStateMaster.SelectedValue.Replace("'", "''") + "' ORDER BY 1");
                            FunctionClassObj.SelectValue(ref ddlDealerSearchCityMaster, dt.Rows[0]["City"].ToString());

                            dt.Merge(FunctionClassObj.GetData("SELECT DISTINCT Panda_Code_Sales Master_Id,Cat_Code,Panda_Code_Sales,Dealer_Name,ISNULL(Address_1,'') + ' ' + ISNULL(Address_2,'') + ISNULL(',' + City,'')  + ISNULL(',' + State,'') + ISNULL(',' + 'PIN ' + Pincode,'') [Address],LMC_Contact_Name Dealer_Principals_Name,LMC_Contact_Mobile Dealer_Principal_Mob_No,State,City,'' SearchType FROM Process_164_Master WHERE City = '" + dtProcessMaster.Rows[0]["City"].ToString().Replace("'", "''") + "' AND State = '" + dtProcessMaster.Rows[0]["State"].ToString().Replace("'", "''") + "' AND Panda_Code_Sales NOT IN (" + strMasterID + ") ORDER BY 1"));
                        }
                        else
                        {
                            // With no pin match, every dealer in the record's city and state is
                            // listed.
                            dt.Merge(FunctionClassObj.GetData("SELECT DISTINCT Panda_Code_Sales Master_Id,Cat_Code,Panda_Code_Sales,Dealer_Name,ISNULL(Address_1,'') + ' ' + ISNULL(Address_2,'') + ISNULL(',' + City,'')  + ISNULL(',' + State,'') + ISNULL(',' + 'PIN ' + Pincode,'') [Address],LMC_Contact_Name Dealer_Principals_Name,LMC_Contact_Mobile Dealer_Principal_Mob_No,State,City,'' SearchType FROM Process_164_Master WHERE City = '" + dtProcessMaster.Rows[0]["City"].ToString().Replace("'", "''") + "' AND State = '" + dtProcessMaster.Rows[0]["State"].ToString().Replace("'", "''") + "' ORDER BY 1"));
                        }
                        // Stored for RowDataBound and the checkbox handler, as in the pin search.
                        this.ViewState["dtTemp"] = dt;
                        gvDataDealerSearchResult.DataSource = dt;
                        gvDataDealerSearchResult.DataBind();
                    }
                }
            }
        }
    }

    //Returns the selected model's process id, which must consist of digits only
    private string SelectedModelProcessId()
    {
        // NumberStyles.None accepts plain digits only. "12" and "007" pass, while " 12", "-12",
        // "1,2", an empty string and values beyond the int range throw.
        string value = ddlModelSearchModelMaster.SelectedValue;
        int id;
        if (!int.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out id))
        {
            throw new FormatException("Invalid model selection.");
        }
        // Returns the original string, so leading zeros are kept in the table name.
        return value;
    }

    //Used to Open New Tab for New Call
    protected void imgBtnNewLead_Click(object sender, EventArgs e)
    {
        // Opens a small popup window for a new call, with callmode=new and MasterId=0 in the query
        // string.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('CallTransferLanromex.aspx?callmode=new&MasterId=0','Script123','height=400,width=500,resizable=yes,scrollbars=yes')", true);
    }

    protected void gvDataDealerSearchResult_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // dtTemp is reloaded from ViewState for each row. If nothing is stored there, it keeps
        // whatever table was set last.
        if (ViewState["dtTemp"] != null)
        {
            dtTemp = (DataTable)ViewState["dtTemp"];
        }

        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The grid row index is used as the table row index. 'Pincode' rows are white, 'Other'
            // rows are light blue (209, 221, 241), and any other SearchType leaves the colour
            // unchanged.
            if (dtTemp.Rows[e.Row.RowIndex]["SearchType"].ToString() == "Pincode")
            {
                e.Row.BackColor = System.Drawing.Color.White;
            }
            else if (dtTemp.Rows[e.Row.RowIndex]["SearchType"].ToString() == "Other")
            {
                e.Row.BackColor = System.Drawing.Color.FromArgb(209, 221, 241);
            }
        }
    }
    #region Overidden Method and Methods related to error handling
    /// <summary>
    /// Makes ShowError visible and puts the message in ErrorMessage. It does not change
    /// ErrorMessage's own visibility.
    /// </summary>
    public override void DisplayMessage(string msg)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = msg;
    }
    #endregion
    #endregion
}
