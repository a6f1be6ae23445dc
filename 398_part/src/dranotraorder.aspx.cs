/*
 * Lets a user build and save telecalling orders for one customer, whose ID comes from the
 * Master_Id query string. The order lines live in a DataTable kept in ViewState under "ValdeNo"
 * and shown in gvItem. Each event that changes the lines first copies what the user typed into
 * that table with UpdateDtWithGridView2, then edits it and rebinds the grid. Each row has
 * cascading brand, category, subsegment, specification, size and item lists filled from
 * Process_239_master. Saving writes the order header and then replaces all of its item rows, and a
 * second grid lists the customer's existing orders, from which one can be loaded back for editing.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using AjaxControlToolkit;

public class TeldaTor_DranotraViewOrder : MyDataPage
{
    /// <summary>
    /// Besides the controls, lblMode ("Add" or "Edit"), lblOrderID and lblCustomerID act as page
    /// state that later handlers read, so their text must stay consistent across postbacks.
    /// </summary>
    protected ScriptManager ScriptManager1;
    protected Label lblMode;
    protected Label lblOrderID;
    protected Label lblOrderNo;
    protected DropDownList ddlState_Name;
    protected CheckBox IsCancel;
    protected Label lblCustomerID;
    protected Label lblTotalAmt;
    protected Button btnSave;
    protected Button btnCancel;
    protected Label lblMsg;
    protected GridView gvItem;
    protected LinkButton lnkAddmore;
    protected TabPanel TabPanel1;
    protected GridView GridView2;
    protected TabPanel TabPanel2;
    protected TabContainer TabContainer1;
    protected UpdatePanel UpdatePanel1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The message is cleared on every request, so a message shows only on the response of the
        // action that set it.
        lblMsg.Text = "";
        if (!IsPostBack)
        {

            if (Request.QueryString["Master_Id"] != null)
            {

                // The customer ID is copied into a label because later handlers such as GetOrder
                // read it from there, while btnSave_Click checks the query string itself.
                lblCustomerID.Text = Request.QueryString["Master_Id"].ToString();
                FunctionClassObj.BindDropDown(ref ddlState_Name, "select DISTINCT State,State from Process_242_master WHERE STATE IS NOT NULL OR STATE!='' ORDER BY 1");
                // An optional State query value preselects the state, which later feeds the
                // SP_SC_DranoTra calls that compute schemes.
                if (Request.QueryString["State"] != null)
                    FunctionClassObj.SelectValue(ref ddlState_Name, Request.QueryString["State"].ToString());

                // The customer's existing orders are loaded on first view only; after that the tab
                // change handler refreshes them.
                GetOrder();

                lblMode.Text = "Add";
            }
            else
            {
                lblMsg.Text = "Master ID Required !!";
            }

        }
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        if (Request.QueryString["Master_Id"] != null)
        {
            // A Master_Id that StringToInt turns into zero or less is treated the same as a
            // missing one.
            if (FunctionClassObj.StringToInt(Request.QueryString["Master_Id"].ToString()) > 0)
            {
                if (SaveCheck())
                {
                    if (lblMode.Text == "Add")
                    {
                        // The serial is per calendar day: it is one more than the highest
                        // Order_Sr_No among today's orders, or 1 if there are none. For example,
                        // with today's highest serial 4, this returns 5 and the order number
                        // becomes the six-digit day-month-year date followed by "-TEL-5".
                        string OrderSrNo = FunctionClassObj.ExecuteScalarString("SELECT ISNULL(MAX(Order_Sr_No),0)+1 FROM SC_ORDER_Master WHERE CONVERT(DATE,Order_Date)=CONVERT(DATE,GETDATE())");
                        lblOrderNo.Text = DateTime.Now.ToString("ddMMyy") + "-TEL-" + OrderSrNo;

                        // SELECT SCOPE_IDENTITY() after the INSERT returns the new Order_ID, which
                        // is kept in lblOrderID because the item inserts below and any later
                        // update rely on it.
                        lblOrderID.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO SC_ORDER_Master (Master_Id,Order_No,Order_Date,Order_Type,Order_Sr_No,Total_Amt,IsCancel,State) VALUES ('"
                                                                                       + FunctionClassObj.StringToInt(lblCustomerID.Text) + "','"
                                                                                       + lblOrderNo.Text + "',GETDATE(),'Telecalling'," +
                                                                                       OrderSrNo + "," +
                                                                         FunctionClassObj.StringToDecimal(lblTotalAmt.Text) + ",'" + IsCancel.Checked + "','" + ddlState_Name.SelectedValue.Replace("'", "''") + "');SELECT SCOPE_IDENTITY()");

                        // Switching to Edit makes the next save update this same order rather than
                        // insert another one.
                        lblMode.Text = "Edit";
                    }
                    else
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE SC_ORDER_Master SET Total_Amt="
                                                                                       + FunctionClassObj.StringToDecimal(lblTotalAmt.Text) + ",IsCancel='" + IsCancel.Checked + "',State='" + ddlState_Name.SelectedValue.Replace("'", "''") + "' WHERE Order_ID=" + lblOrderID.Text);
                    }

                    // Item rows are replaced as a whole: all existing rows for the order are
                    // deleted, and every row now in the grid is inserted again.
                    FunctionClassObj.ExecuteCommand("DELETE FROM SC_Order_Item WHERE ORDER_ID=" + lblOrderID.Text);
                    dtTemp = (DataTable)ViewState["ValdeNo"];
                    // The table is refreshed from the grid again so that values typed since the
                    // last postback reach the database.
                    UpdateDtWithGridView2(gvItem, dtTemp);
                    for (int I = 0; dtTemp.Rows.Count > I; I++)
                    {
                        FunctionClassObj.ExecuteCommand("INSERT INTO SC_Order_Item(Order_ID,Item_Name,QOH,MRP,QTY,Item_Total_Amt "
                            + ",[Brand_Name],[Category_Name],[Subsegment],[Specification],[Size],[Scheme_Applicable],[Scheme_Applied],[Rate_After_Discount]) "
                            + "VALUES(" + lblOrderID.Text + ",'"
                                       + dtTemp.Rows[I]["Item_Name"].ToString().Replace("'", "''") + "','"
                                        + FunctionClassObj.StringToDecimal(dtTemp.Rows[I]["QOH"].ToString()) + "','"
                                                                                 + FunctionClassObj.StringToDecimal(dtTemp.Rows[I]["MRP"].ToString()) + "','"
                                                                                                + FunctionClassObj.StringToDecimal(dtTemp.Rows[I]["QTY"].ToString()) + "','"
                                        + FunctionClassObj.StringToDecimal(dtTemp.Rows[I]["Item_Total_Amt"].ToString()) + "','"
                            + dtTemp.Rows[I]["Brand_Name"].ToString().Replace("'", "''") + "','"
                             + dtTemp.Rows[I]["Category_Name"].ToString().Replace("'", "''") + "','"
                              + dtTemp.Rows[I]["Subsegment"].ToString().Replace("'", "''") + "','"
                               + dtTemp.Rows[I]["Specification"].ToString().Replace("'", "''") + "','"
                                + dtTemp.Rows[I]["Size"].ToString().Replace("'", "''") + "','"
                                 + dtTemp.Rows[I]["Scheme_Applicable"].ToString().Replace("'", "''") + "','"
                                  + dtTemp.Rows[I]["Scheme_Applied"].ToString().Replace("'", "''") + "','"
                                   + FunctionClassObj.StringToDecimal(dtTemp.Rows[I]["Rate_After_Discount"].ToString()) + "')");
                    }

                    lblMsg.Text = "Record Saved Sucesfully !!";
                }
            }
            else
            {
                lblMsg.Text = "Master Id Required !!";
            }
        }
        else
        {
            lblMsg.Text = "Master Id Required !!";
        }
    }

    /// <summary>
    /// Validates the grid's lines before saving and writes the first problem found to lblMsg. It
    /// rejects a missing or empty table, a row whose item is still "--Select--", a row whose QTY
    /// parses to zero or less, and any item that appears on more than one row. Row numbers in
    /// messages are 1-based.
    /// </summary>
    bool SaveCheck()
    {
        dtTemp = (DataTable)ViewState["ValdeNo"];
        if (dtTemp == null)
        {
            lblMsg.Text = "Please select Atleast one Item !!";
            return false;
        }
        // The grid is copied into the table before the checks, so they see what is on screen and
        // not what was stored at the last postback.
        UpdateDtWithGridView2(gvItem, dtTemp);
        if (dtTemp.Rows.Count <= 0)
        {
            lblMsg.Text = "Please select Atleast one Item !!";
            return false;
        }
        for (int I = 0; dtTemp.Rows.Count > I; I++)
        {
            if (dtTemp.Rows[I]["Item_Name"].ToString() == "--Select--")
            {
                lblMsg.Text = "Select Item At row No. " + (I + 1);
                return false;
            }
            if (FunctionClassObj.StringToInt(dtTemp.Rows[I]["QTY"].ToString()) <= 0)
            {
                lblMsg.Text = "Quantity Required at row No. " + (I + 1);
                return false;
            }
            string Item_Name1 = dtTemp.Rows[I]["Item_Name"].ToString();
            // Each row is compared only with the rows after it, which covers every pair once. With
            // three rows, row 1 is checked against rows 2 and 3, and row 2 against row 3.
            for (int J = (I + 1); J < dtTemp.Rows.Count; J++)
            {

                string Item_Name2 = dtTemp.Rows[J]["Item_Name"].ToString();
                if (Item_Name1 == Item_Name2)
                {
                    lblMsg.Text = "Item  alredy Exist " + dtTemp.Rows[J]["Item_Name"].ToString() + "'";
                    return false;
                }
            }
        }

        return true;
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        // Clears the current order and sets the mode back to Add, so the next save inserts a new
        // order.
        lblOrderID.Text = lblOrderNo.Text
                      = lblTotalAmt.Text = "";

        // WHERE 1=2 returns no rows but keeps the columns of SC_ORDER_ITEM, which gives an empty
        // table with the right shape for the grid and the save code.
        ViewState["ValdeNo"] = dtTemp = FunctionClassObj.GetData("SELECT * FROM SC_ORDER_ITEM WHERE 1=2");
        gvItem.DataSource = dtTemp;
        gvItem.DataBind();

        lblMode.Text = "Add";
    }

    /// <summary>
    /// Fills GridView2 with all orders of the current customer. The aliases are the grid's column
    /// headers, and the CASE shows "No" when IsCancel is 0 or null and "Yes" otherwise.
    /// </summary>
    void GetOrder()
    {
        dtTemp = FunctionClassObj.GetData("SELECT [Order_Id],[Master_Id] [Master ID],[Order_No] [ORDER No.],[Order_Date] [Date],[Order_Type] [Order Type],[Total_Amt] [Order Amt],CASE WHEN Iscancel=0 OR Iscancel IS NULL THEN 'No' ELSE 'Yes' END [Cancel Order],State " +
      " FROM SC_ORDER_Master WHERE Master_Id=" + FunctionClassObj.StringToInt(lblCustomerID.Text));
        GridView2.DataSource = dtTemp;
        GridView2.DataBind();
    }

    protected void lnkEdit_Click(object sender, EventArgs e)
    {
        // The clicked link's CommandArgument holds the Order_ID to load.
        LinkButton lnkEdit = (LinkButton)sender;
        dtTemp = FunctionClassObj.GetData("SELECT * FROM SC_ORDER_Master WHERE ORDER_ID=" + FunctionClassObj.StringToInt(lnkEdit.CommandArgument) + "");
        if (dtTemp.Rows.Count > 0)
        {
            lblOrderID.Text = dtTemp.Rows[0]["Order_ID"].ToString();
            lblOrderNo.Text = dtTemp.Rows[0]["Order_No"].ToString();
            lblTotalAmt.Text = dtTemp.Rows[0]["Total_Amt"].ToString();
            IsCancel.Checked = FunctionClassObj.StringToBoolean(dtTemp.Rows[0]["IsCancel"].ToString());
            // The order's items become the working table in ViewState, so later edits and saves
            // act on this order.
            ViewState["ValdeNo"] = dtTemp = FunctionClassObj.GetData("SELECT * FROM SC_ORDER_ITEM WHERE ORDER_ID=" + lblOrderID.Text + "");
            gvItem.DataSource = dtTemp;
            gvItem.DataBind();
            lblMode.Text = "Edit";

            // Switches back to the first tab so the loaded order is visible for editing.
            TabContainer1.ActiveTabIndex = 0;
        }
    }

    protected void lnkAddmore_Click(object sender, EventArgs e)
    {
        // If there are no lines yet, an empty table with the item columns is created so that a
        // first row can be added.
        if (ViewState["ValdeNo"] == null)
        {
            dtTemp = FunctionClassObj.GetData("SELECT * FROM SC_ORDER_ITEM WHERE 1=2");
        }
        else
        {
            dtTemp = (DataTable)ViewState["ValdeNo"];
        }
        // Typed values are copied in before the blank row is added, or they would be lost when the
        // grid is rebound.
        UpdateDtWithGridView2(gvItem, dtTemp);
        dtTemp.Rows.Add(dtTemp.NewRow());
        ViewState["ValdeNo"] = dtTemp;
        gvItem.DataSource = dtTemp;
        gvItem.DataBind();
    }
    /// <summary>
    /// For each data row, fills the six lists from top to bottom, each one filtered by the value
    /// just selected in the list above it, and selects the value stored in the table for that row.
    /// It reads dtTemp by e.Row.RowIndex, so dtTemp must be the same table that was just bound to
    /// gvItem.
    /// </summary>
    protected void gvItem_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList Brand_Name = (DropDownList)e.Row.FindControl("Brand_Name");
            DropDownList Category_Name = (DropDownList)e.Row.FindControl("Category_Name");
            DropDownList Subsegment = (DropDownList)e.Row.FindControl("Subsegment");
            DropDownList Specification = (DropDownList)e.Row.FindControl("Specification");
            DropDownList Size = (DropDownList)e.Row.FindControl("Size");
            DropDownList Item_Name = (DropDownList)e.Row.FindControl("Item_Name");

            FunctionClassObj.BindDropDown(ref Brand_Name, "select DISTINCT Brand,Brand from Process_239_master ORDER BY 1");
            FunctionClassObj.SelectValue(ref Brand_Name, dtTemp.Rows[e.Row.RowIndex]["Brand_Name"].ToString());

            FunctionClassObj.BindDropDown(ref Category_Name, "select DISTINCT Category,Category from Process_239_master WHERE Brand='" + Brand_Name.SelectedValue.Replace("'", "''") + "' ORDER BY 1");
            FunctionClassObj.SelectValue(ref Category_Name, dtTemp.Rows[e.Row.RowIndex]["Category_Name"].ToString());

            FunctionClassObj.BindDropDown(ref Subsegment, "select DISTINCT Subsegment,Subsegment from Process_239_master WHERE Category='" + Category_Name.SelectedValue.Replace("'", "''") + "' ORDER BY 1");
            FunctionClassObj.SelectValue(ref Subsegment, dtTemp.Rows[e.Row.RowIndex]["Subsegment"].ToString());

            FunctionClassObj.BindDropDown(ref Specification, "select DISTINCT Specification,Specification from Process_239_master WHERE (Specification IS NOT NULL OR Specification !='') AND Subsegment='" + Subsegment.SelectedValue.Replace("'", "''") + "' ORDER BY 1");
            FunctionClassObj.SelectValue(ref Specification, dtTemp.Rows[e.Row.RowIndex]["Specification"].ToString());

            FunctionClassObj.BindDropDown(ref Size, "select DISTINCT SIZE,SIZE from Process_239_master WHERE Specification='" + Specification.SelectedValue.Replace("'", "''") + "' ORDER BY 1");
            FunctionClassObj.SelectValue(ref Size, dtTemp.Rows[e.Row.RowIndex]["SIZE"].ToString());

            // When rows are bound, the item list is filtered by brand, category and subsegment
            // only, while the Size handler below also filters by size and specification.
            FunctionClassObj.BindDropDown(ref Item_Name, "select Material,Material_Description from Process_239_master WHERE Brand='" + Brand_Name.SelectedValue.Replace("'", "''")
                                                       + "' AND Category='" + Category_Name.SelectedValue.Replace("'", "''")
                                                       + "' AND Subsegment='" + Subsegment.SelectedValue.Replace("'", "''")
                                                       + "' ORDER BY 1");
            FunctionClassObj.SelectValue(ref Item_Name, dtTemp.Rows[e.Row.RowIndex]["Item_Name"].ToString());
        }
    }
    /// <summary>
    /// Shared change handler for all six lists in a row. The sender's ToolTip holds its row index,
    /// and its ID decides which level changed. The lists below the changed one are emptied with
    /// WHERE 1=2 queries, and only the next list down is filled. For example, changing Category
    /// refills Subsegment and empties Specification, Size and Item_Name.
    /// </summary>
    protected void Item_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList Brand_Name1 = (DropDownList)sender;
        int rownum = FunctionClassObj.StringToInt(Brand_Name1.ToolTip);
        DropDownList Category_Name1 = (DropDownList)gvItem.Rows[rownum].FindControl("Category_Name");
        DropDownList Subsegment1 = (DropDownList)gvItem.Rows[rownum].FindControl("Subsegment");
        DropDownList Specification1 = (DropDownList)gvItem.Rows[rownum].FindControl("Specification");
        DropDownList Size1 = (DropDownList)gvItem.Rows[rownum].FindControl("Size");
        DropDownList Item_Name1 = (DropDownList)gvItem.Rows[rownum].FindControl("Item_Name");
        DropDownList Brand_Name = (DropDownList)gvItem.Rows[rownum].FindControl("Brand_Name");

        if (Brand_Name1.ID == "Brand_Name")
        {

            FunctionClassObj.BindDropDown(ref Category_Name1, "select DISTINCT Category,Category from Process_239_master WHERE Brand='" + Brand_Name1.SelectedValue.Replace("'", "''") + "' ORDER BY 1");
            FunctionClassObj.BindDropDown(ref Subsegment1, "select DISTINCT Subsegment,Subsegment from Process_239_master WHERE 1=2 ORDER BY 1");
            FunctionClassObj.BindDropDown(ref Specification1, "select DISTINCT Specification,Specification from Process_239_master WHERE (Specification IS NOT NULL OR Specification !='') AND 1=2 ORDER BY 1");
            FunctionClassObj.BindDropDown(ref Size1, "SELECT DISTINCT SIZE,SIZE from Process_239_Master WHERE 1=2 ORDER BY 1");
            FunctionClassObj.BindDropDown(ref Item_Name1, "select Material,Material_Description from Process_239_master WHERE 1=2");
        }
        else if (Brand_Name1.ID == "Category_Name")
        {
            FunctionClassObj.BindDropDown(ref Subsegment1, "select DISTINCT Subsegment,Subsegment from Process_239_master WHERE Category='" + Brand_Name1.SelectedValue.Replace("'", "''") + "' ORDER BY 1");
            FunctionClassObj.BindDropDown(ref Specification1, "select DISTINCT Specification,Specification from Process_239_master WHERE (Specification IS NOT NULL OR Specification !='') AND 1=2 ORDER BY 1");
            FunctionClassObj.BindDropDown(ref Size1, "SELECT DISTINCT SIZE,SIZE from Process_239_Master WHERE 1=2 ORDER BY 1");
            FunctionClassObj.BindDropDown(ref Item_Name1, "select Material,Material_Description from Process_239_master WHERE 1=2");

        }
        else if (Brand_Name1.ID == "Subsegment")
        {
            FunctionClassObj.BindDropDown(ref Specification1, "select DISTINCT Specification,Specification from Process_239_master WHERE (Specification IS NOT NULL OR Specification !='') AND Subsegment='" + Brand_Name1.SelectedValue.Replace("'", "''") + "' ORDER BY 1");
            FunctionClassObj.BindDropDown(ref Size1, "SELECT DISTINCT SIZE,SIZE from Process_239_Master WHERE 1=2 ORDER BY 1");
            FunctionClassObj.BindDropDown(ref Item_Name1, "select Material,Material_Description from Process_239_master WHERE 1=2");
        }
        else if (Brand_Name1.ID == "Specification")
        {
            FunctionClassObj.BindDropDown(ref Size1, "SELECT DISTINCT SIZE,SIZE from Process_239_Master WHERE Specification='" + Brand_Name1.SelectedValue.Replace("'", "''") + "' ORDER BY 1");
            FunctionClassObj.BindDropDown(ref Item_Name1, "select Material,Material_Description from Process_239_master WHERE 1=2");
        }
        else if (Brand_Name1.ID == "Size")
        {
            FunctionClassObj.BindDropDown(ref Item_Name1, "select Material,Material_Description from Process_239_master WHERE Brand='" + Brand_Name.SelectedValue.Replace("'", "''")
                                                       + "' AND Category='" + Category_Name1.SelectedValue.Replace("'", "''")
                                                       + "' AND Subsegment='" + Subsegment1.SelectedValue.Replace("'", "''")
                                                       + "' AND SIZE='" + Size1.SelectedValue.Replace("'", "''")
                                                       + "' AND Specification='" + Specification1.SelectedValue.Replace("'", "''")
                                                       + "' ORDER BY 1");
        }
        else if (Brand_Name1.ID == "Item_Name")
        {
            // Picking an item fills its MRP from Process_239_master. The scheme procedure is
            // called with quantity '0' so that it can report the schemes that apply before any
            // quantity is entered.
            TextBox mrp = (TextBox)gvItem.Rows[rownum].FindControl("MRP");
            mrp.Text = FunctionClassObj.ExecuteScalarString("select MRP from Process_239_master WHERE Material='" + Brand_Name1.SelectedValue.Replace("'", "''") + "'");

            TextBox Scheme_Applicable1 = (TextBox)gvItem.Rows[rownum].FindControl("Scheme_Applicable");
            Scheme_Applicable1.Text = FunctionClassObj.ExecuteScalarString(" EXEC SP_SC_DranoTra '" + Item_Name1.SelectedValue.Replace("'", "''") + "','0','"+ddlState_Name.SelectedValue.Replace("'", "''")+"'");
        }
    }
    /// <summary>
    /// When a quantity changes, SP_SC_DranoTra is run with the row's item, the new quantity and the
    /// selected state. SchemeApplied and RateAfterDiscount are taken from its first result row, and
    /// if it returns no rows both fields keep their old values. The totals are then recalculated.
    /// </summary>
    protected void QTY_TextChanged(object sender, EventArgs e)
    {
        TextBox Qty = (TextBox)sender;
        int rownum = FunctionClassObj.StringToInt(Qty.ToolTip);
        DropDownList Specification1 = (DropDownList)gvItem.Rows[rownum].FindControl("Specification");
        DropDownList Item_Name1 = (DropDownList)gvItem.Rows[rownum].FindControl("Item_Name");
        TextBox Scheme_Applied1 = (TextBox)gvItem.Rows[rownum].FindControl("Scheme_Applied");
        TextBox Rate_After_Discount1 = (TextBox)gvItem.Rows[rownum].FindControl("Rate_After_Discount");
        TextBox Item_Total_Amt1 = (TextBox)gvItem.Rows[rownum].FindControl("Item_Total_Amt");

        dtMain = FunctionClassObj.GetData(" EXEC SP_SC_DranoTra '" + Item_Name1.SelectedValue.Replace("'", "''") + "','" + Qty.Text.Replace("'", "''") + "','"+ddlState_Name.SelectedValue.Replace("'", "''")+"'");
        if (dtMain.Rows.Count > 0)
        {
            Scheme_Applied1.Text = dtMain.Rows[0]["SchemeApplied"].ToString();
            Rate_After_Discount1.Text = dtMain.Rows[0]["RateAfterDiscount"].ToString();
        }

        // GetCalculation copies the grid into the table, so the scheme values just written to the
        // text boxes reach the table and affect the line total.
        GetCalculation();
        Qty.Focus();
    }

    /// <summary>
    /// Recomputes every line total and the order total from the grid. The discounted rate is used
    /// if it is above zero and MRP otherwise. For example, rate 90 × QTY 3 gives 270, and rate 0
    /// with MRP 100 × QTY 2 gives 200. The grid is rebound so the new totals appear.
    /// </summary>
    void GetCalculation()
    {
        dtTemp = (DataTable)ViewState["ValdeNo"];
        UpdateDtWithGridView2(gvItem, dtTemp);

        for (int i = 0; dtTemp.Rows.Count > i; i++)
        {
            if (FunctionClassObj.StringToDecimal(dtTemp.Rows[i]["Rate_After_Discount"].ToString()) > 0)
            {
                dtTemp.Rows[i]["Item_Total_Amt"] = FunctionClassObj.StringToDecimal(dtTemp.Rows[i]["Rate_After_Discount"].ToString())
                        * FunctionClassObj.StringToDecimal(dtTemp.Rows[i]["QTY"].ToString());

            }
            else
            {
                dtTemp.Rows[i]["Item_Total_Amt"] = FunctionClassObj.StringToDecimal(dtTemp.Rows[i]["MRP"].ToString())
                        * FunctionClassObj.StringToDecimal(dtTemp.Rows[i]["QTY"].ToString());
            }

        }
        ViewState["ValdeNo"] = dtTemp;
        gvItem.DataSource = dtTemp;
        gvItem.DataBind();
        // On a table with no rows, SUM returns DBNull, so the total label becomes an empty string.
        lblTotalAmt.Text = dtTemp.Compute("SUM(Item_Total_Amt)", "").ToString();
    }

    /// <summary>
    /// The grid's Edit command is used here to insert a blank line at the clicked row's position,
    /// pushing that row and the ones after it down one place.
    /// </summary>
    protected void gvItem_RowEditing(object sender, GridViewEditEventArgs e)
    {
        if (ViewState["ValdeNo"] == null)
        {
            dtTemp = FunctionClassObj.GetData("SELECT * FROM SC_ORDER_ITEM WHERE 1=2");
        }
        else
        {
            dtTemp = (DataTable)ViewState["ValdeNo"];
        }
        UpdateDtWithGridView2(gvItem, dtTemp);
        // The values are synced before the insert so that table rows still line up with grid rows
        // by index.
        dtTemp.Rows.InsertAt(dtTemp.NewRow(), e.NewEditIndex);
        gvItem.DataSource = dtTemp;
        gvItem.DataBind();
        ViewState["ValdeNo"] = dtTemp;
        e.Cancel = false;
    }

    protected void gvItem_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        dtTemp = (DataTable)ViewState["ValdeNo"];
        UpdateDtWithGridView2(gvItem, dtTemp);
        // The row index from the event maps to the table row only because the table was just
        // synced from the same grid with the same order.
        dtTemp.Rows.RemoveAt(e.RowIndex);
        dtTemp.AcceptChanges();
        gvItem.DataSource = dtTemp;
        gvItem.DataBind();
        ViewState["ValdeNo"] = dtTemp;
        // Totals are recomputed after the removal so that lblTotalAmt no longer counts the deleted
        // line.
        GetCalculation();
        e.Cancel = false;
    }


    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        // The order list is reloaded on every tab change, so orders saved in the first tab appear
        // in the list tab.
        GetOrder();
    }
}
