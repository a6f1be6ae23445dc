/*
 * Checks an agent's call form before a save, fills in call bookkeeping labels, and writes the
 * grouped dropdown choices back to a per-process master table. SaveCheck works in stages. It
 * allows at most one checked dealer row and applies fixed rules chosen by the ddlCallType value.
 * It then loads serial, DID, connection and count values, and finally checks each configured field
 * row against the controls in the given PlaceHolder. It stops at the first failure, showing a
 * message and focusing that control, and both methods reuse the page fields DropDownList1 and
 * TextBox1 as scratch references that each lookup overwrites.
 */
using System;
using System.Data;
using System.Web.SessionState;
using System.Web.UI.WebControls;

public partial class CallTransferLanromex : MyDataPage, IRequiresSessionState
{
  /// <summary>
  /// paraDt rows must carry Field_Description, Field_Name, Field_Type, Control_Type, Group_Name,
  /// Agent_Editable and allow_null columns. The two flags go through Convert.ToBoolean on their
  /// string form, and that runs outside the try block, so an exception there reaches the caller
  /// instead of the generic message.
  /// </summary>
  public bool SaveCheck(DataTable paraDt, PlaceHolder paraPlaceHolder)
  {
    // Only the dealer and call-type rules are inside this try; any exception in them shows the
    // generic message below and returns false.
    try
    {
      bool isDealerSelect = false;

      // The flag is set only after the check, so the first checked row passes and the second one
      // fails. For example, rows 0 and 2 checked fail at i = 2, while no checked row at all is
      // accepted here.
      for (int i = 0; i < gvDataDealerSearchResult.Rows.Count; i++)
      {
        CheckBox CheckBoxMasterId = (CheckBox)gvDataDealerSearchResult.Rows[i].FindControl("CheckBoxMasterId");
        if (CheckBoxMasterId != null && CheckBoxMasterId.Checked)
        {
          if (isDealerSelect)
          {
            DisplayMessage("Please assign only one dealer to a lead.You have selected multiple dealers.");
            gvDataDealerSearchResult.Focus();
            return false;
          }
        }

        if (CheckBoxMasterId != null && CheckBoxMasterId.Checked)
          isDealerSelect = true;
      }

      // DropDownList1 holds ddlCallType from here. Only the Qualified branch reassigns it, so the
      // else branch still reads the call type through it.
      DropDownList1 = (DropDownList)this.Page.FindControl("ddlCallType");

      if (DropDownList1 != null && DropDownList1.SelectedValue == "Qualified")
      {
        DropDownList1 = (DropDownList)this.Page.FindControl("Title");
        // Index 0 is treated as the unselected entry in every dropdown rule, and a control that is
        // not found skips its rule instead of failing.
        if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
        {
          DisplayMessage("Title required.");
          DropDownList1.Focus();
          return false;
        }

        TextBox1 = (TextBox)this.Page.FindControl("FirstName");
        if (TextBox1 != null && string.IsNullOrEmpty(TextBox1.Text))
        {
          DisplayMessage("First Name required.");
          TextBox1.Focus();
          return false;
        }

        DropDownList1 = (DropDownList)this.Page.FindControl("Car");
        if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
        {
          DisplayMessage("Car intrested in required.");
          DropDownList1.Focus();
          return false;
        }

        DropDownList1 = (DropDownList)this.Page.FindControl("Car_Model");
        if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
        {
          DisplayMessage("Car Model intrested in required.");
          DropDownList1.Focus();
          return false;
        }

        DropDownList1 = (DropDownList)this.Page.FindControl("State");
        if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
        {
          DisplayMessage("State required.");
          DropDownList1.Focus();
          return false;
        }

        DropDownList1 = (DropDownList)this.Page.FindControl("City");
        if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
        {
          DisplayMessage("City required.");
          DropDownList1.Focus();
          return false;
        }

        DropDownList1 = (DropDownList)this.Page.FindControl("Interested_Model");
        if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
        {
          DisplayMessage("Petrol or Diesel engines, Which one would be interested in required.");
          DropDownList1.Focus();
          return false;
        }

        DropDownList1 = (DropDownList)this.Page.FindControl("Test_Drive");
        if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
        {
          DisplayMessage("Test drive yea/no required.");
          DropDownList1.Focus();
          return false;
        }

        TextBox1 = (TextBox)this.Page.FindControl("Pin");
        if (TextBox1 != null)
        {
          if (string.IsNullOrEmpty(TextBox1.Text))
          {
            DisplayMessage("PIN required.");
            TextBox1.Focus();
            return false;
          }

          // This is a length test on the raw text: "560001" passes and "56001" fails.
          if (!string.IsNullOrEmpty(TextBox1.Text) && TextBox1.Text.Length != 6)
          {
            DisplayMessage("PIN should be of six(6) digits.");
            TextBox1.Focus();
            return false;
          }
        }

        TextBox1 = (TextBox)this.Page.FindControl("Last_Dealer_Assigned");
        if (TextBox1 != null && string.IsNullOrEmpty(TextBox1.Text))
        {
          DisplayMessage("Assiggn a least one dealer to lead.");
          TextBox1.Focus();
          return false;
        }

        TextBox1 = (TextBox)this.Page.FindControl("Planning_to_buy");
        if (TextBox1 != null)
        {
          if (string.IsNullOrEmpty(TextBox1.Text))
          {
            DisplayMessage("When planning to buy required.");
            TextBox1.Focus();
            return false;
          }

          // Single quotes are doubled because the converted date is pasted into a SQL string
          // literal.
          string strPlanningDate = FunctionClassObj.DateToMDYDate(TextBox1.Text).ToString().Replace("'", "''");
          // DATEDIFF(MONTH, ...) counts month boundaries crossed, so a date in the current
          // calendar month gives 0 and Hot, the next month gives 1 and Warm, and five months ahead
          // gives Cold. A past date gives a negative count, which is <= 3 and therefore also Warm.
          string strPlaningToBuy = FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN DATEDIFF(MONTH,GETDATE(),'" + strPlanningDate + " 00:00') = 0 THEN 'Hot' " +
            "WHEN DATEDIFF(MONTH,GETDATE(),'" + strPlanningDate + " 00:00') <= 3 THEN 'Warm' " +
            "WHEN DATEDIFF(MONTH,GETDATE(),'" + strPlanningDate + " 00:00') > 3 THEN 'Cold' END");

          DropDownList1 = (DropDownList)this.Page.FindControl("Master_Table_Sub_Disposition");
          // The qualified sub-disposition must equal the derived Hot, Warm or Cold value. An empty
          // query result skips the comparison.
          if (DropDownList1 != null && !string.IsNullOrEmpty(strPlaningToBuy) && DropDownList1.SelectedValue != strPlaningToBuy)
          {
            DisplayMessage("Please check as per planing to buy car qualifed sub disposition should be " + strPlaningToBuy + " instead of " + DropDownList1.SelectedValue + ".");
            DropDownList1.Focus();
            return false;
          }
        }

        TextBox1 = (TextBox)this.Page.FindControl("Email_Address1");
        if (TextBox1 != null && TextBox1.Visible)
        {
          if (string.IsNullOrEmpty(TextBox1.Text))
          {
            DisplayMessage("Email address required.");
            TextBox1.Focus();
            return false;
          }

          int intAtTheRateIndex = TextBox1.Text.IndexOf('@');
          int intLastDotIndex = TextBox1.Text.LastIndexOf('.');

          if (intAtTheRateIndex < 1 ||
                intLastDotIndex < intAtTheRateIndex + 2 ||
                intLastDotIndex + 2 >= TextBox1.Text.Length)
          {
            DisplayMessage("Not a valid e-mail address");
            TextBox1.Focus();
            return false;
          }
        }
      }
      else
      {
        // If ddlCallType was not found, none of these branches runs and no call-type rule applies.
        if (DropDownList1 != null && (DropDownList1.SelectedValue == "Incoming" || DropDownList1.SelectedValue == "Outgoing"))
        {
          DropDownList1 = (DropDownList)this.Page.FindControl("Master_Table_Disposition");
          if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
          {
            DisplayMessage("Incoming/Outgoing call disposition required.");
            DropDownList1.Focus();
            return false;
          }

          if (DropDownList1 != null && DropDownList1.SelectedValue == "Open")
          {
            // This lookup has no null check. A missing Master_Table_Sub_Disposition throws, which
            // the catch turns into the generic message.
            DropDownList1 = (DropDownList)this.Page.FindControl("Master_Table_Sub_Disposition");
            if (DropDownList1.SelectedValue == "Call Back" && string.IsNullOrEmpty(txtCallBackDate.Text.Trim()))
            {
              DisplayMessage("Call back date and time required.");
              txtCallBackDate.Focus();
              return false;
            }
          }
        }
        else if (DropDownList1 != null && DropDownList1.SelectedValue == "Dealer")
        {
          DropDownList1 = (DropDownList)this.Page.FindControl("Dealer_Disposition");
          if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
          {
            DisplayMessage("Dealer call disposition required.");
            DropDownList1.Focus();
            return false;
          }

          DropDownList1 = (DropDownList)this.Page.FindControl("Dealer_Sub_Disposition");
          if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
          {
            DisplayMessage("Dealer call sub disposition required.");
            DropDownList1.Focus();
            return false;
          }
        }
        else if (DropDownList1 != null && DropDownList1.SelectedValue == "Feedback")
        {
          DropDownList1 = (DropDownList)this.Page.FindControl("Feedback_Disposition");
          if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
          {
            DisplayMessage("Feedback call disposition required.");
            DropDownList1.Focus();
            return false;
          }

          DropDownList1 = (DropDownList)this.Page.FindControl("Feedback_Sub_Disposition");
          if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
          {
            DisplayMessage("Feedback call sub disposition required.");
            DropDownList1.Focus();
            return false;
          }
        }
      }
    }
    catch (Exception)
    {
      DisplayMessage("Unable to validate the entered data. Please check the values and try again.");
      return false;
    }

