/*
 * Drives a paged operations work queue: the user picks one of seven OPS stage groups, searches
 * records through a stored procedure, and saves a status decision for each ticked row back to the
 * database. btnsession_Click stores the chosen group in Session["GroupName"], and every later
 * search, page change, refresh and save reads it back, so that button must run first in a session.
 * BindData fills the grid and the pager, and RowDataBound then shows only the columns that belong
 * to the group in ddlsession. btnSave_Click checks each ticked row against its group's rules,
 * writes an OPS_Agent history row and updates process_1_log, and some outcomes requeue the
 * customer in Campaign_1_Mapping; each statement runs on its own connection through
 * ExecuteWithParameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Net.NetworkInformation;
using System.Web.Security;
using MsgReplace;


public partial class BELSANIA_OPSModule : System.Web.UI.Page
{
    /// <summary>
    /// Helper object shared with the wider program. This page calls its ExecuteScalarString,
    /// BindDropDown and GetData for lookup queries, while searches and writes go through this
    /// class's own FillDataSet and ExecuteWithParameters.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    MyDataPage MyDataPageObj = new MyDataPage();
    /// <summary>
    /// Holds the result of the most recent BindData call. Table 0 is the current page of rows, and
    /// the first cell of table 1 is the total row count. A new page instance is built for each
    /// request, so this only lives for one postback.
    /// </summary>
    DataSet dt = new DataSet();
    /// <summary>
    /// Loads the filter, payment-mode and session lists on the first request only.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        // Lookups are loaded only on the first GET. On postbacks the lists come back from view
        // state, and rebinding here would wipe the user's selections before the event handlers
        // read them.
        if (!Page.IsPostBack)
        {
            // Agent names serve as both text and value. The blank first item that BindDropDown
            // adds sends an empty @AgentName to the search.
            BindDropDown(ref ddlAgentName, "select distinct Agent_Name from Admin_Agent_Master where Agent_Name is not null and Agent_Name !=''");
            // The reason list stays hidden until ddltcorfe changes. btnSave_Click reads it only
            // for OPSAgent1 rejections.
            ddlreason.Visible = false;
            lblreason.Visible = false;
            // Payment modes come from one comma-separated string in Process_log for pid 1. Each
            // piece has its single quotes stripped, so a stored value shaped like 'Cash','Cheque'
            // becomes the two items Cash and Cheque. A null result would fail on Split.
            string ddllist = FunctionClassObj.ExecuteScalarString("select Combo_Value from Process_log where Field_Description='Payment_Mode' and pid=1");
            string[] a = ddllist.Split(',');
            foreach (string s in a)
            {
                ddlpaymentMode.Items.Add( s.Replace("'", ""));
            }
            
            // The query returns ProcessName twice, but BindDropDown uses only the first column,
            // for both text and value.
            BindDropDown(ref ddlprocess, "select distinct ProcessName,ProcessName from Process_4_Master");
            // The session list is built from the groups granted to the logged-in user, so
            // Session["username"] must already be set; ToString on a missing entry throws. Single
            // quotes in the name are doubled before the name goes into the SQL text. This call
            // uses the helper class's BindDropDown, not the one defined below.
            FunctionClassObj.BindDropDown(ref ddlsession, "select Group_Name,Group_Name from OPSgrouprights " +
                   "left join User_Mastre_Group_Rights " +
                   " on User_Mastre_Group_Rights.Group_Id = OPSgrouprights.Group_Id " +
                   "left join User_Master on User_Master.User_Id=OPSgrouprights.user_id " +
                   "where Group_Access = 1 and user_name ='" + Session["username"].ToString().Replace("'", "''") + "'");
        }
    }

    /// <summary>
    /// Loads one page of records for the given group and refreshes the grid, the "x to y of z"
    /// labels and the pager. pageindex is 1-based. sessiongrp comes from Session["GroupName"] or
    /// from the group just picked.
    /// </summary>
    public void BindData(int pageindex, string sessiongrp)
    {

        // Filters are read from the controls on every call, so paging applies the current filter
        // values, not the ones from the original search.
        string Process = ddlprocess.SelectedValue;
        string Agentname = ddlAgentName.SelectedValue;
        string Registrationno = txtRegistrationno.Text;
        string paymentMode = ddlpaymentMode.SelectedValue;
        // ddlpaging supplies the page size. It must hold a whole number, because it is parsed with
        // Convert.ToInt32 and int.Parse below.
        string paging = ddlpaging.SelectedValue;

        // Page index 0 is treated as page 1 so the row offset below never goes negative.
        if (pageindex == 0)
        {
            pageindex = 1;
        }

        // The procedure receives a zero-based row offset and a page size rather than a page
        // number. Every value is passed as a string. Dates are converted from the dd/mm/yyyy text
        // boxes to yyyy-mm-dd, and an empty or malformed box gives an empty string.
        string sqlString = "exec BELSANIA_OPSMudule @Start,@PageSize,@Pid,@FromDate,@ToDate,@GroupName,@AgentName,@RegistrationNo,@Process,@PaymentMode";
        // Example: page 3 with a page size of 20 sends @Start = 40 and @PageSize = 20.
        dt = FillDataSet(sqlString,
            new SqlParameter("@Start", ((pageindex - 1) * Convert.ToInt32(paging)).ToString()),
            new SqlParameter("@PageSize", paging),
            new SqlParameter("@Pid", "1"),
            new SqlParameter("@FromDate", DateToyyyymmdd(txtfromdate.Text)),
            new SqlParameter("@ToDate", DateToyyyymmdd(txtTodate.Text)),
            new SqlParameter("@GroupName", sessiongrp),
            new SqlParameter("@AgentName", Agentname),
            new SqlParameter("@RegistrationNo", Registrationno),
            new SqlParameter("@Process", Process),
            new SqlParameter("@PaymentMode", paymentMode));
        // The grid is bound even when the page is empty, so a search with no matches clears the
        // old rows before the alert shows.
        grdAgentDetails.DataSource = dt.Tables[0];
        grdAgentDetails.DataBind();
        if (dt.Tables[0].Rows.Count > 0)
        {
            // The second result set carries the total match count. A null or empty value is read
            // as 0, because Convert.ToString turns DBNull into an empty string.
            int recordCount = string.IsNullOrEmpty(Convert.ToString(dt.Tables[1].Rows[0][0])) ? 0 : Convert.ToInt32(dt.Tables[1].Rows[0][0]);

            // start is the 1-based number of the first row shown. end is start plus the page size
            // minus one, capped at the total. Example: page 3, size 20, total 45 gives start 41
            // and end 45 rather than 60.
            int start = ((pageindex - 1) * int.Parse(ddlpaging.SelectedValue)) + 1;
            int end = ((pageindex - 1) * int.Parse(ddlpaging.SelectedValue)) + 1 + int.Parse(ddlpaging.SelectedValue) - 1 > recordCount ? recordCount : ((pageindex - 1) * int.Parse(ddlpaging.SelectedValue)) + 1 + int.Parse(ddlpaging.SelectedValue) - 1;

            lbl1.Text = start.ToString();
            lbl3.Text = end.ToString();
            lbl4.Text = recordCount.ToString();
            // The pager needs the overall total, not this page's row count, to work out how many
            // page links exist.
            this.PopulatePager(recordCount, pageindex);

        }
        else
        {
            // Every alert on the page reuses the "alertMessage" key. Only one client script block
            // with a given type and key is registered per response.
            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('No Record Found')", true);
        }
    }
    /// <summary>
    /// Builds the items bound to rptPager: optional First and "&lt;&lt;" links, a window of up to
    /// five numbered pages with the current one disabled, then optional "&gt;&gt;" and Last. Each
    /// item's value is the target page number as text. Page_Changed parses the page number from the
    /// clicked LinkButton's CommandArgument.
    /// </summary>
    private void PopulatePager(int recordCount, int currentPage)
    {
        List<ListItem> pages = new List<ListItem>();
        int startIndex, endIndex;
        int pagerSpan = 5;
        // Page count is the total divided by the page size, rounded up. For example, 95 records at
        // 10 per page gives 9.5, so 10 pages.
        double dblPageCount = (double)((decimal)recordCount / (decimal)int.Parse(ddlpaging.SelectedValue));
        int pageCount = (int)Math.Ceiling(dblPageCount);

        // The second test holds only when currentPage is below 1, so both tests can't pass
        // together and startIndex starts at 1. The lines below then move it.
        startIndex = ((currentPage > 1) && (currentPage + pagerSpan - 1 < pagerSpan)) ? currentPage : 1;

        endIndex = (pageCount > pagerSpan) ? pagerSpan : pageCount;
        // pagerSpan % 2 is 1, so this branch runs for every page after the first. Page 2 shows up
        // to page 5, and later pages end two beyond the current page, which keeps it in the
        // middle. Page 1 takes the else branch and ends at 5 - 1 + 1 = 5.
        if (currentPage > pagerSpan % 2)
        {
            if (currentPage == 2)
                endIndex = 5;
            else
                endIndex = currentPage + 2;
        }
        else
        {
            endIndex = (pagerSpan - currentPage) + 1;
        }

        // Slides the window so it spans five pages ending at endIndex. Example: current page 6
        // gives endIndex 8, so startIndex becomes 4 and pages 4 to 8 are listed.
        if (endIndex - (pagerSpan - 1) > startIndex)
            startIndex = endIndex - (pagerSpan - 1);

        // Near the end, the window is clamped to the last page and pulled back to keep five links
        // where possible. With 10 pages and current page 10, endIndex 12 becomes 10 and startIndex
        // becomes 6. With only 3 pages the start would be -1, so it falls back to 1.
        if (endIndex > pageCount)
        {
            endIndex = pageCount;
            startIndex = (((endIndex - pagerSpan) + 1) > 0) ? (endIndex - pagerSpan) + 1 : 1;
        }

        // First and "<<" appear only past page 1, and "<<" points at the previous page.
        if (currentPage > 1)
        {
            pages.Add(new ListItem("First", "1"));
        }

        if (currentPage > 1)
        {
            pages.Add(new ListItem("<<", (currentPage - 1).ToString()));
        }

        for (int i = startIndex; i <= endIndex; i++)
        {
            // The third ListItem argument is Enabled, so the current page's number is shown but
            // can't be clicked.
            pages.Add(new ListItem(i.ToString(), i.ToString(), i != currentPage));
        }

        // ">>" needs a following page. Last is added whenever the current page differs from the
        // rounded-up page count.
        if (currentPage < pageCount)
        {
            pages.Add(new ListItem(">>", (currentPage + 1).ToString()));
        }

        if (currentPage != pageCount)
        {
            pages.Add(new ListItem("Last", pageCount.ToString()));
        }

        rptPager.DataSource = pages;
        rptPager.DataBind();
    }

    /// <summary>
    /// Page links post back here. The group comes from Session, which btnsession_Click must have
    /// set; otherwise ToString throws.
    /// </summary>
    protected void Page_Changed(object sender, EventArgs e)
    {
        int pageIndex = int.Parse((sender as LinkButton).CommandArgument);
        this.BindData(pageIndex, Session["GroupName"].ToString());
    }

    /// <summary>
    /// Changing the page size resets to page 1, because the old page number may lie past the new
    /// last page.
    /// </summary>
    protected void ddlpaging_SelectedIndexChanged(object sender, EventArgs e)
    {
        this.BindData(1, Session["GroupName"].ToString());
    }

    /// <summary>
    /// Saves decisions for the ticked grid rows. Each ticked row is checked against the rules for
    /// the session group. The first failing row stops the loop with an alert, but rows handled
    /// earlier in the loop stay written, because each statement commits on its own.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        foreach (GridViewRow row in grdAgentDetails.Rows)
        {
            int rowIndex = row.RowIndex;
            // Each control is found by its ID in the row's templates. If an ID is renamed in the
            // markup, FindControl returns null and the first use of that control throws.
            CheckBox chk = row.FindControl("chkfilestatus") as CheckBox;
            DropDownList ddlStatus = row.FindControl("ddlStatus") as DropDownList;
            TextBox txtRemarkAgent = row.FindControl("txtRemarkAgent") as TextBox;
            TextBox txtChkDDate = row.FindControl("txtChkDDate") as TextBox;
            TextBox txtBankVoucherNo = row.FindControl("txtBankVoucherNo") as TextBox;
            DropDownList ddlClearance = row.FindControl("ddlClearance") as DropDownList;
            TextBox txtClearanceDate = row.FindControl("txtClearanceDate") as TextBox;
            TextBox txtDocumentHandoverDate = row.FindControl("txtDocumentHandoverDate") as TextBox;
            TextBox txthandoverto = row.FindControl("txthandoverto") as TextBox;
            TextBox txthandovercompany = row.FindControl("txthandovercompany") as TextBox;
            TextBox txtVBClearanceDate = row.FindControl("txtVBClearanceDate") as TextBox;
            TextBox txtPolicyDispatchAddress = row.FindControl("txtPolicyDispatchAddress") as TextBox;
            TextBox txtPolicyDispatchPinCode = row.FindControl("txtPolicyDispatchPinCode") as TextBox;
            TextBox txtPolicyDispatchDate = row.FindControl("txtPolicyDispatchDate") as TextBox;
            DropDownList txtCourier_fe = row.FindControl("txtCourier_fe") as DropDownList;
            TextBox txtDocketNumber = row.FindControl("txtDocketNumber") as TextBox;
            TextBox txtHandoverDate = row.FindControl("txtHandoverDate") as TextBox;
            TextBox txtHandoverPerosn = row.FindControl("txtHandoverPerosn") as TextBox;
            TextBox txtRelation = row.FindControl("txtRelation") as TextBox;
            TextBox txtContactNo = row.FindControl("txtContactNo") as TextBox;
            Label lblflag = row.FindControl("lblflag") as Label;


            // Only ticked rows are validated or written; unticked rows are skipped entirely.
            if (chk.Checked)
            {
                // Index 0 is the placeholder. A ticked row with no status chosen stops the whole
                // save, including the rows after it.
                if (ddlStatus.SelectedIndex > 0)
                {
                    // These IDs are read from the row by cell position, so they depend on the
                    // column order in the markup: 28 is the agent id, 49 the mapping serial
                    // number, 48 the customer id and 47 the log id. Adding or moving a column
                    // shifts them.
                    string agent_id = row.Cells[28].Text;
                    string cmpmap_id = row.Cells[49].Text;
                    string customerid = row.Cells[48].Text;
                    string logid = row.Cells[47].Text;
                    // This is a page-level choice, not a per-row one, so every ticked row in one
                    // save shares the same TC/FE value.
                    string Tc_or_fe = ddltcorfe.SelectedValue;

                    // Per-group required-field checks run before any write for this row. OPSAgent1
                    // must choose both ddltcorfe and ddlreason when marking a row "Not Ok".
                    // OPSAgent2 has no extra checks.
                    if (Session["GroupName"].ToString() == "OPSAgent1" && ddlStatus.SelectedValue == "Not Ok")
                    {
                        if (Tc_or_fe == "--Select--")
                        {
                            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('Please Select TC Or FE OR Payment Error')", true);
                            return;
                        }
                        if (ddlreason.SelectedValue == "--Select--")
                        {
                            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('Please Select TC Or FE OR Payment Error')", true);
                            return;
                        }
                     }
                    else if (Session["GroupName"].ToString() == "OPSAgent3"  )
                    {
                        // An empty lblflag, filled from the bound data, blocks an OPSAgent3 save
                        // with the payment-details alert.
                        if(lblflag.Text == "" || lblflag.Text == null)
                        {
                            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('Oooops You Forget Fill Payment Details')", true);
                            return;
                            
                        }
                    }
                    else if (Session["GroupName"].ToString() == "OPSAgent4")
                    {
                        // OPSAgent4 needs the handover date, recipient and company. They are
                        // checked in that order, and only the first missing one is reported.
                        if (txtDocumentHandoverDate.Text == "")
                        {
                            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('Please Insert Document Handover Date')", true);
                            return;
                        }
                        else if (txthandoverto.Text == "")
                        {
                            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('Please Insert Document Handover To')", true);
                            return;
                        }
                        else if (txthandovercompany.Text == "")
                        {
                            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('Please Insert Document Handover Company')", true);
                            return;
                        }

                    }
                    else if (Session["GroupName"].ToString() == "OPSAgent5")
                    {
                        // OPSAgent5 must fill the date that is saved into the [64VB] column.
                        if (txtVBClearanceDate.Text == "")
                        {
                            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('Please Insert 64 VB Date')", true);
                            return;
                        }
                    }
                    else if (Session["GroupName"].ToString() == "OPSAgent6")
                    {
                        // OPSAgent6 needs an address, pin code, dispatch date and a courier other
                        // than the "--Select--" item inserted in RowDataBound.
                        if (txtPolicyDispatchAddress.Text == "")
                        {
                            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('Please Insert Policy Dispatch Address')", true);
                            return;
                        }
                        else if (txtPolicyDispatchPinCode.Text == "")
                        {
                            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('Please Insert Policy Dispatch PinCode')", true);
                            return;
                        }
                        else if (txtPolicyDispatchDate.Text == "")
                        {
                            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('Please Insert Policy Dispatch Date')", true);
                            return;
                        }
                        else if (txtCourier_fe.SelectedValue == "--Select--")
                        {
                            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('Please select Courier Or FE Name')", true);
                            return;
                        }
                    }
                    else if (Session["GroupName"].ToString() == "OPSAgent7")
                    {
                        // OPSAgent7 needs the handover date, person, relation and contact number.
                        // The docket number is saved but not checked.
                        if (txtHandoverDate.Text == "")
                        {
                            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('Please Insert Handover Date')", true);
                            return;
                        }
                        else if (txtHandoverPerosn.Text == "")
                        {
                            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('Please Insert Handover Person')", true);
                            return;
                        }
                        else if (txtRelation.Text == "")
                        {
                            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('Please Insert Relation')", true);
                            return;
                        }
                        else if (txtContactNo.Text == "")
                        {
                            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('Please Insert Contact Number')", true);
                            return;
                        }
                    }


                    // Every ticked row that passes its checks gets one OPS_Agent history row with
                    // all stage fields, whatever the group, so fields belonging to other stages
                    // are stored with whatever the row's boxes hold. The Agent_Name column
                    // receives the session group name, and Date takes the server's getdate().
                    string sql1 = "insert into OPS_Agent (PID,Log_ID,User_Name,Agent_Name,Status,Remark "
                                  + ",Check_Dep_Date,Bank_Status,Bank_Voucher_Number,Bank_Clearance_Date,"
                    						+"Document_Handover_To,Document_Handover_Date,Document_Handedover_Company,[64VB],"
                    	                     + "Policy_dispatch_Address,Policy_Dispatch_Pin_Code,"
                    		                 + "Policy_Dispatch_Date,Courier_Company_FEName,"
                                  		 + "Docket_No,Handover_Date,Handover_Person,"
                                  		 +" relation,Contact_No,Date) "
                                  		  + "values('1',@LogId,@UserName,@GroupName,@Status,@Remark"
                                  		  + ",@CheckDepDate,@BankStatus,@BankVoucherNumber,@BankClearanceDate"
                                          + ",@HandoverTo,@DocumentHandoverDate,@HandoverCompany,@VBDate"
                                  		  + ",@DispatchAddress,@DispatchPinCode,@DispatchDate,@Courier"
                                  		  + ",@DocketNo,@HandoverDate,@HandoverPerson,@Relation"
                                  		  + ",@ContactNo,getdate())";

                    // This insert runs before the stage update below, so if that update fails, the
                    // insert is already committed.
                    ExecuteWithParameters(sql1,
                        new SqlParameter("@LogId", logid),
                        new SqlParameter("@GroupName", Session["GroupName"].ToString()),
                        new SqlParameter("@UserName", Session["username"].ToString()),
                        new SqlParameter("@Status", ddlStatus.SelectedValue),
                        new SqlParameter("@Remark", txtRemarkAgent.Text.Trim()),
                        new SqlParameter("@CheckDepDate", txtChkDDate.Text.Trim()),
                        new SqlParameter("@BankStatus", ddlClearance.SelectedValue),
                        new SqlParameter("@BankVoucherNumber", txtBankVoucherNo.Text.Trim()),
                        new SqlParameter("@BankClearanceDate", txtClearanceDate.Text.Trim()),
                        new SqlParameter("@HandoverTo", txthandoverto.Text.Trim()),
                        new SqlParameter("@DocumentHandoverDate", txtDocumentHandoverDate.Text.Trim()),
                        new SqlParameter("@HandoverCompany", txthandovercompany.Text.Trim()),
                        new SqlParameter("@VBDate", txtVBClearanceDate.Text.Trim()),
                        new SqlParameter("@DispatchAddress", txtPolicyDispatchAddress.Text.Trim()),
                        new SqlParameter("@DispatchPinCode", txtPolicyDispatchPinCode.Text.Trim()),
                        new SqlParameter("@DispatchDate", txtPolicyDispatchDate.Text.Trim()),
                        new SqlParameter("@Courier", txtCourier_fe.SelectedValue),
                        new SqlParameter("@DocketNo", txtDocketNumber.Text.Trim()),
                        new SqlParameter("@HandoverDate", txtHandoverDate.Text.Trim()),
                        new SqlParameter("@HandoverPerson", txtHandoverPerosn.Text.Trim()),
                        new SqlParameter("@Relation", txtRelation.Text.Trim()),
                        new SqlParameter("@ContactNo", txtContactNo.Text.Trim()));

                    #region Agent1 Update Code
                    // Group-specific updates to process_1_log. Every group writes its decision
                    // into Agent1_Status and records itself in ActionBy. The groups differ in
                    // which extra columns they copy and in whether the record is sent back to
                    // Campaign_1_Mapping.
                    if (Session["GroupName"].ToString() == "OPSAgent1")
                    {
                        string status = ddlStatus.SelectedValue;
                        // An OPSAgent1 "Not Ok" marks the log row Rejected, with Reject_Assign_To
                        // set to FE or TC. Any other ddltcorfe value skips both log updates, but
                        // the reason step below still runs.
                        if (ddlStatus.SelectedValue == "Not Ok")
                        {
                           if(ddltcorfe.SelectedValue=="FE")
                           {
                               ExecuteWithParameters("Update process_1_log set Agent1_Status= @Status ," +
                                   "Agent1_Remark = @Remark,"+
                                   "Reject_Assign_To=@RejectAssignTo,CallType='Rejected',CallStatus='Reject By OpsAgent', ActionBy = @ActionBy , " +
                                   "LastModify=getdate() where log_id = @LogId",
                                   new SqlParameter("@Status", status),
                                   new SqlParameter("@Remark", txtRemarkAgent.Text.Trim()),
                                   new SqlParameter("@RejectAssignTo", ddltcorfe.SelectedValue),
                                   new SqlParameter("@ActionBy", Session["GroupName"].ToString()),
                                   new SqlParameter("@LogId", logid));
                           }
                           else if(ddltcorfe.SelectedValue=="TC")
                           {
                               // TC runs the same log update as FE and then also requeues the
                               // customer.
                               ExecuteWithParameters("Update process_1_log set Agent1_Status= @Status ," +
                                   "Agent1_Remark = @Remark," +
                                   "Reject_Assign_To=@RejectAssignTo,CallType='Rejected',CallStatus='Reject By OpsAgent', ActionBy = @ActionBy , " +
                                   "LastModify=getdate() where log_id = @LogId",
                                   new SqlParameter("@Status", status),
                                   new SqlParameter("@Remark", txtRemarkAgent.Text.Trim()),
                                   new SqlParameter("@RejectAssignTo", ddltcorfe.SelectedValue),
                                   new SqlParameter("@ActionBy", Session["GroupName"].ToString()),
                                   new SqlParameter("@LogId", logid));

                               // Requeues the customer for dialing: Call_Again_Time is set to now,
                               // the row is mapped back to the agent from cell 28, Dialed is
                               // cleared and the call type is tagged. The row is matched on both
                               // the mapping serial number and the customer id.
                               ExecuteWithParameters("Update Campaign_1_Mapping set Call_Again_Time= getdate() , " +
                                   "Agent_Id = @AgentId,Map_To_Agent = 1,Dialed = 0,Call_Again_Type='OPS Reject Call' where Srno = @Srno " +
                                   "and  Customer_id = @CustomerId",
                                   new SqlParameter("@AgentId", agent_id),
                                   new SqlParameter("@Srno", cmpmap_id),
                                   new SqlParameter("@CustomerId", customerid));
                           }

                            // Payment rows of the chosen mode for this customer get Payment_OK
                            // reset to '0'. Other reason values change nothing here.
                            if(ddlreason.SelectedValue=="Cash")
                            {
                                ExecuteWithParameters("Update Fe_Payment_Dateils set Payment_OK='0' where master_id=@CustomerId and Mode='Cash'",
                                    new SqlParameter("@CustomerId", customerid));
                            }
                            else if(ddlreason.SelectedValue=="Cheque")
                            {
                                ExecuteWithParameters("Update Fe_Payment_Dateils set Payment_OK='0' where master_id=@CustomerId and Mode='Cheque'",
                                    new SqlParameter("@CustomerId", customerid));
                            }
                        }
                        else
                        {
                            // Other OPSAgent1 statuses store only the status and remark; the call
                            // type and assignment stay as they were.
                            ExecuteWithParameters("Update process_1_log set Agent1_Status= @Status ," +
                                 "Agent1_Remark = @Remark, ActionBy = @ActionBy , " +
                                 "LastModify=getdate() where log_id = @LogId",
                                 new SqlParameter("@Status", status),
                                 new SqlParameter("@Remark", txtRemarkAgent.Text.Trim()),
                                 new SqlParameter("@ActionBy", Session["GroupName"].ToString()),
                                 new SqlParameter("@LogId", logid));
                        }

                    }
                    #endregion

                    #region Agent2 Update Code
                    else if (Session["GroupName"].ToString() == "OPSAgent2")
                    {
                        string status = ddlStatus.SelectedValue;
                        // OPSAgent2 writes the same bank fields in both branches; "Not Ok" also
                        // requeues the customer.
                        if (ddlStatus.SelectedValue == "Not Ok")
                        {
                            ExecuteWithParameters("Update process_1_log set Agent1_Status= @Status ," +
                                "Check_Dep_Date= @CheckDepDate, Bank_Voucher_Number = @BankVoucherNumber," +
                                "Bank_Clearance_Date=@BankClearanceDate,Bank_Status=@BankStatus , ActionBy = @ActionBy , " +
                                "LastModify=getdate() where log_id = @LogId",
                                new SqlParameter("@Status", status),
                                new SqlParameter("@CheckDepDate", txtChkDDate.Text.Trim()),
                                new SqlParameter("@BankVoucherNumber", txtBankVoucherNo.Text.Trim()),
                                new SqlParameter("@BankClearanceDate", txtClearanceDate.Text.Trim()),
                                new SqlParameter("@BankStatus", ddlClearance.SelectedValue),
                                new SqlParameter("@ActionBy", Session["GroupName"].ToString()),
                                new SqlParameter("@LogId", logid));

                            ExecuteWithParameters("Update Campaign_1_Mapping set Call_Again_Time= getdate() , " +
                                "Agent_Id = @AgentId,Map_To_Agent = 1,Dialed = 0,Call_Again_Type='OPS Reject Call' where Srno = @Srno " +
                                "and  Customer_id = @CustomerId",
                                new SqlParameter("@AgentId", agent_id),
                                new SqlParameter("@Srno", cmpmap_id),
                                new SqlParameter("@CustomerId", customerid));
                        }
                        else
                        {
                            ExecuteWithParameters("Update process_1_log set Agent1_Status= @Status ," +
                                "Check_Dep_Date= @CheckDepDate, Bank_Voucher_Number = @BankVoucherNumber," +
                                "Bank_Clearance_Date=@BankClearanceDate,Bank_Status=@BankStatus , ActionBy = @ActionBy , " +
                                "LastModify=getdate() where log_id = @LogId",
                                new SqlParameter("@Status", status),
                                new SqlParameter("@CheckDepDate", txtChkDDate.Text.Trim()),
                                new SqlParameter("@BankVoucherNumber", txtBankVoucherNo.Text.Trim()),
                                new SqlParameter("@BankClearanceDate", txtClearanceDate.Text.Trim()),
                                new SqlParameter("@BankStatus", ddlClearance.SelectedValue),
                                new SqlParameter("@ActionBy", Session["GroupName"].ToString()),
                                new SqlParameter("@LogId", logid));
                        }

                    }
                    #endregion
                    #region Agent3 Update Code
                    else if (Session["GroupName"].ToString() == "OPSAgent3")
                    {
                        string status = ddlStatus.SelectedValue;
                        // OPSAgent3 records only the status; "Not Ok" also requeues the customer.
                        if (ddlStatus.SelectedValue == "Not Ok")
                        {

                            ExecuteWithParameters("Update process_1_log set Agent1_Status= @Status , " +
                                "ActionBy = @ActionBy , " +
                                "LastModify=getdate() where log_id = @LogId",
                                new SqlParameter("@Status", status),
                                new SqlParameter("@ActionBy", Session["GroupName"].ToString()),
                                new SqlParameter("@LogId", logid));

                            ExecuteWithParameters("Update Campaign_1_Mapping set Call_Again_Time= getdate() , " +
                                "Agent_Id = @AgentId,Map_To_Agent = 1,Dialed = 0,Call_Again_Type='OPS Reject Call' where Srno = @Srno " +
                                "and  Customer_id = @CustomerId",
                                new SqlParameter("@AgentId", agent_id),
                                new SqlParameter("@Srno", cmpmap_id),
                                new SqlParameter("@CustomerId", customerid));
                        }
                        else
                        {
                            ExecuteWithParameters("Update process_1_log set Agent1_Status= @Status , " +
                                "ActionBy = @ActionBy , " +
                                "LastModify=getdate() where log_id = @LogId",
                                new SqlParameter("@Status", status),
                                new SqlParameter("@ActionBy", Session["GroupName"].ToString()),
                                new SqlParameter("@LogId", logid));
                        }
                    }
                    #endregion

                    #region Agent4 Update Code
                    else if (Session["GroupName"].ToString() == "OPSAgent4")
                    {
                        string status = ddlStatus.SelectedValue;
                        // OPSAgent4 stores the handover fields in both branches; "Not Ok" also
                        // requeues the customer.
                        if (ddlStatus.SelectedValue == "Not Ok")
                        {

                            ExecuteWithParameters("Update process_1_log set Agent1_Status= @Status , " +
                                "Document_Handover_To =@HandoverTo, Document_Handover_Date= @DocumentHandoverDate," +
                                "Document_Handedover_Company = @HandoverCompany , ActionBy = @ActionBy , " +
                                "LastModify=getdate() where log_id = @LogId",
                                new SqlParameter("@Status", status),
                                new SqlParameter("@HandoverTo", txthandoverto.Text.Trim()),
                                new SqlParameter("@DocumentHandoverDate", txtDocumentHandoverDate.Text.Trim()),
                                new SqlParameter("@HandoverCompany", txthandovercompany.Text.Trim()),
                                new SqlParameter("@ActionBy", Session["GroupName"].ToString()),
                                new SqlParameter("@LogId", logid));

                            ExecuteWithParameters("Update Campaign_1_Mapping set Call_Again_Time= getdate() , " +
                                "Agent_Id = @AgentId,Map_To_Agent = 1,Dialed = 0,Call_Again_Type='OPS Reject Call' where Srno = @Srno " +
                                "and  Customer_id = @CustomerId",
                                new SqlParameter("@AgentId", agent_id),
                                new SqlParameter("@Srno", cmpmap_id),
                                new SqlParameter("@CustomerId", customerid));
                        }
                        else
                        {
                            ExecuteWithParameters("Update process_1_log set Agent1_Status= @Status , " +
                                "Document_Handover_To =@HandoverTo, Document_Handover_Date= @DocumentHandoverDate," +
                                "Document_Handedover_Company = @HandoverCompany , ActionBy = @ActionBy , " +
                                "LastModify=getdate() where log_id = @LogId",
                                new SqlParameter("@Status", status),
                                new SqlParameter("@HandoverTo", txthandoverto.Text.Trim()),
                                new SqlParameter("@DocumentHandoverDate", txtDocumentHandoverDate.Text.Trim()),
                                new SqlParameter("@HandoverCompany", txthandovercompany.Text.Trim()),
                                new SqlParameter("@ActionBy", Session["GroupName"].ToString()),
                                new SqlParameter("@LogId", logid));
                        }
                    }
                    #endregion

                    #region Agent5 Update Code
                    else if (Session["GroupName"].ToString() == "OPSAgent5")
                    {
                        string status = ddlStatus.SelectedValue;
                        // OPSAgent5 stores the [64VB] date in both branches; "Not Ok" also
                        // requeues the customer.
                        if (ddlStatus.SelectedValue == "Not Ok")
                        {

                            ExecuteWithParameters("Update process_1_log set Agent1_Status= @Status , " +
                                "[64VB] =@VBDate , ActionBy = @ActionBy , " +
                                "LastModify=getdate()  where log_id = @LogId",
                                new SqlParameter("@Status", status),
                                new SqlParameter("@VBDate", txtVBClearanceDate.Text.Trim()),
                                new SqlParameter("@ActionBy", Session["GroupName"].ToString()),
                                new SqlParameter("@LogId", logid));

                            ExecuteWithParameters("Update Campaign_1_Mapping set Call_Again_Time= getdate() , " +
                                "Agent_Id = @AgentId,Map_To_Agent = 1,Dialed = 0,Call_Again_Type='OPS Reject Call' where Srno = @Srno " +
                                "and  Customer_id = @CustomerId",
                                new SqlParameter("@AgentId", agent_id),
                                new SqlParameter("@Srno", cmpmap_id),
                                new SqlParameter("@CustomerId", customerid));
                        }
                        else
                        {
                            ExecuteWithParameters("Update process_1_log set Agent1_Status= @Status , " +
                                "[64VB] =@VBDate , ActionBy = @ActionBy , " +
                                "LastModify=getdate()  where log_id = @LogId",
                                new SqlParameter("@Status", status),
                                new SqlParameter("@VBDate", txtVBClearanceDate.Text.Trim()),
                                new SqlParameter("@ActionBy", Session["GroupName"].ToString()),
                                new SqlParameter("@LogId", logid));
                        }
                    }
                    #endregion

                    #region Agent6 Update Code
                    else if (Session["GroupName"].ToString() == "OPSAgent6")
                    {
                        string status = ddlStatus.SelectedValue;
                        // OPSAgent6 sets Courier_Flag to 'CourierPending' alongside the dispatch
                        // fields in both branches; "Not Ok" also requeues the customer. The
                        // courier saved is the Fe_id bound as the dropdown value, not the
                        // displayed name.
                        if (ddlStatus.SelectedValue == "Not Ok")
                        {
                            ExecuteWithParameters("Update process_1_log set Agent1_Status= @Status, " +
                                "Policy_dispatch_Address = @DispatchAddress,Policy_Dispatch_Pin_Code=@DispatchPinCode, " +
                                "Policy_Dispatch_Date =@DispatchDate, Courier_Company_FEName=@Courier," +
                                "Courier_Flag='CourierPending', ActionBy = @ActionBy  , " +
                                "LastModify=getdate() where log_id = @LogId",
                                new SqlParameter("@Status", status),
                                new SqlParameter("@DispatchAddress", txtPolicyDispatchAddress.Text.Trim()),
                                new SqlParameter("@DispatchPinCode", txtPolicyDispatchPinCode.Text.Trim()),
                                new SqlParameter("@DispatchDate", txtPolicyDispatchDate.Text.Trim()),
                                new SqlParameter("@Courier", txtCourier_fe.SelectedValue),
                                new SqlParameter("@ActionBy", Session["GroupName"].ToString()),
                                new SqlParameter("@LogId", logid));

                            ExecuteWithParameters("Update Campaign_1_Mapping set Call_Again_Time= getdate() , " +
                               "Agent_Id = @AgentId,Map_To_Agent = 1,Dialed = 0,Call_Again_Type='OPS Reject Call' where Srno = @Srno " +
                               "and  Customer_id = @CustomerId",
                               new SqlParameter("@AgentId", agent_id),
                               new SqlParameter("@Srno", cmpmap_id),
                               new SqlParameter("@CustomerId", customerid));
                        }
                        else
                        {
                            ExecuteWithParameters("Update process_1_log set Agent1_Status= @Status, " +
                                "Policy_dispatch_Address = @DispatchAddress,Policy_Dispatch_Pin_Code=@DispatchPinCode, " +
                                "Policy_Dispatch_Date =@DispatchDate, Courier_Company_FEName=@Courier," +
                                "Courier_Flag='CourierPending', ActionBy = @ActionBy  , " +
                                "LastModify=getdate() where log_id = @LogId",
                                new SqlParameter("@Status", status),
                                new SqlParameter("@DispatchAddress", txtPolicyDispatchAddress.Text.Trim()),
                                new SqlParameter("@DispatchPinCode", txtPolicyDispatchPinCode.Text.Trim()),
                                new SqlParameter("@DispatchDate", txtPolicyDispatchDate.Text.Trim()),
                                new SqlParameter("@Courier", txtCourier_fe.SelectedValue),
                                new SqlParameter("@ActionBy", Session["GroupName"].ToString()),
                                new SqlParameter("@LogId", logid));
                        }
                    }
                    #endregion

                    #region Agent7 Update Code
                    else if (Session["GroupName"].ToString() == "OPSAgent7")
                    {
                        string status = ddlStatus.SelectedValue;
                        // Unlike the other groups, OPSAgent7 tests for "Ok". That status only
                        // saves the handover fields, while any other status also requeues the
                        // customer.
                        if (ddlStatus.SelectedValue == "Ok")
                        {

                            ExecuteWithParameters("Update process_1_log set Agent1_Status= @Status, Docket_No=@DocketNo," +
                                "Handover_Date=@HandoverDate, Handover_Person=@HandoverPerson," +
                                "relation=@Relation,Contact_No=@ContactNo, ActionBy = @ActionBy  , " +
                                "LastModify=getdate() where log_id = @LogId",
                                new SqlParameter("@Status", status),
                                new SqlParameter("@DocketNo", txtDocketNumber.Text.Trim()),
                                new SqlParameter("@HandoverDate", txtHandoverDate.Text.Trim()),
                                new SqlParameter("@HandoverPerson", txtHandoverPerosn.Text.Trim()),
                                new SqlParameter("@Relation", txtRelation.Text.Trim()),
                                new SqlParameter("@ContactNo", txtContactNo.Text.Trim()),
                                new SqlParameter("@ActionBy", Session["GroupName"].ToString()),
                                new SqlParameter("@LogId", logid));

                        }
                        else
                        {
                            ExecuteWithParameters("Update process_1_log set Agent1_Status= @Status, Docket_No=@DocketNo," +
                                "Handover_Date=@HandoverDate, Handover_Person=@HandoverPerson," +
                                "relation=@Relation,Contact_No=@ContactNo, ActionBy = @ActionBy  , " +
                                "LastModify=getdate() where log_id = @LogId",
                                new SqlParameter("@Status", status),
                                new SqlParameter("@DocketNo", txtDocketNumber.Text.Trim()),
                                new SqlParameter("@HandoverDate", txtHandoverDate.Text.Trim()),
                                new SqlParameter("@HandoverPerson", txtHandoverPerosn.Text.Trim()),
                                new SqlParameter("@Relation", txtRelation.Text.Trim()),
                                new SqlParameter("@ContactNo", txtContactNo.Text.Trim()),
                                new SqlParameter("@ActionBy", Session["GroupName"].ToString()),
                                new SqlParameter("@LogId", logid));

                            ExecuteWithParameters("Update Campaign_1_Mapping set Call_Again_Time= getdate() , " +
                               "Agent_Id = @AgentId,Map_To_Agent = 1,Dialed = 0,Call_Again_Type='OPS Reject Call' where Srno = @Srno " +
                               "and  Customer_id = @CustomerId",
                               new SqlParameter("@AgentId", agent_id),
                               new SqlParameter("@Srno", cmpmap_id),
                               new SqlParameter("@CustomerId", customerid));
                        }
                    }
                    #endregion
                }
                else
                {
                    ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('Please Select Status ')", true);
                    return;
                }
                // Runs after each saved row; with the shared alert key, the browser gets a single
                // alert. The grid is rebound to page 1 after each saved row, which also resets the
                // pager.
                ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('Data Assigned')", true);
                this.BindData(1, Session["GroupName"].ToString());
            }
        }
    }

    /// <summary>
    /// Runs for each grid row during binding. For data rows it loads the courier list and
    /// highlights rows that started today. Once the grid reports rows, it applies the column layout
    /// for the group chosen in ddlsession, not the one stored in Session.
    /// </summary>
    protected void grdAgentDetails_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList ddlCourier_fe = e.Row.FindControl("txtCourier_fe") as DropDownList;
            // The FE list is queried once for every data row. Values are Fe_id and texts are
            // FE_Name. The inserted first item has "--Select--" as both text and value, which the
            // OPSAgent6 check compares against.
            ddlCourier_fe.DataSource = FunctionClassObj.GetData("select distinct Fe_id,FE_Name from tbl_FieldExecutive");
            ddlCourier_fe.DataTextField = "FE_Name";
            ddlCourier_fe.DataValueField = "Fe_id";
            ddlCourier_fe.DataBind();
            ddlCourier_fe.Items.Insert(0, new ListItem("--Select--"));
        }

        // Today's date is formatted as MM/dd/yy and compared with the first space-separated token
        // of Start_Time's string form. The highlight fires only when that value prints in the same
        // month/day/two-digit-year shape.
        string compareDate = DateTime.Now.ToString("MM/dd/yy");
        string Time = Convert.ToString(DataBinder.Eval(e.Row.DataItem, "Start_Time"));

        if (!String.IsNullOrEmpty(Time))
        {
            var arr = Time.Split(' ');
            if (arr[0] == compareDate)
            {
                e.Row.BackColor = System.Drawing.Color.Pink;
            }
        }

        // Columns are shared by all rows, so the same visibility settings are reapplied on every
        // row bound. Columns 0 and 3 are never touched. A column not listed for a group keeps its
        // previous setting; for example, only OPSAgent2 and OPSAgent3 turn column 4 on, and
        // nothing here turns it off.
        if (grdAgentDetails.Rows.Count > 0)
        {
            // OPSAgent1 sees column 5 and hides columns 1, 2 and 6 to 23.
            if (ddlsession.SelectedValue == "OPSAgent1")
            {
                grdAgentDetails.Columns[1].Visible = false;
                grdAgentDetails.Columns[2].Visible = false;
                grdAgentDetails.Columns[5].Visible = true;
                grdAgentDetails.Columns[6].Visible = false;
                grdAgentDetails.Columns[7].Visible = false;
                grdAgentDetails.Columns[8].Visible = false;
                grdAgentDetails.Columns[9].Visible = false;
                grdAgentDetails.Columns[10].Visible = false;
                grdAgentDetails.Columns[11].Visible = false;
                grdAgentDetails.Columns[12].Visible = false;
                grdAgentDetails.Columns[13].Visible = false;
                grdAgentDetails.Columns[14].Visible = false;
                grdAgentDetails.Columns[15].Visible = false;
                grdAgentDetails.Columns[16].Visible = false;
                grdAgentDetails.Columns[17].Visible = false;
                grdAgentDetails.Columns[18].Visible = false;
                grdAgentDetails.Columns[19].Visible = false;
                grdAgentDetails.Columns[20].Visible = false;
                grdAgentDetails.Columns[21].Visible = false;
                grdAgentDetails.Columns[22].Visible = false;
                grdAgentDetails.Columns[23].Visible = false;
            }
            else if (ddlsession.SelectedValue == "OPSAgent2")
            {
                // OPSAgent2 sees columns 4 and 6 to 9.
                grdAgentDetails.Columns[1].Visible = false;
                grdAgentDetails.Columns[2].Visible = false;
                grdAgentDetails.Columns[4].Visible = true;
                grdAgentDetails.Columns[5].Visible = false;
                grdAgentDetails.Columns[6].Visible = true;
                grdAgentDetails.Columns[7].Visible = true;
                grdAgentDetails.Columns[8].Visible = true;
                grdAgentDetails.Columns[9].Visible = true;
                grdAgentDetails.Columns[10].Visible = false;
                grdAgentDetails.Columns[11].Visible = false;
                grdAgentDetails.Columns[12].Visible = false;
                grdAgentDetails.Columns[13].Visible = false;
                grdAgentDetails.Columns[14].Visible = false;
                grdAgentDetails.Columns[15].Visible = false;
                grdAgentDetails.Columns[16].Visible = false;
                grdAgentDetails.Columns[17].Visible = false;
                grdAgentDetails.Columns[18].Visible = false;
                grdAgentDetails.Columns[19].Visible = false;
                grdAgentDetails.Columns[20].Visible = false;
                grdAgentDetails.Columns[21].Visible = false;
                grdAgentDetails.Columns[22].Visible = false;
                grdAgentDetails.Columns[23].Visible = false;
            }
            else if (ddlsession.SelectedValue == "OPSAgent3")
            {
                // OPSAgent3 sees columns 2, 4 and 23; column 1 is left as it was.
                grdAgentDetails.Columns[2].Visible = true;
                grdAgentDetails.Columns[4].Visible = true;
                grdAgentDetails.Columns[5].Visible = false;
                grdAgentDetails.Columns[6].Visible = false;
                grdAgentDetails.Columns[7].Visible = false;
                grdAgentDetails.Columns[8].Visible = false;
                grdAgentDetails.Columns[9].Visible = false;
                grdAgentDetails.Columns[10].Visible = false;
                grdAgentDetails.Columns[11].Visible = false;
                grdAgentDetails.Columns[12].Visible = false;
                grdAgentDetails.Columns[13].Visible = false;
                grdAgentDetails.Columns[14].Visible = false;
                grdAgentDetails.Columns[15].Visible = false;
                grdAgentDetails.Columns[16].Visible = false;
                grdAgentDetails.Columns[17].Visible = false;
                grdAgentDetails.Columns[18].Visible = false;
                grdAgentDetails.Columns[19].Visible = false;
                grdAgentDetails.Columns[20].Visible = false;
                grdAgentDetails.Columns[21].Visible = false;
                grdAgentDetails.Columns[22].Visible = false;
                grdAgentDetails.Columns[23].Visible = true;
            }
            else if (ddlsession.SelectedValue == "OPSAgent4")
            {
                // OPSAgent4 sees columns 2 and 10 to 12.
                grdAgentDetails.Columns[1].Visible = false;
                grdAgentDetails.Columns[2].Visible = true;
                grdAgentDetails.Columns[5].Visible = false;
                grdAgentDetails.Columns[6].Visible = false;
                grdAgentDetails.Columns[7].Visible = false;
                grdAgentDetails.Columns[8].Visible = false;
                grdAgentDetails.Columns[9].Visible = false;
                grdAgentDetails.Columns[10].Visible = true;
                grdAgentDetails.Columns[11].Visible = true;
                grdAgentDetails.Columns[12].Visible = true;
                grdAgentDetails.Columns[13].Visible = false;
                grdAgentDetails.Columns[14].Visible = false;
                grdAgentDetails.Columns[15].Visible = false;
                grdAgentDetails.Columns[16].Visible = false;
                grdAgentDetails.Columns[17].Visible = false;
                grdAgentDetails.Columns[18].Visible = false;
                grdAgentDetails.Columns[19].Visible = false;
                grdAgentDetails.Columns[20].Visible = false;
                grdAgentDetails.Columns[21].Visible = false;
                grdAgentDetails.Columns[22].Visible = false;
                grdAgentDetails.Columns[23].Visible = false;
            }
            else if (ddlsession.SelectedValue == "OPSAgent5")
            {
                // OPSAgent5 sees columns 2 and 13.
                grdAgentDetails.Columns[1].Visible = false;
                grdAgentDetails.Columns[2].Visible = true;
                grdAgentDetails.Columns[5].Visible = false;
                grdAgentDetails.Columns[6].Visible = false;
                grdAgentDetails.Columns[7].Visible = false;
                grdAgentDetails.Columns[8].Visible = false;
                grdAgentDetails.Columns[9].Visible = false;
                grdAgentDetails.Columns[10].Visible = false;
                grdAgentDetails.Columns[11].Visible = false;
                grdAgentDetails.Columns[12].Visible = false;
                grdAgentDetails.Columns[13].Visible = true;
                grdAgentDetails.Columns[14].Visible = false;
                grdAgentDetails.Columns[15].Visible = false;
                grdAgentDetails.Columns[16].Visible = false;
                grdAgentDetails.Columns[17].Visible = false;
                grdAgentDetails.Columns[18].Visible = false;
                grdAgentDetails.Columns[19].Visible = false;
                grdAgentDetails.Columns[20].Visible = false;
                grdAgentDetails.Columns[21].Visible = false;
                grdAgentDetails.Columns[22].Visible = false;
                grdAgentDetails.Columns[23].Visible = false;
            }
            else if (ddlsession.SelectedValue == "OPSAgent6")
            {
                // OPSAgent6 sees columns 2 and 14 to 17.
                grdAgentDetails.Columns[1].Visible = false;
                grdAgentDetails.Columns[2].Visible = true;
                grdAgentDetails.Columns[5].Visible = false;
                grdAgentDetails.Columns[6].Visible = false;
                grdAgentDetails.Columns[7].Visible = false;
                grdAgentDetails.Columns[8].Visible = false;
                grdAgentDetails.Columns[9].Visible = false;
                grdAgentDetails.Columns[10].Visible = false;
                grdAgentDetails.Columns[11].Visible = false;
                grdAgentDetails.Columns[12].Visible = false;
                grdAgentDetails.Columns[13].Visible = false;
                grdAgentDetails.Columns[14].Visible = true;
                grdAgentDetails.Columns[15].Visible = true;
                grdAgentDetails.Columns[16].Visible = true;
                grdAgentDetails.Columns[17].Visible = true;
                grdAgentDetails.Columns[18].Visible = false;
                grdAgentDetails.Columns[19].Visible = false;
                grdAgentDetails.Columns[20].Visible = false;
                grdAgentDetails.Columns[21].Visible = false;
                grdAgentDetails.Columns[22].Visible = false;
                grdAgentDetails.Columns[23].Visible = false;
            }
            else if (ddlsession.SelectedValue == "OPSAgent7")
            {
                // OPSAgent7 sees columns 2 and 18 to 23.
                grdAgentDetails.Columns[1].Visible = false;
                grdAgentDetails.Columns[2].Visible = true;
                grdAgentDetails.Columns[5].Visible = false;
                grdAgentDetails.Columns[6].Visible = false;
                grdAgentDetails.Columns[7].Visible = false;
                grdAgentDetails.Columns[8].Visible = false;
                grdAgentDetails.Columns[9].Visible = false;
                grdAgentDetails.Columns[10].Visible = false;
                grdAgentDetails.Columns[11].Visible = false;
                grdAgentDetails.Columns[12].Visible = false;
                grdAgentDetails.Columns[13].Visible = false;
                grdAgentDetails.Columns[14].Visible = false;
                grdAgentDetails.Columns[15].Visible = false;
                grdAgentDetails.Columns[16].Visible = false;
                grdAgentDetails.Columns[17].Visible = false;
                grdAgentDetails.Columns[18].Visible = true;
                grdAgentDetails.Columns[19].Visible = true;
                grdAgentDetails.Columns[20].Visible = true;
                grdAgentDetails.Columns[21].Visible = true;
                grdAgentDetails.Columns[22].Visible = true;
                grdAgentDetails.Columns[23].Visible = true;
            }
        }

    }

    /// <summary>
    /// Reorders the cells of every row type, with no row-type filter. Each pass removes the cell
    /// currently at index 1 and collects it, and the collected cells are then appended in removal
    /// order. With N columns, cells 1 to N move after the remaining cells, and cell 0 stays first.
    /// The row needs at least N + 1 cells for index 1 to exist on every pass.
    /// </summary>
    protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
    {
        GridViewRow row = e.Row;

        List<TableCell> headerCells = new List<TableCell>();
        foreach (DataControlField column in grdAgentDetails.Columns)
        {
            TableCell headerCell = row.Cells[1];
            row.Cells.Remove(headerCell);
            headerCells.Add(headerCell);
        }

        row.Cells.AddRange(headerCells.ToArray());
    }

    /// <summary>
    /// A search always starts at page 1 with the stored group.
    /// </summary>
    protected void BtnSearch_Click(object sender, EventArgs e)
    {
        this.BindData(1, Session["GroupName"].ToString());
    }

    /// <summary>
    /// Clears only the two date boxes. The other filters keep their values, and the grid is not
    /// rebound.
    /// </summary>
    protected void btnSreset_Click(object sender, EventArgs e)
    {
        txtTodate.Text = txtfromdate.Text = string.Empty;
    }

    /// <summary>
    /// Picks the working group. The placeholder sends the user to the login page after a
    /// three-second pause on the server. Response.Redirect ends the request, so the lines after
    /// this branch run only when a real group is chosen. That group is stored in
    /// Session["GroupName"], which every other handler reads, and the grid is loaded straight away.
    /// </summary>
    protected void btnsession_Click(object sender, EventArgs e)
    {
        if (ddlsession.SelectedValue == "--Select--")
        {
            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('Wrong Session')", true);
            System.Threading.Thread.Sleep(3000);
            Response.Redirect("~/login.aspx");
        }
        else
        {
            string grp = ddlsession.SelectedValue;
            Session["GroupName"] = grp;
            BindData(1, grp);
            pnl1.HeaderText = grp;
        }

        // Only OPSAgent1 can set TC or FE; for other groups the dropdown is disabled, and
        // btnSave_Click reads it only for OPSAgent1 rejections.
        if (ddlsession.SelectedValue == "OPSAgent1")
        {
            ddltcorfe.Enabled = true;
        }
        else
            ddltcorfe.Enabled = false;
    }

    /// <summary>
    /// Reloads page 1 with the current filters and stored group.
    /// </summary>
    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        this.BindData(1, Session["GroupName"].ToString());
    }


    /// <summary>
    /// Runs raw SQL text with a 300-second timeout and returns every result set. The connection is
    /// opened here and closed in finally even when Fill fails. Errors are rethrown wrapped, with
    /// the original exception kept as the inner exception.
    /// </summary>
    public DataSet GetDataSet(string sqlString)
    {
        String connectionString = ConfigurationManager.ConnectionStrings["ConnectionString"].ToString();
        SqlConnection conn = new SqlConnection(connectionString);
        conn.Open();
        SqlDataAdapter da = new SqlDataAdapter(sqlString, conn);
        da.SelectCommand.CommandTimeout = 300;
        DataSet ds = new DataSet();
        try
        {
            da.Fill(ds);
        }
        catch (SqlException sqlErr)
        {
            // The number and message are joined with no separator, so error 208 reads "208"
            // followed directly by its text.
            throw new System.Exception(@"Database Error: " + sqlErr.Number.ToString() + sqlErr.Message, sqlErr);
        }
        catch (System.Exception Err)
        {
            throw new System.Exception("Application Error: " + Err.Message, Err);
        }
        finally
        {
            da.Dispose();
            conn.Close();
        }
        return ds;
    }

    /// <summary>
    /// Parameterized query runner used by BindData. Fill opens and closes the connection itself,
    /// and the using blocks dispose both objects. The SqlParameter objects are added to this
    /// command, so callers build new ones per call, as BindData does.
    /// </summary>
    private DataSet FillDataSet(string sqlString, params SqlParameter[] parameters)
    {
        String connectionString = ConfigurationManager.ConnectionStrings["ConnectionString"].ToString();
        using (SqlConnection conn = new SqlConnection(connectionString))
        using (SqlDataAdapter da = new SqlDataAdapter(sqlString, conn))
        {
            da.SelectCommand.CommandTimeout = 300;
            da.SelectCommand.Parameters.AddRange(parameters);
            DataSet ds = new DataSet();
            try
            {
                da.Fill(ds);
            }
            catch (SqlException sqlErr)
            {
                throw new System.Exception(@"Database Error: " + sqlErr.Number.ToString() + sqlErr.Message, sqlErr);
            }
            catch (System.Exception Err)
            {
                throw new System.Exception("Application Error: " + Err.Message, Err);
            }
            return ds;
        }
    }

    /// <summary>
    /// Runs one non-query statement on its own connection with no transaction, so each call in
    /// btnSave_Click commits separately. Exceptions are not caught here and reach the caller
    /// unwrapped. The affected-row count is ignored, so an update that matches no rows raises
    /// nothing.
    /// </summary>
    private void ExecuteWithParameters(string sql, params SqlParameter[] parameters)
    {
        String connectionString = ConfigurationManager.ConnectionStrings["ConnectionString"].ToString();
        using (SqlConnection conn = new SqlConnection(connectionString))
        using (SqlCommand cmd = new SqlCommand(sql, conn))
        {
            cmd.Parameters.AddRange(parameters);
            conn.Open();
            cmd.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Binds column 0 as the value and column 1 as the text, adds "--select--" at the top, then
    /// preselects index 1, the first real row. An empty result leaves the list with no items.
    /// </summary>
    public void BindDropDownWithSelectFirst(ref DropDownList templist, string sql)
    {
        templist.Items.Clear();
        DataTable dt = FunctionClassObj.GetData(sql);
        templist.DataSource = dt;
        if (dt.Rows.Count > 0)
        {
            templist.DataValueField = dt.Columns[0].ToString();
            templist.DataTextField = dt.Columns[1].ToString();
            templist.DataBind();
            templist.Items.Insert(0, "--select--");

        }
        else { templist.Items.Clear(); }

        if (dt.Rows.Count > 0)
        {
            templist.SelectedIndex = 1;
        }
    }
    /// <summary>
    /// Uses column 0 for both text and value, so one-column queries work. A blank item is inserted
    /// at the top; nothing is selected after the rebind, so SelectedItem is that new first item.
    /// Its text becomes "--select--" while its value stays empty. An empty result leaves the list
    /// with no items.
    /// </summary>
    public void BindDropDown(ref DropDownList templist, string sql)
    {
        templist.Items.Clear();
        DataTable dt = FunctionClassObj.GetData(sql);
        templist.DataSource = dt;
        if (dt.Rows.Count > 0)
        {
            templist.DataValueField = dt.Columns[0].ToString();
            templist.DataTextField = dt.Columns[0].ToString();
            templist.DataBind();
            templist.Items.Insert(0, "");
            templist.Items[0].Value = "";
            templist.SelectedItem.Text = "--select--";
        }
        else { templist.Items.Clear(); }
    }

    /// <summary>
    /// Reorders a day/month/year string into year-month-day for the stored procedure. Parts are
    /// copied as typed, with no padding or checks, so "3/4/99" becomes "99-4-3". Empty input or
    /// fewer than two slashes give an empty string, and any parts beyond the third are dropped.
    /// </summary>
    public string DateToyyyymmdd(string date)
    {
        if (string.IsNullOrEmpty(date))
        {
            return "";
        }
        string[] date1 = date.Split('/');
        if (date1.Length < 3)
        {
            return "";
        }
        else
        {
            return date1[2] + "-" + date1[1] + "-" + date1[0];
        }
    }

    /// <summary>
    /// Reveals the reason controls once a TC/FE choice is made; nothing here hides them again after
    /// the first load.
    /// </summary>
    protected void ddltcorfe_SelectedIndexChanged(object sender, EventArgs e)
    {
        ddlreason.Visible = true;
        lblreason.Visible = true;
    }
}
