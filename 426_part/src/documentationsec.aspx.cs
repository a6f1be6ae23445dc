/*
 * Maintains documentation rows for the Master_Id given in the query string: it lists them in a
 * grid, loads one into the form for editing, deletes them, and saves the form as an insert or an
 * update with an optional file upload. On the first request it fills four lookup drop-downs and,
 * when Master_Id is present, binds the grid. The edit button copies a row into the form and puts
 * its Unique_Id in lblUniqueId. While that value is above zero, the update button performs an
 * UPDATE; otherwise it performs an INSERT. GetData keeps dtTemp equal to the rows bound to the
 * grid, and GridView1_RowDataBound depends on that to colour each row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;

public class ZensaVik_DocumentationSec : System.Web.UI.Page
{
    protected HtmlHead Head1;
    protected ScriptManager ScriptManager1;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator1_ValidatorCalloutExtender;
    protected RequiredFieldValidator RequiredFieldValidator2;
    protected AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator2_ValidatorCalloutExtender;
    protected RequiredFieldValidator RequiredFieldValidator4;
    protected AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator4_ValidatorCalloutExtender;
    protected RequiredFieldValidator RequiredFieldValidator3;
    protected AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator3_ValidatorCalloutExtender;
    /// <summary>
    /// Holds the Unique_Id of the record loaded by btnEdit_Click; a value above zero sends
    /// btnUpdate_Click down the UPDATE path, and it is set back to "0" after an update.
    /// </summary>
    protected Label lblUniqueId;
    /// <summary>
    /// Keeps the stored Attachment path of the edited record, so an update without a new upload
    /// writes the old path back.
    /// </summary>
    protected Label lblfilePath;
    protected DropDownList Registration_Id;
    protected DropDownList Register_Id;
    protected DropDownList Document_Id;
    protected DropDownList Individual_Id;
    protected TextBox Name;
    protected TextBox Place;
    protected TextBox Date;
    protected AjaxControlToolkit.CalendarExtender Date_CalendarExtender;
    protected TextBox Reg_Date;
    protected AjaxControlToolkit.CalendarExtender Date0_CalendarExtender;
    protected DropDownList Document_Available;
    protected TextBox Comment;
    protected DropDownList Document_in_Office;
    protected DropDownList Document_Att;
    protected DropDownList Doc_Reached;
    protected DropDownList Document_Submitted;
    protected TextBox P_start;
    protected AjaxControlToolkit.CalendarExtender P_start_CalendarExtender;
    protected TextBox P_End;
    protected AjaxControlToolkit.CalendarExtender P_End_CalendarExtender;
    protected FileUpload FileUpload1;
    protected Button btnUpdate;
    protected Label lblMsg;
    protected GridView GridView1;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form1;

    FunciotnClass FunciotnClassObj = new FunciotnClass();
    /// <summary>
    /// Rebuilt on every request; GetData refills it, and GridView1_RowDataBound reads it by row
    /// position.
    /// </summary>
    DataTable dtTemp = new DataTable();
    protected void Page_Load(object sender, EventArgs e)
    {

        // Drop-down items and grid rows are not rebound on postbacks.
        if (!IsPostBack)
        {

            if (Request.QueryString["Master_Id"] != null)
            {
                GetData();
            }
            // Each query returns the id column first and the text column second, as BindDropDown
            // expects; ORDER BY 2 sorts the items by their text.
            BindDropDown(ref Registration_Id, "SELECT Registration_Id,Registration_Type FROM VW_Registration_Master ORDER BY 2");
            BindDropDown(ref Register_Id, "SELECT Register_Id,Register_Type FROM VW_Register_Master ORDER BY 2");
            BindDropDown(ref Individual_Id, "SELECT Individual_Id,Individual_Type FROM VW_Individual_Master ORDER BY 2");
            BindDropDown(ref Document_Id, "SELECT Document_Id,Document_Type FROM VW_Document_Master ORDER BY 2");
        }
        // A full postback is needed here because a FileUpload inside an UpdatePanel does not send
        // its file on a partial postback.
        ScriptManager1.RegisterPostBackControl(btnUpdate);
    }

    private void GetData()
    {
        // The inner query numbers rows in three ways. RegType is 1 only on the first row of each
        // Registration_Type, and RegisterType is 1 only on the first row of each Registration_Type
        // and Register_Type pair. The outer query blanks the names on the other rows, so for the
        // rows (A,X),(A,X),(A,Y) the grid shows "A,X", then blanks, then ",Y". Dates come back as
        // dd/mm/yyyy text (style 103), and Attachment_Name is "No Attachment" when Attachment is
        // null or empty.
        ViewState["dtDoc"] = dtTemp = FunciotnClassObj.GetData("SELECT SrNo, CASE WHEN RegType=1 THEN Registration_Type ELSE '' END Registration_Type, CASE WHEN RegisterType=1 THEN Register_Type ELSE '' END Register_Type , Document_Att,Document_Type,Document_Submitted,Color,Unique_Id,Master_Id, Individual_Type,Place,CONVERT(VARCHAR,Date,103)Date,Convert(VARCHAR,Reg_Date,103)Reg_Date,Name,Comment,Document_Available, Document_IN_Office,Attachment,CASE WHEN Attachment IS NULL OR Attachment ='' THEN 'No Attachment' ELSE 'Attachment' END Attachment_Name,Doc_Reached   FROM (SELECT  Row_Number() OVER (PARTITION BY Registration_Type ORDER BY Registration_Type,Register_Type) RegType, Row_Number() OVER (PARTITION BY Registration_Type,Register_Type ORDER BY Registration_Type,Register_Type) RegisterType, Row_Number() OVER (ORDER BY Registration_Type,Register_Type) SrNo, Document_Att,Document_Submitted,Color,Unique_Id,Master_Id,Registration_Type, Register_Type,Document_Type,Individual_Type,Place,CONVERT(VARCHAR,Date,103)Date,Convert(VARCHAR,Reg_Date,103)Reg_Date,Name,Comment,Document_Available, Document_IN_Office,Attachment,CASE WHEN Attachment IS NULL OR Attachment ='' THEN 'No Attachment' ELSE 'Attachment' END Attachment_Name,Doc_Reached  FROM VW_DocumentationSec  JOIN VW_Document_Master ON VW_Document_Master.Document_Id=VW_DocumentationSec.Document_Id JOIN VW_Individual_Master ON VW_Individual_Master.Individual_Id=VW_DocumentationSec.Individual_Id JOIN VW_Register_Master ON VW_Register_Master.Register_Id=VW_DocumentationSec.Register_Id JOIN VW_Registration_Master ON VW_Registration_Master.Registration_Id=VW_DocumentationSec.Registration_Id  WHERE Master_Id=" + FunciotnClassObj.StringToInt(Request.QueryString["Master_Id"].ToString()) + " )AS MainTable ORDER BY SrNo,Register_Type");
        // dtTemp is bound directly, so grid row positions match dtTemp row positions.
        GridView1.DataSource = dtTemp;
        GridView1.DataBind();
    }

    protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The Color column is read without a leading '#', which is added here; for example,
            // "FF0000" becomes the colour name "#FF0000", and that name is what the row's style
            // carries. This assumes e.Row.RowIndex points at the same row in dtTemp.
            e.Row.BackColor = System.Drawing.Color.FromName("#"+dtTemp.Rows[e.Row.RowIndex]["Color"].ToString());
        }

    }
    /// <summary>
    /// Uses the first result column as the item value and the second as its text, then puts a
    /// "--Select--" item with value "0" at index 0. That placeholder is added whether or not the
    /// query returned rows, so an untouched list submits 0.
    /// </summary>
    public void BindDropDown(ref DropDownList templist, string sql)
    {
        try
        {
            templist.Items.Clear();
            DataTable dt = new DataTable();
            dt = FunciotnClassObj.GetData(sql);
            templist.DataSource = dt;
            if (dt.Rows.Count > 0)
            {
                templist.DataValueField = dt.Columns[0].ToString();
                templist.DataTextField = dt.Columns[1].ToString();
                templist.DataBind();
                templist.Items.Insert(0, "--Select--");
                templist.Items[0].Value = "0";
                // With no selection, SelectedItem is the item at index 0, so this sets the
                // placeholder's text again.
                templist.SelectedItem.Text = "--Select--";
            }
            else
            {
                templist.Items.Insert(0, "--Select--");
                templist.Items[0].Value = "0";
                templist.SelectedItem.Text = "--Select--";
            }
        }
        catch (Exception ex)
        {
            // Any failure is thrown again as a new Exception whose message begins with
            // "Application Error Bind DropDown :" followed by the original message.
            throw new Exception("Application Error Bind DropDown :" + ex.Message);
        }

    }
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        Button btnDeleteObj = (Button)sender;
        // The clicked button's CommandArgument is used as the Unique_Id of the row to delete, and
        // GetData then refreshes the grid.
        FunciotnClassObj.ExecuteCommand("Delete FROM VW_DocumentationSec WHERE Unique_Id=" + btnDeleteObj.CommandArgument);
        lblMsg.Text = "Record Deleted Sucessfully";
        GetData();
    }
    /// <summary>
    /// Turns day/month/year text into a quoted month/day/year SQL literal by swapping the first two
    /// '/' parts, so "31/01/…" becomes "'01/31/…'". Empty, null or the literal "Null" returns an
    /// unquoted NULL. Text with fewer than two slashes throws IndexOutOfRangeException at the index
    /// into ddate1.
    /// </summary>
    public string ConvertMdyWithNull(string dmy)
    {
        if (String.IsNullOrEmpty(dmy) || dmy == "Null")
            return "NULL";
        string ddate = dmy;
        string[] ddate1 = ddate.Split('/');
        string ddate2 = ddate1[1] + "/" + ddate1[0] + "/" + ddate1[2];
        return ("'" + ddate2 + "'");
    }
    protected void btnEdit_Click(object sender, EventArgs e)
    {
        Button btnEditObj = (Button)sender;
        // This overwrites dtTemp with a single record. The GetData call at the end refills it with
        // the grid's rows, which row colouring needs.
        dtTemp = FunciotnClassObj.GetData("SELECT Row_Number() OVER (ORDER BY Unique_Id) SrNo,Document_Att,Document_Submitted, Name,Unique_Id,Master_Id,Registration_ID,Register_Id,Document_Id,Individual_Id,Place,Date,Reg_Date,Comment,Document_Available,Document_IN_Office,Attachment,Doc_Reached,P_Start,P_End FROM VW_DocumentationSec WHERE Unique_Id=" + btnEditObj.CommandArgument);
        if (dtTemp.Rows.Count > 0)
        {
            FunciotnClassObj.SelectValue(ref Registration_Id, dtTemp.Rows[0]["Registration_Id"].ToString());
            FunciotnClassObj.SelectValue(ref Register_Id, dtTemp.Rows[0]["Register_Id"].ToString());
            FunciotnClassObj.SelectValue(ref Individual_Id, dtTemp.Rows[0]["Individual_Id"].ToString());
            FunciotnClassObj.SelectValue(ref Document_Id, dtTemp.Rows[0]["Document_Id"].ToString());
            FunciotnClassObj.SelectValue(ref Document_Att, dtTemp.Rows[0]["Document_Att"].ToString());
            Name.Text = dtTemp.Rows[0]["Name"].ToString();
            Place.Text = dtTemp.Rows[0]["Place"].ToString();
            Date.Text = FunciotnClassObj.DateToMDYDate(dtTemp.Rows[0]["Date"].ToString());
            Reg_Date.Text = FunciotnClassObj.DateToMDYDate(dtTemp.Rows[0]["Reg_Date"].ToString());
            Comment.Text = dtTemp.Rows[0]["Comment"].ToString();
            FunciotnClassObj.SelectValue(ref Document_Available, dtTemp.Rows[0]["Document_Available"].ToString());
            FunciotnClassObj.SelectValue(ref Document_in_Office, dtTemp.Rows[0]["Document_IN_Office"].ToString());
            FunciotnClassObj.SelectValue(ref Doc_Reached, dtTemp.Rows[0]["Doc_Reached"].ToString());
            FunciotnClassObj.SelectValue(ref Document_Submitted, dtTemp.Rows[0]["Document_Submitted"].ToString());
            // Setting this makes the next btnUpdate_Click update this record instead of inserting
            // a new one.
            lblUniqueId.Text = dtTemp.Rows[0]["Unique_Id"].ToString();
            lblfilePath.Text = dtTemp.Rows[0]["Attachment"].ToString();
            P_start.Text = FunciotnClassObj.DateToMDYDate(dtTemp.Rows[0]["P_Start"].ToString());
            P_End.Text = FunciotnClassObj.DateToMDYDate(dtTemp.Rows[0]["P_End"].ToString());
        }
        GetData();
    }
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        // Refuses a new record when one already exists for this Master_Id, Document_Id and
        // Individual_Id. The check is skipped while editing (lblUniqueId above zero), so an edited
        // row can keep its own combination.
        if (FunciotnClassObj.ExecuteScalar("SELECT 1 FROM VW_DocumentationSec WHERE Master_Id=" + FunciotnClassObj.StringToInt(Convert.ToString(Request.QueryString["Master_Id"])) + " AND Document_Id=" + Document_Id.SelectedValue + " AND Individual_Id=" + Individual_Id.SelectedValue) > 0 && FunciotnClassObj.StringToInt(lblUniqueId.Text) <= 0)
        {
            lblMsg.Text = "Record Already Exist for This Document  and Document Of !!";
            GetData();
        }
        else if (FunciotnClassObj.StringToInt(Convert.ToString(Request.QueryString["Master_Id"])) > 0)
        {
            string FileName = "";
            if (FileUpload1.HasFile)
            {
                // The posted file's extension, trimmed and lower-cased, is looked up in this list;
                // if it matches, the page shows a message, rebinds the grid and returns before
                // anything is saved or written.
                if (Array.IndexOf(new string[] { ".aspx", ".asp", ".ashx", ".asmx", ".ascx", ".axd", ".svc", ".master", ".config", ".cshtml", ".vbhtml", ".cs", ".vb", ".soap", ".rem", ".php", ".exe", ".dll", ".bat", ".cmd" }, Path.GetExtension(FileUpload1.PostedFile.FileName).Trim().ToLowerInvariant()) >= 0)
                {
                    lblMsg.Text = "File type not allowed !!";
                    GetData();
                    return;
                }
                // The name is built from the Register, Document and Individual ids, the Master_Id
                // and the original extension; for example, ids 3, 7, 2 and Master_Id 15 with a
                // .pdf upload give "3_7_2_15.pdf". The same combination always maps to the same
                // file name.
                FileName = Register_Id.SelectedValue + "_" + Document_Id.SelectedValue + "_" + Individual_Id.SelectedValue + "_" + FunciotnClassObj.StringToInt(Request.QueryString["Master_Id"].ToString()) + Path.GetExtension(FileUpload1.PostedFile.FileName);
                // The file goes into the VWDocumentSec folder resolved by Server.MapPath, while
                // the database stores the relative path "VWDocumentSec/" plus the name.
                FileUpload1.SaveAs(Server.MapPath(@"VWDocumentSec\" + FileName));
            }
            if (FunciotnClassObj.StringToInt(lblUniqueId.Text) > 0)
            {
                // Text values are trimmed and have single quotes doubled, and dates go through
                // ConvertMdyWithNull. Attachment keeps lblfilePath unless a new file was saved in
                // this request.
                FunciotnClassObj.ExecuteCommand("UPDATE VW_DocumentationSec SET Registration_ID = " + Registration_Id.SelectedValue + ",Register_Id=" + Register_Id.SelectedValue + ",Document_Id=" + Document_Id.SelectedValue + ",Individual_Id=" + Individual_Id.SelectedValue + ",Place='" + Place.Text.Trim().Replace("'", "''") + "',Date=" + ConvertMdyWithNull(Date.Text.Replace("'", "''")) + ",Reg_Date=" + ConvertMdyWithNull(Reg_Date.Text.Replace("'", "''")) + ",Name='" + Name.Text.Trim().Replace("'", "''") + "',Comment='" + Comment.Text.Trim().Replace("'", "''") + "',Document_Available ='" + Document_Available.SelectedValue + "',Document_IN_Office='" + Document_in_Office.SelectedValue + "',Attachment='" + (FileName == "" ? lblfilePath.Text : "VWDocumentSec/" + FileName) + "',Doc_Reached ='" + Doc_Reached.SelectedValue + "',Document_Submitted ='" + Document_Submitted.SelectedValue + "',Document_Att='" + Document_Att.SelectedValue + "',P_start=" + ConvertMdyWithNull(P_start.Text.Replace("'", "''")) + ",P_End=" + ConvertMdyWithNull(P_End.Text.Replace("'", "''")) + " WHERE Unique_id=" + lblUniqueId.Text);
                lblMsg.Text = "Record Update Sucessfully !!";
                // Resetting to "0" makes the next submit an insert.
                lblUniqueId.Text = "0";
            }
            else
            {
                // Attachment is stored as an empty string when no file was uploaded.
                FunciotnClassObj.ExecuteCommand("INSERT INTO VW_DocumentationSec([Master_Id],[Registration_ID],[Register_Id],[Document_Id],[Individual_Id],[Place],[Date],[Name],[Comment],[Document_Available],[Document_IN_Office],[Attachment],[Doc_Reached],Reg_Date,Document_Submitted,Document_Att,P_Start,P_End)VALUES(" + FunciotnClassObj.StringToInt(Request.QueryString["Master_Id"].ToString()) + "," + Registration_Id.SelectedValue + "," + Register_Id.SelectedValue + "," + Document_Id.SelectedValue + "," + Individual_Id.SelectedValue + ",'" + Place.Text.Trim().Replace("'", "''") + "'," + ConvertMdyWithNull(Date.Text.Trim().Replace("'", "''")) + ",'" + Name.Text.Trim().Replace("'", "''") + "','" + Comment.Text.Trim().Replace("'", "''") + "','" + Document_Available.SelectedValue + "','" + Document_in_Office.SelectedValue + "','" + (FileName == "" ? "" : "VWDocumentSec/" + FileName) + "','" + Doc_Reached.SelectedValue + "'," + ConvertMdyWithNull(Reg_Date.Text.Trim().Replace("'", "''")) + ",'" + Document_Submitted.SelectedValue + "','" + Document_Att.SelectedValue + "'," + ConvertMdyWithNull(P_start.Text.Replace("'", "''")) + "," + ConvertMdyWithNull(P_End.Text.Replace("'", "''")) + ")");
                lblMsg.Text = "Record saved Sucessfully !!";
            }



            // Rebinds the grid before the form is cleared, so the saved row shows up right away.
            GetData();
            Document_Id.SelectedIndex = 0;
            // Setting SelectedIndex to -1 clears the selection on each list in the chain.
            // Registration_Id and Register_Id are not reset, so they carry over to the next entry.
            Document_Att.SelectedIndex = Document_Available.SelectedIndex = Document_in_Office.SelectedIndex = Document_Id.SelectedIndex = Individual_Id.SelectedIndex = Doc_Reached.SelectedIndex = Document_Submitted.SelectedIndex = -1;
            P_start.Text = P_End.Text= Place.Text = Date.Text = Name.Text = Reg_Date.Text = Comment.Text  = "";
        }
        else
        {
            // Shown only when the query string has no Master_Id above zero; nothing is saved.
            lblMsg.Text = "Master Id Required !!";

        }

    }
}
