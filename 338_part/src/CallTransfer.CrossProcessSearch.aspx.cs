using System;
using System.Configuration;
using System.Data;
using System.Web.UI.WebControls;

// What 338_part's copies of CallTransfer add, moved out of them: the searches of the customer's other processes
// (complaint history, master data, service history, dealers by state, the chosen dealer copied into the lead) and
// the Page_Init that hands the page's script the SignalR flag and the auto-save interval.
public partial class CallTransfer
{
    public string DealerSearchProcessId = "206";
    public string MasterDataProcessId = "185";
    public string ServiceHistoryProcessId = "192";
    public string ComplaintHistoryProcessId = "193";
    public bool bIsAutoSave = false;

    protected global::System.Web.UI.WebControls.HiddenField UsingSignalr;
    protected global::System.Web.UI.WebControls.HiddenField AutoSaveTimeInterval;
    protected global::System.Web.UI.WebControls.TextBox txtComplaintHistoryDepartment;
    protected global::System.Web.UI.WebControls.TextBox txtComplaintHistoryVIN;
    protected global::System.Web.UI.WebControls.TextBox txtComplaintHistoryVehicleNumber;
    protected global::System.Web.UI.WebControls.GridView gvDataComplaintHistory;
    protected global::System.Web.UI.WebControls.TextBox txtMasterDataCustomer_Name;
    protected global::System.Web.UI.WebControls.TextBox txtMasterDataMobileNo;
    protected global::System.Web.UI.WebControls.TextBox txtMasterDataVin;
    protected global::System.Web.UI.WebControls.TextBox txtMasterDataDealerName;
    protected global::System.Web.UI.WebControls.TextBox txtMasterDataInvoiceDateSale;
    protected global::System.Web.UI.WebControls.TextBox txtMasterDataInvoiceDateSaleTo;
    protected global::System.Web.UI.WebControls.DropDownList ddlMasterDataCarModel;
    protected global::System.Web.UI.WebControls.DropDownList ddlMasterDataState;
    protected global::System.Web.UI.WebControls.GridView gvDataMasterData;
    protected global::System.Web.UI.WebControls.TextBox txtServiceHistoryMobileNo;
    protected global::System.Web.UI.WebControls.TextBox txtServiceHistoryVin;
    protected global::System.Web.UI.WebControls.TextBox txtServiceRegistrationNo;
    protected global::System.Web.UI.WebControls.TextBox txtServiceHistoryRoDate;
    protected global::System.Web.UI.WebControls.TextBox txtServiceHistoryRoDateTo;
    protected global::System.Web.UI.WebControls.GridView gvDataServiceHistory;
    protected global::System.Web.UI.WebControls.DropDownList ddlDealerSearchStateMaster;
    protected global::System.Web.UI.WebControls.GridView gvDataDealerSearchResult;

    protected void Page_Init(object sender, EventArgs e)
    {
        // Live push is on only when the setting is exactly lowercase "true"; a missing key or any
        // other spelling leaves the hidden flag "false" for the client script.
        if (ConfigurationManager.AppSettings["UsingSignalr"] == "true")
        {
            UsingSignalr.Value = "true";
            // Order matters: the SignalR jQuery plugin must load before the generated hubs proxy,
            // and both before the page's own connection script that uses them.
            this.Page.ClientScript.RegisterClientScriptInclude("siglnar", "../Scripts/jquery.signalR-2.2.2.min.js");
            this.Page.ClientScript.RegisterClientScriptInclude("siglnarHub", "../signalr/hubs");
            this.Page.ClientScript.RegisterClientScriptInclude("siglnarHubCon", "../Scripts/CalltransferSignalr.js");
        }
        else
        {
            UsingSignalr.Value = "false";
        }

        // Session "pid" is passed through StringToInt before it enters the query text, so only a
        // number reaches the SQL.
        dtProcess = FunctionClassObj.GetData("SELECT Auto_Save,Auto_Save_Time_Interval,Default_Disposition FROM Process WHERE Process.Pid = '" + FunctionClassObj.StringToInt(Convert.ToString(Session["pid"])) + "'");

        if (dtProcess.Rows.Count > 0)
        {
            // Only the first matching Process row is read; a null Auto_Save makes
            // Convert.ToBoolean return false.
            bIsAutoSave = Convert.ToBoolean(dtProcess.Rows[0]["Auto_Save"]);

            // The stored interval is converted to milliseconds for the browser timer, e.g. 30
            // becomes "30000".
            AutoSaveTimeInterval.Value = Convert.ToString(FunctionClassObj.StringToInt(dtProcess.Rows[0]["Auto_Save_Time_Interval"].ToString()) * 1000);
        }
        else
            AutoSaveTimeInterval.Value = "0";
    }

