/*
 * Handles the selection-change event shared by several drop-down lists on a call-transfer page and
 * branches on the ID of the list that fired it. A "state" list syncs the dealer and model search
 * filters and rebinds their city, colour and variant lists from Process_ master tables. A "car" or
 * "interested_model" list rebuilds the fuel and variant lists from fixed values and returns early.
 * Every other list, including "state" after its own block, reads per-field configuration from a
 * Process_ table named by the list's tooltip and fills dependent text boxes or drop-downs from it.
 * The shared class-level field DropDownList1 is reassigned as a scratch reference throughout.
 */
using System;
using System.Data;

using System.Net.Mail;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;

using Newtonsoft.Json;
using System.Net.Mail;
using AjaxControlToolkit;
using System.Web.UI.HtmlControls;

public partial class CallTransferLanromex : MyDataPage
{
    
     /// <summary>
     /// Runs on the server after a postback from any list wired to it; sender is cast to
     /// DropDownList and its ID, compared in lower case, picks the branch, so "State" and "state"
     /// behave alike.
     /// </summary>
     public void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList l = (DropDownList)sender;
       // A list whose ID is "state" runs this block and then, because the car/interested_model
       // chain below is a separate if statement, also continues into the final generic else
       // branch.
       if (l.ID.ToLower() == "state")
        {
           // Mirrors the chosen state into the dealer search filter, then rebinds the dealer city
           // list from the fixed Process_164_Master table for that state; the state text has each
           // single quote doubled so a value such as O'Hara stays inside the SQL literal. City is
           // selected twice so the result has two columns.
           FunctionClassObj.SelectValue(ref ddlDealerSearchStateMaster, l.SelectedValue);
           FunctionClassObj.BindDropDown(ref ddlDealerSearchCityMaster, "SELECT DISTINCT City,City FROM Process_164_Master WHERE City IS NOT NULL AND State = '" + l.SelectedValue.Replace("'", "''") + "' ORDER BY 1");
          
           // Only when the model search list is past its first entry (index 0) is a model table
           // known; its selected value becomes part of the table name, so a value of 164 queries
           // Process_164_Master.
           if (ddlModelSearchModelMaster.SelectedIndex > 0)
           {
               // State, colour and variant lists are all rebound from the chosen model's table
               // before the state is reselected, because selecting a value needs the state list to
               // hold the new items first.
               FunctionClassObj.BindDropDown(ref ddlModelSearchState, "SELECT DISTINCT State,State FROM Process_" + ddlModelSearchModelMaster.SelectedValue + "_Master WHERE State IS NOT NULL ORDER BY 1");
               FunctionClassObj.BindDropDown(ref ddlModelSearchColorMaster, "SELECT DISTINCT Color,Color FROM Process_" + ddlModelSearchModelMaster.SelectedValue + "_Master WHERE Color IS NOT NULL ORDER BY 1");
               FunctionClassObj.BindDropDown(ref ddlModelSearchVarientMaster, "SELECT DISTINCT Variant,Variant FROM Process_" + ddlModelSearchModelMaster.SelectedValue + "_Master WHERE Variant IS NOT NULL ORDER BY 1");
               // Copies the chosen state into the freshly bound model state list; the city list is
               // rebound only when that state exists in this model's table, which leaves
               // SelectedIndex above 0.
               FunctionClassObj.SelectValue(ref ddlModelSearchState, l.SelectedValue);
               if (ddlModelSearchState.SelectedIndex > 0)
                   FunctionClassObj.BindDropDown(ref ddlModelSearchCity, "SELECT DISTINCT City,City FROM Process_" + ddlModelSearchModelMaster.SelectedValue + "_Master WHERE City IS NOT NULL AND State = '" + l.SelectedValue.Replace("'", "''") + "' ORDER BY 1");
           }
          // These two refreshes run after all the filter lists above have been rebound and
          // reselected.
          BindDealerDetails();
          BindModelDetails();
        }
 
