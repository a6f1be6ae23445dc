/*
 * Shows and hides the generated input controls of a field group on the call-transfer page. Field
 * definitions are read from Process_Master for the process id in lblprocessid and the group name
 * held in a button's ToolTip. In each row, Field_Name is the control ID, Control_Type picks the
 * control class to look up, and Group_Value ties a field to one value of the group's combo box.
 * The combo handler also refills ddlCallStatus and opens the group, while the button handler
 * toggles it open or shut. Both record the open state in the G_Open column of the table kept in
 * ViewState["Process_Master"] and reuse the page's shared control fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;

public partial class CallTransferLanromex : MyDataPage
{
    /// <summary>
    /// Runs when a group's combo box changes. It first refills ddlCallStatus for some call types.
    /// Then, if the chosen value is listed in the combo's ToolTip, it shows only the group's fields
    /// whose Group_Value matches that value or is empty. It marks the group open when its button
    /// still shows "+".
    /// </summary>
    public void Combobox_Values_SelectedIndexChanged(Object sender, EventArgs e)
    {
        DropDownList1 = (DropDownList)sender;
        string strVal = DropDownList1.SelectedValue;
        if (DropDownList1.SelectedValue == "Incoming" || DropDownList1.SelectedValue == "Outgoing")
        {
            // Removes every item except the first, so the first entry survives each refill and the
            // new options are not added twice.
            while (ddlCallStatus.Items.Count > 1)
                ddlCallStatus.Items.RemoveAt(1);
            ddlCallStatus.Items.Add("Connected to Customer");
            ddlCallStatus.Items.Add("Not Connected");
            ddlCallStatus.Items.Add("Language Barrier");
        }
        else if (DropDownList1.SelectedValue == "Dealer")
        {
            while (ddlCallStatus.Items.Count > 1)
                ddlCallStatus.Items.RemoveAt(1);
            ddlCallStatus.Items.Add("Connected to Dealer");
            ddlCallStatus.Items.Add("Not Connected to Dealer");
        }
        else if (DropDownList1.SelectedValue == "Feedback")
        {
            while (ddlCallStatus.Items.Count > 1)
                ddlCallStatus.Items.RemoveAt(1);
            ddlCallStatus.Items.Add("Feedback - Connect to Customer");
            ddlCallStatus.Items.Add("Feedback - Not connected");
            ddlCallStatus.Items.Add("Feedback - Language Barrier");
        }

        // The ToolTip holds the values that drive field visibility. Contains is a substring test,
        // so an empty selected value always passes.
        if (DropDownList1.ToolTip.Contains(strVal))
        {
            // Drops the first three characters of the combo's ID to find its button. For example,
            // "ddlGroupA" becomes "GroupA", which is the reverse of the "ddl" + Button1.ID lookup
            // in ButtonGroup_Click.
            Button1 = (Button)Page.FindControl(DropDownList1.ID.Substring(3));
            if (Button1 != null)
            {
                // dtTemp is the same DataTable object stored in ViewState, so changes to G_Open
                // below are saved with the page state.
                dtTemp = (DataTable)ViewState["Process_Master"];
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    // Column 0 of each stored row is compared with the group name carried in the
                    // button's ToolTip.
                    if (dtTemp.Rows[i][0].ToString() == Button1.ToolTip)
                    {
                        // Loads the group's fields that agents may see, in Order_No order. Single
                        // quotes in the group name are doubled so the name stays one SQL string
                        // literal.
                        dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + lblprocessid.Text + " AND Agent_Visible = 1" + " AND Group_Name = '" + Button1.ToolTip.Replace("'", "''") + "' ORDER BY Order_No");
                        for (int j = 0; j < dtProcessMaster.Rows.Count; j++)
                        {
                            string strfName = "";
                            string strfType = "";
                            string strcType = "";
                            string strVSET = "";
                            bool isVisible = false;

                            strfName = dtProcessMaster.Rows[j]["Field_Name"].ToString();
                            strfType = dtProcessMaster.Rows[j]["Field_Type"].ToString();
                            strcType = dtProcessMaster.Rows[j]["Control_Type"].ToString();
                            strVSET = dtProcessMaster.Rows[j]["Group_Value"].ToString();

                            // An empty Group_Value means the field belongs to the whole group and
                            // is shown whatever is selected. For example, with "Dealer" selected,
                            // rows with Group_Value "Dealer" or "" become visible, and rows with
                            // "Feedback" are hidden.
                            if (strVal == strVSET || string.IsNullOrEmpty(strVSET))
                            {
                                isVisible = true;
                            }
                            else
                                isVisible = false;

                            // Each field may have a caption label whose ID is "lblSAN" followed by
                            // the field name; it follows the field's visibility.
                            LabelSAN = (Label)Page.FindControl("lblSAN" + strfName);
                            if (LabelSAN != null)
                            {

                                LabelSAN.Visible = isVisible;
                            }

                            // Each Control_Type string decides which control class the ID is cast
                            // to. A type that matches none of these branches leaves its control
                            // unchanged, and only its lblSAN caption is updated.
                            if (strcType == "Text Box")
                            {
                                TextBox1 = (TextBox)Page.FindControl(strfName);
                                {
                                    if (TextBox1 != null)
                                    {
                                        TextBox1.Visible = isVisible;
                                    }
                                }
                            }
                            else if (strcType == "Combo Box")
                            {

                                DropDownList1 = (DropDownList)Page.FindControl(strfName);
                                if (DropDownList1 != null)
                                {
                                    DropDownList1.Visible = isVisible;
                                }
                            }
                            else if (strcType == "List Box")
                            {
                                ListBox1 = (ListBox)Page.FindControl(strfName);
                                if (ListBox1 != null)
                                {
                                    ListBox1.Visible = isVisible;
                                }
                            }
                            else if (strcType == "Radio Button")
                            {
                                RadioButtonList1 = (RadioButtonList)Page.FindControl(strfName);
                                if (RadioButtonList1 != null)
                                {
                                    RadioButtonList1.Visible = isVisible;
                                }
                            }
                            else if (strcType == "Date Time Picker")
                            {
                                // Date fields are plain TextBoxes, so they are found and toggled
                                // the same way as "Text Box" fields.
                                TextBox1 = (TextBox)Page.FindControl(strfName);
                                if (TextBox1 != null)
                                    TextBox1.Visible = isVisible;

                            }
                            else if (strcType == "Label")
                            {
                                LabelSAN = (Label)Page.FindControl(strfName);
                                if (LabelSAN != null)
                                    LabelSAN.Visible = isVisible;

                            }
                        }
                        // Only a closed group, whose button shows "+", is flipped to open and
                        // stops the scan. If the group was already open, the scan goes on through
                        // the remaining rows.
                        if (Button1.Text == "+")
                        {
                            Button1.Text = "-";
                            dtTemp.Rows[i]["G_Open"] = "Yes";
                            // AcceptChanges commits the edit so the row does not stay marked as
                            // modified.
                            dtTemp.AcceptChanges();
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Toggles a group when its button is clicked. A button showing "-" means the group is open, so
    /// all its fields are hidden and the button becomes "+". Otherwise the fields are shown,
    /// filtered by the group's combo value, and the button becomes "-". In both cases G_Open
    /// records the new state.
    /// </summary>
    private void ButtonGroup_Click(object sender, EventArgs e)
    {
        Button1 = (Button)sender;
        if (Button1 != null)
        {
            string cmbVal = "";
            // The group's combo box, if there is one, has the ID "ddl" plus the button's ID. Its
            // selected value chooses which value-specific fields to show.
            DropDownList customerClassDDL = (DropDownList)Page.FindControl("ddl" + Button1.ID);
            if (customerClassDDL != null)
            {
                // When there is no combo, cmbVal stays empty. Then only fields with an empty
                // Group_Value are shown when the group opens.
                cmbVal = customerClassDDL.SelectedValue;
            }
            dtTemp = (DataTable)ViewState["Process_Master"];
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                if (dtTemp.Rows[i][0].ToString() == Button1.ToolTip)
                {
                    dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + lblprocessid.Text + " AND Agent_Visible = 1" + " AND Group_Name = '" + Button1.ToolTip.Replace("'", "''") + "' ORDER BY Order_No");

                    // Collapsing hides every field of the group and its lblSAN caption, whatever
                    // its Group_Value.
                    if (Button1.Text == "-")
                    {
                        for (int j = 0; j < dtProcessMaster.Rows.Count; j++)
                        {
                            string strfName = "";
                            string strfType = "";
                            string strcType = "";

                            strfName = dtProcessMaster.Rows[j]["Field_Name"].ToString();
                            strfType = dtProcessMaster.Rows[j]["Field_Type"].ToString();
                            strcType = dtProcessMaster.Rows[j]["Control_Type"].ToString();

                            LabelSAN = (Label)Page.FindControl("lblSAN" + strfName);
                            if (LabelSAN != null)
                            {

                                LabelSAN.Visible = false;
                            }

                            if (strcType == "Text Box")
                            {
                                TextBox1 = (TextBox)Page.FindControl(strfName);
                                {
                                    if (TextBox1 != null)
                                    {
                                        TextBox1.Visible = false;
                                    }
                                }
                            }
                            else if (strcType == "Combo Box")
                            {

                                DropDownList1 = (DropDownList)Page.FindControl(strfName);
                                if (DropDownList1 != null)
                                {
                                    DropDownList1.Visible = false;
                                }
                            }
                            else if (strcType == "List Box")
                            {
                                ListBox1 = (ListBox)Page.FindControl(strfName);
                                if (ListBox1 != null)
                                {
                                    ListBox1.Visible = false;
                                }
                            }
                            else if (strcType == "Radio Button")
                            {
                                RadioButtonList1 = (RadioButtonList)Page.FindControl(strfName);
                                if (RadioButtonList1 != null)
                                {
                                    RadioButtonList1.Visible = false;
                                }
                            }
                            else if (strcType == "Date Time Picker")
                            {
                                TextBox1 = (TextBox)Page.FindControl(strfName);
                                if (TextBox1 != null)
                                    TextBox1.Visible = false;
                            }
                        }
                        // Both branches break after the first matching row, so each click toggles
                        // the group only once.
                        Button1.Text = "+";
                        dtTemp.Rows[i]["G_Open"] = "No";
                        dtTemp.AcceptChanges();

                        break;
                    }
                    else
                    {
                        for (int j = 0; j < dtProcessMaster.Rows.Count; j++)
                        {
                            string strfName = "";
                            string strfType = "";
                            string strcType = "";
                            string strVSET = "";
                            bool isVisible = false;

                            strfName = dtProcessMaster.Rows[j]["Field_Name"].ToString();
                            strfType = dtProcessMaster.Rows[j]["Field_Type"].ToString();
                            strcType = dtProcessMaster.Rows[j]["Control_Type"].ToString();
                            strVSET = dtProcessMaster.Rows[j]["Group_Value"].ToString();

                            // Uses the same rule as the combo handler: a field is shown when its
                            // Group_Value equals the combo value or is empty. For example, if
                            // cmbVal is "Outgoing", a field tied to "Incoming" stays hidden.
                            if (cmbVal == strVSET || string.IsNullOrEmpty(strVSET))
                            {
                                isVisible = true;
                            }
                            else
                                isVisible = false;

                            LabelSAN = (Label)Page.FindControl("lblSAN" + strfName);
                            if (LabelSAN != null)
                            {

                                LabelSAN.Visible = isVisible;
                            }

                            if (strcType == "Text Box")
                            {
                                TextBox1 = (TextBox)Page.FindControl(strfName);
                                {
                                    if (TextBox1 != null)
                                    {
                                        TextBox1.Visible = isVisible;
                                    }
                                }
                            }
                            else if (strcType == "Combo Box")
                            {

                                DropDownList1 = (DropDownList)Page.FindControl(strfName);
                                if (DropDownList1 != null)
                                {
                                    DropDownList1.Visible = isVisible;
                                }
                            }
                            else if (strcType == "List Box")
                            {
                                ListBox1 = (ListBox)Page.FindControl(strfName);
                                if (ListBox1 != null)
                                {
                                    ListBox1.Visible = isVisible;
                                }
                            }
                            else if (strcType == "Radio Button")
                            {
                                RadioButtonList1 = (RadioButtonList)Page.FindControl(strfName);
                                if (RadioButtonList1 != null)
                                {
                                    RadioButtonList1.Visible = isVisible;
                                }
                            }
                            else if (strcType == "Date Time Picker")
                            {
                                TextBox1 = (TextBox)Page.FindControl(strfName);
                                if (TextBox1 != null)
                                    TextBox1.Visible = isVisible;
                            }
                            else if (strcType == "Label")
                            {
                                LabelSAN = (Label)Page.FindControl(strfName);
                                if (LabelSAN != null)
                                    LabelSAN.Visible = isVisible;
                            }
                        }
                        // Switches the button to its open state and records "Yes" in G_Open, the
                        // same state the combo handler sets.
                        Button1.Text = "-";
                        dtTemp.Rows[i]["G_Open"] = "Yes";
                        dtTemp.AcceptChanges();
                        break;
                    }
                }
            }
        }
    }
}
