/*
 * Lists the records that the 'Master_Data' query returns for the phone number in the query string,
 * one grid row each. An agent can log a disposition, a sub-disposition and remarks for one row or
 * for all rows. Page_Load fills the phone and agent fields on every request, before any row
 * command runs, so later SQL strings reuse them. The grid and its disposition lists are filled
 * only on first load. Other row commands show a row's log in a second grid, start a manual dial,
 * or flag the session's extension for a conference.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Profile;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;

public class TORRELIAAgentCallingEvladex : MyDataPage, IRequiresSessionState
{
	protected ScriptManager ScriptManager1;
	protected Label lblError;
	protected GridView grdDetails;
	protected GridView GridView1;
	protected UpdatePanel UpdatePanel;
	protected HtmlForm form1;

	/// <summary>
	/// Casts the request's profile to the typed profile class.
	/// </summary>
	protected DefaultProfile Profile
	{
		get
		{
			return ((DefaultProfile)(this.Context.Profile));
		}
	}
	protected ASP.global_asax ApplicationInstance
	{
		get
		{
			return ((ASP.global_asax)(this.Context.ApplicationInstance));
		}
	}
	/// <summary>
	/// Set by Page_Load on each request, since a postback builds a new page instance and the field
	/// would otherwise be empty.
	/// </summary>
	string stringValue = string.Empty;
	string AgentName = string.Empty;

	protected void Page_Load(object sender, EventArgs e)
	{
		if (!string.IsNullOrEmpty(Request.QueryString["Phone"]))
		{
			// Single quotes are doubled because the value is later placed inside single-quoted SQL
			// literals.
			stringValue = Request.QueryString["Phone"].Replace("'", "''");
		}
		if (!string.IsNullOrEmpty(Request.QueryString["AgentName"]))
		{
			AgentName = Request.QueryString["AgentName"].Replace("'", "''");
		}
		if (!IsPostBack)
		{
			try
			{
				// Both values are required; if either is missing, the page stays empty and shows
				// no message.
				if (!string.IsNullOrEmpty(stringValue) && !string.IsNullOrEmpty(AgentName))
				{
					string sqlSTR;
					
					sqlSTR = "SAN_Form_Fields '" + stringValue + "','Master_Data','','','','',''";
					DataTable dt = FunctionClassObj.GetData(sqlSTR);
					if (dt.Rows.Count > 0)
					{
						grdDetails.DataSource = dt;
						grdDetails.DataBind();
					}
					else
					{
						DispalyMsg("error", "No Record Found");
					}

					DropDownList ddl = new DropDownList();
					// This runs after the binding, so when no rows came back there is nothing to
					// fill.
					foreach (GridViewRow gvr in grdDetails.Rows)
					{
						ddl = (DropDownList)gvr.FindControl("ddlDisposition");
						FunctionClassObj.BindDropDown(ref ddl, "getDispostionlist '','Dispostion List'");
					}
				}
			}
			catch (Exception exc)
			{
				DispalyMsg("error", exc.Message);
			}
		}
	}
	protected void grdDetails_RowCommand(object sender, GridViewCommandEventArgs e)
	{
		try
		{
			// Assumes every command comes from a LinkButton; the button's grid row gives the row
			// index.
			int index = ((((LinkButton)e.CommandSource).NamingContainer) as GridViewRow).RowIndex;
			string tempCode = e.CommandArgument.ToString();
			if (e.CommandName == "UpdateData")
			{
				TextBox TxtRemarks = (TextBox)grdDetails.Rows[index].FindControl("TxtRemarks");
				DropDownList ddlDisposition = (DropDownList)grdDetails.Rows[index].FindControl("ddlDisposition");
				DropDownList ddlSubDisposition = (DropDownList)grdDetails.Rows[index].FindControl("ddlSubDisposition");
				LinkButton btnedit = (LinkButton)grdDetails.Rows[index].FindControl("btnedit");

				// Rejects the first list item. A sub-disposition index of -1, meaning an empty
				// list, also fails the next check.
				if (ddlDisposition.SelectedIndex == 0)
				{
					DispalyMsg("error", "Kindly select the disposition.");
					return;
				}
				else if(ddlSubDisposition.SelectedIndex <= 0)
				{
					DispalyMsg("error", "Kindly Fill the remarks.");
					return;
				}
				else if (string.IsNullOrEmpty(TxtRemarks.Text))
				{
					DispalyMsg("error", "Kindly Fill the remarks.");
					return;
				}
				else
				{
					lblError.Visible = false;
					// Seven arguments in order: phone, action, row code, disposition text, trimmed
					// remarks, agent name and sub-disposition text.
					string sqlSTR = "SAN_Form_Fields '" + stringValue + "','Insert_Log','" + tempCode.Replace("'", "''")
					+ "','" + ddlDisposition.SelectedItem.Text.Replace("'", "''")
					+ "','" + TxtRemarks.Text.Trim().Replace("'", "''")
					+ "','" + AgentName
                    + "','" + ddlSubDisposition.SelectedItem.Text.Replace("'", "''")
                    + "'";

					string ret = FunctionClassObj.ExecuteScalarString(sqlSTR);
					// Only a non-empty scalar result counts as saved; the button is then locked to
					// stop a second submit.
					if (!string.IsNullOrEmpty(ret))
					{
						btnedit.Enabled = false;
						btnedit.Text = "Updated";
						btnedit.CssClass = "btn btn-success btn-sm";
						lblError.Visible = true;
						lblError.Attributes.CssStyle.Add("background-color", "green");
						DispalyMsg("success", "Record Saved Successfully...");
					}
				}
			}
			else if (e.CommandName == "UpdateDataAll")
			{
				// Rows are saved in order, and the loop stops at the first invalid row. For
				// example, if row 2 of 4 is invalid, row 1 stays saved and rows 3 and 4 are
				// skipped.
				for (index = 0; index < grdDetails.Rows.Count; index++)
				{
					TextBox TxtRemarks = (TextBox)grdDetails.Rows[index].FindControl("TxtRemarks");
					DropDownList ddlDisposition = (DropDownList)grdDetails.Rows[index].FindControl("ddlDisposition");
					DropDownList ddlSubDisposition = (DropDownList)grdDetails.Rows[index].FindControl("ddlSubDisposition");
					LinkButton btnedit = (LinkButton)grdDetails.Rows[index].FindControl("btnedit");

					if (ddlDisposition.SelectedIndex == 0)
					{
						DispalyMsg("error", "Kindly select the disposition.");
						ddlDisposition.Focus();
						return;
					}
					else if (ddlSubDisposition.SelectedIndex <= 0)
					{
						DispalyMsg("error", "Kindly Fill the remarks.");
						ddlSubDisposition.Focus();
						return;
					}
					else if (string.IsNullOrEmpty(TxtRemarks.Text))
					{
						DispalyMsg("error", "Kindly Fill the remarks.");
						TxtRemarks.Focus();
						return;
					}
					else
					{
						lblError.Visible = false;
						// Takes the code from each row's own button, because the command argument
						// belongs only to the clicked control.
						string sqlSTR = "SAN_Form_Fields '" + stringValue + "','Insert_Log','" + btnedit.CommandArgument.Replace("'", "''")
						+ "','" + ddlDisposition.SelectedItem.Text.Replace("'", "''")
						+ "','" + TxtRemarks.Text.Trim().Replace("'", "''")
						+ "','" + AgentName
						+ "','" + ddlSubDisposition.SelectedItem.Text.Replace("'", "''")
						+ "'";

						string ret = FunctionClassObj.ExecuteScalarString(sqlSTR);
						// Each saved row registers the same script key, so only one toast shows
						// per request.
						if (!string.IsNullOrEmpty(ret))
						{
							btnedit.Enabled = false;
							btnedit.Text = "Updated";
							btnedit.CssClass = "btn btn-success btn-sm";
							lblError.Visible = true;
							lblError.Attributes.CssStyle.Add("background-color", "green");
							DispalyMsg("success", "Record Saved Successfully...");
						}
					}
				}
			}
			else if (e.CommandName == "View")
			{
				string sqlSTR = "SAN_Form_Fields '" + stringValue + "','View_Log','" + tempCode.Replace("'", "''")
						+ "','','','',''";

				DataTable ltrDetails = FunctionClassObj.GetData(sqlSTR);
				if (ltrDetails.Rows.Count > 0)
				{
					GridView1.DataSource = ltrDetails;
					GridView1.DataBind();
                    // Opens the client-side dialog only after GridView1 holds the log rows.
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "model", "ShowModel()", true);
                }
                else
                {
                    lblError.Visible = true;
                    lblError.Text = "No Record Found...";
                    DispalyMsg("error", "No Record Found...");
                }
			}
			else if (e.CommandName == "Dial")
			{
				// The CID query value is converted to an integer here and passed along with the
				// row code.
				UpdateCRMState("Manual", tempCode, "", FunctionClassObj.StringToInt(Request.QueryString["CID"]), "Manual");
			}
			else if (e.CommandName == "Conf")
			{
				// Finds the extension through the session value rather than anything in the grid
				// row.
				FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET pbx_command = 'CONF' WHERE Extention_No = '" + Convert.ToString(Session["Extention_No"]).Replace("'", "''") + "'");
			}
		}
		catch (Exception ex)
		{
			DispalyMsg("error", ex.Message);
		}
	}
	public void DispalyMsg(string stype, string msg)
	{
		// Both arguments are JavaScript-escaped so quotes or line breaks in a message can't end
		// the single-quoted call early.
		ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "alt", "ToastAlertMessage('" + HttpUtility.JavaScriptStringEncode(stype) + "','" + HttpUtility.JavaScriptStringEncode(msg) + "');", true);
	}

    protected void ddlDisposition_SelectedIndexChanged(object sender, EventArgs e)
    {
		try
		{
			// The list's naming container is its grid row, so only that row's sub-disposition list
			// is refilled.
			GridViewRow gvrow = (GridViewRow)((DropDownList)sender).NamingContainer;
			DropDownList ddlDisposition = (DropDownList)gvrow.FindControl("ddlDisposition");			
			DropDownList ddlSubDisposition = (DropDownList)gvrow.FindControl("ddlSubDisposition");

			// Filters sub-dispositions by the selected disposition's text, not its value.
			FunctionClassObj.BindDropDown(ref ddlSubDisposition, "getDispostionlist '" + ddlDisposition.SelectedItem.Text.Replace("'", "''") + "','SubDispostion List'");
		}
		catch (Exception)
		{
			throw;
		}
    }
}
