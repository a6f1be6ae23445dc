/*
 * Builds a page address from a template and opens it in a new browser window. ExecuteURL first
 * replaces fixed @Name@ tokens with call details taken from page controls and database lookups. It
 * then scans the result for @Name@ tokens that are still left. Each of those names is looked up as
 * a field of the current process, first in Process_Master and then in Process_Log, and replaced
 * with the value of the matching dynamic control. The finished address reaches the client as a
 * script that calls window.open.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;

public partial class Calltransfer1 : MyDataPage
{
	protected void ExecuteURL(string url)
	{
		bool checkMaster = false;
		string sMC = string.Empty;
		string s= url;
		int intCurrent = 0;
		int intFrom = 0;
		int intTo = 0;
		s = s.Replace("@Pid@", lblprocessid.Text);
		s = s.Replace("@Branch_Name@", SANBranch_Master.SelectedItem.Text.ToString());
		// Single quotes are removed from the agent, phone and master id values, which are then
		// trimmed before insertion.
		s = s.Replace("@Agent_Name@", lblagentName.Text.Replace("'", "").Trim());
		s = s.Replace("@Phone_No@", Phone_No.Text.Replace("'", "").Trim());
		s = s.Replace("@master_id@", Master_Id.Text.Replace("'", "").Trim());
		
		s = s.Replace("@Disposition@", ddlCallStatus.SelectedValue);
		s = s.Replace("@Extension_No@", txtExtensionNo.Text);
		// Looks up the recording file name for the entered extension, doubling any quotes in the
		// extension for the SQL literal.
		s = s.Replace("@Rec_File_Name@", FunctionClassObj.ExecuteScalarString("SELECT rec_file_name FROM Admin_Extention_Master WHERE Extention_No='" + txtExtensionNo.Text.Replace("'", "''") + "'"));
		// The attempt count is the number of rows for this Master_Id in the per-process log table,
		// e.g. Process_12_Log for pid 12.
		s = s.Replace("@SAN_No_Of_Attempet@", FunctionClassObj.ExecuteScalarString("SELECT Count(Master_Id) FROM Process_" + lblprocessid.Text + "_Log WHERE Master_Id ='" + Master_Id.Text.Trim().Replace("'", "''") + "'"));
		s = s.Replace("@CallBackDate@", txtCallBackDate.Text + " " + callbacktimeHr.SelectedItem.Text + ":" + callbacktimeMm.SelectedItem.Text);

		// Collects the names of leftover tokens. Each pass finds an opening @ and the next @ after
		// it, records the text between them and resumes past the closing @. For
		// Page.aspx?a=@City@&b=@Zip@ the result is sMC = " City Zip".
		while (s.Length > intCurrent)
		{
			intFrom = s.IndexOf("@",intCurrent);
            if (intFrom > 0)
            {
                intFrom++;
                intTo = s.IndexOf("@",intFrom);
                // Without a closing @ the scan stops, and that text stays as it is.
                if (intTo > 0)
                {
                    sMC = sMC + " " + s.Substring(intFrom, intTo - intFrom);
                }
                else
                    break;
            }
            if (intFrom == -1)
				break;
            intCurrent = intTo+1;
		}
		// Because sMC starts with a space, the split yields an empty first entry, e.g. "", "City",
		// "Zip".
		string[] PL = sMC.Split(' ');
		for (int i=0;PL.Length>i;i++)
		{
			checkMaster = false;
			// Master fields take precedence: the name is checked against Process_Master for this
			// pid, and its Control_Type decides how the control's value is read.
			dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Master WHERE Pid = " + lblprocessid.Text + " AND Field_Name = '" + PL[i].Replace("'", "''") + "'");
			if (dtMain.Rows.Count > 0)
			{
				checkMaster = true;
				// Phone, text and date fields are TextBoxes, inserted as trimmed text with single
				// quotes doubled. If the control is not found, the token is replaced with an empty
				// string.
				if(dtMain.Rows[0]["Control_Type"].ToString () == "Phone No")
				{
					TextBox1 = ((TextBox)this.PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
					if (TextBox1 != null)
						s = s.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", TextBox1.Text.Trim().Replace("'","''"));
					else
						s = s.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", "");
				}
				else if(dtMain.Rows[0]["Control_Type"].ToString () == "Text Box")
				{
					TextBox1 = ((TextBox)this.PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
					if (TextBox1 != null)
                        s = s.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", TextBox1.Text.Trim().Replace("'", "''"));
					else
						s = s.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", "");
				}
				else if(dtMain.Rows[0]["Control_Type"].ToString () == "Combo Box")
				{
					DropDownList1 = (DropDownList)this.PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
					if (DropDownList1 != null)
						s = s.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", DropDownList1.SelectedItem.Text);
					else
						s = s.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", "");
				}
				else if(dtMain.Rows[0]["Control_Type"].ToString () == "List Box")
				{
					ListBox1 = (ListBox)this.PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
					// A list box with no selection inserts an empty string.
					if (ListBox1 != null)
						s = s.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", ListBox1.SelectedItem != null ? ListBox1.SelectedItem.Text : "");
					else
						s = s.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", "");
				}
				else if(dtMain.Rows[0]["Control_Type"].ToString () == "Date Time Picker")
				{
					TextBox1 = ((TextBox)this.PlaceHolder_Master.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
					if (TextBox1 != null)
						s = s.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", TextBox1.Text.Trim().Replace("'","''"));
					else
						s = s.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", "");
				}
			}
			// Only names that are not master fields are looked up in Process_Log, with their
			// controls searched for in PlaceHolder_Log. Names found in neither table keep their @
			// markers.
			if (checkMaster == false)
			{
				dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Log WHERE Pid = " + lblprocessid.Text + " AND Field_Name = '" + PL[i].Replace("'", "''") + "'");
				if (dtMain.Rows.Count > 0)
				{
					if(dtMain.Rows[0]["Control_Type"].ToString () == "Phone No")
					{
						TextBox1 = ((TextBox)this.PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
						if (TextBox1 != null)
							s = s.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", TextBox1.Text.Trim().Replace("'", "''"));
						else
							s = s.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", "");
					}
					else if(dtMain.Rows[0]["Control_Type"].ToString () == "Text Box")
					{
						TextBox1 = ((TextBox)this.PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
						if (TextBox1 != null)
                            s = s.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", TextBox1.Text.Trim().Replace("'", "''"));
						else
							s = s.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", "");
					}
					else if(dtMain.Rows[0]["Control_Type"].ToString () == "Combo Box")
					{
						DropDownList1 = (DropDownList)this.PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
						if (DropDownList1 != null)
							s = s.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", DropDownList1.SelectedItem.Text);
						else
							s = s.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", "");
					
					}
					else if(dtMain.Rows[0]["Control_Type"].ToString () == "List Box")
					{
						ListBox1 = (ListBox)this.PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString());
						if (ListBox1 != null)
							s = s.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", ListBox1.SelectedItem.Text);
						else
							s = s.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", "");
					}
					else if(dtMain.Rows[0]["Control_Type"].ToString () == "Date Time Picker")
					{
						TextBox1 = ((TextBox)this.PlaceHolder_Log.FindControl(dtMain.Rows[0]["Field_Name"].ToString()));
						if (TextBox1 != null)
							s = s.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", TextBox1.Text.Trim().Replace("'","''"));
						else
							s = s.Replace("@" + dtMain.Rows[0]["Field_Name"].ToString() + "@", "");
					}
				}
			}
		}
		// The address is JavaScript-string-encoded and opened in a small resizable window named
		// ScriptCustomUrl. Because the window name stays the same, later calls load into that
		// window.
		ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script123", "window.open('../" + HttpUtility.JavaScriptStringEncode(s) + "','ScriptCustomUrl','height=4,width=5,resizable=yes')", true);
	
		
	}

	private DataTable dtProcessMaster_Act = new DataTable();
	public DataTable dtSubDDLDetails = new DataTable();
	public DataTable dtMailDetail = new DataTable();
	/// <summary>
	/// The sort clause keeps its surrounding spaces so it can be appended directly to a query.
	/// </summary>
	private string orderBy = " ORDER BY No_Of_Attempts,SrNo ";

}
