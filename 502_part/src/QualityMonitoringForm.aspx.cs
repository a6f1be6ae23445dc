/*
 * Runs a call-quality audit form. On first load it reads the query string (Log_id, pid, QID, Type,
 * UAG). It fills the agent and call header from stored procedures and binds GridView1, where each
 * parameter row binds a nested GridView2 of questions. Saving writes one header row to
 * QA_AgentDetails, inserting in Add mode and updating otherwise. It then replaces every question
 * row for that Q_id in QA_MonitoringFormDetails and reloads the record. Other handlers search
 * saved audits, show log history in modal popups, and find recording files on disk or through an
 * HTTP API, copying them under ~/WaveFiles for playback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
using System.Drawing;
using System.Data;
using System.Text;
using System.Net;
using System.Configuration;
using Newtonsoft.Json;

public partial class QA_QualityMonitoringForm : MyDataPage
{
        /// <summary>
        /// Shared result holder for BindDataLog and BindDataLogDetails. bindtextbox declares its
        /// own local of the same name, so it does not touch this field.
        /// </summary>
        DataSet dt = new DataSet();
        /// <summary>
        /// Value of the Log_id query key, or empty when the key is absent. It is passed to
        /// QA_MonitoringDetail and QA_LogDetails, written into the new header row, and used to mark
        /// the process log row on insert.
        /// </summary>
        string qsLog_id = "";
        /// <summary>
        /// Set only inside the first-load block when a pid query key exists. On postbacks it starts
        /// empty again, so code that reads it after a postback gets "".
        /// </summary>
        string Pid = "";
        /// <summary>
        /// Filled only on first load from the user's group name. On postbacks it is empty, so the
        /// role branches in Page_Load run only on the first request.
        /// </summary>
        string UserType = "";
        /// <summary>
        /// Decoded Type query value. When empty, GridView1_RowDataBound reads question templates.
        /// When set, it reads the saved answers for the current Q_id instead.
        /// </summary>
        string Type = "";
        /// <summary>
        /// Decoded UAG query value. It is sent to QA_Monitringform and to the playback popup, and
        /// bindtextbox drops its final character when it contains a comma.
        /// </summary>
        string Agent = "";
         /// <summary>
         /// Per-process recording rule read from QA_Page_Master1.Qa_Rec_type. bindtextbox sends it
         /// to QA_Monitringform and lnkplay_Click puts it in the playback URL.
         /// </summary>
         string RecordingRule = string.Empty;


    /// <summary>
    /// Runs on every request. Read-only header fields are locked and query values captured before
    /// the first-load block, because the helpers it calls read qsLog_id, Type and Agent from these
    /// fields.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {

            ////***** textboxes Disable ******//
            txtagentname.Enabled = false;
            // These fields are filled from the database by bindtextbox or DisplayData, so the user
            // cannot type into them.
            txtNoOfCall.Enabled = false;
            txtEmpid.Enabled = false;
            txtdateofcall.Enabled = false;
            txtTLname.Enabled = false;
            txtdateofaudit.Enabled = false;
            txtAvailRecordings.Enabled = false;
            txtmobilenumber.Enabled = false;

            // Without Log_id the page is opened outside a report, and the first-load block then
            // runs the rights check further down.
            if (Request.QueryString["Log_id"] != null)
            {
                qsLog_id = Request.QueryString["Log_id"].ToString();
            }

            if (Request.QueryString["Type"] != null)
            {
                // Type and UAG are URL-decoded here, while Log_id and pid are used exactly as
                // received.
                Type = HttpUtility.UrlDecode(Request.QueryString["Type"].ToString());
            }

            if (Request.QueryString["UAG"] != null)
            {
                Agent = HttpUtility.UrlDecode(Request.QueryString["UAG"].ToString());
            }

            // TableName and TableOrderBy are spliced into the insert, update, GetData, search and
            // position queries in this class.
            TableName = "QA_AgentDetails";
            TableOrderBy = "p_id";

            // Record position in gridview current page
            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);

            // One-time setup order matters: HideShow sets panel visibility, rights fill
            // lblAddRight, the process list is bound, and ClearData resets every field before any
            // data is loaded.
            if (!IsPostBack)
            {
                ////**** Hide Show Column ******////
                HideShow();


                // if report edit then rights not check
                if (Request.QueryString["Log_id"] == null)
                {
                    // Fills the add, edit and delete rights labels; MyRefresh("Add") refuses to
                    // run when lblAddRight reads "False". When Log_id is present this call is
                    // skipped and the labels keep whatever text they already hold.
                    IsAuthenticatedUser("../QA/QualityMonitoringForm.aspx",
                        System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath)
                        , Convert.ToString(Session["UserId"]), ref lblAddRight,
                        ref lblEditRight, ref lblDelRight);
                }

                // Bind Data to Combo
                FunctionClassObj.BindDropDown(ref process_name, @"SELECT Process.Pid,Process.Process_Name FROM Process_Rights 
                                            JOIN Process ON Process.Pid = Process_Rights.Process_Id 
                                            WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "'  and View_Report = 'True' AND IsClosed = 0 and Process.pid in (select Process_id from QA_Page_Master1) ORDER BY Process_Name");
              
                // Runs before the pid branch so a page opened without pid shows an empty form with
                // index 0 selected in the dropdowns.
                ClearData();

                // Add new Data
                if (Request.QueryString["pid"] != null)
                {
                    // The steps below must stay in this order. MyRefresh("Add") calls ClearData,
                    // which resets process_name to index 0, so SelectDropDown must come after it.
                    // bindtextbox and GetDetails then read process_name.SelectedValue to load the
                    // header and the parameter grid.
                    Pid = Request.QueryString["pid"].ToString();
                    MyRefresh("Add");
                    SelectDropDown(ref process_name, Pid);
                    bindtextbox();            
                    GetDetails();
                    GetdetailsTLViseDetails();
                    BindData();                       
                }
                // Group name of the logged-in user. It decides below which disposition items are
                // removed and which panels are shown.
                UserType = FunctionClassObj.ExecuteScalarString("select Group_Name from User_Master join User_Mastre_Group_Rights  on User_Master.User_Group_Id=User_Mastre_Group_Rights.Group_Id where User_Id='" + Convert.ToString(Session["UserId"]) + "'");
                // Appends the disposition items after ClearData has run. The index-based removals
                // further down depend on "--select--" sitting at index 0 followed by the setup
                // values in order.
                BindDisposition();
            }

            // Approved or rejected audits are view-only: the disposition cannot change and the
            // save button and its label are hidden.
            if (Type == "Quality Approve" || Type == "Quality Reject")
            {
                ddlDis.Enabled = false;
                imgBtnSave.Visible = false; lblsavebtn.Visible = false;
            }

            // Items are removed from the highest index down so each removal leaves the earlier
            // indexes unchanged. Agents and managers lose positions 8 to 5 and team leads lose 1
            // to 4, keeping "--select--". With fewer than nine items RemoveAt throws and the catch
            // at the end shows the message.
            if (UserType == "Quality Agent" || UserType == "Quality Manager")
            {

                ddlDis.Items.RemoveAt(8);
                ddlDis.Items.RemoveAt(7);
                ddlDis.Items.RemoveAt(6);
                ddlDis.Items.RemoveAt(5);
                exporttopdf.Visible = true;
                txtRemarkTL.Visible = false;
                grdTLViwsDetails.Visible = false;
            }
            else if (UserType == "Quality TL")
            {
                ddlDis.Items.RemoveAt(4);
                ddlDis.Items.RemoveAt(3);
                ddlDis.Items.RemoveAt(2);
                ddlDis.Items.RemoveAt(1);
                exporttopdf.Visible = false;
                txtRemarkTL.Visible = true;
                grdTLViwsDetails.Visible = true;
                grdLogDetailsData4.Visible = false;
                grdLogDetailsData3.Visible= false;
                grdLogDetailsData2.Visible = false;
                dvWrongDisp.Visible = false;
            }

            // The company name from the first Company_Setup row is appended to the title on every
            // request.
            Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
            Master.registerpostback(imgBtnCancel);
            Master.registerpostback(imgBtnSave);

            // Count of QA_Page_Master rows flagged isparameterwisefatal = 1, placed into txtis as
            // text.
            txtis.Text = FunctionClassObj.ExecuteScalarString("select count(1) from QA_Page_Master where isparameterwisefatal = 1");

        }
        catch (Exception ex)
        {
            // Any failure during load is shown through the master page rather than thrown to the
            // framework.
            Master.DisplayError(ex.Message.ToString());
           
        }
    }


    /// <summary>
    /// QA_Setup_Master holds all dispositions as one comma-separated string. For example, "'A','B'"
    /// becomes the items "--select--", "A" and "B", because single quotes are stripped. An empty
    /// setting adds no items at all. The saved disposition for the QID query key is then
    /// preselected.
    /// </summary>
    protected void BindDisposition()
    {
        
        string query = "select disposition from QA_Setup_Master";
        string Ddldisposition = FunctionClassObj.ExecuteScalarString(query);
        if (Ddldisposition != "")
        {
            ddlDis.Items.Add("--select--");
            foreach (string value in Ddldisposition.Split(','))
            {
                ddlDis.Items.Add(value.Replace("'", ""));
            }
        }

        // A missing QID sends "" as @Q_id, which matches no row, so GetParameterizedScalar returns
        // "" and nothing is preselected.
        string getsetectedvalue = GetParameterizedScalar("select Disposition from QA_AgentDetails where Q_id=@Q_id", new SqlParameter("@Q_id", Request.QueryString["QID"] ?? ""));
        if (!string.IsNullOrEmpty(getsetectedvalue))
        {
            SelectDropDown(ref ddlDis, getsetectedvalue);
        }
}

        /// <summary>
        /// Marks every item whose Value equals the given value, or any of its comma-separated
        /// parts, and never clears selections made earlier. Matching is exact and case-sensitive
        /// with no trimming, so for "a, b" the part " b" does not match an item "b".
        /// </summary>
        private void SelectListBox(ref ListBox LBox, string value)
        {

            try
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (value.Contains(","))
                    {
                        foreach (string s in value.Split(',').ToArray())
                        {

                            foreach (ListItem item in LBox.Items)
                            {
                                if (item.Value == s)
                                {
                                    item.Selected = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (ListItem item in LBox.Items)
                        {
                            if (item.Value == value)
                            {
                                item.Selected = true;
                            }
                        }
                    }

                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Reads four display flags from the first QA_Setup_Master row. Each flag counts as on only
        /// when its text is exactly "True", so NULL or any other value behaves as off. With no
        /// setup row, every optional panel is hidden.
        /// </summary>
        public void HideShow()
    {
        try
        {
            DataTable hidedt = FunctionClassObj.GetData("select is_show_tl_dash,upload_recording,HidePhone,HideWrongDisp from QA_Setup_Master");
            if (hidedt.Rows.Count > 0)
            {
                // Controls the "show in TL dashboard" checkbox and its wrapper, which DisplayData
                // and the save queries read and write as ShowInTLDashboard.
                if (hidedt.Rows[0]["is_show_tl_dash"].ToString() == "True")
                {
                    chkShowinTL.Visible = true;
                    showtldash.Visible = true;
                }
                else
                {
                    chkShowinTL.Visible = false;
                    showtldash.Visible = false;
                }

                // Shows the recording upload control that MyRefresh("Save") checks through
                // flpRecordingUpload.HasFile.
                if (hidedt.Rows[0]["upload_recording"].ToString() == "True")
                {
                    flpRecordingUpload.Visible = true;
                    uploadrec.Visible = true;
                }
                else
                {
                    flpRecordingUpload.Visible = false;
                    uploadrec.Visible = false;
                }
                if (hidedt.Rows[0]["HidePhone"].ToString() == "True")
                {
                    dvPhone.Visible = false;
                }
                else
                {
                    dvPhone.Visible = true;
                }
                // The "Quality TL" branch in Page_Load hides dvWrongDisp again whatever this flag
                // says.
                if (hidedt.Rows[0]["HideWrongDisp"].ToString() == "True")
                {
                    dvWrongDisp.Visible = false;
                }
                else
                {
                    dvWrongDisp.Visible = true;
                }
            }
            else
            {
                chkShowinTL.Visible = false;
                showtldash.Visible = false;
                flpRecordingUpload.Visible = false;
                uploadrec.Visible = false;
                dvWrongDisp.Visible = false;
                dvPhone.Visible = false;

            }
        }
        catch (Exception)
        {
            throw;
        }
    }


    /// <summary>
    /// Runs QA_MonitoringDetail for the current Pid and Log_id and renders only the first row. Each
    /// column becomes a label pair, so a result with columns X and Y yields two "X : value" blocks.
    /// Column names and values are HTML-encoded before being joined. An empty result leaves
    /// AllGridData unchanged.
    /// </summary>
    public void BindData()
        {
            string Query;
            Query = "exec QA_MonitoringDetail @Pid,@Log_id";
            DataTable dtdata = GetParameterizedData(Query, new SqlParameter("@Pid", Pid), new SqlParameter("@Log_id", qsLog_id));
            if (dtdata.Rows.Count > 0)
            {
                var sb = new StringBuilder();
                for (int i = 0; i < dtdata.Columns.Count; i++)
                {
                    string tableheaderHtml = "<div class='form-group col-md-4'><label>" + HttpUtility.HtmlEncode(Convert.ToString(dtdata.Columns[i].ColumnName)) + "</label> : <label>" + HttpUtility.HtmlEncode(Convert.ToString(dtdata.Rows[0][i])) + "</label></div>";
                    sb.Append(tableheaderHtml);
                }
                AllGridData.InnerHtml = sb.ToString();
            }
        }

        // for log details popup
        public void BindDataLog()
        {
            // Binds the first result set of QA_LogDetails for this page's Log_id to grdLogDetails.
            // The ViewLogs command on that grid then opens the detailed popup through
            // BindDataLogDetails.
            dt = new DataSet();

            string SQLString = "exec QA_LogDetails @Log_id";

            dt = GetParameterizedDataSet(SQLString, new SqlParameter("@Log_id", qsLog_id));

            if (dt.Tables.Count > 0)
            {
                grdLogDetails.DataSource = dt.Tables[0];
                grdLogDetails.DataBind();
            }
        }

        /// <summary>
        /// Unbinds all five popup grids first. BindDataLogDetails binds a grid only when its table
        /// has rows, so without this a grid could keep showing rows from a previously viewed Q_id.
        /// </summary>
        public void ClearLogGrid()
        {
            grdLogDetailsData.DataSource = null;
            grdLogDetailsData.DataBind();

            grdLogDetailsData2.DataSource = null;
            grdLogDetailsData2.DataBind();

            grdLogDetailsData3.DataSource = null;
            grdLogDetailsData3.DataBind();

            grdLogDetailsData4.DataSource = null;
            grdLogDetailsData4.DataBind();

            grdTLViwsDetails.DataSource = null;
            grdTLViwsDetails.DataBind();
        }

        /// <summary>
        /// Loads QA_LogDetailsWithQ_ID for one Q_id. It expects five result sets mapped in order to
        /// the four log grids and the team-lead remarks grid. If at least one but fewer than five
        /// tables come back, the index access throws and the catch rethrows it.
        /// </summary>
        public void BindDataLogDetails(string QID)
        {
            try
            {
                ClearLogGrid();
                dt = new DataSet();

                string SQLString = "exec QA_LogDetailsWithQ_ID @Q_id";

                dt = GetParameterizedDataSet(SQLString, new SqlParameter("@Q_id", QID ?? ""));

                if (dt.Tables.Count > 0)
                {
                    // Name of the modal passed to the client-side openModal function once the
                    // grids are bound.
                    string PopupName = "Logs";
                    if (dt.Tables[0].Rows.Count > 0)
                    {
                        grdLogDetailsData.DataSource = dt.Tables[0];
                        grdLogDetailsData.DataBind();
                    }
                    if (dt.Tables[1].Rows.Count > 0)
                    {
                        grdLogDetailsData2.DataSource = dt.Tables[1];
                        grdLogDetailsData2.DataBind();
                    }

                    if (dt.Tables[2].Rows.Count > 0)
                    {
                        grdLogDetailsData3.DataSource = dt.Tables[2];
                        grdLogDetailsData3.DataBind();
                    }
                    if (dt.Tables[3].Rows.Count > 0)
                    {
                        grdLogDetailsData4.DataSource = dt.Tables[3];
                        grdLogDetailsData4.DataBind();
                    }
                    if (dt.Tables[4].Rows.Count > 0)
                    {
                        grdTLViwsDetails.DataSource = dt.Tables[4];
                        grdTLViwsDetails.DataBind();
                    }
             
               // A fresh GUID key is used so a second registration in the same response is not
               // dropped as a duplicate. The popup opens whenever at least one table came back,
               // even if every table is empty.
               ScriptManager.RegisterClientScriptBlock(this, this.GetType(), Guid.NewGuid().ToString("N"), "openModal('" + PopupName + "');", true);
            }

        }catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Opens its own connection and fills a DataSet with a 300-second timeout. A SqlException
        /// is rethrown with "Database Error: " followed by the error number and message with no
        /// separator. Any other exception is shown on the page and the empty DataSet is returned.
        /// The finally block disposes the adapter and closes the connection on every path.
        /// </summary>
        public DataSet GetDataSet(string sqlString)
        {
            string strConnectionString = FunctionClassObj.GetConnectionString();
            SqlConnection myConnection = new SqlConnection(strConnectionString);
            myConnection.Open();
            SqlDataAdapter myCommand = new SqlDataAdapter(sqlString, myConnection);
            myCommand.SelectCommand.CommandTimeout = 300;
            DataSet ds = new DataSet();
            try
            {
                myCommand.Fill(ds);
            }
            catch (SqlException ex1)
            {
                throw new Exception("Database Error: " + ex1.Number + ex1.Message, ex1);
            }

            catch (Exception ex)
            {
                Master.DisplayError(ex.Message.ToString());
            }
            finally
            {
                myCommand.Dispose();
                myConnection.Close();
            }
            return ds; //returns DataSet objetc
        }

        /// <summary>
        /// Static so the static web methods below can run queries without a page instance. The
        /// adapter opens and closes the closed connection itself during Fill, and both objects are
        /// disposed when the using blocks end.
        /// </summary>
        private static DataSet FillParameterized(string connectionString, string sqlString, params SqlParameter[] parameters)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlDataAdapter adapter = new SqlDataAdapter(sqlString, connection))
            {
                adapter.SelectCommand.CommandTimeout = 300;
                adapter.SelectCommand.Parameters.AddRange(parameters);
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                return ds;
            }
        }

        /// <summary>
        /// Page-level shortcut that supplies the configured connection string to FillParameterized.
        /// </summary>
        private DataSet GetParameterizedDataSet(string sqlString, params SqlParameter[] parameters)
        {
            return FillParameterized(FunctionClassObj.GetConnectionString(), sqlString, parameters);
        }

        private DataTable GetParameterizedData(string sqlString, params SqlParameter[] parameters)
        {
            DataSet ds = GetParameterizedDataSet(sqlString, parameters);
            // Returns an empty table instead of null when the command produced no result set, so
            // callers can test Rows.Count directly.
            return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }

        private string GetParameterizedScalar(string sqlString, params SqlParameter[] parameters)
        {
            DataTable table = GetParameterizedData(sqlString, parameters);
            // First column of the first row as text. No row gives "", and a database NULL also
            // becomes "" through Convert.ToString.
            return table.Rows.Count > 0 ? Convert.ToString(table.Rows[0][0]) : "";
        }


        /// <summary>
        /// Fills the call header for the selected process. The process id comes from Pid and the
        /// call from the Log_id query key, and QA_Monitringform supplies the agent, call totals and
        /// recording list. The QID key, when present, puts the audit id in txtUserId and loads its
        /// fatal-call flag.
        /// </summary>
        public void bindtextbox()
    {
        try
        {

            // Drops the final character when the agent value contains a comma, so "A01,A02,"
            // becomes "A01,A02".
            if (!string.IsNullOrEmpty(Agent) && Agent.Contains(','))
            {
                Agent = Agent.Remove(Agent.Length - 1, 1);
            }

            if (Request.QueryString["QID"] != null)
            {
                txtUserId.Text = HttpUtility.UrlDecode(Request.QueryString["QID"].ToString());
                // txtUserId also serves as the Q_id that save and delete use, so opening with QID
                // edits that audit's id.
                lblfatalerrorcall.Text = GetParameterizedScalar("SELECT Fatal_Error_Call FROM " + TableName + " WHERE Q_Id=@Q_Id", new SqlParameter("@Q_Id", txtUserId.Text));
            }
            string Log_ID = "";
            if (Request.QueryString["Log_id"] != null)
            {
                Log_ID = Request.QueryString["Log_id"].ToString();

            }


            // Uses Pid, which is only filled on the first-load path that calls this method.
            RecordingRule = GetParameterizedScalar(" Select Qa_Rec_type from QA_Page_Master1 where process_id=@Pid", new SqlParameter("@Pid", Pid));
            string Process_name = process_name.SelectedValue;

            // Skips the lookup while the placeholder item is selected in the process list.
            if (Process_name != "--Select--")
            {
                // The procedure must return at least three result sets: agent and call details,
                // call totals, and recording rows. Tables[0] is read without a count check, so a
                // call with no result set throws and lands in the catch.
                string SQLString = "exec QA_Monitringform @RecordingRule,@Pid,@Log_id,@Agent";
                DataSet dt = new DataSet();

                dt = GetParameterizedDataSet(SQLString, new SqlParameter("@RecordingRule", RecordingRule), new SqlParameter("@Pid", Pid), new SqlParameter("@Log_id", Log_ID), new SqlParameter("@Agent", Agent ?? ""));
                if (dt.Tables[0].Rows.Count > 0)
                {
                    txtmobilenumber.Text = dt.Tables[0].Rows[0]["Phone_no"].ToString();
                    txtagentname.Text = dt.Tables[0].Rows[0]["Agent_Name"].ToString();
                    // The auditor is always the logged-in user here, whatever the call record
                    // holds.
                    txtauditorname.Text = Session["Username"].ToString();
                    // The raw Start_Time is kept in a hidden field because the insert passes it as
                    // @Date_of_Call, while the textbox only shows the converted display form.
                    hdndateofcall.Value = dt.Tables[0].Rows[0]["Start_Time"].ToString();
                    txtdateofcall.Text = FunctionClassObj.DateToMDYDate(dt.Tables[0].Rows[0]["Start_Time"].ToString());
                    // Display only; the insert stores getdate() for Date_of_Audit rather than this
                    // text.
                    txtdateofaudit.Text = DateTime.Now.ToString("dd/MM/yyyy");
                    txtTLname.Text = dt.Tables[0].Rows[0]["User_Name"].ToString();
                    txtEmpid.Text = dt.Tables[0].Rows[0]["Emp_Code"].ToString();


                    if (dt.Tables[1].Rows.Count > 0)
                    {
                        txtNoOfCall.Text = dt.Tables[1].Rows[0]["Total_Call"].ToString();
                        txtCallDur.Text = dt.Tables[1].Rows[0]["durn"].ToString();
                    }
                    if (dt.Tables[2].Rows.Count > 0)
                    {
                        RecordingCountDT(dt.Tables[2]);
                    }
                    // A second lookup by agent name gives the agent's age in days, such as "30
                    // days", or "0 Days" when the create date is NULL. It also overwrites the
                    // employee code set just above. Quotes in the name are doubled for the
                    // literal.
                    if (!string.IsNullOrEmpty(txtagentname.Text))
                    {
                        string catagnetage = @"select isnull(Convert(varchar,datediff(dd,Agent_Create_Date,getdate()))+' days' ,'0' + ' Days' ) Age,Emp_Code,UM.User_id User_Name   from Admin_Agent_Master AAM 
                                                left join User_Master UM on AAM.Team_Leader_Id = UM.User_Id where Agent_Name='" + txtagentname.Text.Replace("'", "''") + "'";
                        DataTable ageDT = FunctionClassObj.GetData(catagnetage);
                        if (ageDT.Rows.Count > 0)
                        {
                            lblAgentAge.InnerText = ageDT.Rows[0]["Age"].ToString();
                            txtEmpid.Text = ageDT.Rows[0]["Emp_Code"].ToString();
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure while loading the header is shown on the page and the form stays partly
            // filled.
            Master.DisplayError(ex.Message.ToString());
            
        }
    }


        /// <summary>
        /// Selects the first item whose value matches Value after trimming and lower-casing both
        /// sides, so " 12 " selects item "12". Each non-matching item before the hit resets the
        /// index to 0, so no match leaves index 0 selected. An empty list is left unchanged, and a
        /// null Value throws.
        /// </summary>
        public void SelectDropDown(ref DropDownList tempList, string Value)
        {
            for (int i = 0; i < tempList.Items.Count; i++)
            {
                if (tempList.Items[i].Value.ToLower().Trim() == Value.ToLower().Trim())
                {
                    tempList.SelectedIndex = i;
                    break;
                }
                else
                    tempList.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Copies the first row of dtMain into the form. lblRowId receives row_id, which SaveCheck
        /// later uses for the edit conflict check. Dates are parsed and shown as dd/MM/yyyy. A
        /// missing column, bad date or NULL checkbox value throws and stops filling partway, with
        /// the message shown. With no row the form is cleared instead.
        /// </summary>
        public override void DisplayData()
        {
            if (dtMain.Rows.Count > 0)
            {
                try
                {
                    lblRowId.Text = dtMain.Rows[0]["row_id"].ToString();
                    txtUserId.Text = dtMain.Rows[0]["Q_id"].ToString();
                    FunctionClassObj.SelectValue(ref process_name, dtMain.Rows[0]["p_id"].ToString());
                    txtagentname.Text = dtMain.Rows[0]["Agent_Name"].ToString();
                    txtauditorname.Text = dtMain.Rows[0]["Auditor_Name"].ToString();
                    txtcustomername.Text = dtMain.Rows[0]["Customer_Name"].ToString();
                    DateTime dtt = Convert.ToDateTime(dtMain.Rows[0]["Date_of_Call"].ToString());
                    txtdateofcall.Text = dtt.ToString("dd/MM/yyyy");
                    DateTime dta = Convert.ToDateTime(dtMain.Rows[0]["Date_of_Audit"].ToString());
                    txtdateofaudit.Text = dta.ToString("dd/MM/yyyy");
                    txtmobilenumber.Text = dtMain.Rows[0]["Mobile"].ToString();
                    lblexternalperformance.Text = dtMain.Rows[0]["External_Performance"].ToString();
                    lblinternalperformance.Text = dtMain.Rows[0]["Internal_Performance"].ToString();
                    lblfatalerrorcall.Text = dtMain.Rows[0]["Fatal_Error_Call"].ToString();
                    txtcallsummary.Text = dtMain.Rows[0]["call_summary"].ToString();
                    txtareaofstrength.Text = dtMain.Rows[0]["areas_of_strength"].ToString();
                    txtareaofdevelopment.Text = dtMain.Rows[0]["areas_of_Development"].ToString();
                    txtrecording.Text = dtMain.Rows[0]["RecordingUrl"].ToString();
                    txtEmpid.Text = dtMain.Rows[0]["CallerEMPID"].ToString();
                    txtTLname.Text = dtMain.Rows[0]["TLname"].ToString();
                    FunctionClassObj.SelectValue(ref ddlDis, dtMain.Rows[0]["Disposition"].ToString());
                    txtManagerName.Text = dtMain.Rows[0]["ManagerName"].ToString();
                    txtLeadID.Text = dtMain.Rows[0]["LeadID"].ToString();
                    txtLeadstts.Text = dtMain.Rows[0]["LeadStatusTime"].ToString();
                    txtAudit.Text = dtMain.Rows[0]["Audit"].ToString();
                    txtCallDur.Text = dtMain.Rows[0]["CallDuration"].ToString();
                    txtweek.Text= dtMain.Rows[0]["Week"].ToString();
                    txtLeadSource.Text = dtMain.Rows[0]["LeadSource"].ToString();
                    txtEvolutionMode.Text = dtMain.Rows[0]["EvaluationMode"].ToString();
                    txtAcpt.Text = dtMain.Rows[0]["ACPT"].ToString();                   
                    // Convert.ToBoolean throws on a database NULL, which the catch below reports.
                    chkShowinTL.Checked=Convert.ToBoolean(dtMain.Rows[0]["ShowInTLDashboard"]);
                
                }
                catch (Exception ex)
                {
                    Master.DisplayError(ex.Message.ToString());
                   
                }
            }
            else
            {
                ClearData();
            }
        }


        /// <summary>
        /// Resets the form to an unsaved state. Q_id becomes "-1" until an insert replaces it with
        /// the new identity, scores show "0", and GridView1 is unbound until GetDetails binds it
        /// again. The index resets assume both dropdowns already have items.
        /// </summary>
        public override void ClearData()
        {
            txtUserId.Text = "-1";
            txtagentname.Text = txtauditorname.Text = txtcustomername.Text = txtdateofcall.Text =  txtdateofaudit.Text = txtmobilenumber.Text=txtcallsummary.Text =txtareaofdevelopment.Text=txtareaofstrength.Text="";          
            txtEmpid.Text = string.Empty;
            txtTLname.Text = string.Empty;
            ddlDis.SelectedIndex = 0;
            txtManagerName.Text= txtLeadID.Text= txtLeadstts.Text= txtAudit.Text= txtCallDur.Text= txtweek.Text= txtLeadSource.Text= txtEvolutionMode.Text= txtAcpt.Text= string.Empty;
            lblexternalperformance.Text = lblinternalperformance.Text = lblfatalerrorcall.Text = "0";
            process_name.SelectedIndex = 0;
            GridView1.DataSource = null;
            GridView1.DataBind();
        }

        // ADD EDIT DELETE SAVE CANCEL CODE
        public override void MyRefresh(string command)
        {
            try
            {
                // Handles the command names sent by the button handlers. Add clears the form after
                // a rights check. Delete removes question rows before the base delete. Save writes
                // the header, then the question rows, then reloads. Cancel and navigation only
                // adjust labels. Early returns inside the cases skip the button refresh at the
                // end.
                switch (command)
                {
                    case "Add":
                        {
                            // lblAddRight holds the text set by IsAuthenticatedUser. On denial the
                            // form is cancelled and the mode and buttons stay as they were.
                            if (lblAddRight.Text == "False")
                            {
                                Master.DisplayError("Access Denied.");
                                cancel();
                                return;
                            }

                            lblMode.Text = "Add";
                            ClearData();
                            process_name.Focus();
                            txtauditorname.Text = Session["UserName"].ToString();
                            break;
                        }
                    case "Delete":
                        {
                            // The detail rows for the current Q_id are deleted before the base
                            // delete runs. If the base delete leaves dtMain empty, the mode and
                            // position labels are reset to an empty state.
                            rowId = Convert.ToInt32(lblRowId.Text);
                            FunctionClassObj.ExecuteCommand("DELETE from QA_MonitoringFormDetails where Q_id=" + FunctionClassObj.StringToInt(txtUserId.Text) + "");
                            base.MyRefresh("Delete");
                            Master.DisplayMessage("Record deleted sucessfully!!");
                            if (dtMain.Rows.Count == 0)
                            {
                                lblMode.Text = "";
                                lblRowId.Text = "0";
                                lblCurrentPosition.Text = "0";
                                Master.DisplayError("No More Record to Delete");
                            }
                            break;
                        }
                    case "Save":
                        {
                            // Stays empty unless a recording is uploaded; the insert and the
                            // update both read it.
                            string path = string.Empty;

                            if (flpRecordingUpload.HasFile)
                            {
                                string filext = System.IO.Path.GetExtension(flpRecordingUpload.PostedFile.FileName).ToLower();
                                // The extension is lower-cased first, so "call.MP3" yields ".mp3"
                                // and is accepted; any other type stops the save with a message.
                                if (filext == ".mp3" || filext == ".wav" || filext == ".WAV" || filext == ".gsm")
                                {
                                    DateTime dt = DateTime.Now;
                                    // The stored name is built from the current time in
                                    // yyMMddmmssffff form plus the extension, and saved under
                                    // ~/QA/Recordings. The file is written before the mode and
                                    // SaveCheck guards below run.
                                    path = dt.ToString("yyMMddmmssffff") + filext;
                                    flpRecordingUpload.SaveAs(Server.MapPath("~\\QA\\Recordings\\" + path));
                                }
                                else
                                {
                                    Master.DisplayError("Only .mp3/.wav/.WAV and .gsm files are allowed!!");
                                    return;
                                }
                            }

                            // An empty mode means no record is loaded or being added, so nothing
                            // is written.
                            if (lblMode.Text == "") return;
                            if (!SaveCheck()) return;
                            // Add mode inserts a new header row and receives its new Q_id; any
                            // other non-empty mode updates the row whose Q_id is in txtUserId.
                            if (lblMode.Text == "Add")
                            {
                                // Most text fields are inlined with single quotes removed, so
                                // "O'Neil" is stored as "ONeil". TL remarks double the quote
                                // instead, keeping the apostrophe. Scores come from the hidden
                                // fields as integers. The recording path column is always written,
                                // and holds only the folder prefix when nothing was uploaded.
                                // SCOPE_IDENTITY returns the new Q_id.
                                string query = "INSERT INTO " + TableName + "(P_id,Agent_Name,Auditor_Name,Customer_Name,Date_of_Call,Date_of_Audit,Mobile,External_Performance,Internal_Performance,Fatal_Error_Call,call_summary,areas_of_strength,areas_of_development,RecordingUrl,CallerEMPID,TLname,Disposition,ManagerName,LeadID,LeadStatusTime,Audit,CallDuration,[Week],LeadSource,EvaluationMode,FTR,Call_Class,Verifier_Code,No_Of_Call_Recordings,ACPT,Log_ID,TL_Remarks,ShowInTLDashboard,Recoeding_path,WrongDisposition )" +
                                    "Values(@P_id,'" + txtagentname.Text.Trim().Replace("'", "") + "','" + txtauditorname.Text.Trim().Replace("'", "") + "', '" + txtcustomername.Text.Trim().Replace("'", "") + "',@Date_of_Call, getdate(),'" + txtmobilenumber.Text.Trim().Replace("'", "") + "',  " + FunctionClassObj.StringToInt(HiddenField_externalperformance.Value) + "," + FunctionClassObj.StringToInt(HiddenField_internalperformance.Value) + "," + FunctionClassObj.StringToInt(HiddenField_fataerrorcall.Value) + ",'" + txtcallsummary.Text.Trim().Replace("'", "") + "','" + txtareaofstrength.Text.Trim().Replace("'", "") + "','" + txtareaofdevelopment.Text.Trim().Replace("'", "") + "',  '" + txtrecording.Text.Trim().Replace("'", "") + "','" + txtEmpid.Text.Trim().Replace("'", "") + "','" + txtTLname.Text.Trim().Replace("'", "") + "','" + ddlDis.SelectedValue.Trim().Replace("'", "") + "','" + txtManagerName.Text.Trim().Replace("'", "") + "','" + txtLeadID.Text.Trim().Replace("'", "") + "','" + txtLeadstts.Text.Trim().Replace("'", "") + "','" + txtAudit.Text.Trim().Replace("'", "") + "','" + txtCallDur.Text.Trim().Replace("'", "") + "','" + txtweek.Text.Trim().Replace("'", "") + "', '" + txtLeadSource.Text.Trim().Replace("'", "") + "','" + txtEvolutionMode.Text.Trim().Replace("'", "") + "','" + ddlFTR.SelectedValue.Trim().Replace("'", "") + "','" + txtCallClass.Text.Trim().Replace("'", "") + "','" + txtVerifierCode.Text.Trim().Replace("'", "") + "','" + txtNoOfCall.Text.Trim().Replace("'", "") + "','" + txtAcpt.Text.Trim().Replace("'", "") + "',@Log_ID,'" + txtRemarkTL.Text.Trim().Replace("'", "''") + "','" + chkShowinTL.Checked + "','~\\QA\\Recordings\\"+ path +"',@WrongDisposition);SELECT SCOPE_IDENTITY()";
                                // The new identity is placed in txtUserId so
                                // SaveMonitoringFormDetails, the position query and GetData below
                                // all work on the new row.
                                txtUserId.Text = GetParameterizedScalar(query, new SqlParameter("@P_id", process_name.SelectedValue ?? ""), new SqlParameter("@Date_of_Call", hdndateofcall.Value ?? ""), new SqlParameter("@Log_ID", qsLog_id ?? ""), new SqlParameter("@WrongDisposition", ddlWrongDisp.SelectedValue ?? ""));

                                // Each process has its own log table named from the process id, so
                                // pid 7 targets Process_7_Log. The matching Log_id row is set to
                                // status 1 with the chosen disposition.
                                GetParameterizedScalar("Update Process_" + FunctionClassObj.StringToInt(process_name.SelectedValue) + "_Log set status=1, QA_Disposition=@QA_Disposition where Log_id=@Log_id ", new SqlParameter("@Log_id", qsLog_id ?? ""), new SqlParameter("@QA_Disposition", ddlDis.SelectedValue ?? ""));
                            }
                            else
                            {
                                // The update rewrites the editable header fields for this Q_id.
                                // Dates are read back from the textboxes through ConvertMdy, and
                                // the recording path changes only when a new file was uploaded in
                                // this request. Log_ID, FTR, Call_Class, Verifier_Code, the
                                // recordings count and WrongDisposition are not changed here.
                                FunctionClassObj.ExecuteCommand("UPDATE " + TableName + " SET " +
                                    "P_id='" + FunctionClassObj.StringToInt(process_name.SelectedValue) + "'," +
                                    "Agent_Name='" + txtagentname.Text.Trim().Replace("'", "") + "', Auditor_Name='" + txtauditorname.Text.Trim().Replace("'", "") + "'," +
                                    "Customer_Name='" + txtcustomername.Text.Trim().Replace("'", "") + "', Date_of_Call='" + FunctionClassObj.ConvertMdy(txtdateofcall.Text.Trim().Replace("'", "")) + "'," +
                                     "Date_of_Audit='" + FunctionClassObj.ConvertMdy(txtdateofaudit.Text.Trim().Replace("'", "")) + "', Mobile='" + txtmobilenumber.Text.Trim().Replace("'", "") + "',  " +
                                     "External_Performance= " + FunctionClassObj.StringToInt(HiddenField_externalperformance.Value) + ", " +
                                    "Internal_Performance=" + FunctionClassObj.StringToInt(HiddenField_internalperformance.Value) + "," +
                                     "Fatal_Error_Call=" + FunctionClassObj.StringToInt(HiddenField_fataerrorcall.Value) + "," +
                                    "call_summary='" + txtcallsummary.Text.Trim().Replace("'", "") + "'," +
                                    "areas_of_strength='" + txtareaofstrength.Text.Trim().Replace("'", "") + "'," +
                                    "areas_of_development='" + txtareaofdevelopment.Text.Trim().Replace("'", "") + "'," +
                                    "CallerEMPID='" + txtEmpid.Text.Trim().Replace("'", "") + "'," +
                                    "TL_Remarks='" + txtRemarkTL.Text.Trim().Replace("'", "''") + "'  ," +
                                    "TLname='" + txtTLname.Text.Trim().Replace("'", "") + "', " +
                                    "Disposition='" + ddlDis.SelectedValue.Trim().Replace("'", "") + "'," +
                                    "ManagerName='" + txtManagerName.Text.Trim().Replace("'", "") + "'," +
                                    "LeadID='" + txtLeadID.Text.Trim().Replace("'", "") + "' ," +
                                    "LeadStatusTime='" + txtLeadstts.Text.Trim().Replace("'", "") + "' ," +
                                    "Audit='" + txtAudit.Text.Trim().Replace("'", "") + "' ," +
                                    "CallDuration='" + txtCallDur.Text.Trim().Replace("'", "") + "'," +
                                    "[Week]='" + txtweek.Text.Trim().Replace("'", "") + "'," +
                                    "LeadSource='" + txtLeadSource.Text.Trim().Replace("'", "") + "' ," +
                                    "EvaluationMode='" + txtEvolutionMode.Text.Trim().Replace("'", "") + "' ," +
                                    "ACPT='" + txtAcpt.Text.Trim().Replace("'", "") + "'," +
                                    "RecordingUrl='" + txtrecording.Text.Trim().Replace("'", "") + "' ," +
                                    (path != "" ? "Recoeding_path='~\\QA\\Recordings\\" + path + "'," : "") +
                                    "ShowInTLDashboard='" + chkShowinTL.Checked + "' where Q_id=" + FunctionClassObj.StringToInt(txtUserId.Text));
                            }
                            // Runs after the header write so it uses the final Q_id, and replaces
                            // every question row of this audit with the grid's current answers.
                            SaveMonitoringFormDetails();
                            Master.DisplayMessage("Record saved sucessfully!!");
                            // Finds the saved row's 1-based position among all rows ordered by
                            // p_id; if three rows sort before it, the position is 4. The label
                            // keeps it across postbacks, because Page_Load reads currentPosition
                            // back from the label.
                            currentPosition = FunctionClassObj.ExecuteScalar("SELECT row_no FROM (SELECT *,row_number() Over (Order By " + TableOrderBy + ") AS row_no FROM " + TableName + ") AS " + TableName + " WHERE Q_id = '" + FunctionClassObj.StringToInt(txtUserId.Text) + "'");
                            lblCurrentPosition.Text = Convert.ToString(currentPosition);
                            lblMode.Text = "Edit";
                            // Reloading refreshes row_id from the new time_stamp, so the next
                            // edit's SaveCheck compares against the value just written.
                            GetData();
                            DisplayData();
                            break;
                        }
                    case "Cancel":
                        {
                            // Falls back to Edit only when a record is loaded, which re-enables
                            // the navigation buttons.
                            if (dtMain.Rows.Count > 0)
                            {
                                lblMode.Text = "Edit";
                            }
                            else
                            {
                                lblMode.Text = "";
                            }
                            break;
                        }
                    // Navigation only mirrors currentPosition into the label so the next request's
                    // Page_Load starts from it.
                    case "First":
                    case "Next":
                    case "Previous":
                    case "Last":
                        {
                            lblCurrentPosition.Text = Convert.ToString(currentPosition);
                            break;
                        }
                }
                // Reached after every command that does not return early, setting the buttons for
                // the resulting mode.
                ButtonEnableDisable(lblMode.Text);
            }
            catch (Exception ex)
            {
                // Failures from any command are shown on the page rather than thrown.
                Master.DisplayError(ex.Message.ToString());
            
            }
        }


        /// <summary>
        /// Loads the header row for the Q_id in txtUserId. time_stamp is cast to int as row_id, the
        /// value DisplayData stores and SaveCheck passes to CheckTimeStamp.
        /// </summary>
        public void GetData()
        {
            // This is basic Query for find data
            dtMain = FunctionClassObj.GetData("SELECT *,Convert(int, time_stamp) as row_id FROM " + TableName + " Where Q_id=" + FunctionClassObj.StringToInt(txtUserId.Text) + "");
        }

        /// <summary>
        /// Two guards run before a save. A fatal call, meaning a non-zero hidden fatal value such
        /// as "1", cannot be saved with "TL Approve" or "Quality Approve". In Edit mode the stored
        /// row_id must still pass CheckTimeStamp. Either failure shows a message and returns false.
        /// </summary>
        private bool SaveCheck()
        {
            // rowId is filled from the label before CheckTimeStamp runs, so the check uses the
            // timestamp read when the record was displayed.
            rowId = Convert.ToInt32(lblRowId.Text);

            if (FunctionClassObj.StringToInt(HiddenField_fataerrorcall.Value) != 0)
            {
                if (ddlDis.SelectedItem.Text == "TL Approve" || ddlDis.SelectedItem.Text == "Quality Approve")
                {
                    Master.DisplayError("Fatal Call can not be save as Quality Approved.");
                    return false;
                }
            }

            if (lblMode.Text == "Edit" && !FunctionClassObj.CheckTimeStamp(TableName, rowId))
            {

                Master.DisplayError("Record already Edited/Deleted by some other user.");
                return false;
            }
            return true;
        }

        // Add,Save,Cancel,Delete,Exit
        protected void imgBtnAdd_Click(object sender, ImageClickEventArgs e)
        {
            // Each button passes one of the command names handled in MyRefresh: Add, Save, Cancel,
            // Delete, First, Previous, Next or Last.
            MyButtonClick("Add");
        }

        protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
        {
            MyButtonClick("Save");
        }

        protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
        {
            MyButtonClick("Cancel");
        }

        protected void imgBtnDelete_Click(object sender, ImageClickEventArgs e)
        {
            MyButtonClick("Delete");
        }

        // Record Navigation Start
        protected void imgBtnFirst_Click(object sender, ImageClickEventArgs e)
        {
            MyButtonClick("First");
        }

        protected void imgBtnPrevious_Click(object sender, ImageClickEventArgs e)
        {
            MyButtonClick("Previous");
        }

        protected void imgBtnNext_Click(object sender, ImageClickEventArgs e)
        {
            MyButtonClick("Next");
        }

        protected void imgBtnLast_Click(object sender, ImageClickEventArgs e)
        {
            MyButtonClick("Last");
        }

        // Record Navigation End
        public void ButtonEnableDisable(string Mode)
        {
            // Add mode leaves only Save and Cancel active, so an unsaved record cannot be
            // navigated away from. Edit enables every button. Any other mode, including "",
            // enables only Add.
            switch (Mode)
            {
                case "Add":
                    imgBtnSave.Enabled = imgBtnCancel.Enabled = true;
                    imgBtnAdd.Enabled = imgBtnDelete.Enabled = imgBtnFirst.Enabled = false;
                    imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
                    break;
                case "Edit":
                    imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnAdd.Enabled = imgBtnDelete.Enabled = true;
                    imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = true;
                    break;
                default:
                    imgBtnAdd.Enabled = true;
                    imgBtnSave.Enabled = imgBtnCancel.Enabled = imgBtnDelete.Enabled = false;
                    imgBtnFirst.Enabled = imgBtnPrevious.Enabled = imgBtnNext.Enabled = imgBtnLast.Enabled = false;
                    break;
            }
        }

        // Search Start
        protected void ddSearch1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The validator for the second search value is active only when a second search column
            // is chosen.
            if (ddSearch1.SelectedValue != "--Select--")
                RequiredFieldValidator2.Enabled = true;
            else
                RequiredFieldValidator2.Enabled = false;
        }

        protected void BtnSearch_Click(object sender, EventArgs e)
        {
            searchRecords();
        }

        protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
        {
            // Tab index 1 is the search tab. Clearing the text first makes searchRecords list
            // every row without a filter, and the log grid is bound for this page's Log_id.
            if (TabContainer1.ActiveTabIndex == 1)
            {
                txtSearch.Text= string.Empty;
                searchRecords();
                BindDataLog();
            }
        
        
        }

        /// <summary>
        /// Builds a search over TableName. Each ddSearch item value is a one-character type code
        /// followed by a column name, so "nP_id" adds column P_id and marks it numeric. Every
        /// listed column plus SrNo and RecordingUrl is selected. An optional first condition, and a
        /// second condition joined by RadioButtonList1's value, filter the rows. Results go to
        /// dtTemp, and the first match's SrNo becomes the current position.
        /// </summary>
        public void searchRecords()
        {
            try
            {
                // Here Write Column name to show search results in gridview* search1(database column name)
                string Column = string.Empty;
                // Counts the selected columns; nothing else in the method reads this count.
                int txtCount = 0;
                for (int i = 0; i < ddSearch.Items.Count; i++)
                {
                    if (ddSearch.Items[i].Value != "--Select--")
                    {
                        if (Column == string.Empty)
                            Column = ddSearch.Items[i].Value.Substring(1);
                        else
                            Column = Column + ", " + ddSearch.Items[i].Value.Substring(1);
                        txtCount = txtCount + 1;
                    }
                }

                string SQlString = "SELECT * FROM (SELECT row_number() OVER (ORDER BY " + TableOrderBy + ")" + " AS SrNo, " + Column + ",isnull(RecordingUrl,'')RecordingUrl FROM " + TableName + ") AS " + TableName + "";


                //Condition Start
                if (txtSearch.Text != string.Empty && ddSearch.SelectedValue != "--Select--")
                {
                    // The WHERE clause is added only when there is search text and a column is
                    // chosen, so an empty search returns every row.
                    SQlString = SQlString + " WHERE " + ddSearch.SelectedValue.Substring(1);

                    // A column whose code is "n" needs a numeric value. Otherwise the current
                    // record is reloaded and the search stops with a message.
                    if (ddSearch.SelectedValue.Substring(0, 1) == "n")
                    {

                        if (!FunctionClassObj.IsDecimal(txtSearch.Text.Trim()))
                        {
                            Master.DisplayError("Search Value should be Numeric");
                            currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                            GetData();
                            DisplayData();
                            txtSearch.Focus();
                            return;
                        }
                    }

                    // Start With, End With and Like become LIKE patterns with % placed
                    // accordingly, and quotes are removed from the text.
                    if (Search_Opr1.SelectedValue == "Start With")
                    {
                        SQlString = SQlString + " Like '" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else if (Search_Opr1.SelectedValue == "End With")
                    {
                        SQlString = SQlString + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                    }
                    else if (Search_Opr1.SelectedValue == "Like")
                    {
                        SQlString = SQlString + " Like '%" + txtSearch.Text.Trim().Replace("'", "") + "%' ";
                    }
                    else
                    {
                        // Any other operator value is inserted as is, so "=" with text 5 gives
                        // "P_id= '5' ".
                        SQlString = SQlString + "" + Search_Opr1.SelectedValue + " '" + txtSearch.Text.Trim().Replace("'", "") + "' ";
                    }

                    // Set Search Value 1
                    if (ddSearch1.SelectedValue.ToString() != "--Select--")
                    {
                        // The first condition ends with a space, so the join word and the second
                        // column follow it directly, such as "'5' AND Agent_Name".
                        SQlString = SQlString + RadioButtonList1.SelectedValue + " " + ddSearch1.SelectedValue.Substring(1);

                        // The second condition is only considered inside the first one's block, so
                        // it is ignored when the first search text is empty.
                        if (ddSearch1.SelectedValue.Substring(0, 1) == "n")
                        {

                            if (!FunctionClassObj.IsDecimal(txtSearch1.Text.Trim()))
                            {
                                Master.DisplayError("Search Value should be Numeric");
                                currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                                GetData();
                                DisplayData();
                                txtSearch.Focus();
                                return;
                            }
                        }

                        if (Search_Opr2.SelectedValue == "Start With")
                        {
                            SQlString = SQlString + " Like '" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                        }
                        else if (Search_Opr2.SelectedValue == "End With")
                        {
                            SQlString = SQlString + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                        }
                        else if (Search_Opr2.SelectedValue == "Like")
                        {
                            SQlString = SQlString + " Like '%" + txtSearch1.Text.Trim().Replace("'", "") + "%' ";
                        }
                        else
                        {
                            SQlString = SQlString + "" + Search_Opr2.SelectedValue + " '" + txtSearch1.Text.Trim().Replace("'", "") + "' ";
                        }
                    }
                }
                // Condition End

                dtTemp = FunctionClassObj.GetData(SQlString);

                // No match only shows a message; the position then stays at the value already in
                // the label.
                if (dtTemp.Rows.Count == 0)
                {
                    Master.DisplayError("No Record Found.");
                }
                else
                {
                    // Positions on the first match's SrNo and switches to Edit so navigation is
                    // enabled.
                    lblCurrentPosition.Text = dtTemp.Rows[0]["SrNo"].ToString();
                    lblMode.Text = "Edit";
                }

                currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                // Switches to the results tab whether or not rows were found.
                TabContainer1.ActiveTabIndex = 1;
            }
            catch (Exception ex)
            {
                Master.DisplayError(ex.Message.ToString());
               
            }
        }

        /// <summary>
        /// Cell 1 of the clicked search row holds SrNo, which becomes the current position. The
        /// record is then reloaded and displayed, and the view returns to the form tab.
        /// </summary>
        protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
        {
            if (e.CommandName == "Edit")
            {
                lblCurrentPosition.Text = e.Item.Cells[1].Text;
                currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
                GetData();
                DisplayData();
                TabContainer1.ActiveTabIndex = 0;
            }
        }
        // Search End


        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Runs once for each parameter row while GridView1 binds, and binds that row's nested
            // GridView2, which triggers GridView2_RowDataBound for each question. Colors come from
            // hidden labels as hex text with "#" added.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                GridView Gridview2 = (GridView)e.Row.FindControl("Gridview2");
                Label parameter_name = (Label)e.Row.FindControl("parameter_name");
                Label backcolor = (Label)e.Row.FindControl("backcolor");
                Label fontcolor = (Label)e.Row.FindControl("fontcolor");

                if (!string.IsNullOrEmpty(backcolor.Text))
                {
                    e.Row.Cells[0].BackColor = Color.FromName("#" + backcolor.Text);
                }
                if (!string.IsNullOrEmpty(fontcolor.Text))
                {
                    e.Row.Cells[0].ForeColor = Color.FromName("#" + fontcolor.Text);
                }
                string Q_idData = "";
                
                // A new audit, with Type empty, reads question templates for the selected process
                // from QA_Page_Master joined with every setup row. A rating_selection of '0' gives
                // a grade of 0, otherwise the full weightage. An existing audit reads its saved
                // answers instead.
                if (string.IsNullOrEmpty(Type))
                {
                    Q_idData = @"select a.Status,a.Question,a.weightage,a.weightage Applicable_Weightage, case when b.rating_selection='0' then '0' else Weightage end Agents_Grade,b.rating_selection [rating],'' QA_comment,'No' WrongDisposition  from QA_Page_Master a,
                             QA_Setup_Master b where parameter_name ='" + parameter_name.Text + "' and Process_id=" + FunctionClassObj.StringToInt(process_name.SelectedValue) + "";
                }
                else
                {
                    // Saved parameter names are stored wrapped in square brackets by
                    // SaveMonitoringFormDetails, so the lookup wraps the name the same way:
                    // "Opening" is matched as "[Opening]".
                    Q_idData = @"select  Parameter_Name,Status,Question,weightage,Applicable_Weightage,Agents_Grade,rating,QA_comment,isnull(WrongDisposition,'No')WrongDisposition from QA_MonitoringFormDetails where parameter_name ='[" + parameter_name.Text + "]' and Q_id=" + FunctionClassObj.StringToInt(txtUserId.Text) + "";
                }

                Gridview2.DataSource = FunctionClassObj.GetData(Q_idData);
                Gridview2.DataBind();
               
            }
        }
        /// <summary>
        /// Running sums for the nested grid being bound. Nested grids bind one after another during
        /// GridView1's binding, so these must be reset at each footer or the next parameter's
        /// totals would include this one's.
        /// </summary>
        decimal totalWeightage;
        decimal totalApplicableWeightage;
        decimal totalAgentGrade;
        /// <summary>
        /// Set when any question in the current nested grid is a Fatal item rated "No"; it forces
        /// that grid's agent-grade total to "0".
        /// </summary>
        bool isfatal;
        /// <summary>
        /// Adds each question's weightage, applicable weightage and agent grade to the sums and
        /// paints failed fatal questions red. The footer shows the totals, then resets them.
        /// Example: weightages 10 and 20 with grades 10 and 0 give footers 30, 30 and 10, but a
        /// Fatal row rated No turns the grade footer into "0".
        /// </summary>
        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                TextBox weightage = (TextBox)e.Row.FindControl("weightage");
                TextBox appweightage = (TextBox)e.Row.FindControl("applicable_weightage");
                TextBox agentgrade = (TextBox)e.Row.FindControl("Agents_Grade");
                Label status = (Label)e.Row.FindControl("status");
                DropDownList rating = (DropDownList)e.Row.FindControl("rating");
                totalWeightage += FunctionClassObj.StringToDecimal(weightage.Text);
                totalApplicableWeightage += FunctionClassObj.StringToDecimal(appweightage.Text);
                totalAgentGrade += FunctionClassObj.StringToDecimal(agentgrade.Text);


                if (status.Text == "Fatal" && rating.SelectedValue == "No")
                {
                    e.Row.BackColor = Color.Red;
                    e.Row.Cells[0].ForeColor = Color.White;
                    e.Row.Cells[1].ForeColor = Color.White;
                    isfatal = true;

                }
            }
            if (e.Row.RowType == DataControlRowType.Footer)
            {

                Label lbl_Weightage = (Label)e.Row.FindControl("p1_lbltotalweightage");
                Label lbl_Applicable_weightage= (Label)e.Row.FindControl("p2_lblapplicableweightage");
                Label lbl_Agent_Grade = (Label)e.Row.FindControl("p3_agentgrade");
                lbl_Weightage.Text = totalWeightage.ToString();              
                lbl_Applicable_weightage.Text = totalApplicableWeightage.ToString();
                // Only the agent-grade total is zeroed for a fatal failure; the weightage totals
                // still show their sums.
                lbl_Agent_Grade.Text =isfatal?"0": totalAgentGrade.ToString();
                        
                // Resetting here keeps each parameter's footer independent of the previous nested
                // grid.
                totalWeightage = totalApplicableWeightage = totalAgentGrade = 0;
                isfatal = false;
            }
        }
     
        protected void process_name_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the process rebinds only the parameter grid; the header fields keep their
            // earlier values.
            GetDetails();
        }

        /// <summary>
        /// Lists each parameter of the selected process once, with its font and background colors,
        /// ordered by the smallest Order_By among its rows. Binding GridView1 fires
        /// GridView1_RowDataBound for every row, so Type and txtUserId must already be set to load
        /// templates or saved answers.
        /// </summary>
        protected void GetDetails()
        {
            string Query = "select QA_Parameter_Master.parameter_name,ISNULL(Font_Color,'')Font_Color,ISNULL(BackGround_Color,'') BackGround_Color "
                + "from QA_Parameter_Master  "
                + " join QA_Page_Master on QA_Parameter_Master.parameter_Name=QA_Page_Master.parameter_Name "
                + " where QA_Page_Master.process_id=" + FunctionClassObj.StringToInt(process_name.SelectedValue) + ""
                + "  group by  QA_Parameter_Master.parameter_name,ISNULL(Font_Color,''),ISNULL(BackGround_Color,'') order by min(QA_Parameter_Master.Order_By)";
            
            DataTable dt = FunctionClassObj.GetData(Query);
            GridView1.DataSource = dt;
            GridView1.DataBind();
        }

        /// <summary>
        /// Lists every non-null TL remark stored for the process, across all of its audits, not
        /// only the current one.
        /// </summary>
        public void GetdetailsTLViseDetails()
        {
            string Query = "select TL_Remarks from QA_AgentDetails where   TL_Remarks is not null and P_ID = @Pid";
            DataTable dt1 = GetParameterizedData(Query, new SqlParameter("@Pid", Pid ?? ""));
            grdTLViwsDetails.DataSource = dt1;
            grdTLViwsDetails.DataBind();
        }




        /// <summary>
        /// Walks every parameter row and its nested questions and builds one SELECT per question,
        /// joined with UNION ALL. The old rows for this Q_id are then deleted and all new ones
        /// inserted in one statement. The INSERT has no column list, so the SELECT order must match
        /// the table's column order. If the grid has no questions, nothing is deleted or inserted.
        /// </summary>
        private void SaveMonitoringFormDetails()
        {
            string ParameterName = string.Empty;
            string status = string.Empty;
            string question = string.Empty;
            string weightage = string.Empty;
            string applicableweightage = string.Empty;
            string agentgrade = string.Empty;
            string rating = string.Empty;
            // Never assigned in this method, so every inserted row carries an empty
            // wrong-disposition value.
            string wrongdisposition = string.Empty;
            string qacomment = string.Empty;
            // Accumulates the UNION ALL SELECT statement for all questions.
            string ur = string.Empty;
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                ParameterName = ((Label)GridView1.Rows[i].FindControl("parameter_NAME")).Text;
                GridView Gridview2 = (GridView)GridView1.Rows[i].FindControl("GridView2");
                // j restarts at 0 for each parameter. Parameters with 3 and 2 questions give the
                // sequence values 0, 1, 2, 0, 1.
                for (int j = 0; j < Gridview2.Rows.Count; j++)
                {
                    status = ((Label)Gridview2.Rows[j].FindControl("status")).Text;
                    question = ((Label)Gridview2.Rows[j].FindControl("Question")).Text;
                    weightage = ((TextBox)Gridview2.Rows[j].FindControl("Weightage")).Text;
                    applicableweightage = ((TextBox)Gridview2.Rows[j].FindControl("Applicable_Weightage")).Text;
                    agentgrade = ((TextBox)Gridview2.Rows[j].FindControl("Agents_Grade")).Text;
                    rating = ((DropDownList)Gridview2.Rows[j].FindControl("Rating")).SelectedValue;

                    // A question rated "No" is saved with grade 0, whatever its grade box holds.
                    if (rating == "No")
                    {
                        agentgrade = "0";
                    }

                    qacomment = ((TextBox)Gridview2.Rows[j].FindControl("QA_comment")).Text;

                    if (ur == string.Empty)
                    {
                        // The parameter, status and question are wrapped in square brackets, the
                        // form GridView1_RowDataBound matches when loading saved answers. Quotes
                        // are doubled in those fields and removed from the comment.
                        ur = " SELECT " + FunctionClassObj.StringToInt(txtUserId.Text) + "," + FunctionClassObj.StringToInt(process_name.SelectedValue) + ",'[" + ParameterName.Replace("'", "''") + "]','[" + status.Replace("'", "''") + "]','[" + question.Replace("'", "''") + "]','" + FunctionClassObj.StringToDecimal(weightage) + "','" + FunctionClassObj.StringToDecimal(applicableweightage) + "','" + FunctionClassObj.StringToDecimal(agentgrade) + "','" + rating.Replace("'", "''") + "','" + qacomment.Replace("'", "") + "'," + j + ",'" + wrongdisposition + "'";
                    }
                    else
                    {
                        ur = ur + " UNION ALL SELECT " + FunctionClassObj.StringToInt(txtUserId.Text) + "," + FunctionClassObj.StringToInt(process_name.SelectedValue) + ",'[" + ParameterName.Replace("'", "''") + "]','[" + status.Replace("'", "''") + "]','[" + question.Replace("'", "''") + "]','" + FunctionClassObj.StringToDecimal(weightage) + "','" + FunctionClassObj.StringToDecimal(applicableweightage) + "','" + FunctionClassObj.StringToDecimal(agentgrade) + "','" + rating.Replace("'", "''") + "','" + qacomment.Replace("'", "") + "'," + j + ",'" + wrongdisposition + "'";
                    }
                }
            }
            if (ur != string.Empty)
            {
                FunctionClassObj.ExecuteCommand("DELETE FROM QA_MonitoringFormDetails where Q_id=" + FunctionClassObj.StringToInt(txtUserId.Text) + "");
                FunctionClassObj.ExecuteCommand("INSERT INTO QA_MonitoringFormDetails " + ur + "");
            }
        }

       protected void CallAPI(string[] fnames, string ZipFileName, string sType,DataTable dt)
        {
            string results = "";
            string json = ""; 
            string ipAdd = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Ip_Address FROM Company_Setup");
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["RecordingApi"]);
                request.Method = "POST";
                request.ContentType = "application/json";

                using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                {
                    var Pstrings = new
                    {
                        filenames = fnames,                        
                        zip_filename = ZipFileName,
                        path = "http://"+ ipAdd,
                        action = (sType).ToLower() //Save, download, play , delete
                    };
                    json = JsonConvert.SerializeObject(Pstrings);
                    streamWriter.Write(json);
                    streamWriter.Flush();
                    streamWriter.Close();
                }

                var httpResponse = (HttpWebResponse)request.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    results = streamReader.ReadToEnd();
                    // Compared before lower-casing, so only exactly "Play" binds the grid; "play"
                    // still posts but ignores the response.
                    if (sType == "Play")
                    {
                        
                        APIRESP.Text = results;
                        getCls objLicence = JsonConvert.DeserializeObject<getCls>(results);

                        // An empty data array leaves GridView3 unchanged.
                        if (objLicence.data.Length > 0)
                        {
                            // Clone copies only the schema, so the table passed in must have a
                            // rec_file column; the other columns stay empty.
                            DataTable dtRecordings = dt.Clone();
                            for (int j = 0; objLicence.data.Length > j; j++)
                            {
                               
                                DataRow dr = dtRecordings.NewRow();
                                dr["rec_file"] = objLicence.data[j];
                                dtRecordings.Rows.Add(dr);
                                dtRecordings.AcceptChanges();
                            }
                            GridView3.DataSource = dtRecordings;
                            GridView3.DataBind();
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // On an HTTP error status the response body is read into results, which nothing
                // shows; the page is left as it was.
                if (ex.Response != null)
                {
                    using (var errorResponse = (HttpWebResponse)ex.Response)
                    {
                        using (var reader = new StreamReader(errorResponse.GetResponseStream()))
                        {
                            results = reader.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                results = ex.Message;
                Master.DisplayError(ex.Message.ToString());
            }
        }

        /// <summary>
        /// For each row with a recording name, takes the text after the last '/' as the file name
        /// to search for. The folder comes from eight characters of crm_unique_id after the
        /// process-id prefix, with dashes removed. Three locations are tried in turn: the dated or
        /// plain wave folder, the process folder, then the backup folder. Matches are copied into
        /// ~/WaveFiles, or given a monitor URL, and GridView3 is bound to rows whose rec_file is
        /// non-empty.
        /// </summary>
        protected void GetRecording(DataTable dt)
        {
            string WaveFileAddress1 = "";
            string ipAdd = "";
            string BackUpPath = "";

            string Process_name = process_name.SelectedValue;

            DataTable dtw = FunctionClassObj.GetData("SELECT TOP 1 Ip_Address,Wave_Address,Recording_Backup_Path FROM Company_Setup");
            // Per-process subfolder used by the second and third search locations; empty when not
            // configured.
            string processRec = FunctionClassObj.ExecuteScalarString("SELECT Process_Recording_Folder FROM Process WHERE PID=" + FunctionClassObj.StringToInt(Process_name));
            string destFile = "";
           
            if (dtw.Rows.Count > 0)
            {
                // The wave address always gets a trailing backslash, so later parts are appended
                // without adding one.
                WaveFileAddress1 = dtw.Rows[0]["Wave_Address"].ToString() + "\\";
                ipAdd = dtw.Rows[0]["Ip_Address"].ToString();
                BackUpPath = dtw.Rows[0]["Recording_Backup_Path"].ToString();
            }


            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (!string.IsNullOrEmpty(dt.Rows[i]["rec_file"].ToString()))
                {
                    string strWAVFile = dt.Rows[i]["rec_file"].ToString().Substring(dt.Rows[i]["rec_file"].ToString().LastIndexOf('/') + 1);
                    // With process value "7" and crm_unique_id "712345678X", Substring(1, 8) gives
                    // "12345678". An id shorter than the prefix plus eight characters throws,
                    // which the catch below does not cover.
                    destFile = dt.Rows[i]["crm_unique_id"].ToString().Substring(Process_name.Length, 8).Replace("-", "");
                    try
                    {
                        string path = "";
                        // A "yyyy-dd-MM" placeholder is replaced only when exactly eight
                        // characters remain, so "12345678" makes the folder "1234-56-78".
                        // Otherwise the folder name is appended as is.
                        if (WaveFileAddress1.Contains("yyyy-dd-MM") && destFile.Length == 8)
                        {
                            path = WaveFileAddress1.Replace("yyyy-dd-MM", destFile.Substring(0, 4) + "-" + destFile.Substring(4, 2) + "-" + destFile.Substring(6, 2)) + "\\";
                        }
                        else
                            path = WaveFileAddress1 + destFile + "\\";

                        // GetFiles wraps the pattern in * again, so these two searches use
                        // "**name**". The backup search passes only the bare name and gets
                        // "*name*".
                        string[] fileNames = GetFiles(path, "*" + strWAVFile + "*");

                        if (fileNames.Length <= 0)
                        {
                            path = WaveFileAddress1 + processRec + "\\" + destFile + "\\";
                            fileNames = GetFiles(path, "*" + strWAVFile + "*");
                        }

                        // The backup folder is tried only when both the backup path and the
                        // process folder are configured.
                        if (fileNames.Length <= 0 && BackUpPath != "" && processRec != "")
                        {
                            path = BackUpPath + processRec + "\\" + destFile + "\\";
                            fileNames = GetFiles(path, strWAVFile);
                        }

                        if (fileNames.Length > 0)
                        {
                            // The branches below copy every match into ~/WaveFiles, overwriting
                            // files with the same name. rec_file then points to the last file
                            // copied. Only the final fallback uses the first match instead, as a
                            // monitor URL on the company IP.
                            if (WaveFileAddress1.Contains("yyyy-dd-MM") && destFile.Length == 8)
                            {
                                string dest = "";
                                foreach (var fname in fileNames)
                                {
                                    if (fname.Length > 0)
                                    {
                                        dest = fname.ToString().Substring(fname.LastIndexOf('\\') + 1);
                                        // Directory.GetFiles returns full paths, so path plus the
                                        // bare name rebuilds the same source file.
                                        File.Copy(path + fname.ToString().Substring(fname.LastIndexOf('\\') + 1), Server.MapPath("~\\WaveFiles\\") + dest, true);
                                    }
                                }
                                dt.Rows[i]["rec_file"] = "..\\WaveFiles\\" + dest;

                            }
                            else if (WaveFileAddress.Text.Contains("$")) {
                                string dest = "";
                                foreach (var fname in fileNames)
                                {
                                    if (fname.Length > 0)
                                    {
                                        dest = fname.ToString().Substring(fname.LastIndexOf('\\') + 1);
                                        File.Copy(path + fname.ToString().Substring(fname.LastIndexOf('\\') + 1), Server.MapPath("~\\WaveFiles\\") + dest, true);
                                    }
                                }
                                dt.Rows[i]["rec_file"] = "..\\WaveFiles\\" + dest;
                            }
                            else if (processRec != "" && path.Contains(processRec))
                            {
                                string dest = "";
                                foreach (var fname in fileNames)
                                {
                                    if (fname.Length > 0)
                                    {
                                        dest = fname.ToString().Substring(fname.LastIndexOf('\\') + 1);
                                        File.Copy(path + fname.ToString().Substring(fname.LastIndexOf('\\') + 1), Server.MapPath("~\\WaveFiles\\") + dest, true);
                                    }
                                }
                                dt.Rows[i]["rec_file"] = "..\\WaveFiles\\" + dest;

                            }
                            else if (BackUpPath != "")
                            {

                                string dest = "";
                                foreach (var fname in fileNames)
                                {
                                    if (fname.Length > 0)
                                    {
                                        dest = fname.ToString().Substring(fname.LastIndexOf('\\') + 1);
                                        File.Copy(path + fname.ToString().Substring(fname.LastIndexOf('\\') + 1), Server.MapPath("~\\WaveFiles\\") + dest, true);
                                    }
                                }
                                dt.Rows[i]["rec_file"] = "..\\WaveFiles\\" + dest;
                            }
                            else
                                dt.Rows[i]["rec_file"] = "http://" + ipAdd + "//monitor//" + destFile + "//" + Path.GetFileName(fileNames[0].ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed copy or lookup clears this row's link so the filter below drops
                        // it, and the error is shown.
                        dt.Rows[i]["rec_file"] = "";
                        lblMessage.Text = "Error :" + ex.Message + " ";
                        Master.DisplayError(ex.Message.ToString());
                    }
                }
            }
            // Filters on rec_file<>'' so only rows with a non-empty recording link are bound.
            GridView3.DataSource = FunctionClassObj.FilterRecords(dt, "rec_file<>''");
            GridView3.DataBind();
        }

        /// <summary>
        /// Adds * on both sides of Uid. Any error, such as a missing or malformed directory,
        /// returns an empty array, so callers simply fall through to their next location.
        /// </summary>
        public string[] GetFiles(string WaveFileAddress1,string Uid)
        {
            try
            { 

                return Directory.GetFiles(WaveFileAddress1, "*" + Uid + "*");
            }
            catch(Exception)
            {
                return new string[] { };
            }
        }
        protected void RecordingCountDT(DataTable dt)
        {
            // Shows how many recording rows QA_Monitringform returned.
            txtAvailRecordings.Text = dt.Rows.Count.ToString();
        }

        /// <summary>
        /// Opens PlayRecording.aspx in a new window for the current call. The rule is looked up
        /// with the selected process value as the process id. The agent name is also put in
        /// Session["RecordingAgent"]. Log_ID and Agent are JavaScript-string-encoded, while the
        /// process value and rule are inserted as they are.
        /// </summary>
        protected void lnkplay_Click(object sender, EventArgs e)
        {
         

            string Process_name = process_name.SelectedValue;
            RecordingRule = GetParameterizedScalar("Select Qa_Rec_type from QA_Page_Master1 where process_id=@Pid", new SqlParameter("@Pid", Process_name ?? ""));

            string Log_ID = "";
            if (Request.QueryString["Log_id"] != null)
            {
                Log_ID = Request.QueryString["Log_id"].ToString();

            }

            Session["RecordingAgent"] = txtagentname.Text.Trim();

             ScriptManager.RegisterClientScriptBlock(this, GetType(), "",
"window.open('PlayRecording.aspx?Log_Id=" + HttpUtility.JavaScriptStringEncode(Log_ID) + "&pid=" + Process_name + "&type=" + RecordingRule + "&Agent=" + HttpUtility.JavaScriptStringEncode(Convert.ToString(Agent)) + "" + "','Report','height:150;width:500;channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }

        /// <summary>
        /// Page method reachable from client script with session access. Being static, it creates
        /// its own FunciotnClass to get the connection string and uses the static
        /// FillParameterized. It returns agent names that start with the typed text, so "" returns
        /// every agent, and % or _ in the text act as LIKE wildcards.
        /// </summary>
        [System.Web.Script.Services.ScriptMethod()]
        [System.Web.Services.WebMethod(EnableSession = true)]
        public static List<string> SearchAgent(string Agent)
        {
            List<string> Remarks = new List<string>();
            FunciotnClass FunctionClassObj = new FunciotnClass();

            DataTable dt1 = FillParameterized(FunctionClassObj.GetConnectionString(), "select Agent_Name from Admin_Agent_Master where Agent_Name LIKE @Agent + '%'", new SqlParameter("@Agent", Agent ?? "")).Tables[0];
            if (dt1.Rows.Count > 0)
            {
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    Remarks.Add(dt1.Rows[i]["Agent_Name"].ToString());
                }
            }
            return Remarks;
        }
        protected void ShowPopup(object sender, EventArgs e)
        {

            string title = "Greetings";
            string body = "Hi";
            // Opens the modal with a fixed title and body; a fresh GUID key lets it register more
            // than once per response.
            ScriptManager.RegisterClientScriptBlock(this, GetType(), Guid.NewGuid().ToString("N"), "openModal('" + title + "','" + body + "');", true);
        
    }
        /// <summary>
        /// Returns a hand-built JSON string whose Data holds the agent's rows (Age, Emp_Code,
        /// User_Name) serialized by Json.NET, or "" when the name matches nothing. Status is true
        /// in both cases. Unlike bindtextbox's query, a NULL create date gives a null Age here.
        /// </summary>
        [System.Web.Services.WebMethod(EnableSession = true)]
        [System.Web.Script.Services.ScriptMethod()]
        public static string AgentAge(string Agent)
        {
            FunciotnClass FunctionClassObj = new FunciotnClass();
            DataTable dt1 = FillParameterized(FunctionClassObj.GetConnectionString(), @"select Convert(varchar,datediff(dd,Agent_Create_Date,getdate()))+' days' Age,Emp_Code,UM.User_Name   from Admin_Agent_Master AAM 
                                                left join User_Master UM on AAM.Team_Leader_Id = UM.User_Id where Agent_Name=@Agent", new SqlParameter("@Agent", Agent ?? "")).Tables[0];
            if (dt1.Rows.Count > 0)
            {
                return "{\"Status\":true , \"Message\":\"101\" ,\"Error\":\"\" ,\"Data\": " + JsonConvert.SerializeObject(dt1) + "}";

            }
            dt1 = null;
            return "{\"Status\":true , \"Message\":\"101\" ,\"Error\":\"\" ,\"Data\": \"\"}";

        }

        protected void grdLogDetails_RowCommand(object sender, GridViewCommandEventArgs e)
        {                                                                                                                                        
            // The ViewLogs command argument carries the Q_id whose detailed logs fill the popup.
            if (e.CommandName == "ViewLogs")
            {
                string QId = e.CommandArgument.ToString();
                BindDataLogDetails(QId);
            }
        }

        protected void grdLogDetailsData_RowDataBound(object sender, GridViewRowEventArgs e)
        {

        }

        /// <summary>
        /// Finds recordings for a typed folder and file id. Input containing ".." is refused. The
        /// path is the wave address, the optional process folder and the typed folder. That path is
        /// used as a format string for each PBX_IP, so a "{0}" in the address receives the IP, and
        /// the first PBX with matches wins. Matches are copied to ~/WaveFiles and listed in
        /// GridView3 inside a modal.
        /// </summary>
        protected void btnSearchrec_Click(object sender, EventArgs e)
        {
            lblrecMsg.Text = "";
            string WaveFileAddress1 = "";
            string Process_name = process_name.SelectedValue;
            string path = "";

            DataTable dtw = FunctionClassObj.GetData("SELECT TOP 1 Ip_Address,Wave_Address,Recording_Backup_Path FROM Company_Setup");
            string processRec = FunctionClassObj.ExecuteScalarString("SELECT Process_Recording_Folder FROM Process WHERE PID=" + FunctionClassObj.StringToInt(Process_name));

            string crmunique = txtfilePath.Text;
            if (crmunique.Contains(".."))
            {
                lblrecMsg.Text = "No Records found";
                ScriptManager.RegisterClientScriptBlock(this, GetType(), Guid.NewGuid().ToString("N"), "ShowModal();", true);
                return;
            }
            if (dtw.Rows.Count > 0)
            {
                WaveFileAddress1 = dtw.Rows[0]["Wave_Address"].ToString() + "\\";
            }
                       
                if (processRec != "")
                {
                    path = WaveFileAddress1 + processRec + "\\" + crmunique + "\\";
                }
                else
                {
                    // Without a process folder another backslash is added after the one already
                    // ending WaveFileAddress1, giving a doubled separator.
                    path = WaveFileAddress1 + "\\" + crmunique + "\\";
                }
            
            DataTable dt = FunctionClassObj.GetData("select Distinct PBX_IP from PBX_Master");
            string rfilePath = path;

            List<string> fileNames = new List<string>();

            for (int i=0;i< dt.Rows.Count;i++)
            {
               // With the address "\\{0}\rec", process folder "P1" and folder "A", the PBX value
               // "pbx1" gives "\\pbx1\rec\P1\A\". A brace that is not a valid placeholder makes
               // string.Format throw here, and this handler has no catch.
               path = string.Format(rfilePath, dt.Rows[i]["PBX_IP"].ToString());
                fileNames = GetFiles(path, txtfileUID.Text).ToList();
                if (fileNames.Count > 0) { break; }
            }

            // With no PBX rows the loop never runs, the list stays empty and the not-found branch
            // shows the message.
            if (fileNames.Count > 0)
            {
                DataTable dtr = new DataTable();
                dtr.Columns.Add("rec_file", typeof(string));
                dtr.Columns.Add("rec_fName", typeof(string));
                
                foreach (var fname in fileNames)
                {
                    if (fname.Length > 0)
                    {
                        DataRow dr=dtr.NewRow();
                        var dest = fname.ToString().Substring(fname.LastIndexOf('\\') + 1);
                        // Each match is copied into ~/WaveFiles, overwriting any file with the
                        // same name. rec_file holds the relative link and rec_fName the bare file
                        // name shown in the grid.
                        File.Copy(path + fname.ToString().Substring(fname.LastIndexOf('\\') + 1), Server.MapPath("~\\WaveFiles\\") + dest, true);
                        dr["rec_file"] = "..\\WaveFiles\\" + dest;
                        dr["rec_fName"] = dest;
                        dtr.Rows.Add(dr);
                    }
                }
                GridView3.DataSource = dtr;
                GridView3.DataBind();

                ScriptManager.RegisterClientScriptBlock(this, GetType(), Guid.NewGuid().ToString("N"), "ShowModal();", true);
            }
            else
            {
                // The last path tried is added to the message so the folder that was searched can
                // be seen.
                lblrecMsg.Text = "No Records found"+path;
                ScriptManager.RegisterClientScriptBlock(this, GetType(), Guid.NewGuid().ToString("N"), "ShowModal();", true);
            }
        }
        /// <summary>
        /// Shape of the recording API's JSON reply, which CallAPI deserializes: data lists the
        /// recording links that become GridView3 rows, and message holds the reply's text.
        /// </summary>
        public class getCls
        {
            public String[] data { get; set; }
            public String message { get; set; }
        }
    }
