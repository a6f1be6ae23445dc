/*
 * Lets a user review and edit the documentation records of one Master_Id taken from the query
 * string. On first load GetData queries the joined views and binds GridView1, and RowDataBound
 * colors each row from that same table. Buttons whose CommandArgument holds a Unique_Id call
 * btnEdit_Click, which copies one record into the form and hidden labels, or btnDelete_Click,
 * which removes it. btnUpdate_Click checks the date texts and any upload, saves the file, writes
 * the record selected in lblUniqueId and rebinds the grid.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using AjaxControlToolkit;

public class ZensaVik_Documentation : System.Web.UI.Page, IRequiresSessionState
{
    protected HtmlHead Head1;
    protected ScriptManager ScriptManager1;
    protected Label lblUniqueId;
    protected Label lblfilePath;
    protected Label Register_Id;
    protected Label Document_Id;
    protected TextBox Exp_Conclusion_Date;
    protected CalendarExtender Exp_Conclusion_Date_CalendarExtender;
    protected TextBox Submission_Date;
    protected CalendarExtender Submission_Date_CalendarExtender;
    protected TextBox Conclusion_Date;
    protected CalendarExtender Conclusion_Date_CalendarExtender;
    protected TextBox Resubmission_Date;
    protected CalendarExtender Resubmission_Date_CalendarExtender;
    protected FileUpload FileUpload1;
    protected TextBox Comment;
    protected Button btnUpdate;
    protected Label lblMsg;
    protected GridView GridView1;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form1;

    /// <summary>
    /// Every query and command on this page goes through this helper.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    /// <summary>
    /// Holds the grid's table for the current request, so RowDataBound can read the Color column by
    /// row index while binding. It is recreated on each request, so only a GetData call in that
    /// same request fills it.
    /// </summary>
    DataTable dtTemp = new DataTable();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Cleared on every request, so a message shows only for the postback that set it.
        lblMsg.Text = "";
        if (!IsPostBack)
        {
            // The grid is bound only on the first load and only when a Master_Id is given. Later
            // postbacks rebind it from the handlers.
            if(Request.QueryString["Master_Id"] != null)
                GetData();
        }
        // Makes btnUpdate send a full postback from inside the UpdatePanel. FileUpload cannot send
        // its file in an asynchronous postback.
        ScriptManager1.RegisterPostBackControl(this.btnUpdate);
    }
    private void GetData()
    {
        // Dates come back as text in style 103 (day/month/year). SrNo is numbered by
        // Registration_Type then Register_Type, while rows are ordered by Registration_Type then
        // Document_Type. Attachment_Name is "No Attachment" when NewAttachment is null or empty.
        // Only rows whose Document_Available is 'To Be Searched' or 'To Be Applied' are listed.
        dtTemp = FunciotnClassObj.GetData("SELECT  Row_Number() OVER (ORDER BY Registration_Type,Register_Type) SrNo,Color,NewAttachment,"
            + "Unique_Id,NewComment,Convert(VARCHAR,Exp_Conclusion_Date,103)Exp_Conclusion_Date,Name, Registration_Type,Register_Type,Convert(VARCHAR,Registration_Time,103)Registration_Time,"
            + "Convert(VARCHAR,Submission_Date,103)Submission_Date,CONVERT(VARCHAR,conclusion_Date,103)conclusion_Date,Convert(VARCHAR,Resubmission_Date,103)Resubmission_Date,"
            + " Master_Id,CASE WHEN NewAttachment IS NULL OR NewAttachment ='' THEN 'No Attachment' ELSE 'Attachment' END Attachment_Name FROM VW_DocumentationSec "
            +" JOIN VW_Document_Master ON VW_Document_Master.Document_Id=VW_DocumentationSec.Document_Id"
            +" JOIN VW_Individual_Master ON VW_Individual_Master.Individual_Id=VW_DocumentationSec.Individual_Id"
            +" JOIN VW_Register_Master ON VW_Register_Master.Register_Id=VW_DocumentationSec.Register_Id"
            +" JOIN VW_Registration_Master ON VW_Registration_Master.Registration_Id=VW_DocumentationSec.Registration_Id "
            +" LEFT JOIN VW_Registration_Time_Master ON VW_Registration_Time_Master.Registration_Time_ID =VW_DocumentationSec.Registration_Time_ID"
            +" WHERE Master_Id="+FunciotnClassObj.StringToInt (Request.QueryString ["Master_Id"].ToString ())+" AND Document_Available IN ('To Be Searched','To Be Applied')"
            +"\t ORDER By Registration_Type,Document_Type");
        // Keeps a copy of the bound table in view state under "dtDoc".
        ViewState["dtDoc"] = dtTemp;
        GridView1.DataSource = dtTemp;
        GridView1.DataBind();
    }

    protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Relies on dtTemp having just been filled by GetData in this request, with grid rows
            // in the same order as the table rows. Color is stored without the leading "#".
            e.Row.BackColor = Color.FromName("#" + dtTemp.Rows[e.Row.RowIndex]["Color"].ToString());
        }
    }

    public void BindDropDown(ref DropDownList templist, string sql)
    {
        try
        {
            templist.Items.Clear();
            DataTable dt = FunciotnClassObj.GetData(sql);
            templist.DataSource = dt;
            // The first result column becomes the value and the second the text. An empty result
            // leaves only the "--Select--" entry with value "0".
            if (dt.Rows.Count > 0)
            {
                templist.DataValueField = dt.Columns[0].ToString();
                templist.DataTextField = dt.Columns[1].ToString();
                templist.DataBind();
                templist.Items.Insert(0, "--Select--");
                templist.Items[0].Value = "0";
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
            // Any failure is rethrown with a prefixed message, and the inner exception is not
            // kept.
            throw new Exception("Application Error Bind DropDown :" + ex.Message);
        }
    }
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        // The button's CommandArgument carries the record's Unique_Id.
        Button Btn = (Button)(sender);
        FunciotnClassObj.ExecuteCommand("Delete FROM VW_DocumentationSec WHERE Unique_Id=" + FunciotnClassObj.StringToInt(Btn.CommandArgument));
        lblMsg.Text = "Record Deleted Sucessfully";
        // Rebinds the grid so the deleted row disappears.
        GetData();
    }
    private static readonly string[] BlockedExtensions = { ".aspx", ".asp", ".ascx", ".ashx", ".asmx", ".asax", ".axd", ".svc", ".cshtml", ".vbhtml", ".config", ".cer", ".asa", ".shtml", ".shtm", ".stm", ".php", ".soap", ".rem", ".master", ".xamlx", ".aspq", ".rules", ".xoml" };
    private bool IsDateTextValid(string dmy)
    {
        // Accepts an empty text, the word "Null", or text with at least three slash-separated
        // parts. ConvertMdyWithNull relies on that third part. For example "1/2" splits into two
        // parts and is rejected.
        return string.IsNullOrEmpty(dmy) || dmy == "Null" || dmy.Split('/').Length >= 3;
    }
    public string ConvertMdyWithNull(string dmy)
    {
        // Empty text or "Null" becomes the SQL literal NULL, without quotes.
        if (string.IsNullOrEmpty(dmy)||dmy=="Null")return "NULL";
        string dmyTODMDate = (dmy);
        string[] arr = dmyTODMDate.Split('/');
        // Swaps the first two parts. For example "a/b/c" becomes "'b/a/c'", a quoted
        // month/day/year literal.
        string ddmDate = arr[1] + "/" + arr[0] + "/" + arr[2];
        return "'" + ddmDate + "'";
    }
    protected void btnEdit_Click(object sender, EventArgs e)
    {
        Button Btn = (Button)(sender);
        // Loads the single record whose Unique_Id is on the clicked button.
        dtTemp = FunciotnClassObj.GetData("SELECT Row_Number() OVER (ORDER BY Unique_Id) SrNo,Unique_Id,Master_Id,"
        +"Register_Id,Document_Id,NewComment,Submission_Date,Exp_Conclusion_Date,Conclusion_Date,Resubmission_Date,Unique_Id,"
        +"NewAttachment FROM VW_DocumentationSec WHERE Unique_Id=" + FunciotnClassObj.StringToInt(Btn.CommandArgument));
        if (dtTemp.Rows.Count > 0)
        {
            Exp_Conclusion_Date.Text = FunciotnClassObj.DateToMDYDate(dtTemp.Rows[0]["Exp_Conclusion_Date"].ToString());
            Submission_Date.Text = FunciotnClassObj.DateToMDYDate(dtTemp.Rows[0]["Submission_Date"].ToString());
            Conclusion_Date.Text = FunciotnClassObj.DateToMDYDate(dtTemp.Rows[0]["Conclusion_Date"].ToString());
            Resubmission_Date.Text = FunciotnClassObj.DateToMDYDate(dtTemp.Rows[0]["Resubmission_Date"].ToString());
            Comment.Text = dtTemp.Rows[0]["NewComment"].ToString();
            // These labels carry the record across postbacks. btnUpdate_Click needs the Unique_Id
            // to target the row, the old attachment path when no new file is sent, and Register_Id
            // and Document_Id to name the upload.
            lblUniqueId.Text = dtTemp.Rows[0]["Unique_Id"].ToString();
            lblfilePath.Text = dtTemp.Rows[0]["NewAttachment"].ToString();
            Register_Id.Text = dtTemp.Rows[0]["Register_Id"].ToString();
            Document_Id.Text = dtTemp.Rows[0]["Document_Id"].ToString();
        }
        // Rebinds the grid, which also refills dtTemp for RowDataBound.
        GetData();
    }

    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        if (FunciotnClassObj.StringToInt(Request.QueryString["Master_Id"].ToString()) <= 0)
        {
            lblMsg.Text = "Master Id Required !!";
            return;
        }
        if (!IsDateTextValid(Exp_Conclusion_Date.Text) || !IsDateTextValid(Submission_Date.Text) || !IsDateTextValid(Conclusion_Date.Text) || !IsDateTextValid(Resubmission_Date.Text))
        {
            lblMsg.Text = "Invalid Date !!";
            return;
        }
        string imgname = "";
        if (FileUpload1.HasFile)
        {
            // The extension is lowercased and trailing spaces and dots are trimmed before it is
            // compared. An extension containing a colon, or one on the blocked list, stops the
            // update before anything is written.
            string upExt = System.IO.Path.GetExtension(FileUpload1.PostedFile.FileName).ToLowerInvariant().TrimEnd(' ', '.');
            if (upExt.IndexOf(':') >= 0 || Array.IndexOf(BlockedExtensions, upExt) >= 0)
            {
                lblMsg.Text = "File type not allowed !!";
                return;
            }
            // The stored name joins Register_Id, Document_Id, Master_Id, "-New-" and the posted
            // extension. The same record therefore reuses one name for a given extension, and a
            // new upload replaces the earlier file.
            imgname = Register_Id.Text + "_" + Document_Id.Text + "_" + FunciotnClassObj.StringToInt (Request.QueryString["Master_Id"].ToString ()) + "-New-" + System.IO.Path.GetExtension(FileUpload1.PostedFile.FileName);
            FileUpload1.SaveAs(Server.MapPath("VWDocumentSec\\" + imgname));
        }
        // A positive id exists only after btnEdit_Click has selected a record.
        if (FunciotnClassObj.StringToInt(lblUniqueId.Text) > 0)
        {
            // With no new file, NewAttachment keeps the path loaded by btnEdit_Click. Otherwise it
            // gets the folder-relative path with a forward slash.
            FunciotnClassObj.ExecuteCommand("UPDATE VW_DocumentationSec SET Exp_Conclusion_Date=" + ConvertMdyWithNull(Exp_Conclusion_Date.Text.Replace("'","''")) + ",Submission_Date=" + ConvertMdyWithNull(Submission_Date.Text.Replace("'", "''")) + ",Conclusion_Date=" 
                + ConvertMdyWithNull(Conclusion_Date.Text.Replace("'", "''")) + ",Resubmission_Date=" + ConvertMdyWithNull(Resubmission_Date.Text.Replace("'", "''")) + ",NewComment='" + Comment.Text.Trim().Replace("'", "''")
                + "',NewAttachment='" + (imgname == "" ? lblfilePath.Text : "VWDocumentSec/" + imgname).Replace("'", "''") + "' WHERE Unique_id=" + FunciotnClassObj.StringToInt(lblUniqueId.Text));
            lblMsg.Text = "Record Update Sucessfully !!";
            // Resets the selection so the next update needs another edit click.
            lblUniqueId.Text = "0";
        }
        else
        {
            lblMsg.Text = "Select any record for Update!!";
        }
        GetData();
        // Exp_Conclusion_Date is not cleared and keeps its text.
        Submission_Date.Text = Conclusion_Date.Text = Resubmission_Date.Text = Comment.Text = "";
    }
}
