/*
 * Computes a loan EMI breakdown on a web page. On first load it fills the interest list from the
 * distinct rates in IRRNEW. On a button click it checks the amount, interest and tenure, then runs
 * a stored procedure with them. It binds the procedure's first result table to a grid and copies
 * the first row of the second table into summary labels. When the breakdown has rows, it also
 * writes an EMI notification into the admin extension record for the session's extension number.
 * Every database call goes through FunctionClassObj's connection, which is opened and closed
 * around each use.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Point2Sale;
using System.Data.SqlClient;


	public partial class EMI_CalculatorNew : MyDataPage
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			// Both are hidden on every request, postbacks included, so the grid only shows after
			// the click handler binds it.
			this.alertError.Visible = false;
			this.Grid.Visible = false;
			if (!base.IsPostBack)
			{
				this.alertError.Visible = false;
				// Bound only on first load, since rebinding on a postback would reset the rate the
				// user picked.
				FunctionClassObj.BindDropDown(ref DDinterest, "Select Distinct rate,rate from IRRNEW");
			}
		}
		protected void Find_EmiSearch_Click(object sender, EventArgs e)
		{
			// Checks run in order and stop at the first failure; index 0 of each list is treated
			// as the unselected entry.
			if (string.IsNullOrEmpty(this.txtamount.Text.Trim()))
			{
				this.Errorlbl.Visible = true;
				this.Errorlbl.InnerText = "Kindly Fill The Amount";
				return;
			}
			if (this.DDinterest.SelectedIndex == 0)
			{
				this.Errorlbl.Visible = true;
				this.Errorlbl.InnerText = "Kindly Select the Interest";
				return;
			}
			if (this.DDTenure.SelectedIndex == 0)
			{
				this.Errorlbl.Visible = true;
				this.Errorlbl.InnerText = "Kindly Select the Tenure Month";
				return;
			}
			// All three values go as NVarChar, and the rate is the selected item's displayed text
			// rather than its value.
			DataSet dataSet = this.GetDataSet("EXEC sp_EMI_Calculator_new1 @amount,@rate,@tenure", new SqlParameter[]
			{
				new SqlParameter("@amount", SqlDbType.NVarChar) { Value = this.txtamount.Text.Trim() },
				new SqlParameter("@rate", SqlDbType.NVarChar) { Value = this.DDinterest.SelectedItem.Text.ToString() },
				new SqlParameter("@tenure", SqlDbType.NVarChar) { Value = (object)this.DDTenure.SelectedValue ?? DBNull.Value }
			});
			// The grid is bound and shown even when the procedure returns no rows.
			this.grdbreakup.DataSource = dataSet.Tables[0];
			this.grdbreakup.DataBind();
			this.Grid.Visible = true;
			// The second table is read only when the first has rows, and only its first row, by
			// these exact column names.
			if (dataSet.Tables[0].Rows.Count > 0)
			{
				this.lblExtrapay.Text = Convert.ToString(dataSet.Tables[1].Rows[0]["Extra Pay"]);
				this.lblsimInterest.Text = Convert.ToString(dataSet.Tables[1].Rows[0]["simple_inerest"]);
				this.lblemi.Text = Convert.ToString(dataSet.Tables[1].Rows[0]["EMI"]);
				this.lblirrmonth.Text = Convert.ToString(dataSet.Tables[1].Rows[0]["IRR"]);
				this.lblirryear.Text = Convert.ToString(dataSet.Tables[1].Rows[0]["IRR_Year"]);
				this.lbldate.Text = Convert.ToString(dataSet.Tables[1].Rows[0]["Date"]);
				this.lblstax.Text = Convert.ToString(dataSet.Tables[1].Rows[0]["S_Tax"]);
				this.lblflexprofees.Text = Convert.ToString(dataSet.Tables[1].Rows[0]["Flexi Processing_Fee"]);
				this.lblflexgst.Text = Convert.ToString(dataSet.Tables[1].Rows[0]["Flexi TAX"]);
				this.lblflextotalfee.Text = Convert.ToString(dataSet.Tables[1].Rows[0]["Flexi Total Processing Fees"]);
				this.lbltotalflexamt.Text = dataSet.Tables[1].Rows[0]["Flexi Total Amount"].ToString();
				this.lblencashprocfee.Text = Convert.ToString(dataSet.Tables[1].Rows[0]["EnCash Processing_Fee"]);
				this.lblencashgst.Text = Convert.ToString(dataSet.Tables[1].Rows[0]["EnCash TAX"]);
				this.lblencashtotalfee.Text = Convert.ToString(dataSet.Tables[1].Rows[0]["EnCash Total Processing Fees"]);
				this.lblencashtotalamt.Text = Convert.ToString(dataSet.Tables[1].Rows[0]["EnCash Total Amount"]);
				// For example, EMI 4500, tenure 12 and amount 50000 give
				// "EMI=4500#Tenure=12#Booked_Amount=50000".
				string notification = "EMI=" + lblemi.Text + "#Tenure=" + DDTenure.SelectedValue + "#Booked_Amount=" + txtamount.Text.Trim();
				string extentionNo = this.Session["Extention_No"].ToString();
				this.FunctionClassObj.OpenConnection();
				try
				{
					using (SqlCommand command = new SqlCommand("UPDATE ADMIN_EXTENTION_MASTER SET notification_Sender='SETEMI',Admin_notification=@notification WHERE Extention_No=@extentionNo", this.FunctionClassObj.con))
					{
						command.Parameters.Add(new SqlParameter("@notification", SqlDbType.NVarChar) { Value = notification });
						command.Parameters.Add(new SqlParameter("@extentionNo", SqlDbType.NVarChar) { Value = extentionNo });
						command.ExecuteNonQuery();
					}
				}
				finally
				{
					// Runs whether or not the update throws, so the shared connection is not left
					// open.
					this.FunctionClassObj.CloseConnection();
				}
			}
		}
		/// <summary>
		/// Only the inputs are reset; the grid needs no clearing because Page_Load hides it on
		/// every request.
		/// </summary>
		protected void Reset_Click(object sender, EventArgs e)
		{
			this.txtamount.Text = "";
			this.DDinterest.SelectedIndex = 0;
			this.DDTenure.SelectedIndex = 0;
		}
		public DataSet GetDataSet(string sqlString)
		{
			// Delegates with an empty parameter array, so the SQL string must contain no
			// placeholders.
			return this.GetDataSet(sqlString, new SqlParameter[0]);
		}
		private DataSet GetDataSet(string sqlString, SqlParameter[] parameters)
		{
			// The connection is opened before Fill, so the adapter uses it as given, and the
			// finally block closes it.
			this.FunctionClassObj.OpenConnection();
			SqlDataAdapter SqlDataAdapterObj = new SqlDataAdapter(sqlString, this.FunctionClassObj.con);
			SqlDataAdapterObj.SelectCommand.Parameters.AddRange(parameters);
			DataSet dataSet = new DataSet();
			try
			{
				if (System.Configuration.ConfigurationManager.AppSettings["enableDebug"].ToString() == "true")
				{
					new MyDataPage();
				}
				SqlDataAdapterObj.Fill(dataSet);
			}
			catch (SqlException sqlEx)
			{
				// The error number is joined straight onto the message with no separator, and the
				// original exception is kept as the inner one.
				throw new Exception("Database Error: " + sqlEx.Number + sqlEx.Message, sqlEx);
			}
			catch (Exception ex)
			{
				throw new Exception("Application Error: " + ex.Message, ex);
			}
			finally
			{
				SqlDataAdapterObj.Dispose();
				// The adapter is disposed and the connection closed whether Fill succeeds or
				// throws.
				this.FunctionClassObj.CloseConnection();
			}
			return dataSet;
		}
	}
