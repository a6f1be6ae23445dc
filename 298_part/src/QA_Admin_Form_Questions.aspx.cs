/*
 * Loads and saves one set of QA setup options on an admin page. Page_Load points the base page at
 * QA_Setup_Master, and on the first request it fills the form from the table's first row and
 * checks the user's add, edit and delete rights. BindData copies flag columns into checkboxes and
 * the rating choice into radio buttons. The three Bind helpers then reselect list box items from
 * comma-joined columns. Saving joins the selected list values with commas, writes them with the
 * flags through an update-or-insert statement, and rebinds the form.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class QA_Admin_Setup_Master : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        TableName = "QA_Setup_Master";        
        TableOrderBy = "Order_By";

        // Convert.ToInt32 throws a FormatException if the label holds empty or non-numeric text,
        // so the label must always carry an integer.
        currentPosition = Convert.ToInt32(lblCurrentPosition.Text);
        // Binding only on the first request matters because Page_Load runs before btnsave_Click.
        // Rebinding on a postback would overwrite the user's edits before SaveData reads them.
        if (!IsPostBack)
        {
            BindData();
            IsAuthenticatedUser("../QA/QA_Admin_Setup_Master.aspx", System.IO.Path.GetFileNameWithoutExtension(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
        }
        // The company name is appended on every request, including postbacks.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
    }

    public void BindData()
    {

        string strSQL = @"select top 1 recording_type,disposition,is_show_tl_dash,is_show_tl_header,show_report,is_showreport_weekwise,
                         upload_recording,rating_selection,is_showlogic,isnull(HidePhone,0)HidePhone,isnull(HideWrongDisp,0)HideWrongDisp from QA_Setup_Master";
        DataTable dtb = new DataTable();

        dtb = FunctionClassObj.GetData(strSQL);

        // When the table is empty, every control keeps its markup default.
        if (dtb.Rows.Count > 0)
        {
            chkintldash.Checked = Convert.ToBoolean(dtb.Rows[0]["is_show_tl_dash"]);

            chkintl.Checked = Convert.ToBoolean(dtb.Rows[0]["is_show_tl_header"]);
            chkrptweekwise.Checked = Convert.ToBoolean(dtb.Rows[0]["is_showreport_weekwise"]);
            chkuploadrecording.Checked = Convert.ToBoolean(dtb.Rows[0]["upload_recording"]);
            chkisshowlogic.Checked = Convert.ToBoolean(dtb.Rows[0]["is_showlogic"]);
            chkHidePhone.Checked = Convert.ToBoolean(dtb.Rows[0]["HidePhone"]);
            chkWrongDisp.Checked = Convert.ToBoolean(dtb.Rows[0]["HideWrongDisp"]);

            // Any stored value other than "Yes" selects rbsel, including the "0" that SaveData
            // writes for that option.
            if (dtb.Rows[0]["rating_selection"].ToString() == "Yes")
            {
                rbyes.Checked = true;
            }
            else
            {
                rbsel.Checked = true;
            }

            // Each helper runs its own query for one column and reselects items in an already
            // populated list box.
            Bindrectype();
            BindDisposition();
            Bindshowreport();

        }

    }


    public void SaveData()
    {
        try
        {

            // Single quotes are doubled because the values are embedded in a quoted SQL literal
            // below.
            string strrectype = GetMultiSelectList(ref ddlrectype).Replace("'", "''");
            string strdispo = GetMultiSelectList(ref ddlDisposition).Replace("'", "''");
            bool blnintldash = chkintldash.Checked == true ? true : false;
            bool blnintl = chkintl.Checked == true ? true : false;
            string strshowreport = GetMultiSelectList(ref ddlreporttype).Replace("'", "''");
            bool blnrptweekwise = chkrptweekwise.Checked == true ? true : false;
            bool blnuploadrecording = chkuploadrecording.Checked == true ? true : false;
            bool blnshowlogic = chkisshowlogic.Checked == true ? true : false;
            // If neither radio button is checked, an empty string is stored.
            string strrating_selection = "";
            if (rbsel.Checked == true)
            {
                strrating_selection = "0";
            }
            else if (rbyes.Checked == true)
            {
                strrating_selection = "Yes";
            }
            // If any row exists, the update has no WHERE clause and changes every row; otherwise
            // one row is inserted. Booleans concatenate as "True" or "False" text.
            string strSQL = @"if exists(select 1 from QA_Setup_Master)
                            begin
                            Update QA_Setup_Master set recording_type ='" + strrectype + "' , disposition ='" + strdispo + "' , is_show_tl_dash ='" + blnintldash + "', is_show_tl_header ='" + blnintl + "', show_report ='" + strshowreport + @"',
                            is_showreport_weekwise ='" + blnrptweekwise + "', upload_recording ='" + blnuploadrecording + "', rating_selection ='" + strrating_selection + @"',is_showlogic ='"+blnshowlogic+"',HidePhone = '"+chkHidePhone.Checked+"',HideWrongDisp= '"+chkWrongDisp.Checked+@"'
                            end
                            else begin
                            insert into QA_Setup_Master(recording_type, disposition, is_show_tl_dash, is_show_tl_header, show_report,
                            is_showreport_weekwise, upload_recording,rating_selection,is_showlogic,HidePhone,HideWrongDisp)
                            values('" + strrectype + "','" + strdispo + "','" + blnintldash + "','" + blnintl + "','" + strshowreport + "','" + blnrptweekwise + "','" + blnuploadrecording + "','" + strrating_selection+ "','"+blnshowlogic+"','"+chkHidePhone.Checked+"','"+chkWrongDisp.Checked+@"')
                            end";

            FunctionClassObj.ExecuteCommand(strSQL);

            // Reloads the controls from what was just written.
            BindData();

            Master.DisplayMessage("Record saved sucessfully!!");
        }
        catch (Exception ex)
        {
            // The full exception text, including the stack trace, is shown through the master
            // page.
            Master.DisplayError(ex.ToString());
        }
    }

    protected void btnsave_Click(object sender, EventArgs e)
    {
        SaveData();
    }
    /// <summary>
    /// Joins the values of the selected items in list order. For example, selecting items with
    /// values A and C gives "A,C", and selecting nothing gives "".
    /// </summary>
    private string GetMultiSelectList(ref ListBox ItemListBox)
    {
        int i = 0;
        string strTemp = "";
        foreach (ListItem li in ItemListBox.Items)
        {
            if (li.Selected == true)
            {
                strTemp = strTemp + li.Value + ",";
                i++;
            }
        }
        if (strTemp != "")
        {
            // Drops the trailing comma, so "A,C," becomes "A,C".
            strTemp = strTemp.Substring(0, strTemp.Length - 1);
        }
        return strTemp;
    }

    protected void Bindrectype()
    {
        string strSQL = @"select recording_type from QA_Setup_Master";

        string strvalue = FunctionClassObj.ExecuteScalarString(strSQL);
        if (strvalue != "")
        {
            SelectListBox(ref ddlrectype, strvalue);
        }
    }
    protected void Bindshowreport()
    {
        string strSQL = @"select show_report from QA_Setup_Master";

        string strvalue = FunctionClassObj.ExecuteScalarString(strSQL);
        if (strvalue != "")
        {
            SelectListBox(ref ddlreporttype, strvalue);
        }
    }
    protected void BindDisposition()
    {
        string strSQL = @"select disposition from QA_Setup_Master";

        string strvalue = FunctionClassObj.ExecuteScalarString(strSQL);
        if (strvalue != "")
        {
            SelectListBox(ref ddlDisposition, strvalue);
        }
    }
    /// <summary>
    /// Marks every item whose value matches an entry of the comma-separated string as selected. For
    /// example, "A,C" selects A and C. Items not named are left as they were, never deselected, and
    /// an empty or null value changes nothing.
    /// </summary>
    private void SelectListBox(ref ListBox LBox, string value)
    {
        try
        {
            if (!string.IsNullOrEmpty(value))
            {

                // A string without commas takes this branch and matches the whole value against
                // each item.
                if (value.Contains(","))
                {
                    string[] values = value.Split(',').ToArray();

                    for (int i = 0; i < values.Length; i++)
                    {
                        foreach (ListItem item in LBox.Items)
                        {
                            if (item.Value == values[i])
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
}
