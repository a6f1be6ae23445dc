/*
 * Lets a user pick a process and campaign, lists that campaign's files with record counts and DND
 * update times, and sends a chosen file's phone numbers to an external DND API that sets a flag on
 * matching customer rows. Page_Load checks rights, fills the process list and copies the API
 * email, key and URL from Company_Setup into page controls, which btnFilter_Click and
 * FilterRecords later read. Table names are built from the selected process id. btnFilter_Click
 * splits large files into batches for FilterRecords, and BindGrid fills the field dtMain, which
 * gvFileName_RowDataBound reads by row index.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.IO;
using Newtonsoft.Json;
using System.Linq;
using System.Web.UI.WebControls;

public partial class DNDFilter : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    #region Pagee Events
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, before anything is loaded; the three right
        // labels are passed by reference so the check can set them.
        IsAuthenticatedUser(Path.GetFileName(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(Context.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
        if (!IsPostBack)
        {
            // Single quotes in the session user id are doubled to keep it inside the SQL literal;
            // only active processes the user may view are listed.
            FunctionClassObj.BindDropDown(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "' AND process_status ='True' AND View_Process = 'True' ORDER BY Process_Name");

            // Only the first Company_Setup row is read, so the table needs at least one row or
            // Rows[0] throws.
            dtTemp = FunctionClassObj.GetData("SELECT SAN_API_EMAIL_ID,SAN_API_KEY,SAN_DND_API FROM Company_Setup");
            SAN_API_EMAIL_ID.Text = dtTemp.Rows[0]["SAN_API_EMAIL_ID"].ToString();
            SAN_API_KEY.Text = dtTemp.Rows[0]["SAN_API_KEY"].ToString();
            SAN_DND_API.Text = dtTemp.Rows[0]["SAN_DND_API"].ToString();
            // If any one of the three settings is blank, the search button is hidden, so the grid
            // cannot be loaded through it.
            if (SAN_API_EMAIL_ID.Text == "" || SAN_DND_API.Text == "" || SAN_API_KEY.Text == "")
            {
                Master.DisplayError("API setting not found in Company Setup!!"); imgBtnSearch.Visible = false;
            }

        }
    }
    #endregion Event

    #region Checkbox To Select All 
    /// <summary>
    /// Copies the header checkbox state to the isActive checkbox found by ID in each grid row.
    /// </summary>
    protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < gvFileName.Rows.Count; i++)
        {
            CheckBox chkBoxRows = (CheckBox)gvFileName.Rows[i].Cells[0].FindControl("isActive");
            chkBoxRows.Checked = ((CheckBox)sender).Checked;
        }
    }
    #endregion Checkbox To Select All

    #region Select Index Changed
    protected void Process_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        // "--Select--" is the first item's text; the else branch asks for Process_Id -1 to empty
        // the campaign list.
        if (Process_Name.SelectedValue != "--Select--")
            FunctionClassObj.BindDropDown(ref sCampaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id = " + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + " ORDER BY Campaign_Name");
        else
            FunctionClassObj.BindDropDown(ref sCampaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id =-1 ORDER BY Campaign_Name");
        // The first item's value is forced to "0", so a campaign that was not chosen converts to 0
        // in later queries.
        sCampaign_Name.Items[0].Value = "0";
   }
#endregion Select Index Changed

    #region Cancel button Event
    /// <summary>
    /// Resets both lists and hides the grid; the file status filter is left as it is.
    /// </summary>
    protected void imgBtnCancel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        Process_Name.SelectedIndex = 0;
        FunctionClassObj.BindDropDown(ref sCampaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id =-1 ORDER BY Campaign_Name");
        gvFileName.Visible = false;
    }
    #region Click Check All Delete Event
    /// <summary>
    /// Same pattern as select-all, applied to each row's Mark_For_Deletion checkbox.
    /// </summary>
    protected void chkSelectAllForDelete_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < gvFileName.Rows.Count; i++)
        {
            CheckBox chkBoxRows = (CheckBox)gvFileName.Rows[i].Cells[0].FindControl("Mark_For_Deletion");
            chkBoxRows.Checked = ((CheckBox)sender).Checked;
        }
    }
    #endregion

    #region Check All Retain CalBack
    /// <summary>
    /// Same pattern again, for each row's Retain_CallBack checkbox.
    /// </summary>
    protected void chkSelectAllForRetain_CallBack_CheckedChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < gvFileName.Rows.Count; i++)
        {
            CheckBox chkBoxRows = (CheckBox)gvFileName.Rows[i].Cells[0].FindControl("Retain_CallBack");
            chkBoxRows.Checked = ((CheckBox)sender).Checked;
        }
    }
    #endregion

    private void BindGrid()
    {
        // For process 7 the query joins File_7_Master, Campaign_7_Mapping and Process_7_Master and
        // counts customer rows per file, skipping the 'Incoming Call' file and rows marked for
        // deletion. ColorCode is GREEN when the last update is at most 2 days old (2 days gives
        // GREEN, 3 gives BLUE); a null Last_DND_update gives a null DATEDIFF and so BLUE. Style
        // 120 formats the date as yyyy-mm-dd hh:mi:ss.
        string que = "SELECT FILE_NAME,FM.File_Id,COUNT(Master_Id) TotalRecords,CONVERT(VARCHAR,Last_DND_update,120) LastUpdate,"
         + "  CASE WHEN DATEDIFF(DD,last_dnd_update,GETDATE()) <=2 THEN 'GREEN' ELSE 'BLUE' END ColorCode"
          + " FROM File_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Master FM JOIN Campaign_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Mapping CM ON FM.File_Id=CM.File_Id JOIN Process_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Master PM ON PM.Master_Id=CM.Customer_Id WHERE File_Name != 'Incoming Call' AND Mark_For_Deletion = 0 AND CM.Campaign_Id =" + FunctionClassObj.StringToInt(sCampaign_Name.SelectedValue);

        // Index 0 of File_Status adds no filter, 1 keeps active files only and 2 keeps inactive
        // files only.
        if (File_Status.SelectedIndex == 1)
        {
            que += " AND FM.IsActive = 1 ";
        }
        if (File_Status.SelectedIndex == 2)
        {
            que += " AND FM.IsActive = 0 ";
        }

        // Last_DND_update is grouped because it is selected outside the COUNT.
        que += " GROUP BY FILE_NAME,FM.FILE_ID,Last_DND_update ORDER BY FM.File_Id";




        // dtMain is assigned before DataBind, because gvFileName_RowDataBound reads it while the
        // rows bind.
        dtMain = FunctionClassObj.GetData(que);

        if (dtMain.Rows.Count > 0)
        {
            gvFileName.DataSource = dtMain;
            gvFileName.DataBind();
            gvFileName.Visible = true;
        }
        else
        {
            Master.DisplayError("No File Found for this campaign."); gvFileName.Visible = false;
        }
    }
    #endregion

    #region CRUD Operations Event
    #region DropDownList Select Index Changed for Campaing
    protected void DdlFileName_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindGrid();
    }
    #endregion

    #region Image Button To Search data based on prevoius applied filters
    protected void imgBtnSearch_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        BindGrid();
    }
    #endregion

    #region Image Button To Click to Campaign Page Event
    protected void imgBtnCampaign_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // Passes the selected campaign id, or 0 when none is chosen, to the campaign page.
        Response.Redirect("CampignMaster.aspx?Id=" + FunctionClassObj.StringToInt(sCampaign_Name.SelectedValue));
    }
    #endregion
    #endregion


    #region Send Phone Number to DND Server to Filter
    protected void btnFilter_Click(object sender, EventArgs e)
    {
        // The row's Filter button carries the file id in its CommandArgument.
        Button btn = (Button)sender;


        // response stays "" until a call to FilterRecords sets it.
        string response = ""; int FilterCount = 0; int CntUpdate = 0;
        try
        {
            if (SAN_API_KEY.Text == "" || SAN_DND_API.Text == "" || SAN_API_EMAIL_ID.Text == "")
            {

                Master.DisplayError("DND API setting not Found");
            }
            else
            {
                // SRNo runs from 1 to N in Master_Id order, and the batch filters below select on
                // it.
                DataTable dtFile = FunctionClassObj.GetData("SELECT ROW_NUMBER() OVER (ORDER BY Master_Id) SRNo,Phone_No FROM File_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Master FM JOIN Campaign_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Mapping CM ON FM.File_Id=CM.File_Id JOIN Process_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Master PM ON PM.Master_Id=CM.Customer_Id WHERE FM.FILE_ID=" + FunctionClassObj.StringToInt(btn.CommandArgument) + " ORDER BY FM.File_Id");
                if (dtFile.Rows.Count > 0)
                {
                    if (dtFile.Rows.Count > 5000)
                    {
                        // Batches cover SRNo ranges [i*5000, (i+1)*5000). For 12000 rows noCycles
                        // is 2, so three batches hold 4999, 5000 and 2001 rows, with the first one
                        // short because numbering starts at 1. A file of exactly 5000 rows takes
                        // the single-call branch.
                        int noCycles = dtFile.Rows.Count / 5000;

                        for (int i = 0; i < noCycles + 1; i++)
                        {
                            DataTable dtSelFile = FunctionClassObj.FilterRecords(dtFile, "SRNo>=" + (i * 5000) + " AND SRNo<" + 5000 * (i + 1));
                            if (dtSelFile.Rows.Count > 0)
                            {
                                // The loop stops at the first batch whose response lacks "Success",
                                // so the success check after the loop sees that failure message.
                                // FilterCount adds up the rows updated by every batch sent.
                                FilterRecords(dtSelFile,out response, out CntUpdate);
                                FilterCount += CntUpdate;
                                if (!response.Contains("Success"))
                                    break;
                            }
                        }
                    }
                    else
                    {
                        FilterRecords(dtFile, out response, out CntUpdate);
                        FilterCount = CntUpdate;
                    }
                    // Success is judged only by the last response received, which after a break is
                    // the failing batch's message.
                    if (response.Contains("Success"))
                    {
                        // The file is stamped as updated only on success, and the rebind that
                        // follows turns its button GREEN.
                        FunctionClassObj.ExecuteCommand("Update File_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Master SET Last_DND_update=GETDATE() WHERE File_Id=" + FunctionClassObj.StringToInt(btn.CommandArgument));
                        BindGrid();

                        Master.DisplayMessage(FilterCount + " Record Filter from DND server!! API Response:" + response);
                    }
                    else
                        Master.DisplayError(FilterCount + " Record Filter and API Response:" + response);
                }
                else
                {
                    Master.DisplayError("Record not found");
                }
            }
        }
        catch (Exception ex)
        {

            // Exceptions from the queries, the HTTP call or the update end up here; batches that
            // finished earlier keep their row updates.
            Master.DisplayError("Error :" + ex.Message);
        }
    }

    /// <summary>
    /// Posts dt's phone numbers to the API, and on a success reply writes each returned status into
    /// Process_{id}_Master. CntUpdate is the number of rows updated, or 0 on failure.
    /// </summary>
    public void FilterRecords(DataTable dt, out string response, out int CntUpdate)
    {
        CntUpdate = 0;
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(SAN_DND_API.Text);
        request.ContentType = "application/json";
        request.Method = "POST";

        // Adds TLS 1.2 and removes SSL3 in ServicePointManager, a setting that covers the whole
        // AppDomain, not just this request.
        System.Net.ServicePointManager.SecurityProtocol = (System.Net.ServicePointManager.SecurityProtocol | System.Net.SecurityProtocolType.Tls12) & ~System.Net.SecurityProtocolType.Ssl3;
        using (var streamWriter = new StreamWriter(request.GetRequestStream()))
        {
            APIRequest apiReq = new APIRequest();
            apiReq.apiKey = SAN_API_KEY.Text;
            apiReq.email = SAN_API_EMAIL_ID.Text;
            // Numbers are sent as strings, in the table's row order.
            apiReq.phoneNoList = dt.AsEnumerable().Select(row => row["Phone_No"].ToString()).ToList();

            string body = JsonConvert.SerializeObject(apiReq);
            streamWriter.Write(body);
            streamWriter.Flush();
            streamWriter.Close();
        }
        {
            // GetResponse throws a WebException for an error HTTP status, which reaches the
            // caller's catch block.
            HttpWebResponse res = (HttpWebResponse)request.GetResponse();
            using (var reader = new StreamReader(res.GetResponseStream()))
            {
                string res1 = reader.ReadToEnd();
                // The raw body is searched for the text "Success" to choose the success or failure
                // shape before deserializing it.
                if (res1.Contains("Success"))
                {
                    APIResponseSucess resp = JsonConvert.DeserializeObject<APIResponseSucess>(res1);
                    response = resp.msg;

                    DataTable dtCompare = new DataTable();
                    dtCompare.Columns.Add("Phone_No", typeof(string));
                    dtCompare.Columns.Add("SAN_DNC", typeof(bool));

                    foreach (PhoneNoStatu phoneNoStatu in resp.phoneNoStatus)
                    {
                        DataRow dr = dtCompare.NewRow();
                        dr["Phone_No"] = phoneNoStatu.no;
                        // Each status string is turned into the bit column through
                        // StringToBoolean.
                        dr["SAN_DNC"] = FunctionClassObj.StringToBoolean(phoneNoStatu.st);
                        dtCompare.Rows.Add(dr);
                    }

                    dtCompare.AcceptChanges();

                    // The #TEMPDND temp table exists only on this connection, so the CREATE, the
                    // bulk copy and the UPDATE must all use it before it closes.
                    using (System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(FunctionClassObj.GetConnectionString()))
                    {
                        connection.Open();
                        using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand())
                        {
                            cmd.Connection = connection;
                            cmd.CommandText = "CREATE TABLE #TEMPDND (Phone_No VARCHAR(16),SAN_DNC BIT)";
                            cmd.ExecuteNonQuery();
                            using (System.Data.SqlClient.SqlBulkCopy bulkcopy = new System.Data.SqlClient.SqlBulkCopy(connection))
                            {
                                bulkcopy.DestinationTableName = "#TEMPDND";
                                bulkcopy.WriteToServer(dtCompare);
                            }

                            // COLLATE DATABASE_DEFAULT on both sides avoids a collation clash
                            // between tempdb and the database. The join is on Phone_No alone, so
                            // every process row with a returned number is updated, including rows
                            // outside the file, and CntUpdate counts all of them.
                            string query = "UPDATE PROCESS_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Master SET SAN_DNC=#TEMPDND.SAN_DNC " +
                                    "FROM #TEMPDND WHERE " +

                                    " #TEMPDND.phone_No  COLLATE DATABASE_DEFAULT =Process_" + FunctionClassObj.StringToInt(Process_Name.SelectedValue) + "_Master.Phone_No  COLLATE DATABASE_DEFAULT ";

                            cmd.CommandText = query;
                            CntUpdate = cmd.ExecuteNonQuery();

                        }
                    }
                 
                }
                else
                {
                    // On failure only msg is kept, and CntUpdate stays 0.
                    APIResponseFail resp = JsonConvert.DeserializeObject<APIResponseFail>(res1);
                    response = resp.msg;
                }
            }
        }

    }
    /// <summary>
    /// Row i of the grid is read from row i of dtMain, because BindGrid binds the grid straight to
    /// dtMain. GREEN rows and all others get different colours on their Filter button.
    /// </summary>
    protected void gvFileName_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            if (dtMain.Rows[e.Row.RowIndex]["ColorCode"].ToString() == "GREEN")
            {
                Button btn = (Button)e.Row.FindControl("btnFilter");
                btn.BackColor = System.Drawing.Color.FromName("#26c069");
            }
            else
            {
                Button btn = (Button)e.Row.FindControl("btnFilter");
                btn.BackColor = System.Drawing.Color.FromName("#276eab");
            }

        }
    }


    #endregion
}

/// <summary>
/// Newtonsoft uses these property names as the JSON keys: email, apiKey and phoneNoList.
/// </summary>
public class APIRequest
{
    public string email { get; set; }
    public string apiKey { get; set; }
    public List<string> phoneNoList { get; set; }
}
/// <summary>
/// One returned entry: the number in no and its status text in st.
/// </summary>
public class PhoneNoStatu
{
    public string no { get; set; }
    public string st { get; set; }
}
public class PhoneNo
{
    public string no { get; set; }
}
/// <summary>
/// Shape used when the reply contains "Success"; phoneNoStatus feeds the temp-table rows.
/// </summary>
public class APIResponseSucess
{
    public string status { get; set; }
    public string msg { get; set; }
    public List<PhoneNoStatu> phoneNoStatus { get; set; }
}
/// <summary>
/// Shape used for any other reply; only msg is read.
/// </summary>
public class APIResponseFail
{
    public string status { get; set; }
    public string msg { get; set; }
}
