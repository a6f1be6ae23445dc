/*
 * Lets a user review one card holder's recent transactions, choose some of them, enter a booked
 * amount, tenure and booking status for each, and save those choices. Bindgrid loads the rows into
 * Session["Data"] and the grid. Every edit handler first calls CopyToDataTable, which copies the
 * visible grid values back into that session table and rebinds. TotalAmountcal then sums the
 * ticked rows into per-tenure summary labels (6, 9, 12, 24, 36). btnsave_Click checks the session
 * table, writes each chosen row back to the database with the matching tenure's summary values,
 * and marks the row Booked.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public partial class EncashFlexi : MyDataPage
{
    /// <summary>
    /// Transaction table: it is queried by Bindgrid and updated by btnsave_Click.
    /// </summary>
    string Table1 = "process_6_master";
    /// <summary>
    /// Master-record table: Bindgrid reads the card digits and contact number from it.
    /// </summary>
    string Table2 = "Process_4_Master";
    /// <summary>
    /// Loads data only on the first request. Postbacks rely on view state and Session["Data"].
    /// Without a Master_id in the query string, the grid stays empty and a message is shown.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Request.QueryString["Master_id"] != null)
            {
                Bindgrid();
            }
            else
            {
                DisplayMessage("Data not found !");
            }
        }
    }
    /// <summary>
    /// Re-ticks the "chkbox" of each row on the current page whose integer data key appears in the
    /// session list CHECKED_ITEMS. Nothing happens when the list is absent or empty.
    /// </summary>
    void PopulateCheckedValues()
    {
        ArrayList usercontrols = (ArrayList)Session["CHECKED_ITEMS"];
        if (usercontrols != null && usercontrols.Count > 0)
        {
            foreach (GridViewRow gvrow in GridView1.Rows)
            {
                int index = Convert.ToInt32(GridView1.DataKeys[gvrow.RowIndex].Value);
                if (usercontrols.Contains(index))
                {
                    CheckBox result = (CheckBox)gvrow.FindControl("chkbox");
                    result.Checked = true;
                }
            }
        }
    }
    /// <summary>
    /// Merges the current page's tick state into the CHECKED_ITEMS list: checked keys are added
    /// once and unchecked keys are removed. Keys from rows on other pages are left alone.
    /// </summary>
    private void SaveCheckedValues()
    {
        ArrayList usercontrols = new ArrayList();
        int index = -1;
        foreach (GridViewRow gvrow in GridView1.Rows)
        {
            index = Convert.ToInt32(GridView1.DataKeys[gvrow.RowIndex].Value);
            bool result = ((CheckBox)gvrow.FindControl("chkbox")).Checked;
            // When a session list exists, this is the same list object, so additions and removals
            // apply to the stored list directly.
            if (Session["CHECKED_ITEMS"] != null)
                usercontrols = (ArrayList)Session["CHECKED_ITEMS"];
            if (result)
            {
                if (!usercontrols.Contains(index))
                    usercontrols.Add(index);
            }
            else
                usercontrols.Remove(index);
        }
        // A new list is stored only if it holds at least one key. If no list existed and nothing
        // is ticked, the session stays without one.
        if (usercontrols != null && usercontrols.Count > 0)
            Session["CHECKED_ITEMS"] = usercontrols;
    }
    /// <summary>
    /// Doubles each single quote so the value stays inside a quoted SQL literal. For example,
    /// O'Neil becomes O''Neil. A null value becomes an empty string.
    /// </summary>
    string SqlText(object value)
    {
        return Convert.ToString(value).Replace("'", "''");
    }
    /// <summary>
    /// Two-step load: first the master row, then its transactions. Only the first master row is
    /// used. If either query returns no rows, the grid and Session["Data"] keep whatever they held
    /// before.
    /// </summary>
    void Bindgrid()
    {
        // Falls back to Phone_no when mobile_calling is null or empty, so the second query always
        // matches on some contact number.
        dtTemp = FunctionClassObj.GetData("select [last_4_digits_of_card_number],case when isnull(mobile_calling,'')='' then Phone_no else mobile_calling end[mobile_calling] from " + Table2 + " where master_Id='" + SqlText(Request.QueryString["Master_id"]) + "' ");
        if (dtTemp.Rows.Count > 0)
        {
            // Matches transactions on both the card digits and the contact number. DATEDIFF(day,
            // ...) < 30 keeps transactions from 0 to 29 days ago. Style 103 renders the date as
            // dd/mm/yyyy. A null CheckFlag becomes 0, a null tenure becomes 0 and a null BStatus
            // becomes empty, so later string comparisons see a value.
            dtMain = FunctionClassObj.GetData("select ISNULL(CheckFlag,0) CheckFlag,uni_ref_No,Convert(varchar(10),Convert(date,Transaction_Date),103) Effective_Date, Merchant_Description,Transaction_Amount,CONVERT(Decimal(10,3),interest_rate) [Interest Rate],Booking_status,Booking_date,isnull(Tenure_Period,0) Tenure_Period ,cast(Booked_Amount as int) Booked_Amount,Emi_Amount,Booking_date,isnull(BStatus,'') BStatus,Compound_Interest from  " + Table1 + " where 1=1 and [last_4_digits_of_card_number]='" + SqlText(dtTemp.Rows[0]["last_4_digits_of_card_number"].ToString()) + "' and mobile_calling='" + SqlText(dtTemp.Rows[0]["mobile_calling"].ToString()) + "'  and   DATEDIFF(day,Transaction_Date,getdate()) < 30 ");
            if (dtMain.Rows.Count > 0)
            {
                // The session table is the single source of truth across postbacks.
                // CopyToDataTable, TotalAmountcal and btnsave_Click all read and modify this
                // object.
                Session["Data"] = dtMain;
                GridView1.DataSource = (DataTable)Session["Data"];
                GridView1.DataBind();
                // Sums Transaction_Amount over every loaded row, ticked or not.
                totaltransactionAmount.Text = dtMain.Compute("Sum(Transaction_Amount)", string.Empty).ToString();
            }
        }
    }
    /// <summary>
    /// Runs when the booked amount box in a row changes. It checks the amount against the row's
    /// transaction amount in cell 4, then recalculates the installment and the interest cell for
    /// that row.
    /// </summary>
    protected void txtbookedamout_change(object sender, EventArgs e)
    {
        TextBox tempTextBox = (TextBox)sender;
        // The box sits inside a cell, which sits inside the row, so two Parent steps reach the
        // GridViewRow.
        GridViewRow row = (GridViewRow)tempTextBox.Parent.Parent;
        int index = row.RowIndex;

        if (GridView1.Rows[index].Cells[6].Controls.OfType<TextBox>().FirstOrDefault().Text == "")
        {
            GridView1.Rows[index].Cells[6].Controls.OfType<TextBox>().FirstOrDefault().Text = "0";
        }
        if (GridView1.Rows[index].Cells[4].Text == "")
        {
            GridView1.Rows[index].Cells[4].Text = "0";
        }
        // An amount equal to the transaction amount is accepted. A larger one clears the box and
        // the installment label, resets both dropdowns to their first item, and stops before any
        // recalculation.
        if (Convert.ToDouble(GridView1.Rows[index].Cells[6].Controls.OfType<TextBox>().FirstOrDefault().Text) > Convert.ToDouble(GridView1.Rows[index].Cells[4].Text))
        {
            DisplayMessage("Please enter amount less than transaction amount !");
            GridView1.Rows[index].Cells[6].Controls.OfType<TextBox>().FirstOrDefault().Text = "";
            GridView1.Rows[index].Cells[8].Controls.OfType<Label>().FirstOrDefault().Text = "";
            GridView1.Rows[index].Cells[9].Controls.OfType<DropDownList>().FirstOrDefault().SelectedIndex = 0;
            GridView1.Rows[index].Cells[7].Controls.OfType<DropDownList>().FirstOrDefault().SelectedIndex = 0;
            return;
        }

        double principal = Convert.ToDouble(GridView1.Rows[index].Cells[6].Controls.OfType<TextBox>().FirstOrDefault().Text);
        double installment;
        double interest = Convert.ToDouble(GridView1.Rows[index].Cells[5].Text);
        int months = Convert.ToInt32(GridView1.Rows[index].Cells[7].Controls.OfType<DropDownList>().FirstOrDefault().SelectedValue);
        if (months != 0)
        {
            // A rate above 1 is taken as an annual percentage and turned into a monthly fraction.
            // For example, 12 becomes 0.12 / 12 = 0.01. A rate of 1 or less is used as it stands.
            if (interest > 1)
                interest = (interest / 100) / 12;

            // Standard level-payment formula P·r·(1+r)^n / ((1+r)^n − 1). With P = 10000, r = 0.01
            // and n = 6: 1.01^6 ≈ 1.061520, and the ratio is 1.061520 / 0.061520 ≈ 17.2548. The
            // installment is therefore ≈ 1725.48.
            installment = principal * interest * (Math.Pow((1 + interest), months) / (Math.Pow((1 + interest), months) - 1));
            GridView1.Rows[index].Cells[8].Controls.OfType<Label>().FirstOrDefault().Text = string.Format("{0:0.00}", installment);
            // Cell 12 gets the total paid minus the principal. In the example that is 1725.48 × 6
            // − 10000 ≈ 352.90.
            GridView1.Rows[index].Cells[12].Controls.OfType<Label>().FirstOrDefault().Text = ((Convert.ToDecimal(installment) * Convert.ToDecimal(months)) - Convert.ToDecimal(principal)).ToString();
            TotalAmountcal();
        }
    }
    /// <summary>
    /// Recomputes the summary labels for each tenure bucket from the session table. It counts only
    /// rows that are ticked, not already Booked, and have Booking_Status "Yes". Despite their
    /// names, the totalemiamt* variables add up Booked_Amount, the totalintercomp* variables add up
    /// Emi_Amount, and the totalbookedamt* variables add up Compound_Interest. Tenures other than
    /// 6, 9, 12, 24 and 36 are not counted.
    /// </summary>
    private void TotalAmountcal()
    {
        double totalemiamt = 0;
        double totalintercomp = 0;
        double totalbookedamt = 0;
        double totalemiamt9 = 0;
        double totalintercomp9 = 0;
        double totalbookedamt9 = 0;
        double totalemiamt12 = 0;
        double totalintercomp12 = 0;
        double totalbookedamt12 = 0;
        double totalemiamt24 = 0;
        double totalintercomp24 = 0;
        double totalbookedamt24 = 0;
        double totalemiamt36 = 0;
        double totalintercomp36 = 0;
        double totalbookedamt36 = 0;
        DataTable dtTemp1 = new DataTable();
        // Must run first so the session table reflects the values currently typed into the grid.
        // It also rebinds the grid.
        CopyToDataTable();
        dtTemp1 = (DataTable)Session["Data"];
        for (int i = 0; i < dtTemp1.Rows.Count; i++)
        {
            // CheckFlag holds the checkbox's text form written by CopyToDataTable. The helper's
            // result is compared with "1" to pick the ticked rows.
            if (FunctionClassObj.StringToBool(dtTemp1.Rows[i]["CheckFlag"].ToString()) == "1" && dtTemp1.Rows[i]["BStatus"].ToString() != "Booked")
            {
                if (dtTemp1.Rows[i]["Tenure_Period"].ToString() == "6")
                {
                    if (dtTemp1.Rows[i]["Booking_Status"].ToString() == "Yes")
                    {
                        if (dtTemp1.Rows[i]["Booked_Amount"].ToString() == "" || dtTemp1.Rows[i]["Booked_Amount"].ToString() == "0")
                        {
                            dtTemp1.Rows[i]["Booked_Amount"] = "0";
                        }

                        if (dtTemp1.Rows[i]["Emi_Amount"].ToString() == "" || dtTemp1.Rows[i]["Emi_Amount"].ToString() == "0")
                        {
                            dtTemp1.Rows[i]["Emi_Amount"] = "0";

                        }
                        if (dtTemp1.Rows[i]["Compound_Interest"].ToString() == "" || dtTemp1.Rows[i]["Compound_Interest"].ToString() == "0")
                        {
                            dtTemp1.Rows[i]["Compound_Interest"] = "0";
                        }
                        totalemiamt = totalemiamt + Convert.ToDouble(dtTemp1.Rows[i]["Booked_Amount"].ToString());
                        totalintercomp = totalintercomp + Convert.ToDouble(dtTemp1.Rows[i]["Emi_Amount"].ToString());
                        totalbookedamt = totalbookedamt + Convert.ToDouble(dtTemp1.Rows[i]["Compound_Interest"].ToString());
                        lbltenuredata.Text = "6";
                    }
                    else
                    {
                        lbltenuredata.Text = "";
                    }

                }
                if (dtTemp1.Rows[i]["Tenure_Period"].ToString() == "9")
                {
                    if (dtTemp1.Rows[i]["Booking_Status"].ToString() == "Yes")
                    {
                        if (dtTemp1.Rows[i]["Booked_Amount"].ToString() == "" || dtTemp1.Rows[i]["Booked_Amount"].ToString() == "0")
                        {
                            dtTemp1.Rows[i]["Booked_Amount"] = "0";
                        }

                        if (dtTemp1.Rows[i]["Emi_Amount"].ToString() == "" || dtTemp1.Rows[i]["Emi_Amount"].ToString() == "0")
                        {
                            dtTemp1.Rows[i]["Emi_Amount"] = "0";
                        }
                        if (dtTemp1.Rows[i]["Compound_Interest"].ToString() == "" || dtTemp1.Rows[i]["Compound_Interest"].ToString() == "0")
                        {
                            dtTemp1.Rows[i]["Compound_Interest"] = "0";
                        }
                        totalemiamt9 = totalemiamt9 + Convert.ToDouble(dtTemp1.Rows[i]["Booked_Amount"].ToString());
                        totalintercomp9 = totalintercomp9 + Convert.ToDouble(dtTemp1.Rows[i]["Emi_Amount"].ToString());
                        totalbookedamt9 = totalbookedamt9 + Convert.ToDouble(dtTemp1.Rows[i]["Compound_Interest"].ToString());
                        lbltenuredata.Text = "9";
                    }
                    else
                    {
                        lbltenuredata9.Text = "";
                    }

                }

                if (dtTemp1.Rows[i]["Tenure_Period"].ToString() == "12")
                {
                    if (dtTemp1.Rows[i]["Booking_Status"].ToString() == "Yes")
                    {
                        if (dtTemp1.Rows[i]["Booked_Amount"].ToString() == "" || dtTemp1.Rows[i]["Booked_Amount"].ToString() == "0")
                        {
                            dtTemp1.Rows[i]["Booked_Amount"] = "0";
                        }

                        if (dtTemp1.Rows[i]["Emi_Amount"].ToString() == "" || dtTemp1.Rows[i]["Emi_Amount"].ToString() == "0")
                        {
                            dtTemp1.Rows[i]["Emi_Amount"] = "0";
                        }
                        if (dtTemp1.Rows[i]["Compound_Interest"].ToString() == "" || dtTemp1.Rows[i]["Compound_Interest"].ToString() == "0")
                        {
                            dtTemp1.Rows[i]["Compound_Interest"] = "0";
                        }
                        totalemiamt12 = totalemiamt12 + Convert.ToDouble(dtTemp1.Rows[i]["Booked_Amount"].ToString());
                        totalintercomp12 = totalintercomp12 + Convert.ToDouble(dtTemp1.Rows[i]["Emi_Amount"].ToString());
                        totalbookedamt12 = totalbookedamt12 + Convert.ToDouble(dtTemp1.Rows[i]["Compound_Interest"].ToString());
                        lbltenuredata12.Text = "12";
                    }
                    else
                    {
                        lbltenuredata12.Text = "";
                    }

                }
                if (dtTemp1.Rows[i]["Tenure_Period"].ToString() == "24")
                {
                    if (dtTemp1.Rows[i]["Booking_Status"].ToString() == "Yes")
                    {
                        if (dtTemp1.Rows[i]["Booked_Amount"].ToString() == "" || dtTemp1.Rows[i]["Booked_Amount"].ToString() == "0")
                        {
                            dtTemp1.Rows[i]["Booked_Amount"] = "0";
                        }

                        if (dtTemp1.Rows[i]["Emi_Amount"].ToString() == "" || dtTemp1.Rows[i]["Emi_Amount"].ToString() == "0")
                        {
                            dtTemp1.Rows[i]["Emi_Amount"] = "0";
                        }
                        if (dtTemp1.Rows[i]["Compound_Interest"].ToString() == "" || dtTemp1.Rows[i]["Compound_Interest"].ToString() == "0")
                        {
                            dtTemp1.Rows[i]["Compound_Interest"] = "0";
                        }
                        totalemiamt24 = totalemiamt24 + Convert.ToDouble(dtTemp1.Rows[i]["Booked_Amount"].ToString());
                        totalintercomp24 = totalintercomp24 + Convert.ToDouble(dtTemp1.Rows[i]["Emi_Amount"].ToString());
                        totalbookedamt24 = totalbookedamt24 + Convert.ToDouble(dtTemp1.Rows[i]["Compound_Interest"].ToString());
                        lbltenuredata24.Text = "24";
                    }
                    else
                    {
                        lbltenuredata24.Text = "";
                    }
                }
                if (dtTemp1.Rows[i]["Tenure_Period"].ToString() == "36")
                {
                    if (dtTemp1.Rows[i]["Booking_Status"].ToString() == "Yes")
                    {
                        if (dtTemp1.Rows[i]["Booked_Amount"].ToString() == "" || dtTemp1.Rows[i]["Booked_Amount"].ToString() == "0")
                        {
                            dtTemp1.Rows[i]["Booked_Amount"] = "0";
                        }

                        if (dtTemp1.Rows[i]["Emi_Amount"].ToString() == "" || dtTemp1.Rows[i]["Emi_Amount"].ToString() == "0")
                        {
                            dtTemp1.Rows[i]["Emi_Amount"] = "0";
                        }
                        if (dtTemp1.Rows[i]["Compound_Interest"].ToString() == "" || dtTemp1.Rows[i]["Compound_Interest"].ToString() == "0")
                        {
                            dtTemp1.Rows[i]["Compound_Interest"] = "0";
                        }
                        totalemiamt36 = totalemiamt36 + Convert.ToDouble(dtTemp1.Rows[i]["Booked_Amount"].ToString());
                        totalintercomp36 = totalintercomp36 + Convert.ToDouble(dtTemp1.Rows[i]["Emi_Amount"].ToString());
                        totalbookedamt36 = totalbookedamt36 + Convert.ToDouble(dtTemp1.Rows[i]["Compound_Interest"].ToString());
                        lbltenuredata36.Text = "36";
                    }
                    else
                    {
                        lbltenuredata36.Text = "";
                    }
                }

            }
        }
        // After the loop, a zero total is shown as a blank label. Each tenure's label text and
        // panel visibility are decided here, replacing whatever the loop set. The 6, 9 and 36
        // panels follow the installment sum, while the 12 and 24 panels follow the booked amount
        // sum.
        lbltotalamountvalue.Text = totalemiamt.ToString();
        if (lbltotalamountvalue.Text == "0")
        {
            lbltotalamountvalue.Text = "";
        }
        lblinterestcompvalue.Text = totalbookedamt.ToString();
        if (lblinterestcompvalue.Text == "0")
        {
            lblinterestcompvalue.Text = "";
        }
        lblemiamountvalue.Text = totalintercomp.ToString();
        // For example, two 6-month rows with installments 1725.48 and 500 show 2225.48, and
        // tenure6 becomes visible. If both installments are 0, the panel is hidden and the tenure
        // label is cleared.
        if (lblemiamountvalue.Text == "0")
        {
            lblemiamountvalue.Text = "";
            lbltenuredata.Text = "";
            tenure6.Visible = false;
        }
        else
        {
            lbltenuredata.Text = "6";
            tenure6.Visible = true;
        }

        lbltotalamountvalue9.Text = totalemiamt9.ToString();
        if (lbltotalamountvalue9.Text == "0")
        {
            lbltotalamountvalue9.Text = "";
        }
        lblinterestcompvalue9.Text = totalbookedamt9.ToString();
        if (lblinterestcompvalue9.Text == "0")
        {
            lblinterestcompvalue9.Text = "";
        }
        lblemiamountvalue9.Text = totalintercomp9.ToString();
        if (lblemiamountvalue9.Text == "0")
        {
            lblemiamountvalue9.Text = "";
            lbltenuredata9.Text = "";
            tenure9.Visible = false;
        }
        else
        {
            lbltenuredata9.Text = "9";
            tenure9.Visible = true;
        }

        // Unlike the 6- and 9-month blocks, visibility here depends on the booked amount total
        // rather than the installment total.
        lbltotalamountvalue12.Text = totalemiamt12.ToString();
        if (lbltotalamountvalue12.Text == "0")
        {
            lbltotalamountvalue12.Text = "";
            lbltenuredata12.Text = "";
            tenure12.Visible = false;
        }
        else
        {
            lbltenuredata12.Text = "12";
            tenure12.Visible = true;
        }
        lblinterestcompvalue12.Text = totalbookedamt12.ToString();
        if (lblinterestcompvalue12.Text == "0")
        {
            lblinterestcompvalue12.Text = "";
        }
        lblemiamountvalue12.Text = totalintercomp12.ToString();
        if (lblemiamountvalue12.Text == "0")
        {
            lblemiamountvalue12.Text = "";
        }

        lbltotalamountvalue24.Text = totalemiamt24.ToString();
        if (lbltotalamountvalue24.Text == "0")
        {
            lbltotalamountvalue24.Text = "";
            lbltenuredata24.Text = "";
            tenure24.Visible = false;
        }
        else
        {
            lbltenuredata24.Text = "24";
            tenure24.Visible = true;
        }
        lblinterestcompvalue24.Text = totalbookedamt24.ToString();
        if (lblinterestcompvalue24.Text == "0")
        {
            lblinterestcompvalue24.Text = "";
        }
        lblemiamountvalue24.Text = totalintercomp24.ToString();
        if (lblemiamountvalue24.Text == "0")
        {
            lblemiamountvalue24.Text = "";
        }

        lblemiamountvalue36.Text = totalintercomp36.ToString();
        if (lblemiamountvalue36.Text == "0")
        {
            lblemiamountvalue36.Text = "";
            lbltenuredata36.Text = "";
            tenure36.Visible = false;
        }
        else
        {
            lbltenuredata36.Text = "36";
            tenure36.Visible = true;
        }
        lblinterestcompvalue36.Text = totalbookedamt36.ToString();
        if (lblinterestcompvalue36.Text == "0")
        {
            lblinterestcompvalue36.Text = "";
        }
        lbltotalamountvalue36.Text = totalemiamt36.ToString();
        if (lbltotalamountvalue36.Text == "0")
        {
            lbltotalamountvalue36.Text = "";
        }
    }

    /// <summary>
    /// Runs when a row's tenure dropdown changes. It warns when the 36-month rule is broken, then
    /// recalculates that row's installment and interest using the same formula as
    /// txtbookedamout_change.
    /// </summary>
    protected void ddltenure_indexchange(object sender, EventArgs e)
    {
        DropDownList tempDropDownList = (DropDownList)sender;
        GridViewRow row = (GridViewRow)tempDropDownList.Parent.Parent;
        int index = row.RowIndex;
        if (GridView1.Rows[index].Cells[6].Controls.OfType<TextBox>().FirstOrDefault().Text == "")
        {
            GridView1.Rows[index].Cells[6].Controls.OfType<TextBox>().FirstOrDefault().Text = "0";
        }
        double principal = Convert.ToDouble(GridView1.Rows[index].Cells[6].Controls.OfType<TextBox>().FirstOrDefault().Text);
        double installment;
        double interest = Convert.ToDouble(GridView1.Rows[index].Cells[5].Text);
        int months = Convert.ToInt32(GridView1.Rows[index].Cells[7].Controls.OfType<DropDownList>().FirstOrDefault().SelectedValue);

        int booked_amount_36 = 0;
        // Adds up the booked amounts of ticked, not-yet-Booked rows with tenure 36, but only on
        // the current grid page. btnsave_Click repeats this check over the whole session table.
        for (int k = 0; k < GridView1.Rows.Count; k++)
        {
            if (GridView1.Rows[k].Cells[0].Controls.OfType<CheckBox>().FirstOrDefault().Checked == true)
            {
                if (GridView1.Rows[k].Cells[11].Text != "Booked")
                {
                    if (GridView1.Rows[k].Cells[7].Controls.OfType<DropDownList>().FirstOrDefault().SelectedValue== "36")
                    {
                        if (GridView1.Rows[k].Cells[6].Controls.OfType<TextBox>().FirstOrDefault().Text != "")
                        {
                            booked_amount_36 = booked_amount_36 + Convert.ToInt32(GridView1.Rows[k].Cells[6].Controls.OfType<TextBox>().FirstOrDefault().Text);
                        }
                    }
                }
            }
        }
        // A 36-month total from 1 to 29999 only triggers a message; the calculation still goes
        // ahead. For example, 12000 + 15000 = 27000 warns, while 20000 + 15000 = 35000 does not.
        if (booked_amount_36 < 30000)
        {
            if (booked_amount_36 != 0)
            {
                DisplayMessage("Can not select 36 month on 30000");
            }
        }
        // A selected value of "0" means no tenure was chosen, so nothing is calculated and the
        // user is prompted.
        if ( months != 0)
        {
            if (interest > 1)
                interest = (interest / 100) / 12;
            installment = principal * interest * (Math.Pow((1 + interest), months) / (Math.Pow((1 + interest), months) - 1));
            GridView1.Rows[index].Cells[8].Controls.OfType<Label>().FirstOrDefault().Text = string.Format("{0:0.00}", installment);
            GridView1.Rows[index].Cells[12].Controls.OfType<Label>().FirstOrDefault().Text = ((Convert.ToDecimal(installment) * Convert.ToDecimal(months))- Convert.ToDecimal(principal)).ToString();
            TotalAmountcal();
        }
        else
        {
            DisplayMessage("Please select Tenure Period ");
        }
    }
    /// <summary>
    /// Recalculates the summary totals after a change in a row.
    /// </summary>
    protected void lblbooking_check(object sender, EventArgs e)
    {
        TotalAmountcal();
    }
    /// <summary>
    /// Ticking or unticking a row changes which rows count, so the totals are rebuilt and the
    /// 36-month rule is checked again.
    /// </summary>
    protected void chkbox_chnage(object sender, EventArgs e)
    {
        CheckBox tempCheckBox = (CheckBox)sender;
        GridViewRow row = (GridViewRow)tempCheckBox.Parent.Parent;
        int index = row.RowIndex;
        TotalAmountcal();
        Tenure();
    }

    /// <summary>
    /// Same 36-month check as in ddltenure_indexchange, limited to the visible page. It only warns
    /// and never blocks.
    /// </summary>
    private void Tenure()
    {
        int booked_amount_36 = 0;
        for (int k = 0; k < GridView1.Rows.Count; k++)
        {
            if (GridView1.Rows[k].Cells[0].Controls.OfType<CheckBox>().FirstOrDefault().Checked == true)
            {
                if (GridView1.Rows[k].Cells[11].Text != "Booked")
                {
                    if (GridView1.Rows[k].Cells[7].Controls.OfType<DropDownList>().FirstOrDefault().SelectedValue == "36")
                    {
                        if (GridView1.Rows[k].Cells[6].Controls.OfType<TextBox>().FirstOrDefault().Text != "")
                        {
                            booked_amount_36 = booked_amount_36 + Convert.ToInt32(GridView1.Rows[k].Cells[6].Controls.OfType<TextBox>().FirstOrDefault().Text);
                        }
                    }
                }
            }
        }
        if (booked_amount_36 < 30000)
        {
            if (booked_amount_36 != 0)
            {
                DisplayMessage("Can't select 36 month on 30,000");
            }
        }
    }


    /// <summary>
    /// Saves in two passes. The first pass checks every row and returns on the first failure, so no
    /// row is updated unless all of them pass. The second pass issues one UPDATE for each ticked
    /// row that is not yet Booked.
    /// </summary>
    protected void btnsave_Click(object sender, EventArgs e)
    {
        DataTable dtTemp = new DataTable();
        // Pulls the latest grid edits into the session table before it is checked.
        CopyToDataTable();
        dtTemp = (DataTable)Session["Data"];
        int maxAmt36 = 0;
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            // Each ticked row needs a booked amount other than "0", a tenure other than "0" and a
            // booking status other than "0".
            if (FunctionClassObj.StringToBool(dtTemp.Rows[i]["CheckFlag"].ToString()) == "1")
            {
                if (dtTemp.Rows[i]["booked_amount"].ToString() == "0" || dtTemp.Rows[i]["CheckFlag"].ToString() == "")
                {
                    DisplayMessage("Booking Amount is Required");
                    return;
                }

                if (dtTemp.Rows[i]["Tenure_Period"].ToString() == "0")
                {
                    DisplayMessage("Select Tenure");
                    return;
                }
                if (dtTemp.Rows[i]["Booking_Status"].ToString() == "0")
                {
                    DisplayMessage("Select Booking Status");
                    return;
                }
            }
            // Rejects a row whose amount, tenure and status are filled in and that is not yet
            // Booked, but whose box is not ticked.
            if (FunctionClassObj.StringToDecimal(dtTemp.Rows[i]["booked_amount"].ToString()) != 0 && dtTemp.Rows[i]["booked_amount"].ToString() != "" && dtTemp.Rows[i]["Tenure_Period"].ToString() != "0" && dtTemp.Rows[i]["Booking_Status"].ToString() != "" && dtTemp.Rows[i]["BStatus"].ToString() != "Booked" && FunctionClassObj.StringToBool(dtTemp.Rows[i]["CheckFlag"].ToString()) == "0")
            {
                DisplayMessage("Please select any Transaction");
                return;
            }
            // Unlike the grid-based checks, this sums 36-month booked amounts across all pages in
            // the session table.
            if (FunctionClassObj.StringToBool(dtTemp.Rows[i]["CheckFlag"].ToString()) == "1" && dtTemp.Rows[i]["BStatus"].ToString() != "Booked")
            {
                if (dtTemp.Rows[i]["Tenure_Period"].ToString() == "36")
                {
                    if (dtTemp.Rows[i]["booked_amount"].ToString() != "")
                    {
                        maxAmt36 = maxAmt36 + Convert.ToInt32(dtTemp.Rows[i]["booked_amount"].ToString());
                    }

                }
            }
        }
        // The save is refused when the combined 36-month amount is above 0 but below 30000. For
        // example, a single 25000 row is refused.
        if (maxAmt36 < 30000)
        {
            if (maxAmt36 != 0)
            {
                DisplayMessage("Can not select 36 month on 30000");
                return;
            }
        }
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            if (lblemiamountvalue.Text == "")
            {
                lblemiamountvalue.Text = "";
            }
            if (lblinterestcompvalue.Text == "")
            {
                lblinterestcompvalue.Text = "";
            }
            if (lbltotalamountvalue.Text == "")
            {
                lbltotalamountvalue.Text = "";
            }

            // Only ticked, unbooked rows with a chosen tenure are written. Rows already Booked are
            // skipped, so saving again does not rewrite them.
            if (FunctionClassObj.StringToBool(dtTemp.Rows[i]["CheckFlag"].ToString()) == "1" && dtTemp.Rows[i]["BStatus"].ToString() != "Booked")
            {
                if (dtTemp.Rows[i]["Tenure_Period"].ToString() != "0")
                {
                    // the summary labels of the row's tenure: lblemiamountvalue etc. for 6 months, lblemiamountvalue9 etc. for 9, and so on
                    string tenure = dtTemp.Rows[i]["Tenure_Period"].ToString() == "6" ? "" : dtTemp.Rows[i]["Tenure_Period"].ToString();
                    // The total columns take their values from the summary labels last filled by
                    // TotalAmountcal, not from the table. Text values pass through SqlText, and
                    // numeric values are inserted unquoted after StringToDecimal. Setting
                    // BStatus='Booked' makes the row read-only in the grid after the rebind.
                    FunctionClassObj.ExecuteCommand("Update " + Table1 + " set Booking_status='" + SqlText(dtTemp.Rows[i]["Booking_Status"]) + "',Booking_date=getdate()  ,Tenure_Period=" + FunctionClassObj.StringToDecimal(dtTemp.Rows[i]["Tenure_Period"].ToString()) + ", Booked_Amount=" + FunctionClassObj.StringToDecimal(dtTemp.Rows[i]["booked_amount"].ToString()) + ", Emi_amount=" + FunctionClassObj.StringToDecimal(dtTemp.Rows[i]["Emi_Amount"].ToString()) + "  ,TotalEmiAmount=" + FunctionClassObj.StringToDecimal(((Label)FindControl("lblemiamountvalue" + tenure)).Text) + ",TotalAmountBook=" + FunctionClassObj.StringToDecimal(((Label)FindControl("lbltotalamountvalue" + tenure)).Text) + ",TotalInterestcomponent=" + FunctionClassObj.StringToDecimal(((Label)FindControl("lblinterestcompvalue" + tenure)).Text) + ",[CheckFlag]='" + FunctionClassObj.StringToBool(dtTemp.Rows[i]["CheckFlag"].ToString()) + "',BStatus='Booked',MasterTableID=" + FunctionClassObj.StringToDecimal(Convert.ToString(Request.QueryString["master_id"])) + " where Uni_Ref_NO='" + SqlText(dtTemp.Rows[i]["Uni_Ref_NO"]) + "' ");
                }
            }
        }

        // Reloads from the database so the grid shows the saved rows as Booked. This replaces
        // Session["Data"] when rows are found.
        Bindgrid();
        DisplayMessage("Record Saved successfully");
    }

    /// <summary>
    /// The new page index is set before CopyToDataTable. The grid still holds the old page's rows
    /// at that point, so their edits are saved before DataBind shows the new page.
    /// </summary>
    protected void OnPaging(object sender, GridViewPageEventArgs e)
    {
        GridView1.PageIndex = e.NewPageIndex;
        CopyToDataTable();
    }

    /// <summary>
    /// Copies the visible grid page into a scratch table whose columns are named by the header
    /// texts. It then writes the edited fields into the matching rows of Session["Data"] and
    /// rebinds. Only rows on the current page are updated; rows on other pages keep their earlier
    /// session values.
    /// </summary>
    protected void CopyToDataTable()
    {
        DataTable dtTemp = new DataTable();
        DataTable dtmain = (DataTable)Session["Data"];
        // Column names come from the header texts, so renaming a grid header breaks the lookups in
        // the join below.
        foreach (TableCell item in GridView1.HeaderRow.Cells)
        {
            dtTemp.Columns.Add(item.Text);
        }

        // Rows are added in grid order, so each item's RowIndex is also its row position in the
        // scratch table.
        foreach (GridViewRow item in GridView1.Rows)
        {
            dtTemp.Rows.Add();
            for (int j = 0; j < item.Cells.Count; j++)
            {
                if (j == 0)
                {
                    // Cell 0 holds the checkbox. Its bool lands in a string column as text, which
                    // is the CheckFlag text other methods later test.
                    dtTemp.Rows[item.RowIndex][j] = item.Cells[0].Controls.OfType<CheckBox>().FirstOrDefault().Checked;
                }
                else if (j == 6)
                {
                    dtTemp.Rows[item.RowIndex][j] = item.Cells[6].Controls.OfType<TextBox>().FirstOrDefault().Text;
                }
                else if (j == 7)
                {
                    dtTemp.Rows[item.RowIndex][j] = item.Cells[7].Controls.OfType<DropDownList>().FirstOrDefault().SelectedValue;
                }
                else if (j == 8)
                {
                    dtTemp.Rows[item.RowIndex][j] = item.Cells[8].Controls.OfType<Label>().FirstOrDefault().Text;
                }
                else if (j == 9)
                {
                    dtTemp.Rows[item.RowIndex][j] = item.Cells[9].Controls.OfType<DropDownList>().FirstOrDefault().SelectedValue;
                }
                else if (j == 10)
                {
                    dtTemp.Rows[item.RowIndex][j] = item.Cells[10].Text;
                }
                else if (j == 11)
                {
                    dtTemp.Rows[item.RowIndex][j] = item.Cells[11].Text;
                }
                else if (j == 12)
                {
                    dtTemp.Rows[item.RowIndex][j] = item.Cells[12].Controls.OfType<Label>().FirstOrDefault().Text;
                }
                else
                {
                    dtTemp.Rows[item.RowIndex][j] = item.Cells[j].Text;
                }
            }
        }

        // Pairs each session row with its grid row by unique reference, the session's uni_ref_No
        // against the grid header "UNIQ_REF_no". Session rows without a visible counterpart are
        // not paired.
        var query = from r1 in dtmain.AsEnumerable()
                    join r2 in dtTemp.AsEnumerable()
                       on r1.Field<string>("uni_ref_No") equals r2.Field<string>("UNIQ_REF_no")
                    select new { r1, r2 };
        foreach (var l_Row in query)
        {

            // Blank booked, installment and interest amounts pass through StringToDecimal before
            // being stored in the numeric session columns.
            l_Row.r1.SetField("checkflag", l_Row.r2.Field<string>("checkflag"));
            l_Row.r1.SetField("Booked_Amount", FunctionClassObj.StringToDecimal(l_Row.r2.Field<string>("FP Booked Amount (To be Keyed in by Agent manually)")));
            l_Row.r1.SetField("Tenure_Period", l_Row.r2.Field<string>("Tenure (To be Keyed in by Agent manually)"));
            l_Row.r1.SetField("Emi_Amount", FunctionClassObj.StringToDecimal(l_Row.r2.Field<string>("EMI Amount (to be auto calculated by EMI calculator)")));
            l_Row.r1.SetField("Booking_status", l_Row.r2.Field<string>("Booking Status"));
            l_Row.r1.SetField("Compound_Interest", FunctionClassObj.StringToDecimal(l_Row.r2.Field<string>("Compound Intreset")));
        }

        // Rebinding redraws the grid from the updated session table. This also raises
        // gvDetails_RowDataBound, which locks booked rows again.
        GridView1.DataSource = (DataTable)Session["Data"];
        GridView1.DataBind();
    }
    /// <summary>
    /// Locks rows whose status cell 11 reads "Booked" by disabling the checkbox and cells 1 to 11.
    /// Cell 12 is left enabled. Other rows are re-enabled explicitly, because a row may have been
    /// disabled on an earlier bind.
    /// </summary>
    protected void gvDetails_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            CheckBox checkbox = (CheckBox)e.Row.FindControl("chkbox");
            if (e.Row.Cells[11].Text == "Booked")
            {
                checkbox.Enabled = false;
                e.Row.Cells[1].Enabled = false;
                e.Row.Cells[2].Enabled = false;
                e.Row.Cells[3].Enabled = false;
                e.Row.Cells[4].Enabled = false;
                e.Row.Cells[5].Enabled = false;
                e.Row.Cells[6].Enabled = false;
                e.Row.Cells[7].Enabled = false;
                e.Row.Cells[8].Enabled = false;
                e.Row.Cells[9].Enabled = false;
                e.Row.Cells[10].Enabled = false;
                e.Row.Cells[11].Enabled = false;
            }
            else
            {
                checkbox.Enabled = true;
                e.Row.Cells[1].Enabled = true;
                e.Row.Cells[2].Enabled = true;
                e.Row.Cells[3].Enabled = true;
                e.Row.Cells[4].Enabled = true;
                e.Row.Cells[5].Enabled = true;
                e.Row.Cells[6].Enabled = true;
                e.Row.Cells[7].Enabled = true;
                e.Row.Cells[8].Enabled = true;
                e.Row.Cells[9].Enabled = true;
                e.Row.Cells[10].Enabled = true;
                e.Row.Cells[11].Enabled = true;
            }
        }
    }

    /// <summary>
    /// The help buttons each register a startup script that opens a page in a named browser window.
    /// Reusing a window name reuses that window.
    /// </summary>
    protected void btnemical_Click(object sender, EventArgs e)
    {
        string path = HttpContext.Current.Request.Url.Host;
        // All five buttons share the key "OpenWindow". Each click is a separate postback, so only
        // one script is registered per response.
        ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "OpenWindow", "window.open('EMI_CalculatorNew.aspx','emiwindow','menubar=1,resizable=1,width=1300,height=600,scrollbars=yes');", true);

    }
    protected void btnflexiScript_Click(object sender, EventArgs e)
    {
        string path = HttpContext.Current.Request.Url.Host;
        ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "OpenWindow", "window.open('EvlaDex/FLEXIPAY Script.htm','scriptwindow','menubar=1,resizable=1,width=1300,height=600,scrollbars=yes');", true);
    }
    protected void btnflexibooking_Click(object sender, EventArgs e)
    {
        string path = HttpContext.Current.Request.Url.Host;
        ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "OpenWindow", "window.open('EvlaDex/FlexipayBOOKING.HTM','bookingwindow','menubar=1,resizable=1,width=1300,height=600,scrollbars=yes');", true);
    }
    protected void btnflexioffers_Click(object sender, EventArgs e)
    {
        string path = HttpContext.Current.Request.Url.Host;
        ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "OpenWindow", "window.open('EvlaDex/Flexipay_Offer Talk Offs.htm','offerswindow','menubar=1,resizable=1,width=1300,height=600,scrollbars=yes');", true);
    }
    protected void btnflexiFAQs_Click(object sender, EventArgs e)
    {
        string path = HttpContext.Current.Request.Url.Host;
        ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "OpenWindow", "window.open('EvlaDex/Flexipay_Frequently Asked Questions.HTM','faqwindow','menubar=1,resizable=1,width=1300,height=600,scrollbars=yes');", true);
    }

    /// <summary>
    /// For each bucket it clears the tenure and interest labels when the installment label is
    /// blank. Otherwise it sets interest to booked total × 14.5 × months / 1200. For example, 10000
    /// × 14.5 × 6 / 1200 = 725. The 9-month labels are not touched, and the booked total label must
    /// hold numeric text whenever the installment label is filled.
    /// </summary>
    protected void cleartenure()
    {
        if (lblemiamountvalue.Text == "")
        {
            lbltenuredata.Text = "";
            lblinterestcompvalue.Text = "";
        }
        else
        {
            lblinterestcompvalue.Text = (Convert.ToDecimal(lbltotalamountvalue.Text) * 14.5m * 6 / 1200).ToString();
        }

        if (lblemiamountvalue12.Text == "")
        {
            lbltenuredata12.Text = "";
            lblinterestcompvalue12.Text = "";
        }
        else
        {
            lblinterestcompvalue12.Text = (Convert.ToDecimal(lbltotalamountvalue12.Text) * 14.5m * 12 / 1200).ToString();
        }

        if (lblemiamountvalue24.Text == "")
        {
            lbltenuredata24.Text = "";
            lblinterestcompvalue24.Text = "";
        }
        else
        {
            lblinterestcompvalue24.Text = (Convert.ToDecimal(lbltotalamountvalue24.Text) * 14.5m * 24 / 1200).ToString();
        }
        if (lblemiamountvalue36.Text == "")
        {
            lbltenuredata36.Text = "";
            lblinterestcompvalue36.Text = "";
        }
        else
        {
            lblinterestcompvalue36.Text = (Convert.ToDecimal(lbltotalamountvalue36.Text) * 14.5m * 36 / 1200).ToString();
        }
    }

    protected void GridView1_SelectedIndexChanged(object sender, EventArgs e)
    {

    }
}