    protected void btnSearchComplaintHistory_Click(object sender, EventArgs e)
    {
        string sSearchString = string.Empty;

        if (!string.IsNullOrEmpty(txtComplaintHistoryDepartment.Text))
        {
            sSearchString = sSearchString + " AND Department LIKE '" + txtComplaintHistoryDepartment.Text.Replace("'", "") + "'";
        }

        if (!string.IsNullOrEmpty(txtComplaintHistoryVIN.Text))
        {
            sSearchString = sSearchString + " AND VIN LIKE '" + txtComplaintHistoryVIN.Text.Replace("'", "") + "'";
        }

        if (!string.IsNullOrEmpty(txtComplaintHistoryVehicleNumber.Text))
        {
            sSearchString = sSearchString + " AND VehicleNumber LIKE '%" + txtComplaintHistoryVehicleNumber.Text.Replace("'", "") + "%'";
        }
        if (sSearchString == string.Empty)
        {
            sSearchString = "SELECT TOP 10 Master_Id [Id],CustomerName,VehicleNumber,VIN,Department,Complaint FROM Process_" + ComplaintHistoryProcessId + "_Master WHERE 1=1 ";
        }
        else
        {
            sSearchString = "SELECT TOP 50 Master_Id [Id],CustomerName,VehicleNumber,VIN,Department,Complaint FROM Process_" + ComplaintHistoryProcessId + "_Master WHERE 1=1 " + sSearchString;
        }
        dtTemp = FunctionClassObj.GetData(sSearchString);
        gvDataComplaintHistory.DataSource = dtTemp;
        gvDataComplaintHistory.DataBind();
    }

    protected void btnSearchMasterData_Click(object sender, EventArgs e)
    {
        string sSearchString = string.Empty;

        if (!string.IsNullOrEmpty(txtMasterDataCustomer_Name.Text))
        {
            sSearchString = sSearchString + " AND Customer_Name LIKE '" + txtMasterDataCustomer_Name.Text.Replace("'", "") + "'";
        }

        if (!string.IsNullOrEmpty(txtMasterDataMobileNo.Text))
        {
            sSearchString = sSearchString + " AND Mobile_No = '" + txtMasterDataMobileNo.Text.Replace("'", "") + "'";
        }

        if (!string.IsNullOrEmpty(txtMasterDataVin.Text))
        {
            sSearchString = sSearchString + " AND VIN = '" + txtMasterDataVin.Text.Replace("'", "") + "'";
        }

        if (!string.IsNullOrEmpty(txtMasterDataDealerName.Text))
        {
            sSearchString = sSearchString + " AND Dealer_Name LIKE '%" + txtMasterDataDealerName.Text.Replace("'", "") + "%'";
        }

        if (!string.IsNullOrEmpty(txtMasterDataInvoiceDateSale.Text) && !string.IsNullOrEmpty(txtMasterDataInvoiceDateSaleTo.Text))
        {
            sSearchString = sSearchString + " AND Invoice_Date_Sale >= '" + FunctionClassObj.ConvertMdy(txtMasterDataInvoiceDateSale.Text.Replace("'", "")) + "' AND Invoice_Date_Sale <= '" + FunctionClassObj.ConvertMdy(txtMasterDataInvoiceDateSaleTo.Text.Replace("'", "")) + "'";
        }
        else if (!string.IsNullOrEmpty(txtMasterDataInvoiceDateSale.Text))
        {
            sSearchString = sSearchString + " AND Invoice_Date_Sale = '" + FunctionClassObj.ConvertMdy(txtMasterDataInvoiceDateSale.Text.Replace("'", "")) + "'";
        }
        else if (!string.IsNullOrEmpty(txtMasterDataInvoiceDateSaleTo.Text))
        {
            sSearchString = sSearchString + " AND Invoice_Date_Sale <= '" + FunctionClassObj.ConvertMdy(txtMasterDataInvoiceDateSaleTo.Text.Replace("'", "")) + "'";
        }

        if (ddlMasterDataCarModel.SelectedIndex > 0)
        {
            sSearchString = sSearchString + " AND Model = '" + ddlMasterDataCarModel.SelectedValue + "'";
        }
        if (ddlMasterDataState.SelectedIndex > 0)
        {
            sSearchString = sSearchString + " AND State = '" + ddlMasterDataState.SelectedValue + "'";
        }

        if (sSearchString == string.Empty)
        {
            sSearchString = "SELECT TOP 10 Master_Id [Id],Customer_Name [Customer Name],Mobile_No [Mobile No.],Model,Vin,State,Invoice_Date_Sale [Invoice Date] FROM Process_" + MasterDataProcessId + "_Master WHERE 1=1 ";
        }
        else
        {
            sSearchString = "SELECT TOP 50 Master_Id [Id],Customer_Name [Customer Name],Mobile_No [Mobile No.],Model,Vin,State,Invoice_Date_Sale [Invoice Date] FROM Process_" + MasterDataProcessId + "_Master WHERE 1=1 " + sSearchString;
        }
        dtTemp = FunctionClassObj.GetData(sSearchString);
        gvDataMasterData.DataSource = dtTemp;
        gvDataMasterData.DataBind();
    }

