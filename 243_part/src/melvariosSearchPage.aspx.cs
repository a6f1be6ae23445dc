/*
 * Drives a property lead search page: on first load it fills the filter boxes from the query
 * string, loads limits and table names from a settings table into hidden labels, then builds SQL
 * queries for brokers and developer projects and binds them to two grids. Searching reruns the
 * same query builder. Submitting records the customer's ticked brokers and projects in request
 * tables, subject to the same daily caps, and bumps counters that drive result ordering. Static
 * page methods serve autocomplete lists for project, city and locality. The locality list is
 * narrowed by the city that the page keeps in session.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using Microsoft.Win32;
using System.Web.Services;
using System.Web.Script.Services;

public partial class Magic_Bricks_melvariosSearchPage : System.Web.UI.Page
{
    /// <summary>
    /// One helper instance carries every database call made by the instance methods; the static
    /// page methods create their own because they cannot reach this field.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();

    #region Properties
    /// <summary>
    /// Session-backed so the static locality autocomplete can read the city last typed on the page;
    /// returns an empty string when nothing has been stored yet.
    /// </summary>
    public string CityName
    {
        get
        {
            if (Session["CityName"] != null)
                return Session["CityName"].ToString();
            else
                return "";
        }

        set
        {
            Session["CityName"] = value;
        }
    }
    #endregion

    // Page Load
    protected void Page_Load(object sender, EventArgs e)
    {
        // Cleared on every request so a message from an earlier postback does not linger.
        lblMessage.Text = string.Empty;
        // Query string values prefill the filters only on the first load, so later postbacks keep
        // whatever the user has since edited.
        if (!IsPostBack)
        {
            try
            {
                if (Request.QueryString["Master_Id"] != null)
                    lblMasterId.Text = Request.QueryString["Master_Id"].ToString();
                if (Request.QueryString["Project"] != null)
                    txtProject.Text = Request.QueryString["Project"].ToString();
                if (Request.QueryString["Property_Type"] != null)
                    txtPropertyType.Text = Request.QueryString["Property_Type"].ToString();
                if (Request.QueryString["City"] != null)
                    txtCity.Text = Request.QueryString["City"].ToString();
                if (Request.QueryString["Locality"] != null)
                    txtLocality.Text = Request.QueryString["Locality"].ToString();
                if (Request.QueryString["Min_Budget"] != null)
                    txtMin_Budget.Text = Request.QueryString["Min_Budget"].ToString();
                if (Request.QueryString["Max_Budget"] != null)
                    txtMax_Budget.Text = Request.QueryString["Max_Budget"].ToString();

                // getDetails must run first: getData reads table names, caps and percentages from
                // the labels it fills.
                getDetails();
                getData();
            }
            catch (Exception ex)
            {
                lblMessage.Text = "Error :" + ex.Message;
            }
        }

        // Runs on every request, including postbacks, so the session city follows the text box;
        // quotes are stripped because the locality autocomplete places this value in its SQL.
        CityName = txtCity.Text.Replace("'", "").Trim();
    }

    // Search Button
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        try
        {
            getData();
        }
        catch (Exception ex)
        {
            lblMessage.Text = "Error :" + ex.Message;
        }
    }

    // Get Data
    protected void getData()
    {
        // Brokers shown = 4 minus the brokers this customer already requested today (dates
        // compared as dd/mm/yyyy strings, style 103). The result is clamped to 0 and capped at
        // Broker_Records. Example: 1 request today and Broker_Records 2 gives 3, capped to 2; 5
        // requests give -1, clamped to 0, so TOP 0 returns no rows.
        int TotalRecord = 0;

        //Brokers

        TotalRecord = 4 - FunciotnClassObj.ExecuteScalar("SELECT COUNT(Customer_Id) FROM Broker_Request WHERE CONVERT(Varchar,Request_Date,103) = CONVERT(Varchar,GETDATE(),103) AND Customer_Id =" + FunciotnClassObj.StringToInt(lblMasterId.Text));
        if (TotalRecord < 0)
            TotalRecord = 0;
        if (TotalRecord >= FunciotnClassObj.StringToInt(lblBrokerRecords.Text))
            TotalRecord = FunciotnClassObj.StringToInt(lblBrokerRecords.Text);

        // The LEFT JOIN counts each broker's requests today; brokers with none get NULL, read as
        // 0. Brokers at or above Leads_Per_Day are dropped. Ordering puts the least-requested
        // today first, then the lowest lifetime Broker_Count, which btnSubmit_Click increments.
        String strQuryBroker = "SELECT TOP " + TotalRecord + " Master_Id,First_Name,Last_Name,Broker_Company_Name,Property_Type,City,Locality FROM " + lblBrokerTableName.Text + " LEFT JOIN " +
                              "  (" +
                              "        SELECT Broker_Id,COUNT(Broker_Id) MaxCount" +
                              "        FROM Broker_Request" +
                              "        WHERE CONVERT(Varchar,Request_Date,103) = CONVERT(Varchar,GETDATE(),103)" +
                              "        GROUP BY Broker_Id" +
                              "    ) as t1" +
                              "    ON t1.Broker_Id = " + lblBrokerTableName.Text + ".Master_Id" +
                              "    WHERE IsActive = 'True'" +
                              "    AND ISNULL(MaxCount,0) < " + lblLeads_Per_Day.Text;

        // Text filters are substring matches; quotes are doubled so the value stays inside the SQL
        // literal.
        if (!string.IsNullOrEmpty(txtPropertyType.Text)) strQuryBroker = strQuryBroker + " AND Property_Type LIKE '%" + txtPropertyType.Text.Replace("'", "''") + "%' ";
        if (!string.IsNullOrEmpty(txtCity.Text)) strQuryBroker = strQuryBroker + " AND City LIKE '%" + txtCity.Text.Replace("'", "''") + "%' ";
        if (!string.IsNullOrEmpty(txtLocality.Text)) strQuryBroker = strQuryBroker + " AND Locality LIKE '%" + txtLocality.Text.Replace("'", "''") + "%' ";

        DataTable dtBroker = FunciotnClassObj.GetData(strQuryBroker + "   ORDER BY ISNULL(MaxCount,0),Broker_Count ");
        gvData1.DataSource = dtBroker;
        gvData1.DataBind();

        //Projects

        TotalRecord = FunciotnClassObj.StringToInt(lblDevelopersRecords.Text);
        // Held without the SELECT TOP prefix so the same body can be reused by the main query and
        // the nearby-locality fallback with different row counts.
        String strQury = " Master_Id,Advertiser_Name,Project_Name,Developer_Name,Property_Types_Available,City,Locality,Bedroom,Min_Price,Max_Price,Suburb,Min_Area,Max_Area,Possession_Date,Project_Link,Nearby_Localities,Project_USP,Amenities FROM " + lblDevelopersTableName.Text;

        // t1 counts today's requests per developer and t2 counts month-to-date ones;
        // DATEADD(month, DATEDIFF(month,0,GETDATE()),0) is midnight on the 1st of the current
        // month. The monthly cap is Monthly_Target times the percentage over 100. For example, a
        // target of 200 at 50 percent admits developers with 100 or fewer requests this month.
        // Developers this customer marked not interested are excluded.
        strQury = strQury + " LEFT JOIN " +
                              "  (" +
                              "        SELECT Developer_Id,COUNT(Developer_Id) MaxCount" +
                              "        FROM Developer_Request" +
                              "        WHERE CONVERT(Varchar,Request_Date,103) = CONVERT(Varchar,GETDATE(),103)" +
                              "        GROUP BY Developer_Id" +
                              "    ) as t1" +
                              "    ON t1.Developer_Id = " + lblDevelopersTableName.Text + ".Master_Id " +

        " LEFT JOIN " +
                               "   (" +
                               "         SELECT Developer_Id,COUNT(Developer_Id) MonthlyCount" +
                               "    FROM Developer_Request" +
                               "           WHERE Request_Date >= DATEADD(month, DATEDIFF(month, 0, Getdate()), 0)" +
                               "    AND Request_Date <= GETDATE()" +
                               "    GROUP BY Developer_Id " +
                               "    ) as t2" +
                               "  ON t2.Developer_Id = " + lblDevelopersTableName.Text + ".Master_Id " +
                               "    WHERE IsActive = 'True'" +
                               "  AND ISNULL(MaxCount,0) < " + lblLeads_Per_Day.Text +
                               " AND ISNULL(MonthlyCount,0) <= ((Monthly_Target*" + FunciotnClassObj.StringToInt(lblMontly_Target_Per.Text) + ")/100) " +
                               " AND " + lblDevelopersTableName.Text + ".Master_Id NOT IN (SELECT DISTINCT Developer_Id FROM Developer_Request WHERE Not_Intrested = 1 AND Customer_Id = " + FunciotnClassObj.StringToInt(lblMasterId.Text) + ")";

        //Search Filters

        string SQLLocality = "";

        // Possession date is filtered here as a substring and, when it parses as month-year, again
        // below as an upper bound.
        if (!string.IsNullOrEmpty(txtProject.Text)) strQury = strQury + " AND Project_Name LIKE '%" + txtProject.Text.Replace("'", "''") + "%' ";
        if (!string.IsNullOrEmpty(txtPropertyType.Text)) strQury = strQury + " AND Property_Types_Available LIKE '%" + txtPropertyType.Text.Replace("'", "''") + "%' ";
        if (!string.IsNullOrEmpty(txtCity.Text)) strQury = strQury + " AND City LIKE '%" + txtCity.Text.Replace("'", "''") + "%' ";
        if (!string.IsNullOrEmpty(txtPossession_Date.Text)) strQury = strQury + " AND Possession_Date LIKE '%" + txtPossession_Date.Text.Replace("'", "''") + "%' ";
        if (!string.IsNullOrEmpty(txtBedroom.Text)) strQury = strQury + " AND Bedroom LIKE '%" + txtBedroom.Text.Replace("'", "''") + "%' ";
        if (!string.IsNullOrEmpty(txtSuburb.Text)) strQury = strQury + " AND Suburb LIKE '%" + txtSuburb.Text.Replace("'", "''") + "%' ";
        if (!string.IsNullOrEmpty(txtNearby_Localities.Text)) strQury = strQury + " AND Nearby_Localities LIKE '%" + txtNearby_Localities.Text.Replace("'", "''") + "%' ";

        // With both budgets and a positive Budget_Per, the bounds are widened by that percentage.
        // Example: min 5000000 and max 8000000 at 10 give Min_Price >= 4500000 OR Max_Price <=
        // 8800000. Without a percentage the raw text is used.
        if (FunciotnClassObj.StringToInt(txtMin_Budget.Text) > 0 && FunciotnClassObj.StringToInt(txtMax_Budget.Text) > 0)
        {
            if (FunciotnClassObj.StringToInt(lblBudget_Per.Text) > 0)
                strQury = strQury + " AND (Min_Price >= '" + (FunciotnClassObj.StringToDecimal(txtMin_Budget.Text) - (FunciotnClassObj.StringToDecimal(txtMin_Budget.Text) * (FunciotnClassObj.StringToInt(lblBudget_Per.Text) / 100m))) + "' OR Max_Price <= '" + (FunciotnClassObj.StringToDecimal(txtMax_Budget.Text) + (FunciotnClassObj.StringToDecimal(txtMax_Budget.Text) * (FunciotnClassObj.StringToInt(lblBudget_Per.Text) / 100m))) + "') ";
            else
                strQury = strQury + " AND (Min_Price >= '" + (txtMin_Budget.Text.Replace("'", "''")) + "' OR Max_Price <= '" + txtMax_Budget.Text.Replace("'", "''") + "') ";
        }
        else if (FunciotnClassObj.StringToInt(txtMin_Budget.Text) > 0)
        {
            // Only a minimum given: both bounds are derived from the minimum, e.g. 5000000 at 10
            // gives 4500000 and 5500000.
            if (FunciotnClassObj.StringToInt(lblBudget_Per.Text) > 0)
                strQury = strQury + " AND (Min_Price >= '" + (FunciotnClassObj.StringToDecimal(txtMin_Budget.Text) - (FunciotnClassObj.StringToDecimal(txtMin_Budget.Text) * (FunciotnClassObj.StringToInt(lblBudget_Per.Text) / 100m))) + "' OR Max_Price <= '" + (FunciotnClassObj.StringToDecimal(txtMin_Budget.Text) + (FunciotnClassObj.StringToDecimal(txtMin_Budget.Text) * (FunciotnClassObj.StringToInt(lblBudget_Per.Text) / 100m))) + "') ";
            else
                strQury = strQury + " AND (Min_Price >= '" + (txtMin_Budget.Text.Replace("'", "''")) + "' OR Max_Price <= '" + txtMin_Budget.Text.Replace("'", "''") + "') ";
        }
        else if (FunciotnClassObj.StringToInt(txtMax_Budget.Text) > 0)
        {
            // Only a maximum given: Max_Price must fall within plus or minus the percentage, e.g.
            // 8000000 at 10 gives 7200000 to 8800000; with no percentage, only Max_Price >= the
            // maximum is applied.
            if (FunciotnClassObj.StringToInt(lblBudget_Per.Text) > 0)
                strQury = strQury + " AND (Max_Price >= '" + (FunciotnClassObj.StringToDecimal(txtMax_Budget.Text) - (FunciotnClassObj.StringToDecimal(txtMax_Budget.Text) * (FunciotnClassObj.StringToInt(lblBudget_Per.Text) / 100m))) + "' AND Max_Price <= '" + (FunciotnClassObj.StringToDecimal(txtMax_Budget.Text) + (FunciotnClassObj.StringToDecimal(txtMax_Budget.Text) * (FunciotnClassObj.StringToInt(lblBudget_Per.Text) / 100m))) + "') ";
            else
                strQury = strQury + " AND Max_Price >= '" + (txtMax_Budget.Text.Replace("'", "''")) + "' ";
        }

        // The date text is inserted without quote doubling; chkDateFormat only passes digits in
        // MM-YYYY form, so no quote can reach here.
        if (!string.IsNullOrEmpty(txtPossession_Date.Text) && chkDateFormat(txtPossession_Date.Text))
        {
            strQury = strQury + " AND Possession_Date <= '" + txtPossession_Date.Text + "'";
        }

        // Indexes 1 to 5 filter on the selected status text; indexes 0 and 6 add no status
        // condition.
        if (Possession_Status.SelectedIndex > 0 && Possession_Status.SelectedIndex < 6)
            strQury = strQury + " AND Possession_Status = '" + Possession_Status.Text.Replace("'", "''").Trim() + "'";

        // Style 105 renders dd-mm-yyyy, and SUBSTRING from position 4 for 7 characters leaves
        // mm-yyyy. Possession_Date is therefore compared as text with the month 12, 24 or 36
        // months ahead (indexes 7 to 9), or from 36 months on (index 10).
        if (Possession_Status.SelectedIndex == 7)
            strQury = strQury + " AND Possession_Date < SUBSTRING(CONVERT(VARCHAR,Dateadd(mm,12,GETDATE()),105),4,7) ";

        if (Possession_Status.SelectedIndex == 8)
            strQury = strQury + " AND Possession_Date < SUBSTRING(CONVERT(VARCHAR,Dateadd(mm,24,GETDATE()),105),4,7) ";

        if (Possession_Status.SelectedIndex == 9)
            strQury = strQury + " AND Possession_Date < SUBSTRING(CONVERT(VARCHAR,Dateadd(mm,36,GETDATE()),105),4,7) ";

        if (Possession_Status.SelectedIndex == 10)
            strQury = strQury + " AND Possession_Date >= SUBSTRING(CONVERT(VARCHAR,Dateadd(mm,36,GETDATE()),105),4,7) ";

        // Locality is kept apart from strQury so the fallback below can swap it for a list of
        // nearby localities while keeping every other filter.
        if (!string.IsNullOrEmpty(txtLocality.Text)) SQLLocality = SQLLocality + " AND Locality LIKE '%" + txtLocality.Text.Replace("'", "''") + "%' ";

        // TotalRecord here is Developer_Records; least requested today comes first, then lowest
        // lifetime Developer_Count.
        DataTable dtDeveloper = FunciotnClassObj.GetData("SELECT TOP " + TotalRecord + " " + strQury + SQLLocality + " ORDER BY ISNULL(MaxCount,0),Developer_Count");

        // TotalRecord becomes the shortfall, e.g. 10 wanted and 6 found leaves 4. The fallback
        // runs only when rows are missing and both city and locality were given.
        TotalRecord = TotalRecord - dtDeveloper.Rows.Count;
        if (TotalRecord > 0 && !string.IsNullOrEmpty(txtCity.Text) && !string.IsNullOrEmpty(txtLocality.Text))
        {
            // Reads the first non-null comma-separated nearby-locality list from the
            // settings-named locality table; here quotes are removed rather than doubled.
            String strNearby_Localities = FunciotnClassObj.ExecuteScalarString("SELECT TOP 1 Nearby_Localities FROM " + lblLocality_Table_Name.Text + " WHERE Nearby_Localities IS NOT NULL AND City_Name LIKE '%" + txtCity.Text.Replace("'", "").Trim() + "%' AND Locality LIKE '%" + txtLocality.Text.Replace("'", "").Trim() + "%'");
            String[] strValue = strNearby_Localities.Split(',');

            SQLLocality = "";

            // Blank entries are skipped, so "A, ,B" yields " AND (Locality LIKE '%A%'  OR Locality
            // LIKE '%B%' " before the closing bracket is added.
            foreach (String str in strValue)
            {
                if (!String.IsNullOrEmpty(str.Trim()))
                {
                    if (String.IsNullOrEmpty(SQLLocality))
                        SQLLocality = " AND (Locality LIKE '%" + str.Trim().Replace("'", "''") + "%' ";
                    else
                        SQLLocality = SQLLocality + " OR Locality LIKE '%" + str.Trim().Replace("'", "''") + "%' ";
                }
            }

            if (!String.IsNullOrEmpty(SQLLocality))
            {
                SQLLocality = SQLLocality + ")";

                // Ids already found are gathered into a comma list so the fallback query cannot
                // return the same projects twice.
                string Values = "";

                foreach (DataRow rwDR in dtDeveloper.Rows)
                {
                    if (String.IsNullOrEmpty(Values))
                        Values = rwDR["Master_Id"].ToString();
                    else
                        Values = Values + "," + rwDR["Master_Id"].ToString();
                }

                // Merge with MissingSchemaAction.Add appends the fallback rows after the primary
                // matches, and the result is still capped at the shortfall count.
                dtDeveloper.Merge(FunciotnClassObj.GetData("SELECT TOP " + TotalRecord + " " + strQury + SQLLocality + ((!String.IsNullOrEmpty(Values)) ? " AND Master_Id NOT IN (" + Values + ") " : "") + " ORDER BY ISNULL(MaxCount,0),Developer_Count"), true, MissingSchemaAction.Add);
            }
        }
        gvData2.DataSource = dtDeveloper;
        gvData2.DataBind();
    }

    //Chek Date Formate
    protected bool chkDateFormat(String sDate)
    {
        Boolean blnTF = false;
        if (String.IsNullOrEmpty(sDate))
            return false;

        if (!sDate.Contains("-"))
            return false;

        String[] arrDate = sDate.Split('-');
        if (arrDate.Length == 2)
        {
            if (FunciotnClassObj.StringToInt(arrDate[0].ToString()) > 0 && FunciotnClassObj.StringToInt(arrDate[0].ToString()) < 13 && FunciotnClassObj.StringToInt(arrDate[1].ToString()) > 2000 && FunciotnClassObj.StringToInt(arrDate[1].ToString()) < 2050)
                return true;
        }
        return blnTF;
    }

    #region Get Details
    /// <summary>
    /// Copies the first settings row into labels that postback handlers reuse through view state.
    /// With no row, the labels keep their old values. Errors are shown here and not rethrown, so
    /// Page_Load still goes on to getData.
    /// </summary>
    protected void getDetails()
    {
        try
        {
            DataTable dtDetails = FunciotnClassObj.GetData("SELECT Broker_Records,Broker_Table_Name,Developer_Records,Developer_Table_Name,Leads_Per_Day,Process_Table_Name,Locality_Table_Name,Montly_Target_Per,Max_Developer_Records,Budget_Per FROM Canon_MelvaRio_Settings");
            if (dtDetails.Rows.Count > 0)
            {
                lblBrokerRecords.Text = FunciotnClassObj.StringToInt(dtDetails.Rows[0]["Broker_Records"].ToString()).ToString();
                lblBrokerTableName.Text = dtDetails.Rows[0]["Broker_Table_Name"].ToString();
                lblDevelopersRecords.Text = FunciotnClassObj.StringToInt(dtDetails.Rows[0]["Developer_Records"].ToString()).ToString();
                lblDevelopersTableName.Text = dtDetails.Rows[0]["Developer_Table_Name"].ToString();
                lblLeads_Per_Day.Text = dtDetails.Rows[0]["Leads_Per_Day"].ToString();
                lblProcess_Table_Name.Text = dtDetails.Rows[0]["Process_Table_Name"].ToString();
                lblLocality_Table_Name.Text = dtDetails.Rows[0]["Locality_Table_Name"].ToString();
                lblMontly_Target_Per.Text = dtDetails.Rows[0]["Montly_Target_Per"].ToString();
                lblMax_Developer_Records.Text = dtDetails.Rows[0]["Max_Developer_Records"].ToString();
                lblBudget_Per.Text = dtDetails.Rows[0]["Budget_Per"].ToString();
            }
        }
        catch (Exception ex)
        {
            lblMessage.Text = "Error : " + ex.Message;
        }
    }
    #endregion

    // Submit Button
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        try
        {
            // Checked before any write so a contradictory row stops the whole submit without
            // touching the database.
            for (int i = 0; i < gvData2.Rows.Count; i++)
            {
                CheckBox ChkIntrested = (CheckBox)gvData2.Rows[i].FindControl("CheckBox2");
                CheckBox ChkNotIntrested = (CheckBox)gvData2.Rows[i].FindControl("chkNotIntrested");
                if (ChkNotIntrested.Checked && ChkIntrested.Checked)
                {
                    lblMessage.Text = "Either customer can be Intrested or Not Intrested.Pleas check at row no." + (i + 1);
                    return;
                }
            }
            // A non-positive id is rejected, which also covers a missing or non-numeric Master_Id.
            if (FunciotnClassObj.StringToInt(lblMasterId.Text) > 0)
            {
                int MasterId = FunciotnClassObj.StringToInt(lblMasterId.Text);
                string ProjectsId = string.Empty;
                string SearchProjects = string.Empty;
                string SiteVisitProjectsId = string.Empty;
                string BrokerIds = string.Empty;

                //Brokers
                int RecordsCount = FunciotnClassObj.ExecuteScalar("SELECT COUNT(Customer_Id) FROM Broker_Request WHERE CONVERT(Varchar,Request_Date,103) = CONVERT(Varchar,GETDATE(),103) AND Customer_Id =" + MasterId);

                // Uses the same limit of 4 brokers per customer per day as getData, counting
                // today's earlier requests plus those inserted in this loop.
                for (int i = 0; i < gvData1.Rows.Count; i++)
                {
                    if (RecordsCount < 4)
                    {
                        CheckBox ChkBroker = (CheckBox)gvData1.Rows[i].FindControl("CheckBox1");

                        if (ChkBroker != null && ChkBroker.Checked)
                        {
                            // The checkbox ToolTip carries the broker's Master_Id. Broker_Count is
                            // incremented in the same batch, and getData orders brokers by it.
                            FunciotnClassObj.ExecuteCommand("INSERT INTO Broker_Request(Customer_Id,Broker_Id) Values(" + MasterId + "," + ChkBroker.ToolTip + ");UPDATE " + lblBrokerTableName.Text + " SET Broker_Count = ISNULL(Broker_Count,0) + 1 WHERE Master_Id = " + ChkBroker.ToolTip);

                            if (String.IsNullOrEmpty(BrokerIds))
                                BrokerIds = ChkBroker.ToolTip;
                            else
                                BrokerIds = BrokerIds + "," + ChkBroker.ToolTip;
                            RecordsCount++;
                        }
                    }
                }

                //Projects

                RecordsCount = FunciotnClassObj.ExecuteScalar("SELECT COUNT(Customer_Id) FROM Developer_Request WHERE (Not_Intrested = 0 OR Not_Intrested IS NULL) AND CONVERT(Varchar,Request_Date,103) = CONVERT(Varchar,GETDATE(),103) AND Customer_Id =" + MasterId);
                int MaxRecords = FunciotnClassObj.StringToInt(lblMax_Developer_Records.Text);

                for (int i = 0; i < gvData2.Rows.Count; i++)
                {
                    CheckBox ChkIntrested = (CheckBox)gvData2.Rows[i].FindControl("CheckBox2");
                    CheckBox ChkSiteVisit = (CheckBox)gvData2.Rows[i].FindControl("chkSiteVisit");
                    CheckBox ChkNotIntrested = (CheckBox)gvData2.Rows[i].FindControl("chkNotIntrested");
                    TextBox txtRemarks = (TextBox)gvData2.Rows[i].FindControl("txtRemarks");

                    // Interested rows are written only under the cap, but not-interested rows are
                    // written in both branches.
                    if (RecordsCount < MaxRecords)
                    {
                        if (ChkIntrested != null && ChkIntrested.Checked)
                        {
                            // The ToolTip of CheckBox2 holds the developer row's Master_Id, and
                            // Project_Id is looked up from it. The site-visit flag becomes 'True'
                            // or 'False', and quotes are stripped from the remarks.
                            FunciotnClassObj.ExecuteCommand("INSERT INTO Developer_Request(Customer_Id,Developer_Id,Project_Id,Not_Intrested,SiteVisit_Request,Remarks) Values(" + MasterId + "," + ChkIntrested.ToolTip + "," +
                                FunciotnClassObj.StringToInt(FunciotnClassObj.ExecuteScalarString("SELECT Project_Id FROM " + lblDevelopersTableName.Text + " WHERE Master_Id = " + ChkIntrested.ToolTip)) + ",0,'" + ChkSiteVisit.Checked + "','" + txtRemarks.Text.Replace("'", "").Trim() + "');UPDATE " +
                                lblDevelopersTableName.Text + " SET Developer_Count = ISNULL(Developer_Count,0) + 1 WHERE Master_Id = " + ChkIntrested.ToolTip);
                            // Project ids and names build up as comma lists for the process table
                            // update after the loop.
                            if (String.IsNullOrEmpty(ProjectsId))
                                ProjectsId = FunciotnClassObj.ExecuteScalarString("SELECT Project_Id FROM " + lblDevelopersTableName.Text + " WHERE Master_Id = " + ChkIntrested.ToolTip);
                            else
                                ProjectsId = ProjectsId + "," + FunciotnClassObj.ExecuteScalarString("SELECT Project_Id FROM " + lblDevelopersTableName.Text + " WHERE Master_Id = " + ChkIntrested.ToolTip);

                            if (String.IsNullOrEmpty(SearchProjects))
                                SearchProjects = FunciotnClassObj.ExecuteScalarString("SELECT Project_Name FROM " + lblDevelopersTableName.Text + " WHERE Master_Id = " + ChkIntrested.ToolTip);
                            else
                                SearchProjects = SearchProjects + "," + FunciotnClassObj.ExecuteScalarString("SELECT Project_Name FROM " + lblDevelopersTableName.Text + " WHERE Master_Id = " + ChkIntrested.ToolTip);
                            RecordsCount++;
                        }
                        else if (ChkNotIntrested.Checked)
                            FunciotnClassObj.ExecuteCommand("INSERT INTO Developer_Request(Customer_Id,Developer_Id,Project_Id,Not_Intrested,SiteVisit_Request) Values(" + MasterId + "," + ChkIntrested.ToolTip + "," +
                                FunciotnClassObj.StringToInt(FunciotnClassObj.ExecuteScalarString("SELECT Project_Id FROM " + lblDevelopersTableName.Text + " WHERE Master_Id = " + ChkIntrested.ToolTip)) + ",1,0)");
                    }
                    else if (ChkNotIntrested.Checked)
                        FunciotnClassObj.ExecuteCommand("INSERT INTO Developer_Request(Customer_Id,Developer_Id,Project_Id,Not_Intrested,SiteVisit_Request) Values(" + MasterId + "," + ChkIntrested.ToolTip + "," +
                                FunciotnClassObj.StringToInt(FunciotnClassObj.ExecuteScalarString("SELECT Project_Id FROM " + lblDevelopersTableName.Text + " WHERE Master_Id = " + ChkIntrested.ToolTip)) + ",1,0)");

                    // Site-visit projects are collected whether or not the row was saved as
                    // interested or the cap was reached.
                    if (ChkSiteVisit.Checked)
                    {
                        if (String.IsNullOrEmpty(SiteVisitProjectsId))
                            SiteVisitProjectsId = FunciotnClassObj.ExecuteScalarString("SELECT Project_Id FROM " + lblDevelopersTableName.Text + " WHERE Master_Id = " + ChkIntrested.ToolTip);
                        else
                            SiteVisitProjectsId = SiteVisitProjectsId + "," + FunciotnClassObj.ExecuteScalarString("SELECT Project_Id FROM " + lblDevelopersTableName.Text + " WHERE Master_Id = " + ChkIntrested.ToolTip);
                    }
                }

                // The customer's process record is overwritten only when at least one interested
                // project was saved in this submit.
                if (!string.IsNullOrEmpty(ProjectsId))
                    FunciotnClassObj.ExecuteCommand("UPDATE " + lblProcess_Table_Name.Text + " SET Last_Projects = '" + ProjectsId + "',Intrested_Projects_Search = '" + SearchProjects + "' WHERE Master_Id = " + MasterId);

                lblMessage.Text = "Details submited successfully!!";
            }
            else
                lblMessage.Text = "Invalid Master Id!!";
        }
        catch (Exception ex)
        {
            lblMessage.Text = "Error :" + ex.Message;
        }
    }

    /// <summary>
    /// Autocomplete for live project names, up to 10 distinct values.
    /// </summary>
    [WebMethod]
    [ScriptMethod]
    public static string[] GetCompletionList(string prefixText, int count, string contextKey)
    {
        FunciotnClass FunciotnClassObj = new FunciotnClass();

        // The developer table name is read from settings on every call because a static method
        // cannot see the page's labels.
        String strDeveloper = FunciotnClassObj.ExecuteScalarString("SELECT Developer_Table_Name FROM Canon_MelvaRio_Settings");

        DataTable dt;

        // Prefixes under 3 characters match from the start; longer ones match anywhere in the
        // name.
        if (prefixText.Length < 3)
            dt = FunciotnClassObj.GetData("SELECT DISTINCT TOP 10  Project_Name FROM " + strDeveloper + " WHERE Project_Name LIKE '" + prefixText.Replace("'", "''") + "%' AND Status = 'Live' ORDER BY Project_Name");
        else
            dt = FunciotnClassObj.GetData("SELECT DISTINCT TOP 10  Project_Name FROM " + strDeveloper + " WHERE Project_Name LIKE '%" + prefixText.Replace("'", "''") + "%' AND Status = 'Live' ORDER BY Project_Name");

        string[] txt = new string[dt.Rows.Count];

        for (int i = 0; i < dt.Rows.Count; i++)
        {
            txt[i] = dt.Rows[i]["Project_Name"].ToString();
        }
        return txt;
    }

    /// <summary>
    /// Autocomplete for city names from the developer table, with the same starts-with or contains
    /// rule as project names.
    /// </summary>
    [WebMethod]
    [ScriptMethod]
    public static string[] GetCompletionListCity(string prefixText, int count, string contextKey)
    {
        FunciotnClass FunciotnClassObj = new FunciotnClass();

        String strDeveloper = FunciotnClassObj.ExecuteScalarString("SELECT Developer_Table_Name FROM Canon_MelvaRio_Settings");

        DataTable dt;

        if (prefixText.Length < 3)
            dt = FunciotnClassObj.GetData("SELECT DISTINCT TOP 10  City FROM " + strDeveloper + " WHERE City LIKE '" + prefixText.Replace("'", "''") + "%'  ORDER BY City");
        else
            dt = FunciotnClassObj.GetData("SELECT DISTINCT TOP 10  City FROM " + strDeveloper + " WHERE City LIKE '%" + prefixText.Replace("'", "''") + "%' ORDER BY City");

        string[] txt = new string[dt.Rows.Count];

        for (int i = 0; i < dt.Rows.Count; i++)
        {
            txt[i] = dt.Rows[i]["City"].ToString();
        }
        return txt;
    }

    /// <summary>
    /// EnableSession lets this static method read the session city stored by Page_Load.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod]
    public static string[] GetCompletionList2(string prefixText, int count, string contextKey)
    {
        // A new page object is created only so its CityName getter can read the current session.
        Magic_Bricks_melvariosSearchPage frm = new Magic_Bricks_melvariosSearchPage();

        FunciotnClass FunciotnClassObj = new FunciotnClass();

        String strDeveloper = FunciotnClassObj.ExecuteScalarString("SELECT Developer_Table_Name FROM Canon_MelvaRio_Settings");

        DataTable dt;

        // With no city in session, localities are suggested from every city; otherwise they are
        // limited to cities matching it.
        if (string.IsNullOrEmpty(frm.CityName))
        {
            if (prefixText.Length < 3)
                dt = FunciotnClassObj.GetData("SELECT DISTINCT TOP 10  Locality FROM " + strDeveloper + " WHERE Locality LIKE '" + prefixText.Replace("'", "''") + "%'  ORDER BY Locality");
            else
                dt = FunciotnClassObj.GetData("SELECT DISTINCT TOP 10  Locality FROM " + strDeveloper + " WHERE Locality LIKE '%" + prefixText.Replace("'", "''") + "%' ORDER BY Locality");
        }
        else
        {
            if (prefixText.Length < 3)
                dt = FunciotnClassObj.GetData("SELECT DISTINCT TOP 10  Locality FROM " + strDeveloper + " WHERE City LIKE '%" + frm.CityName + "%' AND Locality LIKE '" + prefixText.Replace("'", "''") + "%'  ORDER BY Locality");
            else
                dt = FunciotnClassObj.GetData("SELECT DISTINCT TOP 10  Locality FROM " + strDeveloper + " WHERE City LIKE '%" + frm.CityName + "%' AND Locality LIKE '%" + prefixText.Replace("'", "''") + "%' ORDER BY Locality");
        }

        string[] txt = new string[dt.Rows.Count];

        for (int i = 0; i < dt.Rows.Count; i++)
        {
            txt[i] = dt.Rows[i]["Locality"].ToString();
        }
        return txt;
    }

    /// <summary>
    /// Moves the cursor to the locality box after the city changes, which is the field whose
    /// suggestions depend on the session city.
    /// </summary>
    protected void txtCity_TextChanged(object sender, EventArgs e)
    {
        txtLocality.Focus();
    }

    protected void executeURL()
    {
    }
}