    // An empty or "0" serial number is refilled from the extension's row and also stored in
    // Session["SrNo"] for later requests.
    if (string.IsNullOrEmpty(lblSrNo.Text.Trim()) || lblSrNo.Text == "0")
    {
      Session["SrNo"] = lblSrNo.Text = FunctionClassObj.ExecuteScalarString("SELECT SrNo FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
    }

    if (string.IsNullOrEmpty(DID_No.Text.Trim()))
    {
      DID_No.Text = FunctionClassObj.ExecuteScalarString("SELECT DID_No FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
    }

    // For an incoming call on a predictive campaign, the unique id and connection state come from
    // the process's mapping table by SrNo, and the call count is forced to "1". Every other call
    // reads connection and count from the extension's row. These labels change before the field
    // loop, so they stay updated even when a field check later fails.
    if (lblCallMode.Text.Trim() == "incomingcall" && FunctionClassObj.ExecuteScalar("SELECT Count(Campaign_Id) FROM Campaign_Master WHERE Dial_Mode = 'predictive' AND Campaign_Id = " + lblCampaignId.Text) == 1)
    {
      dtTemp = FunctionClassObj.GetData("SELECT Unique_Id,Call_Connected FROM Campaign_" + lblprocessid.Text + "_Mapping WHERE SrNo = " + lblSrNo.Text);
      if (dtTemp.Rows.Count > 0)
      {
        lblUniqueId.Text = dtTemp.Rows[0][0].ToString();
        lblCallConnected.Text = dtTemp.Rows[0][1].ToString();
        lblCallCount.Text = "1";
      }
    }
    else
    {
      dtTemp = FunctionClassObj.GetData("SELECT Call_Connected,Call_Count FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
      if (dtTemp.Rows.Count > 0)
      {
        lblCallConnected.Text = dtTemp.Rows[0]["Call_Connected"].ToString();
        lblCallCount.Text = dtTemp.Rows[0]["Call_Count"].ToString();
      }
    }

    // This fills in the unique id only when the mapping lookup left it empty or did not run.
    if (string.IsNullOrEmpty(lblUniqueId.Text.Trim()))
    {
      lblUniqueId.Text = FunctionClassObj.ExecuteScalarString("SELECT Unique_Id FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
    }

    string FldDescription, FldName, FldType, ControlType, Group_Name;
    bool Agent_Editable, Allow_Null;

    for (int i = 0; i < paraDt.Rows.Count; i++)
    {
      FldDescription = paraDt.Rows[i]["Field_Description"].ToString();
      FldName = paraDt.Rows[i]["Field_Name"].ToString();
      FldType = paraDt.Rows[i]["Field_Type"].ToString();
      ControlType = paraDt.Rows[i]["Control_Type"].ToString();
      Group_Name = paraDt.Rows[i]["Group_Name"].ToString();
      Agent_Editable = Convert.ToBoolean(paraDt.Rows[i]["Agent_Editable"].ToString());
      Allow_Null = Convert.ToBoolean(paraDt.Rows[i]["allow_null"].ToString());

      // A required master field can be relaxed by its group dropdown, which is named "ddl" plus
      // the group name without spaces, e.g. "Vehicle Info" gives ddlVehicleInfo. The field stays
      // required only when that dropdown's selected value equals its ToolTip. Without a group row
      // or a dropdown, Allow_Null stays false.
      if (paraPlaceHolder.ID == "PlaceHolder_Master" && !Allow_Null)
      {
        DataTable dtGroup = FunctionClassObj.GetData("SELECT DISTINCT Process_Master.Group_Name,Combobox_Values,Validation_Value,Default_Open G_Open,GroupName.Field_Name FROM Process_Master LEFT JOIN GroupName ON GroupName.Group_Name =  Process_Master.Group_Name AND GroupName.Pid = Process_Master.Pid WHERE Process_Master.Pid = " + lblprocessid.Text + " AND Process_Master.Group_Name = '" + Group_Name.Replace("'", "''") + "'");
        if (dtGroup.Rows.Count > 0)
        {
          DropDownList1 = (DropDownList)this.Page.FindControl("ddl" + dtGroup.Rows[0]["Group_Name"].ToString().Replace(" ", ""));
          if (DropDownList1 != null)
          {
            Allow_Null = true;
            if (DropDownList1.SelectedValue == DropDownList1.ToolTip)
              Allow_Null = false;
          }
        }
      }

      // Format checks run on any non-empty value whatever Agent_Editable and Allow_Null say. The
      // required checks follow separately.
      if (ControlType == "Date Time Picker")
      {
        TextBox1 = (TextBox)paraPlaceHolder.FindControl(FldName);
        if (TextBox1 != null && TextBox1.Text.Trim() != String.Empty && !FunctionClassObj.IsDate(TextBox1.Text))
        {
          DisplayMessage(FldDescription + " is not in valid format.");
          TextBox1.Focus();
          return false;
        }
      }

      if (ControlType == "Text Box" && FldType == "Phone No")
      {
        TextBox1 = (TextBox)paraPlaceHolder.FindControl(FldName);
        // A non-empty phone entry fails when StringToPhoneNo returns an empty string for it.
        if (TextBox1 != null && !string.IsNullOrEmpty(TextBox1.Text.Trim()) && string.IsNullOrEmpty(FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim())))
        {
          DisplayMessage(FldDescription + " Not a valid Phone No");
          TextBox1.Focus();
          return false;
        }
      }

      // A field is required only when the agent can edit it and nulls are not allowed.
      if (Agent_Editable && !Allow_Null)
      {
        if (ControlType == "Text Box")
        {
          TextBox1 = (TextBox)paraPlaceHolder.FindControl(FldName);
          if (TextBox1 != null)
          {
            if (FldType == "Varchar" || FldType == "EMail")
            {
              // Single quotes are stripped before the blank test, so a value made only of quotes
              // counts as blank, while spaces do not.
              if (TextBox1.Text.Replace("'", "") == "")
              {
                DisplayMessage(FldDescription + " can not be left blank");
                TextBox1.Focus();
                return false;
              }
            }
            else
            {
              // Non-text field types count as blank whenever StringToDecimal returns 0, so an
              // entered 0 is rejected as well.
              if (FunctionClassObj.StringToDecimal(TextBox1.Text) == 0)
              {
                DisplayMessage(FldDescription + " can not be left blank");
                TextBox1.Focus();
                return false;
              }
            }
          }
        }
        else if (ControlType == "Combo Box")
        {
          DropDownList1 = (DropDownList)paraPlaceHolder.FindControl(FldName);
          if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
          {
            DisplayMessage(FldDescription + " can not be left blank");
            DropDownList1.Focus();
            return false;
          }
        }
        else if (ControlType == "List Box")
        {
          ListBox1 = (ListBox)paraPlaceHolder.FindControl(FldName);
          if (ListBox1 != null && ListBox1.SelectedValue == "")
          {
            DisplayMessage(FldDescription + " can not be left blank");
            ListBox1.Focus();
            return false;
          }
        }
        else if (ControlType == "Radio Button")
        {
          RadioButtonList1 = (RadioButtonList)paraPlaceHolder.FindControl(FldName);
          if (RadioButtonList1 != null && RadioButtonList1.SelectedValue == "")
          {
            DisplayMessage(FldDescription + " can not be left blank");
            RadioButtonList1.Focus();
            return false;
          }
        }
        else if (ControlType == "Date Time Picker")
        {
          TextBox1 = (TextBox)paraPlaceHolder.FindControl(FldName);
          // Unlike the earlier format check, this also runs on empty text, so a required picker's
          // value must always pass IsDate.
          if (TextBox1 != null && !FunctionClassObj.IsDate(TextBox1.Text))
          {
            DisplayMessage(FldDescription + " can not be left blank");
            TextBox1.Focus();
            return false;
          }
        }
      }
    }

    // True is reached only after the dealer, call-type and every field-row check pass.
    return true;
  }

  /// <summary>
  /// Builds one UPDATE for the current Master_Id from the group dropdowns. The inner JOIN drops
  /// groups without a GroupName row, so only groups mapped to a field can be written.
  /// </summary>
  protected void SaveGroupData()
  {
    string strSQL = string.Empty;

    DataTable dtGroup = FunctionClassObj.GetData("SELECT DISTINCT Process_Master.Group_Name,GroupName.Field_Name FROM Process_Master JOIN GroupName ON GroupName.Group_Name =  Process_Master.Group_Name AND GroupName.Pid = Process_Master.Pid WHERE Process_Master.Pid = " + lblprocessid.Text);
    foreach (DataRow dr in dtGroup.Rows)
    {
      DropDownList1 = (DropDownList)this.Page.FindControl("ddl" + dr["Group_Name"].ToString().Replace(" ", ""));
      // Index 0 is the unselected entry, so only a real choice adds a column.
      if (DropDownList1 != null && DropDownList1.SelectedIndex > 0)
      {
        // Each pair ends with a comma, e.g. Field_Name "Status" with "Yes" adds "SAN_Status =
        // 'Yes',". The Phone_No assignment appended below follows that comma.
        strSQL = strSQL + "SAN_" + dr["Field_Name"].ToString() + " = '" + DropDownList1.SelectedValue.ToString().Replace("'", "''") + "',";
      }
    }

    // When no group dropdown has a selection, no UPDATE is sent.
    if (!string.IsNullOrEmpty(strSQL))
    {
      // Phone_No is written in the same statement, and Master_Id.Text is placed in the WHERE
      // clause unquoted.
      FunctionClassObj.ExecuteCommand("UPDATE Process_" + lblprocessid.Text + "_Master SET " + strSQL + "Phone_No='" + Phone_No.Text.Replace("'", "''") + "' WHERE Master_Id = " + Master_Id.Text);
    }
  }
}