    protected void btnSearchServiceHistory_Click(object sender, EventArgs e)
    {
        string sSearchString = string.Empty;

        if (!string.IsNullOrEmpty(txtServiceHistoryMobileNo.Text))
        {
            sSearchString = sSearchString + " AND Mobile_No LIKE '" + txtServiceHistoryMobileNo.Text.Replace("'", "") + "'";
        }

        if (!string.IsNullOrEmpty(txtServiceHistoryVin.Text))
        {
            sSearchString = sSearchString + " AND VIN LIKE '" + txtServiceHistoryVin.Text.Replace("'", "") + "'";
        }

        if (!string.IsNullOrEmpty(txtServiceRegistrationNo.Text))
        {
            sSearchString = sSearchString + " AND Registration_No LIKE '%" + txtServiceRegistrationNo.Text.Replace("'", "") + "%'";
        }

        if (!string.IsNullOrEmpty(txtServiceHistoryRoDate.Text) && !string.IsNullOrEmpty(txtServiceHistoryRoDateTo.Text))
        {
            sSearchString = sSearchString + " AND RO_Date >= '" + FunctionClassObj.ConvertMdy(txtServiceHistoryRoDate.Text.Replace("'", "")) + "' AND RO_Date <= '" + FunctionClassObj.ConvertMdy(txtServiceHistoryRoDateTo.Text.Replace("'", "")) + "'";
        }
        else if (!string.IsNullOrEmpty(txtServiceHistoryRoDate.Text))
        {
            sSearchString = sSearchString + " AND RO_Date = '" + FunctionClassObj.ConvertMdy(txtServiceHistoryRoDate.Text.Replace("'", "")) + "'";
        }
        else if (!string.IsNullOrEmpty(txtServiceHistoryRoDateTo.Text))
        {
            sSearchString = sSearchString + " AND RO_Date <= '" + FunctionClassObj.ConvertMdy(txtServiceHistoryRoDateTo.Text.Replace("'", "")) + "'";
        }
        if (sSearchString == string.Empty)
        {
            sSearchString = "SELECT TOP 10 Master_Id [Id],Customer_Name,Mobile_No,RO_DATE,Model,Colour,Vin,Service_Description FROM Process_" + ServiceHistoryProcessId + "_Master WHERE 1=1 ";
        }
        else
        {
            sSearchString = "SELECT TOP 50 Master_Id [Id],Customer_Name,Mobile_No,RO_DATE,Model,Colour,Vin,Service_Description FROM Process_" + ServiceHistoryProcessId + "_Master WHERE 1=1 " + sSearchString;
        }
        dtTemp = FunctionClassObj.GetData(sSearchString);
        gvDataServiceHistory.DataSource = dtTemp;
        gvDataServiceHistory.DataBind();
    }

    protected void ddlDealerSearchStateMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            dtTemp = FunctionClassObj.GetData("SELECT Master_Id,Dealer_Code,Dealer_Name,Zone,City,Dept,Name_Of_Dealer_CRM Dealer_Contact_Name,Mobile_Number_Of_Dealer_CRM Dealer_Contact_Mobile_No,State FROM Process_" + DealerSearchProcessId + "_Master WHERE (Dealer_active='Active' OR Dealer_active IS NULL OR Dealer_Active ='') AND State = '" + ddlDealerSearchStateMaster.SelectedValue + "' ORDER BY City");

            gvDataDealerSearchResult.DataSource = dtTemp;
            gvDataDealerSearchResult.DataBind();
        }
        catch (Exception ex)
        {
            DisplayMessage("Error : " + ex.Message);
        }
    }

    protected void CheckBoxMasterId_CheckedChanged(object sender, EventArgs e)
    {
        CheckBox chkBx = (CheckBox)sender;
        if (chkBx != null && chkBx.Checked)
        {
            string sMasterId = chkBx.ToolTip;
            if (!string.IsNullOrEmpty(sMasterId))
            {
                DataTable dtDealer = FunctionClassObj.GetData("SELECT Master_Id,Dealer_Code,Dealer_Name,Zone,City,Dept,Name_Of_Dealer_CRM Dealer_Contact_Name,Mobile_Number_Of_Dealer_CRM Dealer_Contact_Mobile_No,State FROM Process_" + DealerSearchProcessId + "_Master WHERE Master_Id = '" + sMasterId + "'");
                if (dtDealer.Rows.Count > 0)
                {
                    TextBox1 = (TextBox)this.Page.FindControl("Assign_Dealer_Code");
                    if (TextBox1 != null)
                    {
                        TextBox1.Text = dtDealer.Rows[0]["Dealer_Code"].ToString();
                    }
                    TextBox1 = (TextBox)this.Page.FindControl("Assign_Dealer_Name");
                    if (TextBox1 != null)
                    {
                        TextBox1.Text = dtDealer.Rows[0]["Dealer_Name"].ToString();
                    }
                    TextBox1 = (TextBox)this.Page.FindControl("Dealer_Contact_Person");
                    if (TextBox1 != null)
                    {
                        TextBox1.Text = dtDealer.Rows[0]["Dealer_Contact_Name"].ToString();
                    }
                }
            }
        }

    }
}
