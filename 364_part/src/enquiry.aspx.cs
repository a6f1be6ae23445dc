/*
 * Lets a user build a grid of enquiry rows, held as a DataTable in ViewState under "PELTETO", and
 * save each row as a new master record with a campaign mapping row and a call log row. The add and
 * edit handlers seed the table from an empty schema query when ViewState has none. Each handler
 * first copies grid edits back into the table with UpdateDtWithGridView2, then changes, rebinds
 * and stores it again. Save_Click depends on SaveCheck to reload the table and stop on any row
 * whose Phone_No fails IsPhoneNo.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;

public partial class Escort_PELTETOEnquiry : MyDataPage
{
    /// <summary>
    /// Spliced into table names, so "8" targets Process_8_Master, Campaign_8_Mapping and
    /// Process_8_Log.
    /// </summary>
    private string sProcessID = "8";
    /// <summary>
    /// Written as Campaign_Id in both the mapping row and the log row.
    /// </summary>
    private string campaignId = "3";
    private string ExtNo = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        // Dropdowns are bound only on the first request; on postbacks they keep their posted
        // state.
        if (!IsPostBack)
        {
            FunctionClassObj.BindDropDown(ref ddlState, "");
            FunctionClassObj.BindDropDown(ref ddlDistt, "");
            FunctionClassObj.BindDropDown(ref ddlDealer, "");
            FunctionClassObj.BindDropDown(ref ddlActivityRef, "");
            FunctionClassObj.BindDropDown(ref ddlActivityDistt, "");
            FunctionClassObj.BindDropDown(ref ddlTehsil, "");
            FunctionClassObj.BindDropDown(ref ddlVillage, "");
            FunctionClassObj.BindDropDown(ref ddlActivity, "");
            FunctionClassObj.BindDropDown(ref ddlpurpose, "");
            FunctionClassObj.BindDropDown(ref ddlCompanyExecutive, "");
            FunctionClassObj.BindDropDown(ref ddlEventDoneBy, "");
            FunctionClassObj.BindDropDown(ref ddlELModel, "");
            FunctionClassObj.BindDropDown(ref ddlCompModel, "");
        }
    }
    protected void Save_Click(object sender, EventArgs e)
    {
        // SaveCheck also reloads dtTemp from ViewState and the grid, so the loop below sees
        // current edits.
        if (SaveCheck())
        {
            String strQuery = "";
            strQuery = "INSERT INTO PROCESS_" + sProcessID + "_Master";
            // Rows are inserted one at a time with no shared transaction, so a failure partway
            // leaves earlier rows saved.
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                if (FunctionClassObj.IsPhoneNo(dtTemp.Rows[i]["Phone_No"].ToString()))
                {
                    string sCols = "", sVals = "", sMasterId;
                    SqlCommand cmd = new SqlCommand();
                    foreach (DataColumn dc in dtTemp.Columns)
                    {
                        // Identity columns are left for the database to assign, and null cells are
                        // omitted so those columns take their database defaults.
                        if (dc.AutoIncrement || dtTemp.Rows[i][dc] == DBNull.Value) continue;
                        sCols += (sCols == "" ? "" : ",") + "[" + dc.ColumnName + "]";
                        // Parameter names come from the column ordinal, e.g. ordinal 3 gives @p3,
                        // so they stay unique within one insert.
                        sVals += (sVals == "" ? "" : ",") + "@p" + dc.Ordinal;
                        cmd.Parameters.AddWithValue("@p" + dc.Ordinal, dtTemp.Rows[i][dc]);
                    }
                    using (cmd.Connection = new SqlConnection(FunctionClassObj.GetConnectionString()))
                    {
                        // SCOPE_IDENTITY returns the identity created by this insert, which links
                        // the mapping and log rows to the new master row.
                        cmd.CommandText = strQuery + " (" + sCols + ") VALUES (" + sVals + "); SELECT SCOPE_IDENTITY()";
                        cmd.Connection.Open();
                        sMasterId = Convert.ToString(cmd.ExecuteScalar());
                    }

                    // The value returned for this insert is stored later as the log row's SrNo.
                    string isMapping = FunctionClassObj.ExecuteScalarString("INSERT INTO Campaign_" + sProcessID + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type)  Values(" + campaignId + "," + sMasterId + ",0,0,0,0,1,NULL,NULL,NULL)");

                    // Quotes in the phone number are doubled for the SQL literal, and GETDATE()+2
                    // sets the follow-up date two days after now.
                    FunctionClassObj.ExecuteCommand("INSERT INTO Process_" + sProcessID + "_Log (Master_Id,SrNo,Phone_No,Extention_No,Start_Time,End_Time,CallType,CallStatus,Campaign_Id,Follow_Up_Plan,Follow_UP_Date,Enquiry_Remarks,Verification_Remark) VALUES" + "(" + sMasterId + "," + isMapping + ",'" + dtTemp.Rows[i]["Phone_No"].ToString().Replace("'", "''") + "','" + ExtNo + "',GETDATE(),GETDATE(),'Multiple Enquiry Call','Open'," + campaignId + ",'3',GETDATE()+2,'Multiple Enquiry Call','1. DSE Call')");

                }
              
            }

        }
    }
    protected bool SaveCheck()
    {
        // Syncing the grid into the table and writing it back keeps ViewState current even when
        // validation fails.
        dtTemp = (DataTable)ViewState["PELTETO"];
        UpdateDtWithGridView2(gvRecords, dtTemp);
        ViewState["PELTETO"] = dtTemp;
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            if (!FunctionClassObj.IsPhoneNo(dtTemp.Rows[i]["Phone_No"].ToString()))
            {
                // Row numbers shown to the user are one-based, so index 0 is reported as "Row
                // No:1".
                lblMsg.Text = "Invalid Phone No at Row No:" + (i + 1);
                return false;
            }
        }
        return true;
    }
    protected void gvRecords_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Only data rows carry these dropdowns; header and footer rows are skipped.
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList ddlTehsil = (DropDownList)e.Row.FindControl("Tehsil");
            DropDownList ddlVillage = (DropDownList)e.Row.FindControl("Village");
            DropDownList ddlDSE = (DropDownList)e.Row.FindControl("DSE");
            DropDownList ddlIntersted_Model = (DropDownList)e.Row.FindControl("Intersted_Model");
            DropDownList ddlBuyers_Profile = (DropDownList)e.Row.FindControl("Buyers_Profile");
            DropDownList ddlY_O_M = (DropDownList)e.Row.FindControl("Y_O_M");
            DropDownList ddlModel = (DropDownList)e.Row.FindControl("Model");

            FunctionClassObj.BindDropDown(ref ddlTehsil, "");
            // RowIndex indexes dtTemp directly, which matches because the grid is always bound to
            // this same table.
            FunctionClassObj.SelectValue(ref ddlTehsil, dtTemp.Rows[e.Row.RowIndex]["Tehsil"].ToString());
            FunctionClassObj.BindDropDown(ref ddlVillage, "");
            FunctionClassObj.SelectValue(ref ddlVillage, dtTemp.Rows[e.Row.RowIndex]["Village"].ToString());
            FunctionClassObj.BindDropDown(ref ddlDSE, "");
            FunctionClassObj.SelectValue(ref ddlDSE, dtTemp.Rows[e.Row.RowIndex]["DSE"].ToString());
            FunctionClassObj.BindDropDown(ref ddlIntersted_Model, "");
            FunctionClassObj.SelectValue(ref ddlIntersted_Model, dtTemp.Rows[e.Row.RowIndex]["Intersted_Model"].ToString());
            FunctionClassObj.BindDropDown(ref ddlBuyers_Profile, "");
            FunctionClassObj.SelectValue(ref ddlBuyers_Profile, dtTemp.Rows[e.Row.RowIndex]["Buyers_Profile"].ToString());
            FunctionClassObj.BindDropDown(ref ddlY_O_M, "");
            FunctionClassObj.SelectValue(ref ddlY_O_M, dtTemp.Rows[e.Row.RowIndex]["Y_O_M"].ToString());
            FunctionClassObj.BindDropDown(ref ddlModel, "");
            FunctionClassObj.SelectValue(ref ddlModel, dtTemp.Rows[e.Row.RowIndex]["Model"].ToString());



        }
    }
    protected void gvRecords_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)ViewState["PELTETO"];
        UpdateDtWithGridView2(gvRecords, dtTemp);
        // Removing after the sync keeps edits made in the other rows before the grid is rebound.
        dtTemp.Rows.RemoveAt(e.RowIndex);
        // Commits the removal so the stored table holds no pending row states.
        dtTemp.AcceptChanges();
        gvRecords.DataSource = dtTemp;
        gvRecords.DataBind();
        ViewState["PELTETO"] = dtTemp;
        e.Cancel = false;
    }
    protected void gvRecords_RowEditing(object sender, GridViewEditEventArgs e)
    {
        if (ViewState["PELTETO"] == null)
        {
            // WHERE 1=2 returns no rows but gives the master table's columns as the grid's schema.
            dtTemp = FunctionClassObj.GetData("SELECT * FROM Process_" + sProcessID + "_Master WHERE 1=2");
        }
        else
        {
            dtTemp = (DataTable)ViewState["PELTETO"];
        }
        UpdateDtWithGridView2(gvRecords, dtTemp);
        // Inserts a blank row at the edit index, shifting the existing row down, e.g. editing
        // index 2 places the new row at 2 and moves the old one to 3.
        dtTemp.Rows.InsertAt(dtTemp.NewRow(), e.NewEditIndex);
        gvRecords.DataSource = dtTemp;
        gvRecords.DataBind();
        ViewState["PELTETO"] = dtTemp;
        e.Cancel = false;
    }
    protected void LinkButtonAddLink_Click(object sender, EventArgs e)
    {
        if (ViewState["PELTETO"] == null)
        {
            dtTemp = FunctionClassObj.GetData("SELECT * FROM Process_" + sProcessID + "_Master WHERE 1=2");
        }
        else
        {
            dtTemp = (DataTable)ViewState["PELTETO"];
        }
        UpdateDtWithGridView2(gvRecords, dtTemp);
        // Appends a blank row at the end for the user to fill in.
        dtTemp.Rows.Add(dtTemp.NewRow());
        ViewState["PELTETO"] = dtTemp;
        gvRecords.DataSource = dtTemp;
        gvRecords.DataBind();
    }
}