      // A "car" list rebuilds the fuel-type list (interested_model) and the variant list
      // (Car_Model) for the chosen car name. Each name is tested in its own if, and the name can
      // equal at most one of them, so at most one block runs; an unknown name leaves both lists as
      // they were.
      if(l.ID.ToLower() == "car")
        {
            if (l.SelectedValue == "Classic")
            {
                // DropDownList1 is not declared in this method, so it is a member of the class;
                // each assignment here changes that shared reference for the rest of the request.
                DropDownList1 = (DropDownList)Page.FindControl("interested_model");
                // The fuel list is rebuilt only if the page contains a control with that ID.
                if (DropDownList1 != null)
                {
                    // Items are removed from the last index down to 0 so each RemoveAt index stays
                    // valid while the collection shrinks; removing from the front with a rising
                    // index would skip every second item.
                    for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                    {
                        DropDownList1.Items.RemoveAt(i);
                    }
                    // Add with a string creates an item whose text and value are the same string,
                    // so "--Select--" is also the value of the first item.
                    DropDownList1.Items.Add("--Select--");
                    DropDownList1.Items.Add("Diesel");
                    DropDownList1.Items.Add("Petrol");
                }

                // The variant list is rebuilt in the same way: cleared from the end, then given a
                // placeholder and the variant names for the chosen car.
                DropDownList1 = (DropDownList)Page.FindControl("Car_Model");
                for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                {
                    DropDownList1.Items.RemoveAt(i);
                }
                DropDownList1.Items.Add("--Select--");
                DropDownList1.Items.Add("LXI");
                DropDownList1.Items.Add("CLXI");
                DropDownList1.Items.Add("TITANIUM");
            }

            // Endeavour is offered with Diesel as its only fuel and nine variant names after the
            // placeholder.
            if (l.SelectedValue == "Endeavour")
            {
                DropDownList1 = (DropDownList)Page.FindControl("interested_model");
                if (DropDownList1 != null)
                {
                    for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                    {
                        DropDownList1.Items.RemoveAt(i);
                    }
                    DropDownList1.Items.Add("--Select--");
                    DropDownList1.Items.Add("Diesel");
                }
                DropDownList1 = (DropDownList)Page.FindControl("Car_Model");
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
            // Fiesta gets Diesel and Petrol with three variant names.
            if (l.SelectedValue == "Fiesta")
            {
                DropDownList1 = (DropDownList)Page.FindControl("interested_model");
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
                DropDownList1 = (DropDownList)Page.FindControl("Car_Model");
                for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                {
                    DropDownList1.Items.RemoveAt(i);
                }
                DropDownList1.Items.Add("--Select--");
                DropDownList1.Items.Add("AMBIENTE");
                DropDownList1.Items.Add("TITANIUM");
                DropDownList1.Items.Add("TREND");
            }
            // Figo gets Diesel and Petrol with four variant names.
            if (l.SelectedValue == "Figo")
            {
                DropDownList1 = (DropDownList)Page.FindControl("interested_model");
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
                DropDownList1 = (DropDownList)Page.FindControl("Car_Model");
                for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                {
                    DropDownList1.Items.RemoveAt(i);
                }
                DropDownList1.Items.Add("--Select--");
                DropDownList1.Items.Add("LXI");
                DropDownList1.Items.Add("EXI");
                DropDownList1.Items.Add("ZXI");
                DropDownList1.Items.Add("TITANIUM");
            }
            // EcoSport's variant list holds ten names after the placeholder covering both fuels;
            // the interested_model branch below later narrows this to the six petrol or four
            // diesel names.
            if (l.SelectedValue == "EcoSport")
            {
                DropDownList1 = (DropDownList)Page.FindControl("interested_model");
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
                DropDownList1 = (DropDownList)Page.FindControl("Car_Model");
                for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                {
                    DropDownList1.Items.RemoveAt(i);
                }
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
            // From here, several cars also offer "Petrol Automatic" as a third fuel type.
            if (l.SelectedValue == "Figo Aspire")
            {
                DropDownList1 = (DropDownList)Page.FindControl("interested_model");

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

                DropDownList1 = (DropDownList)Page.FindControl("Car_Model");
                for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                {
                    DropDownList1.Items.RemoveAt(i);
                }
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
            // New Lanromex Figo gets three fuel types and eleven variant names, ending with
            // "TITANIUM AT".
            if (l.SelectedValue == "New Lanromex Figo")
            {
                DropDownList1 = (DropDownList)Page.FindControl("interested_model");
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
                DropDownList1 = (DropDownList)Page.FindControl("Car_Model");
                for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                {
                    DropDownList1.Items.RemoveAt(i);
                }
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
             // EcoSport ICA gets three fuel types and eleven variant names; selecting "Petrol
             // Automatic" later reduces the list to "TITANIUM AT" alone.
             if (l.SelectedValue == "EcoSport ICA")
             {
                 DropDownList1 = (DropDownList)Page.FindControl("interested_model");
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

                 DropDownList1 = (DropDownList)Page.FindControl("Car_Model");
                 for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                 {
                     DropDownList1.Items.RemoveAt(i);
                 }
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
             // Black Edition names start with 1.5P/1.0P or 1.5D; the fuel branch below splits them
             // into the four petrol names and the five diesel names.
             if (l.SelectedValue == "EcoSport Black Edition")
            {

                DropDownList1 = (DropDownList)Page.FindControl("interested_model");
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
                DropDownList1 = (DropDownList)Page.FindControl("Car_Model");
                for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                {
                    DropDownList1.Items.RemoveAt(i);
                }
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
             // New Ecosport gets Diesel and Petrol with ten variant names after the placeholder.
             if (l.SelectedValue == "New Ecosport")
             {

                 DropDownList1 = (DropDownList)Page.FindControl("interested_model");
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
                 DropDownList1 = (DropDownList)Page.FindControl("Car_Model");
                 for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                 {
                     DropDownList1.Items.RemoveAt(i);
                 }
                 DropDownList1.Items.Add("--Select--");
                 DropDownList1.Items.Add("Ambiente");
                 DropDownList1.Items.Add("Trend");
                 DropDownList1.Items.Add("TitaniumMT");
                 DropDownList1.Items.Add("Trend_PlusAT");
                 DropDownList1.Items.Add("TitaniumPlusAT");
                 DropDownList1.Items.Add("Ambiente");
                 DropDownList1.Items.Add("Trend");
                 DropDownList1.Items.Add("TitaniumMT");
                 DropDownList1.Items.Add("Trend_PlusMT");
                 DropDownList1.Items.Add("Titanium_Plus");
             }
             // EcoSport MCA receives the same fuel and variant lists as New Ecosport.
             if (l.SelectedValue == "EcoSport MCA")
             {

                 DropDownList1 = (DropDownList)Page.FindControl("interested_model");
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
                 DropDownList1 = (DropDownList)Page.FindControl("Car_Model");
                 for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                 {
                     DropDownList1.Items.RemoveAt(i);
                 }
                 DropDownList1.Items.Add("--Select--");
                 DropDownList1.Items.Add("Ambiente");
                 DropDownList1.Items.Add("Trend");
                 DropDownList1.Items.Add("TitaniumMT");
                 DropDownList1.Items.Add("Trend_PlusAT");
                 DropDownList1.Items.Add("TitaniumPlusAT");
                 DropDownList1.Items.Add("Ambiente");
                 DropDownList1.Items.Add("Trend");
                 DropDownList1.Items.Add("TitaniumMT");
                 DropDownList1.Items.Add("Trend_PlusMT");
                 DropDownList1.Items.Add("Titanium_Plus");
             }
             // Freestyle gets Diesel and Petrol with eight variant names.
             if (l.SelectedValue == "Freestyle")
             {
                 DropDownList1 = (DropDownList)Page.FindControl("interested_model");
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
                 DropDownList1 = (DropDownList)Page.FindControl("Car_Model");
                 for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                 {
                     DropDownList1.Items.RemoveAt(i);
                 }
                 DropDownList1.Items.Add("--Select--");
                 DropDownList1.Items.Add("Ambiente");
                 DropDownList1.Items.Add("Trend");
                 DropDownList1.Items.Add("Titanium");
                 DropDownList1.Items.Add("TitaniumPlus");
                 DropDownList1.Items.Add("Ambiente");
                 DropDownList1.Items.Add("Trend");
                 DropDownList1.Items.Add("Titanium");
                 DropDownList1.Items.Add("Titanium_Plus");
             }
             // Returning here skips the generic configuration branch and the client-script
             // registration at the end of the method.
             return;

        }
        else if (l.ID.ToLower() == "interested_model")
        {
            // A fuel choice is mirrored into the model search variant filter and model details are
            // refreshed before Car_Model is narrowed to that fuel.
            FunctionClassObj.SelectValue(ref ddlModelSearchVarientMaster, l.SelectedValue);
            BindModelDetails();

            // The car list is looked up by its ID "Car"; if it is missing, or still on its first
            // entry, Car_Model keeps its current items.
            DropDownList1 = (DropDownList)Page.FindControl("Car");
            if (DropDownList1 != null)
            {
                if (DropDownList1.SelectedIndex > 0)
                {
                    // For each car the variant list is cleared first and then refilled only for
                    // the fuel values tested below; a fuel value with no matching test leaves
                    // Car_Model empty, without even a placeholder.
                    if (DropDownList1.SelectedValue == "Classic")
                    {

                        DropDownList1 = (DropDownList)Page.FindControl("Car_Model");
                        for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                        {
                            DropDownList1.Items.RemoveAt(i);
                        }
                        // Classic lists the same three variants for Petrol and for Diesel.
                        if (l.SelectedValue == "Petrol")
                        {
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items.Add("LXI");
                            DropDownList1.Items.Add("CLXI");
                            DropDownList1.Items.Add("TITANIUM");
                        }
                        if (l.SelectedValue == "Diesel")
                        {
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items.Add("LXI");
                            DropDownList1.Items.Add("CLXI");
                            DropDownList1.Items.Add("TITANIUM");
                        }
                    }
                    // Endeavour's variant list does not depend on the fuel chosen: all nine names
                    // are added whatever the fuel value.
                    if (DropDownList1.SelectedValue == "Endeavour")
                    {
                        DropDownList1 = (DropDownList)Page.FindControl("Car_Model");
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
                        DropDownList1 = (DropDownList)Page.FindControl("Car_Model");
                        for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                        {
                            DropDownList1.Items.RemoveAt(i);
                        }
                        // Fiesta offers the same three variants for either fuel.
                        if (l.SelectedValue == "Diesel" || l.SelectedValue == "Petrol")
                        {
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items.Add("AMBIENTE");
                            DropDownList1.Items.Add("TITANIUM");
                            DropDownList1.Items.Add("TREND");
                        }
                    }
                    if (DropDownList1.SelectedValue == "Figo")
                    {
                        DropDownList1 = (DropDownList)Page.FindControl("Car_Model");
                        for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                        {
                            DropDownList1.Items.RemoveAt(i);
                        }
                        // Figo offers the same four variants for Petrol and for Diesel.
                        if (l.SelectedValue == "Petrol")
                        {
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items.Add("LXI");
                            DropDownList1.Items.Add("EXI");
                            DropDownList1.Items.Add("ZXI");
                            DropDownList1.Items.Add("TITANIUM");
                        }
                        if (l.SelectedValue == "Diesel")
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
                        DropDownList1 = (DropDownList)Page.FindControl("Car_Model");
                        for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                        {
                            DropDownList1.Items.RemoveAt(i);
                        }
                        // EcoSport: Petrol gives six names (1.5 and 1.0 engines), Diesel four.
                        if (l.SelectedValue == "Petrol")
                        {
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items.Add("1.5 AMBIENTE");
                            DropDownList1.Items.Add("1.5 TREND");
                            DropDownList1.Items.Add("1.5 TITANIUM(K)");
                            DropDownList1.Items.Add("1.5 TITANIUM(AT)");
                            DropDownList1.Items.Add("1.0 TITANIUM(K)");
                            DropDownList1.Items.Add("1.0 TITANIUM(O)");
                        }
                        if (l.SelectedValue == "Diesel")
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
                        DropDownList1 = (DropDownList)Page.FindControl("Car_Model");
                        for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                        {
                            DropDownList1.Items.RemoveAt(i);
                        }

                        // Figo Aspire: Petrol and Diesel give five names each, while Petrol
                        // Automatic gives only "TITANIUM AT".
                        if (l.SelectedValue == "Petrol")
                        {
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items.Add("ENTRY");
                            DropDownList1.Items.Add("AMBIENTE");
                            DropDownList1.Items.Add("TREND");
                            DropDownList1.Items.Add("TITANIUM");
                            DropDownList1.Items.Add("TITANIUM+");
                        }
                        if (l.SelectedValue == "Diesel")
                        {
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items.Add("ENTRY");
                            DropDownList1.Items.Add("AMBIENTE");
                            DropDownList1.Items.Add("TREND");
                            DropDownList1.Items.Add("TITANIUM");
                            DropDownList1.Items.Add("TITANIUM+");
                        }
                        if (l.SelectedValue == "Petrol Automatic")
                        {
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items.Add("TITANIUM AT");
                        }
                    }
                    if (DropDownList1.SelectedValue == "New Lanromex Figo")
                    {
                        DropDownList1 = (DropDownList)Page.FindControl("Car_Model");
                        for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                        {
                            DropDownList1.Items.RemoveAt(i);
                        }

                        // New Lanromex Figo mirrors Figo Aspire except that Petrol Automatic lists
                        // "TITANIUM".
                        if (l.SelectedValue == "Petrol")
                        {
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items.Add("ENTRY");
                            DropDownList1.Items.Add("AMBIENTE");
                            DropDownList1.Items.Add("TREND");
                            DropDownList1.Items.Add("TITANIUM");
                            DropDownList1.Items.Add("TITANIUM+");
                        }
                        if (l.SelectedValue == "Diesel")
                        {
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items.Add("ENTRY");
                            DropDownList1.Items.Add("AMBIENTE");
                            DropDownList1.Items.Add("TREND");
                            DropDownList1.Items.Add("TITANIUM");
                            DropDownList1.Items.Add("TITANIUM+");
                        }
                        if (l.SelectedValue == "Petrol Automatic")
                        {
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items.Add("TITANIUM");
                        }
                    }
                    if (DropDownList1.SelectedValue == "EcoSport ICA")
                    {
                        DropDownList1 = (DropDownList)Page.FindControl("Car_Model");
                        for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                        {
                            DropDownList1.Items.RemoveAt(i);
                        }

                        // EcoSport ICA: Petrol and Diesel share five names; Petrol Automatic gives
                        // "TITANIUM AT".
                        if (l.SelectedValue == "Petrol")
                        {
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items.Add("AMBIENTE");
                            DropDownList1.Items.Add("TREND");
                            DropDownList1.Items.Add("TITANIUM");
                            DropDownList1.Items.Add("TREND+");
                            DropDownList1.Items.Add("TITANIUM+");

                        }
                        if (l.SelectedValue == "Diesel")
                        {
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items.Add("AMBIENTE");
                            DropDownList1.Items.Add("TREND");
                            DropDownList1.Items.Add("TITANIUM");
                            DropDownList1.Items.Add("TREND+");
                            DropDownList1.Items.Add("TITANIUM+");
                        }
                        if (l.SelectedValue == "Petrol Automatic")
                        {
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items.Add("TITANIUM AT");
                        }
                    }
                    if (DropDownList1.SelectedValue == "EcoSport Black Edition")
                    {
                        DropDownList1 = (DropDownList)Page.FindControl("Car_Model");
                        for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                        {
                            DropDownList1.Items.RemoveAt(i);
                        }
                        // Black Edition: Petrol lists the four 1.5P/1.0P names, Diesel the five
                        // 1.5D names.
                        if (l.SelectedValue == "Petrol")
                        {
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items.Add("1.5P Titanium MT");
                            DropDownList1.Items.Add("1.5P Titanium AT");
                            DropDownList1.Items.Add("1.0P Trend+ MT");
                            DropDownList1.Items.Add("1.0P Titanium+");
                        }
                        if (l.SelectedValue == "Diesel")
                        {
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items.Add("1.5D Ambiente");
                            DropDownList1.Items.Add("1.5D Trend");
                            DropDownList1.Items.Add("1.5D Trend+");
                            DropDownList1.Items.Add("1.5D Titanium");
                            DropDownList1.Items.Add("1.5D Titanium+");
                        }
                    }
                    if (DropDownList1.SelectedValue == "New Ecosport")
                    {
                        DropDownList1 = (DropDownList)Page.FindControl("Car_Model");
                        for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                        {
                            DropDownList1.Items.RemoveAt(i);
                        }
                        // New Ecosport: the Petrol list ends with "TitaniumPlusAT", the Diesel
                        // list with "Titanium_Plus"; the other four names match.
                        if (l.SelectedValue == "Petrol")
                        {
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items.Add("Ambiente");
                            DropDownList1.Items.Add("Trend");
                            DropDownList1.Items.Add("TitaniumMT");
                            DropDownList1.Items.Add("Trend_PlusAT");
                            DropDownList1.Items.Add("TitaniumPlusAT");
                        }
                        if (l.SelectedValue == "Diesel")
                        {
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items.Add("Ambiente");
                            DropDownList1.Items.Add("Trend");
                            DropDownList1.Items.Add("TitaniumMT");
                            DropDownList1.Items.Add("Trend_PlusAT");
                            DropDownList1.Items.Add("Titanium_Plus");
                        }
                    }
                    if (DropDownList1.SelectedValue == "EcoSport MCA")
                    {
                        DropDownList1 = (DropDownList)Page.FindControl("Car_Model");
                        for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                        {
                            DropDownList1.Items.RemoveAt(i);
                        }
                        // EcoSport MCA uses the same two per-fuel lists as New Ecosport.
                        if (l.SelectedValue == "Petrol")
                        {
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items.Add("Ambiente");
                            DropDownList1.Items.Add("Trend");
                            DropDownList1.Items.Add("TitaniumMT");
                            DropDownList1.Items.Add("Trend_PlusAT");
                            DropDownList1.Items.Add("TitaniumPlusAT");
                        }
                        if (l.SelectedValue == "Diesel")
                        {
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items.Add("Ambiente");
                            DropDownList1.Items.Add("Trend");
                            DropDownList1.Items.Add("TitaniumMT");
                            DropDownList1.Items.Add("Trend_PlusAT");
                            DropDownList1.Items.Add("Titanium_Plus");
                        }
                    }
                    if (DropDownList1.SelectedValue == "Freestyle")
                    {
                        DropDownList1 = (DropDownList)Page.FindControl("Car_Model");
                        for (int i = DropDownList1.Items.Count - 1; i >= 0; i--)
                        {
                            DropDownList1.Items.RemoveAt(i);
                        }
                        // Freestyle: both fuels list four names; the last is "TitaniumPlus" for
                        // Petrol and "Titanium_Plus" for Diesel.
                        if (l.SelectedValue == "Petrol")
                        {
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items.Add("Ambiente");
                            DropDownList1.Items.Add("Trend");
                            DropDownList1.Items.Add("Titanium");
                            DropDownList1.Items.Add("TitaniumPlus");
                        }
                        if (l.SelectedValue == "Diesel")
                        {
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items.Add("Ambiente");
                            DropDownList1.Items.Add("Trend");
                            DropDownList1.Items.Add("Titanium");
                            DropDownList1.Items.Add("Titanium_Plus");
                        }
                    }
                }

            }
            // As in the car branch, returning skips the generic branch and the ShowHide
            // registration.
            return;
        }
        else
        {

            
               // The list's ToolTip supplies the suffix of the configuration table, so a tooltip
               // of 164 reads Process_164; the row is keyed by the process ID in lblprocessid and
               // by this list's ID as Field_Name. The By_Other_DB value read here later picks
               // between fixed combo values and a SQL query.
               string condition = FunctionClassObj.ExecuteScalarString("Select By_Other_DB FROM Process_" + l.ToolTip.ToString() + " Where Pid = '" + lblprocessid.Text + "' AND Field_Name = '" + l.ID + "'");

            // The Java_Script column holds one rule per line, each in the form
            // "TargetControlId#SQL template".
            string JScondition = FunctionClassObj.ExecuteScalarString("SELECT Java_Script FROM Process_" + l.ToolTip.ToString() + " WHERE Pid = '" + lblprocessid.Text + "' AND Field_Name = '" + l.ID + "'");
            // Splitting on the characters of Environment.NewLine splits on carriage return and
            // line feed separately, so a CRLF line ending yields an empty entry between rules; the
            // blank check below skips those.
            string[] totaljs = JScondition.Split(Environment.NewLine.ToCharArray());
            foreach (string value in totaljs)
            {

                if (value.Trim() == "")
                    continue;
                // jsc[0] is the ID of the control to fill and jsc[1] the SQL template; text after
                // a second '#' is ignored.
                string[] jsc = value.Split('#');

                
                    // Combo_Value is read for the target field rather than for the changed list;
                    // it is used only when By_Other_DB is false.
                    string cValue = FunctionClassObj.ExecuteScalarString("SELECT Combo_Value FROM Process_" + l.ToolTip.ToString() + " WHERE Pid = '" + lblprocessid.Text + "' AND Field_Name = '" + jsc[0].ToString() + "'");
               
                    string cid = jsc[0].ToString();

                    // The control's type is compared by its full type name, so only an exact
                    // TextBox takes this path; any other control type goes to the drop-down path.
                    string getType = Page.FindControl(cid).GetType().ToString();
                    if (getType == "System.Web.UI.WebControls.TextBox")
                    {
                        TextBox t1 = (TextBox)Page.FindControl(cid);
                        if (t1 != null)
                        {

                           // The template has doubled quotes turned back into single quotes, then
                           // every [Condition] token replaced by the selected value as an N''
                           // literal with its quotes doubled; a selection of Delhi turns "State =
                           // [Condition]" into "State = N'Delhi'".
                           string cond = jsc[1].ToString().Replace("''", "'").Replace("[Condition]", "N'" + l.SelectedValue.Replace("'", "''") + "'");
                           
                           if(cond.Contains("@@"))
                           {
                               // Each @@Name@@ token names another control whose current value is
                               // put into the query. The lazy pattern matches from one @@ to the
                               // nearest closing @@ with at least one character between, so
                               // "@@City@@ and @@Area@@" yields two separate matches.
                               string pattern = @"@@.*?.@@";
                               MatchCollection mc = Regex.Matches(cond, pattern);
                               foreach (Match m in mc)
                               {
                                   // Removing the markers leaves the control ID, for example
                                   // "@@City@@" becomes "City".
                                   string sa = m.Value.Replace("@@", "");
                                   string getType1 = Page.FindControl(sa).GetType().ToString();
                                   if (getType1 == "System.Web.UI.WebControls.TextBox")
                                   {
                                       TextBox t2 = (TextBox)Page.FindControl(sa);
                                       if (t2 != null)
                                       {
                                           // A TextBox token becomes its text in single quotes
                                           // with embedded quotes doubled.
                                           cond = cond.Replace(m.Value, "'" + t2.Text.Replace("'", "''") + "'");
                                       }
                                   }
                                   else
                                   {
                                       // Any control that is not a TextBox is read as a
                                       // DropDownList, and its selected item's display text, not
                                       // its value, is put into the query.
                                       DropDownList a2 = (DropDownList)Page.FindControl(sa);
                                       cond = cond.Replace(m.Value, "'" + a2.SelectedItem.Text.Replace("'", "''") + "'");
                                   }

                               }
                           }

                            // The query's scalar result becomes the target text box's content.
                            t1.Text = FunctionClassObj.ExecuteScalarString(cond);

                        }


                       
                    }
                    else
                    {
                        // Drop-down targets are looked up inside PlaceHolder_Log, while text-box
                        // targets and @@ tokens are looked up on the page.
                        DropDownList1 = (DropDownList)PlaceHolder_Log.FindControl(jsc[0].ToString());
              
                        // condition holds the By_Other_DB text, which Convert.ToBoolean reads as
                        // true or false (for example "True" or "false").
                        if (Convert.ToBoolean(condition) == false)
                        {
                           // With By_Other_DB false, Combo_Value is a comma-separated list of
                           // "Parent-Child" pairs; only children whose parent equals the
                           // selection, ignoring case and surrounding spaces, are added.
                           string[] align = cValue.Split(',');
                            // Removing index 0 until the count reaches zero empties the list one
                            // item at a time.
                            while( DropDownList1.Items.Count > 0 )
                                    {
                                    DropDownList1.Items.RemoveAt(0);
                                    }
                           DropDownList1.Items.Add("--Select--");
                            // The placeholder's value is set to an empty string so that an
                            // unselected target posts an empty value.
                            DropDownList1.Items[0].Value = "";
                            foreach (string d in align)
                            {
                                // For "Delhi-Noida,Delhi-Gurgaon,Mumbai-Thane" with Delhi
                                // selected, Noida and Gurgaon are added; a pair is split at every
                                // '-', and only the part after the first one up to the next is
                                // used as the child.
                                string[] aline = d.Split('-');
                                if (aline[0].ToLower().Trim() == l.SelectedValue.ToLower().Trim())
                                {
                                    DropDownList1.Items.Add(aline[1].Trim());
                                }
                            }
                        }
                        else
                        {
                            // Choosing the changed list's first entry resets the target to a lone
                            // placeholder instead of running the query.
                            if (l.SelectedIndex != 0)
                            {
                                string presvalue = DropDownList1.SelectedValue;
                                DropDownList1.Items.Clear();
                                DropDownList1.AppendDataBoundItems = true;
                                DropDownList1.Items.Add("--Select--");
                                DropDownList1.Items[0].Value = presvalue;
                                // The query template is expanded with [Condition] and @@ tokens in
                                // the same way as for text boxes above.
                                string whereCond = jsc[1].ToString().Replace("''", "'").Replace("[Condition]", "N'" + l.SelectedValue.Replace("'", "''") + "'");
                                if (whereCond.Contains("@@"))
                                {
                                    string pattern = @"@@.*?.@@";
                                    MatchCollection mc = Regex.Matches(whereCond, pattern);
                                    foreach (Match m in mc)
                                    {
                                        string sa = m.Value.Replace("@@", "");
                                        string getType1 = Page.FindControl(sa).GetType().ToString();
                                        if (getType1 == "System.Web.UI.WebControls.TextBox")
                                        {
                                            TextBox t2 = (TextBox)Page.FindControl(sa);
                                            if (t2 != null)
                                            {
                                                whereCond = whereCond.Replace(m.Value, "'" + t2.Text.Replace("'", "''") + "'");
                                            }
                                        }
                                        else
                                        {
                                            DropDownList a2 = (DropDownList)Page.FindControl(sa);
                                            whereCond = whereCond.Replace(m.Value, "'" + a2.SelectedItem.Text.Replace("'", "''") + "'");
                                        }

                                    }
                                }

                                // dtTemp is not declared here, so the query result is held in a
                                // class-level field.
                                dtTemp = FunctionClassObj.GetData(whereCond);

                                DropDownList1.Items.Clear();
                                DropDownList1.DataSource = dtTemp;
                                // The query must return at least two columns: the first becomes
                                // each item's value and the second its display text.
                                DropDownList1.DataTextField = dtTemp.Columns[1].ToString();
                                DropDownList1.DataValueField = dtTemp.Columns[0].ToString();

                                try
                                {
                                    // The placeholder is inserted before DataBind; with
                                    // AppendDataBoundItems set to true, the bound rows are
                                    // appended after it rather than replacing it.
                                    DropDownList1.Items.Insert(0, "--Select--");
                                    DropDownList1.Items[0].Value = "--Select--";
                                    // Any exception from inserting the placeholder or binding is
                                    // discarded and the handler continues with the next rule.
                                    DropDownList1.DataBind();


                                }
                                catch (Exception)
                                {
                                }
                            }
                            else
                            {
                                // The target is left with one placeholder whose value is an empty
                                // string.
                                DropDownList1.Items.Clear();
                                DropDownList1.Items.Add("--Select--");
                                DropDownList1.Items[0].Value = "";
                            }
                        }

                    }                
            }

        }

        // Asks the browser to run the ShowHide() function after the response loads; the key "ddl"
        // registers it once per page, and only the "state" and generic branches reach this line.
        ScriptManager.RegisterClientScriptBlock(this,GetType(),"ddl","ShowHide();",true);
    }
       
}
