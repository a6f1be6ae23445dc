/*
 * Builds the left-hand navigation menu for a signed-in user from menu rows in the database.
 * Page_Load picks one of three queries by user tier, loads the result once into dtMaster, and then
 * splits it by Menu_Type and Sub_Menu_Type into separate data lists. Each accordion pane or table
 * is shown only when its slice has rows. A separate query fills the favourites list.
 */
using System;
using System.Data;

public partial class Left : System.Web.UI.Page
{
    /// <summary>
    /// Shared helper used for every query, filter and conversion on this page; one instance lives
    /// for each page object.
    /// </summary>
    FunciotnClass functionClassObj = new FunciotnClass();
    /// <summary>
    /// Checks the session, then on the first request only binds the favourites, master,
    /// transaction, attendance, report, TMS and case-assignment lists, hiding any section with no
    /// rows.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["UserId"] == null)
        {
            // Passing false lets the request finish instead of ending it at once, so the code
            // below still runs for this request.
            Response.Redirect("LoginMessage.aspx", false);
        }
        // The menu is built only on the first request; postbacks skip all of this binding.
        if (!IsPostBack)
        {
            DataTable dtMaster = new DataTable();
            DataTable dtModuleAndCon = new DataTable();
            // Fetches this user's favourite menu entries in the user's own ORDER_No sequence,
            // keeping only rows flagged as favourite and as a registered module. Doubling single
            // quotes keeps the id inside the SQL literal, e.g. O'Neil becomes O''Neil.
            DataTable dtFavorite = functionClassObj.GetData("SELECT Form_Url,Menu_Name From Menu_Master JOIN User_favorite_Menu ON User_favorite_Menu.Form_Id = " +
                                "Menu_Master.Form_Id Where isFavorite = 1 AND RegisteredModule = 1 and User_Id = '" + Convert.ToString(Session["UserId"]).Replace("'", "''") + "' ORDER BY User_favorite_Menu.ORDER_No");
            if (dtFavorite.Rows.Count > 0)
            {
                dlFavorite.DataSource = dtFavorite;
                dlFavorite.DataBind();
            }
            else
            {
                // With no favourites, the whole favourites pane is hidden instead of showing an
                // empty list.
                AccordionPane5.Visible = false;
            }
            // The session flag is compared as text: a stored bool true converts to "True", so both
            // checks must match exactly, with the user id equal to "1".
            if (Convert.ToString(Session["UserId"]) == "1" && Convert.ToString(Session["isSuperAdmin"]) == "True")
            {
                AccordionPane4.Visible = lnkReindex.Visible = lnkUpdate.Visible = lnkShutDown.Visible = lnkBackup.Visible = lnkRegistration.Visible = lnkArchiveData.Visible = lnkRestoreData.Visible = lnkDeleteTempObjects.Visible = lnkGenerateProcessSQL.Visible = lnkGenerateProcessReportSQL.Visible = true;
                // User 1 as super admin gets every menu row, including modules not marked
                // RegisteredModule, and every admin link.
                dtMaster = functionClassObj.GetData("SELECT Form_Url,Menu_Name,Menu_Type,Sub_Menu_Type FROM Menu_Master ORDER BY Order_No");
            }
            else if (Convert.ToString(Session["UserId"]) == "1")
            {
                AccordionPane4.Visible = lnkReindex.Visible = lnkUpdate.Visible = lnkShutDown.Visible = lnkBackup.Visible = lnkArchiveData.Visible = lnkRestoreData.Visible = lnkDeleteTempObjects.Visible = true;
                // User 1 without the super-admin flag keeps the maintenance links but loses
                // registration and both SQL-generation links, and sees only registered modules.
                lnkRegistration.Visible = lnkGenerateProcessSQL.Visible = lnkGenerateProcessReportSQL.Visible = false;
                dtMaster = functionClassObj.GetData("SELECT Form_Url,Menu_Name,Menu_Type,Sub_Menu_Type FROM Menu_Master WHERE RegisteredModule = 1 ORDER BY Order_No");
            }
            else
            {
                // Every other user loses the admin pane and these links. lnkReindex and
                // lnkDeleteTempObjects are not assigned in this branch.
                AccordionPane4.Visible = lnkUpdate.Visible = lnkShutDown.Visible = lnkBackup.Visible = lnkRegistration.Visible = lnkArchiveData.Visible = lnkRestoreData.Visible = lnkPRIStatus.Visible = lnkGenerateProcessSQL.Visible = lnkGenerateProcessReportSQL.Visible = false;
                // Ordinary users see only forms that Rights_Master grants to them with Form_Open =
                // 1, joined to registered menu entries and sorted by Order_No.
                dtMaster = functionClassObj.GetData("SELECT Form_Url,Menu_Name,Menu_Type,Sub_Menu_Type FROM Rights_Master JOIN Menu_Master ON " +
                                                                                               " Rights_Master.Form_Id = Menu_Master.Form_Id WHERE RegisteredModule = 1 AND Form_Open = 1" +
                                                                                               " AND User_Id = '" + Convert.ToString(Session["UserId"]).Replace("'", "''") + "' ORDER BY Order_No");
            }

            // Every section below is a slice of dtMaster chosen by a filter expression on
            // Menu_Type, so all sections follow the tier rules picked above.
            dtModuleAndCon = functionClassObj.FilterRecords(dtMaster, "Menu_Type = 'Master'");
            if (dtModuleAndCon.Rows.Count > 0)
            {
                // Master items are split into groups by Sub_Menu_Type 1 to 7. Each group binds its
                // own list and shows its table only when the filter returns rows; the filter runs
                // twice per group, once for the count and once for binding.
                if (functionClassObj.FilterRecords(dtModuleAndCon, "Sub_Menu_Type = 1").Rows.Count > 0)
                {
                    dlMaster.DataSource = functionClassObj.FilterRecords(dtModuleAndCon, "Sub_Menu_Type = 1");
                    dlMaster.DataBind();
                    table1.Visible = true;
                }
                else
                {
                    table1.Visible = false;
                }

                if (functionClassObj.FilterRecords(dtModuleAndCon, "Sub_Menu_Type = 2").Rows.Count > 0)
                {
                    dlMaster1.DataSource = functionClassObj.FilterRecords(dtModuleAndCon, "Sub_Menu_Type = 2");
                    dlMaster1.DataBind();
                    table2.Visible = true;
                }
                else
                {
                    table2.Visible = false;
                }

                if (functionClassObj.FilterRecords(dtModuleAndCon, "Sub_Menu_Type = 3").Rows.Count > 0)
                {
                    dlMaster2.DataSource = functionClassObj.FilterRecords(dtModuleAndCon, "Sub_Menu_Type = 3");
                    dlMaster2.DataBind();
                    table3.Visible = true;
                }
                else
                {
                    table3.Visible = false;
                }

                if (functionClassObj.FilterRecords(dtModuleAndCon, "Sub_Menu_Type = 4").Rows.Count > 0)
                {
                    dlMaster3.DataSource = functionClassObj.FilterRecords(dtModuleAndCon, "Sub_Menu_Type = 4");
                    dlMaster3.DataBind();
                    table4.Visible = true;
                }
                else
                {
                    table4.Visible = false;
                }

                if (functionClassObj.FilterRecords(dtModuleAndCon, "Sub_Menu_Type = 5").Rows.Count > 0)
                {
                    dlMaster4.DataSource = functionClassObj.FilterRecords(dtModuleAndCon, "Sub_Menu_Type = 5");
                    dlMaster4.DataBind();
                    table5.Visible = true;
                }
                else
                {
                    table5.Visible = false;
                }

                if (functionClassObj.FilterRecords(dtModuleAndCon, "Sub_Menu_Type = 6").Rows.Count > 0)
                {
                    dlMaster5.DataSource = functionClassObj.FilterRecords(dtModuleAndCon, "Sub_Menu_Type = 6");
                    dlMaster5.DataBind();
                    table6.Visible = true;
                }
                else
                {
                    table6.Visible = false;
                }

                if (functionClassObj.FilterRecords(dtModuleAndCon, "Sub_Menu_Type = 7").Rows.Count > 0)
                {
                    dlMaster6.DataSource = functionClassObj.FilterRecords(dtModuleAndCon, "Sub_Menu_Type = 7");
                    dlMaster6.DataBind();
                    table7.Visible = true;
                }
                else
                {
                    table7.Visible = false;
                }

                // Group 8 is bound without a row check and has no table whose visibility is set
                // here.
                dlMaster7.DataSource = functionClassObj.FilterRecords(dtModuleAndCon, "Sub_Menu_Type = 8");
                dlMaster7.DataBind();
            }
            else
            {
                // With no Master rows at all, the whole Master pane is hidden and none of the
                // group lists are bound.
                AccordionPane1.Visible = false;
            }

            dtModuleAndCon.Rows.Clear();
            // Transaction rows bind as a single list; the pane is hidden when none match.
            dtModuleAndCon = functionClassObj.FilterRecords(dtMaster, "Menu_Type = 'Transaction'");
            if (dtModuleAndCon.Rows.Count > 0)
            {
                dlTranscation.DataSource = dtModuleAndCon;
                dlTranscation.DataBind();
            }
            else
            {
                AccordionPane2.Visible = false;
            }

            dtModuleAndCon.Rows.Clear();
            dtModuleAndCon.Rows.Clear();
            // Attendance rows follow the same pattern with their own pane.
            dtModuleAndCon = functionClassObj.FilterRecords(dtMaster, "Menu_Type = 'Attendance'");
            if (dtModuleAndCon.Rows.Count > 0)
            {
                dlAttendance.DataSource = dtModuleAndCon;
                dlAttendance.DataBind();
            }
            else
            {
                AccordionPane8.Visible = false;
            }

            dtModuleAndCon.Rows.Clear();
            dtModuleAndCon = functionClassObj.FilterRecords(dtMaster, "Menu_Type = 'Report'");
            if (dtModuleAndCon.Rows.Count > 0)
            {
                DataTable dtSummary = new DataTable();
                // Report rows are grouped by Sub_Menu_Type 0 to 4; groups 0 to 3 toggle table8 to
                // table11 on their row counts.
                dtSummary = functionClassObj.FilterRecords(dtModuleAndCon, "Sub_Menu_Type = 0");
                if (dtSummary.Rows.Count > 0)
                {
                    DataList1.DataSource = dtSummary;
                    DataList1.DataBind();
                    table8.Visible = true;
                }
                else
                {
                    table8.Visible = false;
                }

                dtSummary = functionClassObj.FilterRecords(dtModuleAndCon, "Sub_Menu_Type = 1");
                if (dtSummary.Rows.Count > 0)
                {
                    DataList2.DataSource = dtSummary;
                    DataList2.DataBind();
                    table9.Visible = true;
                }
                else
                {
                    table9.Visible = false;
                }

                dtSummary = functionClassObj.FilterRecords(dtModuleAndCon, "Sub_Menu_Type = 2");
                if (dtSummary.Rows.Count > 0)
                {
                    DataList3.DataSource = dtSummary;
                    DataList3.DataBind();
                    table10.Visible = true;
                }
                else
                {
                    table10.Visible = false;
                }

                dtSummary = functionClassObj.FilterRecords(dtModuleAndCon, "Sub_Menu_Type = 3");
                if (dtSummary.Rows.Count > 0)
                {
                    DataList4.DataSource = dtSummary;
                    DataList4.DataBind();
                    table11.Visible = true;
                }
                else
                {
                    table11.Visible = false;
                }

                dtSummary = functionClassObj.FilterRecords(dtModuleAndCon, "Sub_Menu_Type = 4");
                // Group 4 binds DataList5 only when it has rows, and no table is toggled for it.
                if (dtSummary.Rows.Count > 0)

                {
                    DataList5.DataSource = dtSummary;
                    DataList5.DataBind();
                }
            }
            else
            {
                // With no Report rows at all, the whole report pane is hidden.
                AccordionPane3.Visible = false;
            }
            dtModuleAndCon.Rows.Clear();
            dtModuleAndCon = functionClassObj.FilterRecords(dtMaster, "Menu_Type = 'TMSMaster'");
            if (dtModuleAndCon.Rows.Count > 0)
            {
                dlTMS.DataSource = functionClassObj.FilterRecords(dtMaster, "Menu_Type = 'TMSMaster'");
                dlTMS.DataBind();
                // The SW_Modules value from Company_Setup is passed through EncryptString and then
                // StringToInt. The TMS pane shows when that number is above 1, or for user 1 with
                // the super-admin flag, even though the list is already bound either way.
                if (functionClassObj.StringToInt(functionClassObj.EncryptString(functionClassObj.ExecuteScalarString("SELECT SW_Modules FROM Company_Setup"))) > 1 || (Convert.ToString(Session["UserId"]) == "1" && Convert.ToString(Session["isSuperAdmin"]) == "True"))
                {
                    AccordionPane6.Visible = true;
                }
                else
                {
                    AccordionPane6.Visible = false;
                }
            }
            else
            {
                // With no TMSMaster rows, the TMS pane is hidden regardless of the company
                // setting.
                AccordionPane6.Visible = false;
            }
            dtModuleAndCon.Rows.Clear();
            // Case-assignment rows bind into their own list, and the pane is hidden when the
            // filter returns nothing.
            dtModuleAndCon = functionClassObj.FilterRecords(dtMaster, "Menu_Type = 'CaseAssignment'");
            if (dtModuleAndCon.Rows.Count > 0)
            {
                dlCaseAssignment.DataSource = functionClassObj.FilterRecords(dtMaster, "Menu_Type = 'CaseAssignment'");
                dlCaseAssignment.DataBind();
            }
            else
            {
                AccordionPane7.Visible = false;
            }
        }
    }
}
