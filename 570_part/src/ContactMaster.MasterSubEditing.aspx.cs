/*
 * Loads one sub-record of the current master into the page's edit controls and binds the
 * sub-record grid and drop-down lists. The edit handler reads the record from a per-process table
 * and the field definitions from Process_MASTER_SUB, then fills each control in
 * PlaceHolder_Master_Sub according to its control type. Date values have their first two
 * slash-separated parts swapped, and times are split into hour and minute lists. SelectDdl and
 * BindDropDown share a layout where item 0 is a "--Select--" placeholder with value "0".
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


public partial class ContactMaster : MyDataPage
{
    String sqlQuery = "", queryMasterId = "";

    /// <summary>
    /// The clicked link's ToolTip carries the Sub_Master_Id; it is kept in lblSubMasterId and used
    /// to read the record from the table named after the process id in lblProcessId.
    /// </summary>
    protected void lnkBtnedit_Click(object sender, EventArgs e)
    {
        LinkButton lnk = (LinkButton)sender;
        dtTemp = FunctionClassObj.GetData("SELECT * FROM Process_" + FunctionClassObj.StringToInt(lblProcessId.Text) + "_master_Sub WHERE Sub_Master_Id=" + FunctionClassObj.StringToInt(lnk.ToolTip));
        lblSubMasterId.Text = lnk.ToolTip;
        DataTable dtSub = FunctionClassObj.GetData("SELECT Field_Name,Control_Type,Field_Type FROM Process_MASTER_SUB WHERE PID=" + FunctionClassObj.StringToInt(lblProcessId.Text));
        // Each field's control must already exist in PlaceHolder_Master_Sub under its Field_Name,
        // and dtTemp is read at row 0, so one matching record is expected.
        for (int i = 0; i <= dtSub.Rows.Count - 1; i++)
        {
            string Control_Type = dtSub.Rows[i]["Control_Type"].ToString();
            object fieldname = dtSub.Rows[i]["Field_Name"].ToString();
            string Field_Type = dtSub.Rows[i]["Field_Type"].ToString();
            if (Control_Type == "Text Box")
            {
                ((TextBox)this.PlaceHolder_Master_Sub.FindControl(fieldname.ToString())).Text = dtTemp.Rows[0][fieldname.ToString()].ToString();
            }
            else if (Control_Type == "Date Time Picker")
            {
                // These defaults are what the hour and minute lists get when the stored value
                // carries no time part.
                string HH = "00", MM = "00";
                this.TextBox1 = ((TextBox)this.PlaceHolder_Master_Sub.FindControl(fieldname.ToString()));
                if (dtTemp.Rows[0][fieldname.ToString()].ToString() == "")
                {
                    this.TextBox1.Text = "";
                }

                else
                {

                    // Only the date part is kept: the first ten characters, cut at any space, then
                    // split on '/' and its first two parts swapped, so "05/03/2021 2:30:00 PM"
                    // shows as "03/05/2021".
                    string getdate = dtTemp.Rows[0][fieldname.ToString()].ToString().Substring(0, 10);
                    if (getdate.IndexOf(' ') > 0)
                    {
                        getdate = getdate.Substring(0, getdate.IndexOf(' '));
                    }
                    string[] getdatearray = new string[3];
                    getdatearray = getdate.Split('/');
                    ((TextBox)this.PlaceHolder_Master_Sub.FindControl(fieldname.ToString())).Text = getdatearray[1].ToString() + '/' + getdatearray[0].ToString() + '/' + getdatearray[2].ToString();
                    if (Field_Type == "Date Time")
                    {
                        // The full stored value is read again because the date step above dropped
                        // the time.
                        getdate = dtTemp.Rows[0][fieldname.ToString()].ToString();
                        if (getdate.IndexOf(' ') > 0)
                        {
                            string[] gettime = getdate.Split(' ');
                            if (gettime.Length > 1)
                            {
                                string[] arrtime = gettime[1].Split(':');
                                if (arrtime.Length > 1)
                                {

                                    // Three parts mean a 12-hour value ending in AM or PM; with
                                    // two parts, the hour is taken as it stands.
                                    if (gettime.Length == 3)
                                    {

                                        // A PM hour below 12 gains 12, so "2:30:00 PM" gives HH
                                        // "14" and MM "30", while "12:15:00 PM" keeps "12".
                                        if (gettime[2] == "PM")
                                        {
                                            int hour = FunctionClassObj.StringToInt(arrtime[0]);
                                            arrtime[0] = (hour < 12 ? hour + 12 : hour).ToString();
                                        }
                                        else
                                        {
                                            // Midnight "12 AM" becomes "00", and single-digit AM
                                            // hours are zero-padded so "9" matches the "09" item
                                            // in the hour list.
                                            if (arrtime[0] == "12")
                                            {
                                                arrtime[0] = "00";
                                            }
                                            if (arrtime[0].Length == 1)
                                            {
                                                arrtime[0] = "0" + arrtime[0];
                                            }
                                        }
                                    }
                                    HH = arrtime[0];
                                    MM = arrtime[1];
                                }
                            }
                        }
                        // Date Time fields have companion lists named "HH_" and "MM_" plus the
                        // field name.
                        this.DropDownList1 = ((DropDownList)this.PlaceHolder_Master_Sub.FindControl("HH_" + fieldname.ToString()));
                        FunctionClassObj.SelectValue(ref this.DropDownList1, HH.ToString());
                        this.DropDownList1 = ((DropDownList)this.PlaceHolder_Master_Sub.FindControl("MM_" + fieldname.ToString()));
                        FunctionClassObj.SelectValue(ref this.DropDownList1, MM.ToString());
                    }
                }
            }
            else
            {
                // Combo boxes go through SelectDdl, so a stored value missing from the list is
                // added rather than dropped.
                if (Control_Type == "Combo Box")
                {
                    this.DropDownList1 = ((DropDownList)this.PlaceHolder_Master_Sub.FindControl(fieldname.ToString()));
                    SelectDdl(ref DropDownList1, dtTemp.Rows[0][fieldname.ToString()].ToString());
                }


            }
        }
    }

    public void BindmasterSub()
    {
        // The command text is GetMasterSub followed by the process id and master id as two
        // comma-separated numbers.
        this.gvmasterSub.DataSource = this.FunctionClassObj.GetData("GetMasterSub " + this.FunctionClassObj.StringToInt(lblProcessId.Text) + "," + this.FunctionClassObj.StringToInt(Master_Id.Text));
        this.gvmasterSub.DataBind();
    }
    protected void gvmasterSub_RowCreated(object sender, GridViewRowEventArgs e)
    {
        // Runs for every row, header included, hiding the second column's cell while its data
        // stays bound.
        e.Row.Cells[1].Visible = false;

    }


    /*Function to Select DropDownList Item*/
    public void SelectDdl(ref DropDownList ddlSelectDropDown, String value)
    {
        // Values are compared case-insensitively, and the first match wins.
        for (int i = 0; i < ddlSelectDropDown.Items.Count; i++)
        {
            if (ddlSelectDropDown.Items[i].Value.ToLower() == value.ToLower())
            {
                ddlSelectDropDown.SelectedIndex = i;
                return;
            }
        }

        // An unmatched non-empty value is inserted at index 1, just below the placeholder that
        // BindDropDown puts at index 0, and selected; an empty value clears the selection.
        if (value != "")
        {
            ddlSelectDropDown.Items.Insert(1, value);
            ddlSelectDropDown.SelectedIndex = 1;
        }
        else
        {
            ddlSelectDropDown.SelectedIndex = -1;
        }
    }

    /* Function to Bind DropDown List */
    public void BindDropDown(ref DropDownList templist, String sql)
    {
        try
        {
            // Clearing first keeps a rebind from stacking items on top of the earlier ones.
            templist.Items.Clear();
            DataTable bindsql = FunctionClassObj.GetData(sql);
            templist.DataSource = bindsql;
            if (bindsql.Rows.Count > 0)
            {
                // The query's first column supplies item values and its second the display text,
                // so the SQL must return at least two columns.
                templist.DataValueField = bindsql.Columns[0].ToString();
                templist.DataTextField = bindsql.Columns[1].ToString();
                templist.DataBind();
                // The placeholder goes at the top with value "0" whether or not the query returned
                // rows, so the list never ends up empty.
                templist.Items.Insert(0, "--Select--");
                templist.Items[0].Value = "0";
                templist.SelectedItem.Text = "--Select--";
            }
            else
            {
                templist.Items.Insert(0, "--Select--");
                templist.Items[0].Value = "0";
                templist.SelectedItem.Text = "--Select--";
            }
        }
        catch (Exception ex)
        {
        }
    }
}
