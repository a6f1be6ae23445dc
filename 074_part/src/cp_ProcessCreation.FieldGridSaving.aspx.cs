/*
 * Checks and saves the rows of a field-definition grid held in a DataTable, where each row
 * describes one field by name, description, type, lengths, control type and display flags.
 * validateGridView trims and cleans the rows in place and checks each one against rules that tie
 * field type to control type and lengths. It stops at the first failing row, shows a message
 * through DisplayMessage and returns. It sets MSvalidationCheck to true only when every row has
 * passed. saveGridViewData turns each row into one INSERT for Process_Log, Process_Master or
 * Process_Master_Sub, keyed by txtPid, so any cleanup that validation did beforehand is what gets
 * stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

public partial class cp_ProcessCreation : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Walks the rows in order, cleaning each row before checking it, and returns on the first
    /// broken rule. gvName names the grid in every message and also switches two rule groups:
    /// default-value checks are skipped for "Master sub Table Fields", and the duplicate-data query
    /// runs only for " Master Table Fields ". An empty table runs no iterations and leaves
    /// MSvalidationCheck unchanged.
    /// </summary>
    protected void validateGridView(DataTable paraDtTemp, string gvName)
    {
        // Rows before the failing one have already been cleaned in place, while rows after it stay
        // as entered, because the loop returns early.
        for (int rowIndex = 0; rowIndex < paraDtTemp.Rows.Count; rowIndex++)
        {
            // Single quotes are stripped from the description. Both text columns are trimmed
            // first, so the later empty checks treat a value made only of spaces as blank.
            paraDtTemp.Rows[rowIndex]["Field_Description"] = paraDtTemp.Rows[rowIndex]["Field_Description"].ToString().Trim().Replace("'", "");
            paraDtTemp.Rows[rowIndex]["Field_Name"] = paraDtTemp.Rows[rowIndex]["Field_Name"].ToString().Trim().Replace("'", "");
            // Trim runs before spaces become underscores, so " Cust Name " becomes "Cust_Name"
            // with no leading or trailing underscores.
            paraDtTemp.Rows[rowIndex]["Field_Name"] = paraDtTemp.Rows[rowIndex]["Field_Name"].ToString().Trim().Replace(" ", "_");
            // Blank lengths become 0, so the StringToInt calls and the comparisons with "0"
            // further down see a number instead of an empty string.
            if (paraDtTemp.Rows[rowIndex]["Field_Length"].ToString() == "")
            {
                paraDtTemp.Rows[rowIndex]["Field_Length"] = 0;
            }
            if (paraDtTemp.Rows[rowIndex]["Decimal_Length"].ToString() == "")
            {
                paraDtTemp.Rows[rowIndex]["Decimal_Length"] = 0;
            }
            // A Decimal length above 18 is capped at 18 before any length rule runs. For example,
            // an entered 25 is stored as 18, and the decimal-length check below then compares
            // against 18.
            if (paraDtTemp.Rows[rowIndex]["Field_Type"].ToString() == "Decimal" && FunctionClassObj.StringToInt(paraDtTemp.Rows[rowIndex]["Field_Length"].ToString()) > 18 )
            {
                paraDtTemp.Rows[rowIndex]["Field_Length"] = 18;
            }
            // intSrno is the one-based row number used in messages, so the row at index 0 is
            // reported as "Row no. 1".
            int intSrno = rowIndex + 1;
            if (paraDtTemp.Rows[rowIndex]["Field_Description"].ToString() == "")
            {
                DisplayMessage(gvName + "Row no. " + intSrno + "  Field Description can not be left blank.");
                return;
            }
            if (paraDtTemp.Rows[rowIndex]["Field_Name"].ToString() == "")
            {
                DisplayMessage(gvName + "Row no. " + intSrno + "  Field Name can not be left blank");
                return;
            }
            // The row is rejected when FiledNameValidation returns true for the cleaned name.
            if (paraDtTemp.Rows[rowIndex]["Field_Name"].ToString() == "" || FiledNameValidation( paraDtTemp.Rows[rowIndex]["Field_Name"].ToString()))
            {
                DisplayMessage(gvName + "Row no. " + intSrno + "  Field Name "+ paraDtTemp.Rows[rowIndex]["Field_Name"].ToString() +" not permitted");
                return;
            }
            // Substring(0, 1) is reached only with a non-empty name, because the blank-name check
            // above has already returned. A name like "1st_Call" is rejected here.
            if (FunctionClassObj.IsDecimal(paraDtTemp.Rows[rowIndex]["Field_Name"].ToString().Substring(0, 1)))
            {
                DisplayMessage(gvName + "Row no. " + intSrno + "  Field Name can not be start with Numeric Value ");
                return;
            }
            // "--Select--" is the unchosen placeholder, so a row with no type picked fails here.
            if (paraDtTemp.Rows[rowIndex]["Field_Type"].ToString() == "--Select--")
            {
                DisplayMessage(gvName + "Row no. " + intSrno + "  Field Type is Required to be Selected ");
                return;
            }
            // Only Decimal and Varchar need a positive Field_Length. After the blank-to-0 step, an
            // empty length fails here.
            if (paraDtTemp.Rows[rowIndex]["Field_Type"].ToString() == "Decimal" || paraDtTemp.Rows[rowIndex]["Field_Type"].ToString() == "Varchar")
            {
                if (FunctionClassObj.StringToInt(paraDtTemp.Rows[rowIndex]["Field_Length"].ToString()) <= 0)
                {
                    DisplayMessage(gvName + "Row no. " + intSrno + "  Field Length cant be 0");
                    return;
                }
            }  
            // Decimal_Length must be numeric for every field type, not only Decimal. A blank value
            // has already been turned into 0 and passes.
            if (!FunctionClassObj.IsDecimal(paraDtTemp.Rows[rowIndex]["Decimal_Length"].ToString()))
            {
                DisplayMessage(gvName + "Row no. " + intSrno + "  Decimal Length Should be Numeric");
                return;
            }
            // For Decimal, the scale must be strictly less than the length. For example, length 18
            // with 2 decimals passes, while length 5 with 5 decimals fails.
            if (paraDtTemp.Rows[rowIndex]["Field_Type"].ToString() == "Decimal" && Convert.ToDecimal(paraDtTemp.Rows[rowIndex]["Decimal_Length"].ToString()) >= FunctionClassObj.StringToInt(paraDtTemp.Rows[rowIndex]["Field_Length"].ToString()))
            {
                DisplayMessage(gvName + "Row no. " + intSrno + "  Decimal Length Should be Less than total Field Length");
                return;
            }
            if (paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() == "--Select--")
            {
                DisplayMessage(gvName + "Row no. " + intSrno + "  Control Type is Required to be Selected ");
                return;
            }
            // Default values are checked against the field type only outside the sub-table grid.
            // An empty default is always accepted.
            if (gvName != "Master sub Table Fields")
            {
                if (paraDtTemp.Rows[rowIndex]["Field_Type"].ToString() == "Decimal" && paraDtTemp.Rows[rowIndex]["Default_Value"].ToString() !="" &&  !FunctionClassObj.IsDecimal(paraDtTemp.Rows[rowIndex]["Default_Value"].ToString()))
                {
                    DisplayMessage(gvName + "Row no. " + intSrno + "  When Field Type is Decimal, default value should be Numeric   ");
                    return;
                }
                if (paraDtTemp.Rows[rowIndex]["Field_Type"].ToString() == "Date Time" && paraDtTemp.Rows[rowIndex]["Default_Value"].ToString() != "" &&  !FunctionClassObj.IsDate(paraDtTemp.Rows[rowIndex]["Default_Value"].ToString()))
                {
                    DisplayMessage(gvName + "Row no. " + intSrno + "  When Field Type is Date time, default value should be Date   ");
                    return;
                }
            }
            // Each field type is limited to the control types that suit it. Varchar rejects Check
            // Box and Date Time Picker here, and the longer allowed list further down narrows it
            // again.
            if (paraDtTemp.Rows[rowIndex]["Field_Type"].ToString() == "Varchar")
            {
                if(paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() == "Check Box" || paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() == "Date Time Picker")
                {
                   DisplayMessage(gvName + "Row no. " + intSrno + " Please select a valid Control Type for Varchar ");
                   return;
                }
            }

            if (paraDtTemp.Rows[rowIndex]["Field_Type"].ToString() == "Decimal" && paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() != "Text Box")
            {
                DisplayMessage(gvName + "Row no. " + intSrno + " Please select a valid Control Type for Decimal ");
                return;
            }

            if (paraDtTemp.Rows[rowIndex]["Field_Type"].ToString() == "Date Time" && paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() != "Date Time Picker")
            {
                DisplayMessage(gvName + "Row no. " + intSrno + " Please select a valid Control Type for Date ");
                return;
            }

            // Both "Date Time" and "Date" must use a Date Time Picker, and both report the same
            // message.
            if (paraDtTemp.Rows[rowIndex]["Field_Type"].ToString() == "Date" && paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() != "Date Time Picker")
            {
                DisplayMessage(gvName + "Row no. " + intSrno + " Please select a valid Control Type for Date ");
                return;
            }

            if (paraDtTemp.Rows[rowIndex]["Field_Type"].ToString() == "Bool" && paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() != "Check Box")
            {
                DisplayMessage(gvName + "Row no. " + intSrno + " Please select a valid Control Type for Boolean ");
                return;
            }
            // An Auto Increment field must use the control type "None".
            if (paraDtTemp.Rows[rowIndex]["Field_Type"].ToString() == "Auto Increment" && paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() != "None")
            {
                DisplayMessage(gvName + "Row no. " + intSrno + " Auto Increment Field Does not Have Any Control Type ");
                return;
            }

            // For List Box and Combo Box rows whose By_Other_DB is true, Combo_Value must hold a
            // select statement. The flag is parsed with Convert.ToBoolean, so it has to be the
            // text "True" or "False", or the call throws.
            if (paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() == "List Box" || paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() == "Combo Box")
            {
                if(Convert.ToBoolean( paraDtTemp.Rows[rowIndex]["By_Other_DB"].ToString()) == true)
                {
                    if (paraDtTemp.Rows[rowIndex]["Combo_Value"].ToString() == "")
                    {
                        DisplayMessage(gvName + "Row no. " + intSrno + " Can't be blank .Enter 'Select Statement' ");
                        return;
                    }
                }
            }

            if (paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() == "List Box" || paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() == "Combo Box")
            {
                if (Convert.ToBoolean(paraDtTemp.Rows[rowIndex]["By_Other_DB"].ToString()) == true)
                {
                    // The keyword test upper-cases the statement and looks for substrings. It
                    // therefore also matches words that only contain a keyword, such as a column
                    // named "DELETED_ON".
                    if (paraDtTemp.Rows[rowIndex]["Combo_Value"].ToString().ToUpper().Contains("DROP") || paraDtTemp.Rows[rowIndex]["Combo_Value"].ToString().ToUpper().Contains("DELETE") || paraDtTemp.Rows[rowIndex]["Combo_Value"].ToString().ToUpper().Contains("TRUNCATE"))
                    {
                        DisplayMessage(gvName + "Row no. " + intSrno + "You can't use Keywords like 'DROP','TRUNCATE','DELETE' in Select Statement ");
                        return;
                    }
                }
            }

            // Text fields must keep both lengths at "0". The string comparison matches the 0
            // written by the blank-length steps above.
            if (paraDtTemp.Rows[rowIndex]["Field_Type"].ToString() == "Text")
            {
                if (paraDtTemp.Rows[rowIndex]["Decimal_Length"].ToString() != "0" || paraDtTemp.Rows[rowIndex]["Field_Length"].ToString() != "0")
                {
                    DisplayMessage(gvName + "Row no. " + intSrno + ",Decimal Length AND Field Length should be " + "'0'. ");
                    return;
                }
            }

            // Date Time, Date, Bool and Phone No also require both lengths to be "0". For example,
            // a Bool row with length 1 fails here.
            if (paraDtTemp.Rows[rowIndex]["Field_Type"].ToString() == "Date Time" || paraDtTemp.Rows[rowIndex]["Field_Type"].ToString() == "Date" || paraDtTemp.Rows[rowIndex]["Field_Type"].ToString() == "Bool" || paraDtTemp.Rows[rowIndex]["Field_Type"].ToString() == "Phone No")
            {
                if (paraDtTemp.Rows[rowIndex]["Field_Length"].ToString() != "0" || paraDtTemp.Rows[rowIndex]["Decimal_Length"].ToString() != "0")
                {
                    DisplayMessage(gvName + "Row no. " + intSrno + ",Field Length  & Decimal Length should be " + "'0'. ");
                    return;
                }
            }

            // Varchar may use only the eight listed control types. Any other control type,
            // including Html Editor and I-Frame, is refused.
            if (paraDtTemp.Rows[rowIndex]["Field_Type"].ToString() == "Varchar" && paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() != "Text Box" && paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() != "Label" && paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() != "List Box" && paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() != "Combo Box" && paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() != "Radio Button" && paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() != "Hyper Link" && paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() != "File Upload" && paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() != "Time")
            { 
                    DisplayMessage(gvName + "Row no. " + intSrno + ",This Control Type Not Allowed when you using Field Type 'Varchar'.");
                    return;
            }
            // Text allows only Text Box, Label or Html Editor.
            if (paraDtTemp.Rows[rowIndex]["Field_Type"].ToString() == "Text" && paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() != "Text Box" && paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() != "Label" && paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() != "Html Editor")
            {
                DisplayMessage(gvName + "Row no. " + intSrno + ",This Control Type Not Allowed when you using Field Type 'Text'.");
                return;
            }
            // Phone No and Email share one rule: only Text Box or Label.
            if (paraDtTemp.Rows[rowIndex]["Field_Type"].ToString() == "Phone No" || paraDtTemp.Rows[rowIndex]["Field_Type"].ToString() == "Email")
            {
                if (paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() != "Text Box" && paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() != "Label" )
                {
                    DisplayMessage(gvName + "Row no. " + intSrno + ",This Control Type Not Allowed when you using Field Type 'Phone No','Email'.");
                    return;
                }
            }

            // An I-Frame field must use the I-Frame control.
            if (paraDtTemp.Rows[rowIndex]["Field_Type"].ToString() == "I-Frame" && paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() != "I-Frame" )
            {
                DisplayMessage(gvName + "Row no. " + intSrno + ",This Control Type Not Allowed when you using Field Type 'I-Frame' Only I-Frame Allowed.");
                return;
            }
            // Decimal is limited to Text Box or Label here.
            if (paraDtTemp.Rows[rowIndex]["Field_Type"].ToString() == "Decimal" && (paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() != "Text Box" && paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() != "Label" ))
            {
                DisplayMessage(gvName + "Row no. " + intSrno + ",This Control Type Not Allowed when you using Field Type 'Decimal' Only 'Label' OR 'Text Box' Allowed.");
                return;
            }
            if (paraDtTemp.Rows[rowIndex]["Field_Type"].ToString() == "Auto Increment" && paraDtTemp.Rows[rowIndex]["Control_Type"].ToString() != "None")
            {
                DisplayMessage(gvName + "Row no. " + intSrno + ",This Control Type Not Allowed when you using Field Type 'Auto Increment' ,Select Control type 'None'.");
                return;
            }
            // The exact string " Master Table Fields ", spaces included, must be passed for this
            // check to run. When a row is marked unique, the existing data is queried for repeated
            // values of that field.
            if (gvName == " Master Table Fields " && paraDtTemp.Rows[rowIndex]["Unique_Field"].ToString() == "True")
            {
                // The query groups the field's values in the table named Process_<pid>_Master and
                // keeps only values that occur more than once. For example, pid 12 and field
                // Mobile query [Process_12_Master]. Each "]" in a name is doubled, which is the
                // T-SQL escape inside a bracketed identifier.
                DataTable dtValidateUnique = FunctionClassObj.GetData("SELECT [" + paraDtTemp.Rows[rowIndex]["Field_Name"].ToString().Replace("]", "]]") + "],Count([" + paraDtTemp.Rows[rowIndex]["Field_Name"].ToString().Replace("]", "]]") + "]) FROM [Process_" + txtPid.Text.Replace("]", "]]") + "_Master]" + " GROUP BY [" + paraDtTemp.Rows[rowIndex]["Field_Name"].ToString().Replace("]", "]]") + "] HAVING Count([" + paraDtTemp.Rows[rowIndex]["Field_Name"].ToString().Replace("]", "]]") + "]) > 1");
                // Any returned group means that existing data already holds duplicates, so the
                // field cannot be made unique.
                if (dtValidateUnique.Rows.Count > 0)
                {
                    DisplayMessage(paraDtTemp.Rows[rowIndex]["Field_Name"].ToString() + " already contains duplicate values.It can not be unique field.");
                    return;
                }
            }
            
            // Each row is compared only with the rows before it, and those rows were cleaned in
            // their own iterations, so the comparison uses cleaned values. String equality here is
            // case-sensitive, so "Name" and "name" do not clash.
            for (int rowIndexCheckForRepeat = 0; rowIndexCheckForRepeat < rowIndex; rowIndexCheckForRepeat++)
            {
                if (paraDtTemp.Rows[rowIndexCheckForRepeat]["Field_Name"].ToString() == paraDtTemp.Rows[rowIndex]["Field_Name"].ToString())
                {
                    // The message names the earlier row, one-based, as the one that holds the
                    // first occurrence.
                    DisplayMessage("Row " + intSrno + " Field Name "+ paraDtTemp.Rows[rowIndexCheckForRepeat]["Field_Name"].ToString() + " already entered in Row " + (rowIndexCheckForRepeat + 1));
                    return;
                }
                if (paraDtTemp.Rows[rowIndexCheckForRepeat]["Field_Description"].ToString() == paraDtTemp.Rows[rowIndex]["Field_Description"].ToString())
                {
                    DisplayMessage("Row " + intSrno + " Field Description " + paraDtTemp.Rows[rowIndexCheckForRepeat]["Field_Description"].ToString() + " already entered in Row " + (rowIndexCheckForRepeat + 1));
                    return;
                }
            }

            // The flag is raised only when the final row reaches this point, which means every row
            // passed every check.
            if (rowIndex == paraDtTemp.Rows.Count - 1)
            {
                MSvalidationCheck = true;
            }
        }
    }

    /// <summary>
    /// Inserts one record per grid row into the table named by tableName. Only the three names
    /// tested below write anything, and any other value inserts nothing. Each row becomes its own
    /// ExecuteCommand call, with txtPid's text as pid.
    /// </summary>
    protected void saveGridViewData(DataTable paraDtTemp, string tableName)
    {
        // The rows are written as they currently stand, with no checks of their own here.
        for (int rowIndex = 0; rowIndex < paraDtTemp.Rows.Count; rowIndex++)
        {
            // Process_Log receives the fullest column set, including Call_Status and
            // Show_In_Disposition taken from the row.
            if (tableName == "Process_Log")
            {
                // Every value, numeric and flag columns included, is written as a quoted text
                // literal, with each single quote doubled so that, for example, O'Brien becomes
                // O''Brien. Group_Name, Combo_Value, Java_Script and Remarks use the N prefix, so
                // they are sent as Unicode literals.
                FunctionClassObj.ExecuteCommand("INSERT INTO " + tableName + "(pid,Field_Description,Field_Name,Group_Name,Call_Status,Field_Type,Field_Length,Decimal_Length,Control_Type,Control_Width,Control_Lines,Combo_Value,Default_Value,Allow_Null,Agent_Editable,User_Editable,Show_In_CallTrail,Show_In_Disposition,Java_Script,Send_By_Email,Order_No,By_Other_DB,Remarks,Allow_Filter,Show_in_Callback,Show_In_App,Show_In_Calllog,Enable_Masking) values('"+ txtPid.Text.ToString().Replace("'", "''") +"','" + paraDtTemp.Rows[rowIndex]["Field_Description"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Field_Name"].ToString().Replace("'", "''") + "',N'" + paraDtTemp.Rows[rowIndex]["Group_Name"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Call_Status"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Field_Type"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Field_Length"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Decimal_Length"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Control_Type"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Control_Width"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Control_Lines"].ToString().Replace("'", "''") + "',N'" + paraDtTemp.Rows[rowIndex]["Combo_Value"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Default_Value"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Allow_Null"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Agent_Editable"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["User_Editable"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Show_In_CallTrail"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Show_In_Disposition"].ToString().Replace("'", "''") + "',N'" + paraDtTemp.Rows[rowIndex]["Java_Script"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Send_By_Email"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Order_No"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["By_Other_DB"].ToString().Replace("'", "''") + "',N'" + paraDtTemp.Rows[rowIndex]["Remarks"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Allow_Filter"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Show_in_Callback"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Show_in_App"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Show_In_Calllog"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Enable_Masking"].ToString().Replace("'", "''") + "')");
            }
            else if (tableName == "Process_Master")
            {
                // Process_Master always writes '0' for Call_Status instead of the row's value. It
                // adds Unique_Field, Add_In_Wave_File, Agent_Visible, Calling_Order_By_NEW,
                // Show_In_TMS and Group_Value, and it has no Show_In_Disposition column.
                FunctionClassObj.ExecuteCommand("INSERT INTO " + tableName + "(pid,Field_Description,Field_Name,Group_Name,Call_Status,Field_Type,Field_Length,Decimal_Length,Control_Type,Control_Width,Control_Lines,Combo_Value,Default_Value,Allow_Null,Agent_Editable,User_Editable,Show_In_CallTrail,Send_By_Email,Order_No,Unique_Field,Allow_Filter,Remarks,By_Other_DB,Add_In_Wave_File,Java_Script,Agent_Visible,Calling_Order_By_NEW,Show_In_TMS,Group_Value,Show_in_Callback,Show_in_App,Show_In_Calllog,Enable_Masking) values('"+ txtPid.Text.ToString().Replace("'", "''") +"','" + paraDtTemp.Rows[rowIndex]["Field_Description"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Field_Name"].ToString().Replace("'", "''") + "',N'" + paraDtTemp.Rows[rowIndex]["Group_Name"].ToString().Replace("'", "''") + "','0','" + paraDtTemp.Rows[rowIndex]["Field_Type"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Field_Length"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Decimal_Length"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Control_Type"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Control_Width"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Control_Lines"].ToString().Replace("'", "''") + "',N'" + paraDtTemp.Rows[rowIndex]["Combo_Value"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Default_Value"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Allow_Null"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Agent_Editable"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["User_Editable"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Show_In_CallTrail"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Send_By_Email"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Order_No"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Unique_Field"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Allow_Filter"].ToString().Replace("'", "''") + "',N'" + paraDtTemp.Rows[rowIndex]["Remarks"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["By_Other_DB"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Add_In_Wave_File"].ToString().Replace("'", "''") + "',N'" + paraDtTemp.Rows[rowIndex]["Java_Script"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Agent_Visible"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Calling_Order_By_NEW"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Show_In_TMS"].ToString().Replace("'", "''") +"','"+paraDtTemp.Rows[rowIndex]["Group_Value"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Show_in_Callback"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Show_in_App"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Show_In_Calllog"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Enable_Masking"].ToString().Replace("'", "''") + "')");
            }
            else if (tableName == "Process_Master_Sub")
            {
                // Sub-table rows with an empty Field_Name are skipped instead of inserted.
                if (paraDtTemp.Rows[rowIndex]["Field_Name"].ToString().Replace("'", "''") != "") { 
                // The sub-table stores a reduced column set with no default value, group or
                // display flags apart from Allow_Null and By_Other_DB. Combo_Value and Java_Script
                // are sent as Unicode literals.
                FunctionClassObj.ExecuteCommand("INSERT INTO " + tableName + " (pid,Field_Description,Field_Name,Field_Type,Field_Length,Decimal_Length,Control_Type,Control_Width,Control_Lines,Combo_Value,Allow_Null,Order_No,By_Other_DB,Java_Script) values('"+ txtPid.Text.ToString().Replace("'", "''") +"','" + paraDtTemp.Rows[rowIndex]["Field_Description"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Field_Name"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Field_Type"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Field_Length"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Decimal_Length"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Control_Type"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Control_Width"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Control_Lines"].ToString().Replace("'", "''") + "',N'" + paraDtTemp.Rows[rowIndex]["Combo_Value"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Allow_Null"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["Order_No"].ToString().Replace("'", "''") + "','" + paraDtTemp.Rows[rowIndex]["By_Other_DB"].ToString().Replace("'", "''") + "',N'" + paraDtTemp.Rows[rowIndex]["Java_Script"].ToString().Replace("'", "''") + "')");
                }
            }
        }
    }
}
