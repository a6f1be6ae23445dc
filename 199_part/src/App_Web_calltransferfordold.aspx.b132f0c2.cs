/*
 * Handles SelectedIndexChanged for the page's drop-down lists and pushes each selection into the
 * controls that depend on it. The sender's ID picks the path. "state" rebinds the dealer and model
 * search lists from database tables and refreshes both detail views. "car" and "interested_model"
 * rebuild the fuel and Car_Model lists from fixed item sets. Any other list is driven by per-field
 * settings read from a Process_<ToolTip> table; there a query template gets the selection through
 * FillCondition and @@id@@ tokens, then fills a TextBox or a DropDownList. The DropDownList1 and
 * dtTemp members are reused as scratch references, so each branch reassigns DropDownList1 before
 * using it.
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
using System.Web.SessionState;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Text.RegularExpressions;
public partial class Calltransfer : MyDataPage, System.Web.SessionState.IRequiresSessionState {

    /// <summary>
    /// One handler serves every cascading list because it reads the sender instead of a fixed
    /// control. The "car" and "interested_model" branches return early. The "state" branch does
    /// not, so a state change also runs the settings-driven handling at the end of the method.
    /// </summary>
    public void DropDownList1_SelectedIndexChanged(object sender, System.EventArgs e)
    {
        // The cast throws InvalidCastException if this handler is attached to a control that is
        // not a DropDownList.
        DropDownList dd = (DropDownList)sender;
        // The sender's ID is lower-cased before comparing, so "State" or "STATE" also matches
        // here, while the IDs passed to FindControl further down are matched exactly.
        if (dd.ID.ToLower() == "state")
        {
            // Copies the chosen state into the dealer search filter and reloads that search's city
            // list from Process_164_Master for that state. Apostrophes in the value are doubled,
            // so a value such as A'B becomes the literal 'A''B'.
            FunctionClassObj.SelectValue(ref ddlDealerSearchStateMaster, dd.SelectedValue);
            FunctionClassObj.BindDropDown(ref ddlDealerSearchCityMaster, "SELECT DISTINCT City,City FROM Process_164_Master WHERE City IS NOT NULL AND State = '" + dd.SelectedValue.Replace("'", "''") + "' ORDER BY 1");

            // Index 0 is the placeholder, so the model search lists are refreshed only when a real
            // model is chosen. The chosen model decides which per-model master table is read.
            if (ddlModelSearchModelMaster.SelectedIndex > 0)
            {
                // The table name is built from the model and bracket-quoted, so model Figo reads
                // [Process_Figo_Master]. Each list below takes the DISTINCT non-null values of one
                // column from that table, sorted by the first column.
                string modelTable = ModelMasterTable(ddlModelSearchModelMaster.SelectedValue);
                FunctionClassObj.BindDropDown(ref ddlModelSearchState, "SELECT DISTINCT State,State FROM " + modelTable + " WHERE State IS NOT NULL ORDER BY 1");
                FunctionClassObj.BindDropDown(ref ddlModelSearchColorMaster, "SELECT DISTINCT Color,Color FROM " + modelTable + " WHERE Color IS NOT NULL ORDER BY 1");
                FunctionClassObj.BindDropDown(ref ddlModelSearchVarientMaster, "SELECT DISTINCT Variant,Variant FROM " + modelTable + " WHERE Variant IS NOT NULL ORDER BY 1");

                // The state is selected only after the state list has been rebound, so the
                // selection applies to the newly loaded items. The city list is bound only when
                // the state ended up past the first entry.
                FunctionClassObj.SelectValue(ref ddlModelSearchState, dd.SelectedValue);
                if (ddlModelSearchState.SelectedIndex > 0)
                {
                    FunctionClassObj.BindDropDown(ref ddlModelSearchCity, "SELECT DISTINCT City,City FROM " + modelTable + " WHERE City IS NOT NULL AND State = '" + dd.SelectedValue.Replace("'", "''") + "' ORDER BY 1");
                }
            }
            // Both detail views are refreshed after all filter lists are updated, so they read the
            // new selections.
            BindDealerDetails();
            BindModelDetails();

        }

        // Rebuilds the fuel list (interested_model) and the variant list (Car_Model) from fixed
        // item sets for the chosen car. Values are compared exactly and case-sensitively, so
        // "EcoSport", "EcoSport ICA" and "Ecosport New" are separate branches. A car value with no
        // matching block leaves both lists unchanged. Every set starts with a "--Select--"
        // placeholder at index 0.
        if (dd.ID.ToLower() == "car")
        {

            if (dd.SelectedValue == "Classic")
            {
                // interested_model may be absent, and then only Car_Model is rebuilt.
                // DropDownList1 is then pointed at Car_Model, which is used without a null check
                // and so must exist on the page.
                DropDownList1 = (DropDownList)this.Page.FindControl("interested_model");

                if (DropDownList1 != null)
                {
                    // Items are removed from the last index down, so each RemoveAt leaves the
                    // lower indices in place. The list is empty before the fixed items are
                    // appended.
                    for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                    {
                        DropDownList1.Items.RemoveAt(i);
                    }
                    // Items.Add(string) makes each item's text and value the same string, so the
                    // placeholder's value here is "--Select--".
                    DropDownList1.Items.Add("--Select--");
                    DropDownList1.Items.Add("Diesel");
                    DropDownList1.Items.Add("Petrol");
                }

                DropDownList1 = (DropDownList)this.Page.FindControl("Car_Model");
                for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                {
                    DropDownList1.Items.RemoveAt(i);
                }
                // The same three variants that the interested_model branch gives Classic for both
                // Petrol and Diesel.
                DropDownList1.Items.Add("--Select--");
                DropDownList1.Items.Add("LXI");
                DropDownList1.Items.Add("CLXI");
                DropDownList1.Items.Add("TITANIUM");
            }

            if (dd.SelectedValue == "Endeavour")
            {
                DropDownList1 = (DropDownList)this.Page.FindControl("interested_model");

                if (DropDownList1 != null)
                {
                    for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                    {
                        DropDownList1.Items.RemoveAt(i);
                    }
                    DropDownList1.Items.Add("--Select--");
                    DropDownList1.Items.Add("Diesel");
                }

                DropDownList1 = (DropDownList)this.Page.FindControl("Car_Model");
                for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                {
                    DropDownList1.Items.RemoveAt(i);
                }
                DropDownList1.Items.Add("--Select--");
                // Endeavour offers Diesel only. Its nine-entry variant list is the same one the
                // interested_model branch rebuilds for any fuel.
                DropDownList1.Items.Add("MT 4 X 2  2.5 L");
                DropDownList1.Items.Add("AT 4 X 4  3.0 L");
                DropDownList1.Items.Add("AT 4 X 2 3.0 L");
                DropDownList1.Items.Add("2.2L Trend 4X2 MT");
                DropDownList1.Items.Add("2.2L Trend AWD MT");
                DropDownList1.Items.Add("2.2L Trend 4X2 AT");
                DropDownList1.Items.Add("3.2L Trend AWD AT");
                DropDownList1.Items.Add("2.2L Titanium 4X2 AT");
                DropDownList1.Items.Add("3.2L Titanium AWD AT");
            }

            if (dd.SelectedValue == "Fiesta")
            {
                DropDownList1 = (DropDownList)this.Page.FindControl("interested_model");

                if (DropDownList1 != null)
                {
                    for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                    {
                        DropDownList1.Items.RemoveAt(i);
                    }
                    DropDownList1.Items.Add("--Select--");
                    DropDownList1.Items.Add("Diesel");
                    DropDownList1.Items.Add("Petrol");
                }

                DropDownList1 = (DropDownList)this.Page.FindControl("Car_Model");
                for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                {
                    DropDownList1.Items.RemoveAt(i);
                }
                DropDownList1.Items.Add("--Select--");
                DropDownList1.Items.Add("AMBIENTE");
                DropDownList1.Items.Add("TITANIUM");
                DropDownList1.Items.Add("TREND");
            }

            if (dd.SelectedValue == "Figo")
            {
                DropDownList1 = (DropDownList)this.Page.FindControl("interested_model");

                if (DropDownList1 != null)
                {
                    for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                    {
                        DropDownList1.Items.RemoveAt(i);
                    }
                    DropDownList1.Items.Add("--Select--");
                    DropDownList1.Items.Add("Diesel");
                    DropDownList1.Items.Add("Petrol");
                }

                DropDownList1 = (DropDownList)this.Page.FindControl("Car_Model");
                for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                {
                    DropDownList1.Items.RemoveAt(i);
                }
                // Figo shows the same four variants that the interested_model branch gives for
                // either Petrol or Diesel.
                DropDownList1.Items.Add("--Select--");
                DropDownList1.Items.Add("LXI");
                DropDownList1.Items.Add("EXI");
                DropDownList1.Items.Add("ZXI");
                DropDownList1.Items.Add("TITANIUM");

            }

            if (dd.SelectedValue == "EcoSport")
            {
                DropDownList1 = (DropDownList)this.Page.FindControl("interested_model");

                if (DropDownList1 != null)
                {
                    for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                    {
                        DropDownList1.Items.RemoveAt(i);
                    }
                    DropDownList1.Items.Add("--Select--");
                    DropDownList1.Items.Add("Diesel");
                    DropDownList1.Items.Add("Petrol");
                }

                DropDownList1 = (DropDownList)this.Page.FindControl("Car_Model");
                for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                {
                    DropDownList1.Items.RemoveAt(i);
                }
                // The first six entries are the Petrol variants and the last four the Diesel
                // variants from the interested_model branch, so "1.5 AMBIENTE" and "1.5 TREND"
                // each appear twice until a fuel is chosen.
                DropDownList1.Items.Add("--Select--");
                DropDownList1.Items.Add("1.5 AMBIENTE");
                DropDownList1.Items.Add("1.5 TREND");
                DropDownList1.Items.Add("1.5 TITANIUM(K)");
                DropDownList1.Items.Add("1.5 TITANIUM(AT)");
                DropDownList1.Items.Add("1.0 TITANIUM(K)");
                DropDownList1.Items.Add("1.0 TITANIUM(O)");
                DropDownList1.Items.Add("1.5 AMBIENTE");
                DropDownList1.Items.Add("1.5 TREND");
                DropDownList1.Items.Add("1.5 TITANIUM");
                DropDownList1.Items.Add("1.5 TITANIUM(O)");
            }

            if (dd.SelectedValue == "Figo Aspire")
            {
                DropDownList1 = (DropDownList)this.Page.FindControl("interested_model");

                if (DropDownList1 != null)
                {
                    for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                    {
                        DropDownList1.Items.RemoveAt(i);
                    }
                    // Figo Aspire, New Lanromex Figo and EcoSport ICA also offer "Petrol
                    // Automatic", which the interested_model branch maps to its own single-entry
                    // variant list.
                    DropDownList1.Items.Add("--Select--");
                    DropDownList1.Items.Add("Diesel");
                    DropDownList1.Items.Add("Petrol");
                    DropDownList1.Items.Add("Petrol Automatic");
                }

                DropDownList1 = (DropDownList)this.Page.FindControl("Car_Model");
                for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                {
                    DropDownList1.Items.RemoveAt(i);
                }
                // A combined list shown before a fuel is picked. Choosing a fuel replaces it with
                // the shorter per-fuel list built in the interested_model branch.
                DropDownList1.Items.Add("--Select--");
                DropDownList1.Items.Add("AMBIENTE");
                DropDownList1.Items.Add("TREND");
                DropDownList1.Items.Add("TITANIUM");
                DropDownList1.Items.Add("TITANIUM+");
                DropDownList1.Items.Add("AMBIENTE");
                DropDownList1.Items.Add("TREND");
                DropDownList1.Items.Add("TITANIUM");
                DropDownList1.Items.Add("TITANIUM+");
                DropDownList1.Items.Add("TITANIUM");
            }

            if (dd.SelectedValue == "New Lanromex Figo")
            {
                DropDownList1 = (DropDownList)this.Page.FindControl("interested_model");

                if (DropDownList1 != null)
                {
                    for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                    {
                        DropDownList1.Items.RemoveAt(i);
                    }
                    DropDownList1.Items.Add("--Select--");
                    DropDownList1.Items.Add("Diesel");
                    DropDownList1.Items.Add("Petrol");
                    DropDownList1.Items.Add("Petrol Automatic");
                }

                DropDownList1 = (DropDownList)this.Page.FindControl("Car_Model");
                for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                {
                    DropDownList1.Items.RemoveAt(i);
                }
                // ENTRY through TITANIUM+ appear once per fuel, followed by TITANIUM AT.
                DropDownList1.Items.Add("--Select--");
                DropDownList1.Items.Add("ENTRY");
                DropDownList1.Items.Add("AMBIENTE");
                DropDownList1.Items.Add("TREND");
                DropDownList1.Items.Add("TITANIUM");
                DropDownList1.Items.Add("TITANIUM+");
                DropDownList1.Items.Add("ENTRY");
                DropDownList1.Items.Add("AMBIENTE");
                DropDownList1.Items.Add("TREND");
                DropDownList1.Items.Add("TITANIUM");
                DropDownList1.Items.Add("TITANIUM+");
                DropDownList1.Items.Add("TITANIUM AT");
            }


            if (dd.SelectedValue == "EcoSport ICA")
            {
                DropDownList1 = (DropDownList)this.Page.FindControl("interested_model");

                if (DropDownList1 != null)
                {
                    for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                    {
                        DropDownList1.Items.RemoveAt(i);
                    }
                    DropDownList1.Items.Add("--Select--");
                    DropDownList1.Items.Add("Diesel");
                    DropDownList1.Items.Add("Petrol");
                    DropDownList1.Items.Add("Petrol Automatic");
                }

                DropDownList1 = (DropDownList)this.Page.FindControl("Car_Model");
                for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                {
                    DropDownList1.Items.RemoveAt(i);
                }
                // The Petrol set (AMBIENTE to TITANIUM+), then the identical Diesel set, then
                // TITANIUM AT, which is the Petrol Automatic entry of the interested_model branch.
                DropDownList1.Items.Add("--Select--");
                DropDownList1.Items.Add("AMBIENTE");
                DropDownList1.Items.Add("TREND");
                DropDownList1.Items.Add("TITANIUM");
                DropDownList1.Items.Add("TREND+");
                DropDownList1.Items.Add("TITANIUM+");
                DropDownList1.Items.Add("AMBIENTE");
                DropDownList1.Items.Add("TREND");
                DropDownList1.Items.Add("TITANIUM");
                DropDownList1.Items.Add("TREND+");
                DropDownList1.Items.Add("TITANIUM+");
                DropDownList1.Items.Add("TITANIUM AT");
            }

            if (dd.SelectedValue == "EcoSport Black Edition")
            {
                DropDownList1 = (DropDownList)this.Page.FindControl("interested_model");

                if (DropDownList1 != null)
                {
                    for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                    {
                        DropDownList1.Items.RemoveAt(i);
                    }
                    DropDownList1.Items.Add("--Select--");
                    DropDownList1.Items.Add("Diesel");
                    DropDownList1.Items.Add("Petrol");
                }

                DropDownList1 = (DropDownList)this.Page.FindControl("Car_Model");
                for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                {
                    DropDownList1.Items.RemoveAt(i);
                }
                // The 1.5P and 1.0P entries are the Petrol variants and the 1.5D entries the
                // Diesel variants in the interested_model branch.
                DropDownList1.Items.Add("--Select--");
                DropDownList1.Items.Add("1.5P Titanium MT");
                DropDownList1.Items.Add("1.5P Titanium AT");
                DropDownList1.Items.Add("1.0P Trend+ MT");
                DropDownList1.Items.Add("1.0P Titanium+");
                DropDownList1.Items.Add("1.5D Ambiente");
                DropDownList1.Items.Add("1.5D Trend");
                DropDownList1.Items.Add("1.5D Trend+");
                DropDownList1.Items.Add("1.5D Titanium");
                DropDownList1.Items.Add("1.5D Titanium+");
            }

            if (dd.SelectedValue == "Ecosport New")
            {
                DropDownList1 = (DropDownList)this.Page.FindControl("interested_model");

                if (DropDownList1 != null)
                {
                    for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                    {
                        DropDownList1.Items.RemoveAt(i);
                    }
                    DropDownList1.Items.Add("--Select--");
                    DropDownList1.Items.Add("Diesel");
                    DropDownList1.Items.Add("Petrol");
                }

                DropDownList1 = (DropDownList)this.Page.FindControl("Car_Model");
                for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                {
                    DropDownList1.Items.RemoveAt(i);
                }
                // The first five entries match the Petrol list and the last five the Diesel list
                // of the interested_model branch. The two lists differ only in their last entry.
                DropDownList1.Items.Add("--Select--");
                DropDownList1.Items.Add("Ambiente");
                DropDownList1.Items.Add("Trend");
                DropDownList1.Items.Add("TitaniumMT");
                DropDownList1.Items.Add("Trend_PlusAT");
                DropDownList1.Items.Add("TitaniumPlusAT");
                DropDownList1.Items.Add("Ambiente");
                DropDownList1.Items.Add("Trend");
                DropDownList1.Items.Add("TitaniumMT");
                DropDownList1.Items.Add("Trend_PlusAT");
                DropDownList1.Items.Add("Titanium_Plus");
            }
            // Returning here keeps a car change out of the settings-driven lookup below.
            return;
        }

        // On a fuel change, copies the fuel into the model search variant filter and refreshes the
        // model details. It then narrows Car_Model to the variants for the current car and that
        // fuel.
        if (dd.ID.ToLower() == "interested_model")
        {
            FunctionClassObj.SelectValue(ref ddlModelSearchVarientMaster, dd.SelectedValue);
            BindModelDetails();

            // Car must exist and be past its placeholder. Otherwise Car_Model is left as it is.
            DropDownList1 = (DropDownList)this.Page.FindControl("Car");
            if ((DropDownList1 != null && DropDownList1.SelectedIndex > 0))
            {
                // Each car block clears Car_Model first and then adds a placeholder plus the
                // variants for the chosen fuel. A fuel value with no matching branch, such as the
                // placeholder, leaves Car_Model empty.
                if (DropDownList1.SelectedValue == "Classic")
                {
                    DropDownList1 = (DropDownList)this.Page.FindControl("Car_Model");
                    for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                    {
                        DropDownList1.Items.RemoveAt(i);
                    }
                    // For Classic, Petrol and Diesel give the same three variants.
                    if (dd.SelectedValue == "Petrol")
                    {
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items.Add("LXI");
                        DropDownList1.Items.Add("CLXI");
                        DropDownList1.Items.Add("TITANIUM");
                    }

                    if (dd.SelectedValue == "Diesel")
                    {
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items.Add("LXI");
                        DropDownList1.Items.Add("CLXI");
                        DropDownList1.Items.Add("TITANIUM");
                    }
                }

                if (DropDownList1.SelectedValue == "Endeavour")
                {
                    DropDownList1 = (DropDownList)this.Page.FindControl("Car_Model");
                    for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                    {
                        DropDownList1.Items.RemoveAt(i);
                    }
                    DropDownList1.Items.Add("--Select--");
                    DropDownList1.Items.Add("MT 4 X 2  2.5 L");
                    DropDownList1.Items.Add("AT 4 X 4  3.0 L");
                    DropDownList1.Items.Add("AT 4 X 2 3.0 L");
                    DropDownList1.Items.Add("2.2L Trend 4X2 MT");
                    DropDownList1.Items.Add("2.2L Trend AWD MT");
                    DropDownList1.Items.Add("2.2L Trend 4X2 AT");
                    DropDownList1.Items.Add("3.2L Trend AWD AT");
                    DropDownList1.Items.Add("2.2L Titanium 4X2 AT");
                    DropDownList1.Items.Add("3.2L Titanium AWD AT");

                }

                if (DropDownList1.SelectedValue == "Fiesta")
                {
                    DropDownList1 = (DropDownList)this.Page.FindControl("Car_Model");
                    for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                    {
                        DropDownList1.Items.RemoveAt(i);
                    }
                    // Either fuel gives the same three variants, and any other fuel value leaves
                    // the list empty.
                    if (dd.SelectedValue == "Diesel" || dd.SelectedValue == "Petrol")
                    {
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items.Add("AMBIENTE");
                        DropDownList1.Items.Add("TITANIUM");
                        DropDownList1.Items.Add("TREND");
                    }
                }

                if (DropDownList1.SelectedValue == "Figo")
                {
                    DropDownList1 = (DropDownList)this.Page.FindControl("Car_Model");
                    for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                    {
                        DropDownList1.Items.RemoveAt(i);
                    }
                    if (dd.SelectedValue == "Petrol")
                    {
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items.Add("LXI");
                        DropDownList1.Items.Add("EXI");
                        DropDownList1.Items.Add("ZXI");
                        DropDownList1.Items.Add("TITANIUM");
                    }

                    if (dd.SelectedValue == "Diesel")
                    {
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items.Add("LXI");
                        DropDownList1.Items.Add("EXI");
                        DropDownList1.Items.Add("ZXI");
                        DropDownList1.Items.Add("TITANIUM");
                    }
                }
                if (DropDownList1.SelectedValue == "EcoSport")
                {
                    DropDownList1 = (DropDownList)this.Page.FindControl("Car_Model");
                    for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                    {
                        DropDownList1.Items.RemoveAt(i);
                    }

                    // Petrol and Diesel give different sets (six and four entries). Together they
                    // make up the list built in the car branch.
                    if (dd.SelectedValue == "Petrol")
                    {
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items.Add("1.5 AMBIENTE");
                        DropDownList1.Items.Add("1.5 TREND");
                        DropDownList1.Items.Add("1.5 TITANIUM(K)");
                        DropDownList1.Items.Add("1.5 TITANIUM(AT)");
                        DropDownList1.Items.Add("1.0 TITANIUM(K)");
                        DropDownList1.Items.Add("1.0 TITANIUM(O)");
                    }

                    if (dd.SelectedValue == "Diesel")
                    {
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items.Add("1.5 AMBIENTE");
                        DropDownList1.Items.Add("1.5 TREND");
                        DropDownList1.Items.Add("1.5 TITANIUM");
                        DropDownList1.Items.Add("1.5 TITANIUM(O)");
                    }
                }

                if (DropDownList1.SelectedValue == "Figo Aspire")
                {
                    DropDownList1 = (DropDownList)this.Page.FindControl("Car_Model");
                    for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                    {
                        DropDownList1.Items.RemoveAt(i);
                    }

                    // Petrol and Diesel share five variants beginning with ENTRY, and Petrol
                    // Automatic narrows the list to the single TITANIUM AT entry.
                    if (dd.SelectedValue == "Petrol")
                    {
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items.Add("ENTRY");
                        DropDownList1.Items.Add("AMBIENTE");
                        DropDownList1.Items.Add("TREND");
                        DropDownList1.Items.Add("TITANIUM");
                        DropDownList1.Items.Add("TITANIUM+");
                    }


                    if (dd.SelectedValue == "Diesel")
                    {
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items.Add("ENTRY");
                        DropDownList1.Items.Add("AMBIENTE");
                        DropDownList1.Items.Add("TREND");
                        DropDownList1.Items.Add("TITANIUM");
                        DropDownList1.Items.Add("TITANIUM+");
                    }
                    if (dd.SelectedValue == "Petrol Automatic")
                    {
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items.Add("TITANIUM AT");
                    }

                }

                if (DropDownList1.SelectedValue == "New Lanromex Figo")
                {
                    DropDownList1 = (DropDownList)this.Page.FindControl("Car_Model");
                    for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                    {
                        DropDownList1.Items.RemoveAt(i);
                    }

                    if (dd.SelectedValue == "Petrol")
                    {
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items.Add("ENTRY");
                        DropDownList1.Items.Add("AMBIENTE");
                        DropDownList1.Items.Add("TREND");
                        DropDownList1.Items.Add("TITANIUM");
                        DropDownList1.Items.Add("TITANIUM+");
                    }

                    if (dd.SelectedValue == "Diesel")
                    {
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items.Add("ENTRY");
                        DropDownList1.Items.Add("AMBIENTE");
                        DropDownList1.Items.Add("TREND");
                        DropDownList1.Items.Add("TITANIUM");
                        DropDownList1.Items.Add("TITANIUM+");
                    }
                    // Petrol Automatic gives TITANIUM here, not the TITANIUM AT entry used for
                    // Figo Aspire and EcoSport ICA.
                    if (dd.SelectedValue == "Petrol Automatic")
                    {
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items.Add("TITANIUM");
                    }
                }


                if (DropDownList1.SelectedValue == "EcoSport ICA")
                {
                    DropDownList1 = (DropDownList)this.Page.FindControl("Car_Model");
                    for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                    {
                        DropDownList1.Items.RemoveAt(i);
                    }

                    if (dd.SelectedValue == "Petrol")
                    {
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items.Add("AMBIENTE");
                        DropDownList1.Items.Add("TREND");
                        DropDownList1.Items.Add("TITANIUM");
                        DropDownList1.Items.Add("TREND+");
                        DropDownList1.Items.Add("TITANIUM+");
                    }

                    if (dd.SelectedValue == "Diesel")
                    {
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items.Add("AMBIENTE");
                        DropDownList1.Items.Add("TREND");
                        DropDownList1.Items.Add("TITANIUM");
                        DropDownList1.Items.Add("TREND+");
                        DropDownList1.Items.Add("TITANIUM+");
                    }
                    if (dd.SelectedValue == "Petrol Automatic")
                    {
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items.Add("TITANIUM AT");
                    }
                }

                if (DropDownList1.SelectedValue == "EcoSport Black Edition")
                {
                    DropDownList1 = (DropDownList)this.Page.FindControl("Car_Model");
                    for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                    {
                        DropDownList1.Items.RemoveAt(i);
                    }

                    // Petrol gives the four 1.5P and 1.0P entries and Diesel the five 1.5D
                    // entries.
                    if (dd.SelectedValue == "Petrol")
                    {
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items.Add("1.5P Titanium MT");
                        DropDownList1.Items.Add("1.5P Titanium AT");
                        DropDownList1.Items.Add("1.0P Trend+ MT");
                        DropDownList1.Items.Add("1.0P Titanium+");
                    }

                    if (dd.SelectedValue == "Diesel")
                    {
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items.Add("1.5D Ambiente");
                        DropDownList1.Items.Add("1.5D Trend");
                        DropDownList1.Items.Add("1.5D Trend+");
                        DropDownList1.Items.Add("1.5D Titanium");
                        DropDownList1.Items.Add("1.5D Titanium+");
                    }
                }

                if (DropDownList1.SelectedValue == "Ecosport New")
                {
                    DropDownList1 = (DropDownList)this.Page.FindControl("Car_Model");
                    for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                    {
                        DropDownList1.Items.RemoveAt(i);
                    }

                    // Both fuels share the first four entries and differ only in the last one.
                    if (dd.SelectedValue == "Petrol")
                    {
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items.Add("Ambiente");
                        DropDownList1.Items.Add("Trend");
                        DropDownList1.Items.Add("TitaniumMT");
                        DropDownList1.Items.Add("Trend_PlusAT");
                        DropDownList1.Items.Add("TitaniumPlusAT");
                    }

                    if (dd.SelectedValue == "Diesel")
                    {
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items.Add("Ambiente");
                        DropDownList1.Items.Add("Trend");
                        DropDownList1.Items.Add("TitaniumMT");
                        DropDownList1.Items.Add("Trend_PlusAT");
                        DropDownList1.Items.Add("Titanium_Plus");
                    }
                }
            }

            // Returning keeps a fuel change out of the settings-driven lookup below.
            return;
        }

        // Handles any other list through stored settings. The sender's ToolTip names the settings
        // table (Process_<ToolTip>), and lblprocessid with the sender's ID selects the row.
        // By_Other_DB chooses between the query and the fixed value list, and Java_Script holds
        // "childId#queryTemplate". Combo_Value is read from the child's own row.
        string Conditions = FunctionClassObj.ExecuteScalarString("Select By_Other_DB FROM Process_" + dd.ToolTip.ToString() + " Where Pid = '" + lblprocessid.Text + "' AND Field_Name = '" + dd.ID + "'");
        string Js = FunctionClassObj.ExecuteScalarString("SELECT Java_Script FROM Process_" + dd.ToolTip.ToString() + " WHERE Pid = '" + lblprocessid.Text + "' AND Field_Name = '" + dd.ID + "'");
        // Level[0] is the dependent control's ID and Level[1] the query template. A value without
        // '#' leaves a single element, so the paths that read Level[1] would throw
        // IndexOutOfRangeException.
        string[] Level = Js.Split('#');
        string Vals = FunctionClassObj.ExecuteScalarString("SELECT Combo_Value FROM Process_" + dd.ToolTip.ToString() + " WHERE Pid = '" + lblprocessid.Text + "' AND Field_Name = '" + Level[0].ToString() + "'");
        string Control = Level[0].ToString();
        // The child is classified by its exact runtime type name: a TextBox receives a scalar
        // result, and anything else is treated as a DropDownList. GetType is called directly on
        // the lookup result, so the child ID must exist on the page.
        string ChildCntrlType = ((this.Page.FindControl(Control)).GetType()).ToString();
        if (ChildCntrlType == "System.Web.UI.WebControls.TextBox")
        {
            TextBox T1 = (TextBox)this.Page.FindControl(Control);
            if (T1 != null)
            {
                // FillCondition puts the quoted selection into the template, then each @@id@@
                // token is replaced by another control's current value. For example, "SELECT Price
                // FROM T WHERE Model=[Condition] AND City=@@txtCity@@" with selection Figo and
                // txtCity holding Pune becomes "... Model='Figo' AND City='Pune'".
                string includeControls = FillCondition(Level[1].ToString(), dd.SelectedValue);
                if (includeControls.Contains("@@"))
                {
                    // Matches "@@", at least one character taken lazily, then "@@". Replacing
                    // match.Value swaps every occurrence of that token at once, so a later repeat
                    // of the same token finds nothing left to replace.
                    string pattern1 = "@@.*?.@@";
                    MatchCollection mc = Regex.Matches(includeControls, pattern1);

                    foreach (Match match in mc)
                    {
                        string cid = match.Value.Replace("@@", "");
                        string TxtCntrlType = ((this.Page.FindControl(cid)).GetType()).ToString();
                        if (TxtCntrlType == "System.Web.UI.WebControls.TextBox")
                        {
                            TextBox txt = (TextBox)this.Page.FindControl(cid);
                            if (txt != null)
                            {
                                // A text box contributes its text with apostrophes doubled,
                                // wrapped in single quotes.
                                includeControls = includeControls.Replace(match.Value, "'" + txt.Text.Replace("'", "''") + "'");
                            }
                        }
                        else
                        {
                            // Any other control is cast to DropDownList and contributes its
                            // selected item's Text, not its Value. A list with no items has a null
                            // SelectedItem, so reading .Text would throw.
                            DropDownList ddd = (DropDownList)this.Page.FindControl(cid);
                            includeControls = includeControls.Replace(match.Value, "'" + ddd.SelectedItem.Text.Replace("'", "''") + "'");
                        }

                    }
                }
                // The filled query runs as a scalar, and its result replaces the child's text.
                T1.Text = FunctionClassObj.ExecuteScalarString(includeControls);
            }
        }

        else
        {

            // The dependent list is looked up inside PlaceHolder_Log, not on the whole page, so
            // the child must be placed there.
            DropDownList1 = (DropDownList)PlaceHolder_Log.FindControl(Level[0].ToString());
            // Convert.ToBoolean accepts "True" or "False" in any case and turns a null string into
            // false, while other text throws FormatException. False means the child is filled from
            // the fixed Combo_Value list.
            if (!Convert.ToBoolean(Conditions))
            {
                // Combo_Value is a comma-separated list of "parent-child" pairs, and only pairs
                // whose parent equals the selection (trimmed, case-insensitive) are added. For
                // example, "Petrol-LXI,Petrol-ZXI,Diesel-LXI" with selection "petrol" gives
                // --Select--, LXI, ZXI. Only the text between the first and second hyphen becomes
                // the item, and a matching entry with no hyphen makes valuess1[1] throw.
                string[] valuess = Vals.Split(',');
                while (this.DropDownList1.Items.Count > 0)
                {
                    this.DropDownList1.Items.RemoveAt(0);
                }
                // Here the placeholder's value is set to the empty string, unlike the fixed-set
                // lists above, where it is "--Select--".
                this.DropDownList1.Items.Add("--Select--");
                this.DropDownList1.Items[0].Value = "";
                string[] valuess1;
                foreach (string s in valuess)
                {
                    valuess1 = s.Split('-');
                    if (valuess1[0].ToLower().Trim() == dd.SelectedValue.ToLower().Trim())
                        this.DropDownList1.Items.Add(valuess1[1].Trim());
                }
            }
            else
            {
                // Query path: when the sender is on its placeholder (index 0), the child is reset
                // to a lone placeholder with an empty value. Otherwise it is reloaded from the
                // settings query.
                if (dd.SelectedIndex != 0)
                {
                    // The child's current selection is captured before clearing and becomes the
                    // placeholder's value. AppendDataBoundItems keeps that placeholder in front of
                    // the bound rows instead of letting DataBind replace it.
                    string cur=this.DropDownList1.SelectedValue;

                    this.DropDownList1.Items.Clear();
                    DropDownList1.AppendDataBoundItems = true;
                    this.DropDownList1.Items.Add("--Select--");
                    this.DropDownList1.Items[0].Value = cur;


                    string qry = FillCondition(Level[1].ToString(), dd.SelectedValue);
                    if (qry.Contains("@@"))
                    {
                        string pattern1 = "@@.*?.@@";
                        MatchCollection mc = Regex.Matches(qry, pattern1);

                        foreach (Match match in mc)
                        {
                            string cid = match.Value.Replace("@@", "");
                            string TxtCntrlType = ((this.Page.FindControl(cid)).GetType()).ToString();
                            if (TxtCntrlType == "System.Web.UI.WebControls.TextBox")
                            {
                                TextBox txt = (TextBox)this.Page.FindControl(cid);
                                if (txt != null)
                                {
                                    qry = qry.Replace(match.Value, "'" + txt.Text.Replace("'", "''") + "'");
                                }
                            }
                            else
                            {
                                DropDownList ddd = (DropDownList)this.Page.FindControl(cid);
                                qry = qry.Replace(match.Value, "'" + ddd.SelectedItem.Text.Replace("'", "''") + "'");
                            }

                        }
                    }
                    // The query must return at least two columns: column 0 becomes each item's
                    // value and column 1 its text. With fewer columns, Columns[1] throws before
                    // binding.
                    dtTemp = FunctionClassObj.GetData(qry);
                    this.DropDownList1.DataSource = dtTemp;
                    this.DropDownList1.DataTextField = dtTemp.Columns[1].ToString();
                    this.DropDownList1.DataValueField = dtTemp.Columns[0].ToString();
                    // Any exception from DataBind is caught and discarded, so the handler
                    // completes and the child keeps whatever items it holds at that point.
                    try
                    {
                        this.DropDownList1.DataBind();
                    }
                    catch (Exception)
                    { }

                }
                else
                {
                    this.DropDownList1.Items.Clear();
                    this.DropDownList1.Items.Add("--Select--");
                    this.DropDownList1.Items[0].Value = "";
                }
            }
        }
    }

    /// <summary>
    /// Inserts a selection into a stored query template. Doubled apostrophes in the template are
    /// collapsed first, then the quoted placeholder '[Condition]' and the bare [Condition] are both
    /// replaced by the value in quotes with its own apostrophes doubled. Collapsing before
    /// inserting keeps the value's doubled apostrophes intact, and replacing the quoted form first
    /// avoids a second pair of quotes. For example, WHERE State=''[Condition]'' with value Goa
    /// becomes WHERE State='Goa', and value A'B becomes 'A''B'.
    /// </summary>
    private static string FillCondition(string template, string value)
    {
        string quoted = "'" + value.Replace("'", "''") + "'";
        return template.Replace("''", "'").Replace("'[Condition]'", quoted).Replace("[Condition]", quoted);
    }

    /// <summary>
    /// Builds the per-model master table name and quotes it with QuoteIdentifier, which wraps it in
    /// the builder's default square brackets and doubles any closing bracket. "Figo Aspire" gives
    /// [Process_Figo Aspire_Master], and A]B gives [Process_A]]B_Master]. The builder is created
    /// only for quoting and is disposed by the using block.
    /// </summary>
    private static string ModelMasterTable(string model)
    {
        using (SqlCommandBuilder builder = new SqlCommandBuilder())
        {
            return builder.QuoteIdentifier("Process_" + model + "_Master");
        }
    }
}
