/*
 * Records a care-button press sent as a GET request from a device identified by IMEI, and answers
 * with plain text. Page_Load checks the query values, maps the IMEI to a tractor serial number
 * through CareButtonMapping, and then looks up the customer, dealer and manager details for that
 * tractor. It upserts a file row and then writes a process row and a campaign mapping row that tie
 * the press to campaign 1. Table names end in UserType, so every write goes to the File_125,
 * Process_125 and Campaign_125 tables. Each query is built as text, and values pass through
 * SqlText first.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


public partial class CareButton_API : MyDataPage
{
    /// <summary>
    /// Gets the Profile property.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            // The cast throws InvalidCastException if the context profile is of any other type.
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }

    /// <summary>
    /// Gets the ApplicationInstance property.
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            // The cast throws InvalidCastException if the running application instance is not the
            // global_asax type.
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }

    /// <summary>
    /// Escapes a value for use inside a quoted SQL string literal.
    /// </summary>
    private static string SqlText(object value)
    {
        // A null value becomes an empty string. Otherwise each single quote is doubled, so it's
        // becomes it''s, which SQL Server reads back as one quote inside a '...' literal.
        return value == null ? "" : value.ToString().Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // The work runs only on the first request, not on postbacks.
        if (!IsPostBack)
        {
            try
            {
                // FileID is replaced by the file upsert below. CampaignID and UserType are placed
                // into SQL without quotes, so they must stay numeric text.
                string FileID = "1";
                string CampaignID = "1";
                string UserType = "125";

                // The checks run in order. The first missing or empty value writes its own message
                // and returns, so only one message is ever sent.
                if (Request.QueryString["imei"] == null || Request.QueryString["imei"].ToString() == "")
                {
                    Response.Write("IMEI NO Required !!!"); return;
                }
                if (Request.QueryString["dt"] == null || Request.QueryString["dt"].ToString() == "")
                {
                    Response.Write("Push button date Required !!"); return;

                }
                if (Request.QueryString["lat"] == null || Request.QueryString["lat"].ToString() == "")
                {
                    Response.Write("Latitude required!!"); return;
                }
                if (Request.QueryString["lng"] == null || Request.QueryString["lng"].ToString() == "")
                {
                    Response.Write("Longitude required!!"); return;
                }
                if (Request.QueryString["hr"] == null || Request.QueryString["hr"].ToString() == "")
                {
                    Response.Write("Tractor running Hour  required!!"); return;
                }
                // CustNo falls back to GSM_NO when it is null. Later code reads only row 0, so if
                // several mappings share an IMEI, the first row returned is the one used.
                DataTable DtTemp1 = FunctionClassObj.GetData("SELECT GSM_NO,IMEI_NO,Tractorsr_no,CASE WHEN CustNo is null THEN GSM_NO ELSE CustNo END CustNo,DealerNo FROM CareButtonMapping WHERE IMEI_NO='" + SqlText(Request.QueryString["imei"].ToString()) + "'");
                // With no mapping row, the request ends with the invalid-IMEI message and nothing
                // is written.
                if (DtTemp1.Rows.Count > 0)
                {
                    // The delivery date is formatted with style 121 (yyyy-mm-dd hh:mi:ss.mmm).
                    // Only rows with VH_DelStatus 5 and VH_TrnCode 'Del' count. Whether this
                    // returns rows decides which branch below runs.
                    dtTemp = FunctionClassObj.GetData("SELECT PM.PM_MobileNo,UPPER(PM.PM_Name)CustomerName,PM.PM_Address,VH.VH_SerialNo,MM.MM_ModelName TractorModel,CONVERT(VARCHAR,VH.VH_TrnDate,121) DeliveryDate,VM.STATENAME,VM.DISTRICT,VM.TEHSILNAME,vm.VILLAGE, DD.FirmName,DD.DealerCode,RBMNAME,RBMNO,TBMNAME,TBMNO, WSMNAME,WSMNO,RSMNAME,RSMNO,TSMNAME,TSMNO FROM MELNORIO.PELTETO.dbo.Edr_ProspectMst PM JOIN  MELNORIO.PELTETO.dbo.Edr_EnquiryDetail ED on pm.PM_PKProspectID=ED.ED_FKProspectID JOIN MELNORIO.PELTETO.dbo.Adm_MstDealer DD on DD.PKDealerID =ED.ED_FKDealerID JOIN MELNORIO.PELTETO.dbo.Edr_VehicleHistory VH ON Vh.VH_FKProspectID=PM.PM_PKProspectID JOIN MELNORIO.PELTETO.dbo.Edr_ProductionDetail PD ON PD.PD_SerialNo=vh.VH_SerialNo JOIN MELNORIO.PELTETO.dbo.Adm_mstModelVariants MV ON PD.PD_FKModelID=MV.MV_PKvariantID JOIN  MELNORIO.PELTETO.dbo.VIEW_ADM_VILLAGEMASTER VM ON VM.VILLAGEID=PM.PM_FKVillageID JOIN MELNORIO.PELTETO.dbo.ADM_MstMktModel MM ON MM.MM_PKModelID=MV.MV_FKMktModelID JOIN Escorts_Dealer_Details DM ON DM.DealerCode=DD.DealerCode  Where VH_DelStatus=5 and VH_TrnCode='Del'  AND VH.VH_SerialNo='" + SqlText(DtTemp1.Rows[0]["Tractorsr_no"].ToString()) + "' ");
                    string SAN_FileName = "PUSH_Button.ei";
                    string Dtable;
                    // If a file row named PUSH_Button.ei exists, its Updated_On is refreshed,
                    // Mark_for_Deletion is cleared and its File_Id is returned. Otherwise a row is
                    // inserted and Scope_Identity is returned. Either way a single id comes back,
                    // so every press reuses the same file row.
                    string sqlStat = " IF((SELECT Count(File_Id) FROM File_" + UserType + "_Master WHERE File_Name = '" + SAN_FileName + "') > 0)"
                                    + " BEGIN "
                                    + "	 UPDATE File_" + UserType + "_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + SAN_FileName + "'  "
                                    + "	 SELECT File_Id FROM File_" + UserType + "_Master WHERE File_Name = '" + SAN_FileName + "' "
                                    + "  END "
                                    + "  ELSE  "
                                    + "	 BEGIN "
                                    + "   INSERT INTO File_" + UserType + "_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + SAN_FileName + "',GETDATE(),1,0) "
                                    + "	 SELECT Scope_Identity() "
                                    + "   END";
                    FileID = FunctionClassObj.ExecuteScalarString(sqlStat);
                    // When full details were found, a complete process row is written. Otherwise a
                    // minimal row keyed by the mapped GSM number is found or created.
                    if (dtTemp.Rows.Count > 0)
                    {
                        // The trailing SELECT SCOPE_IDENTITY returns the new process row id, which
                        // becomes Customer_Id in the mapping. This branch does not look for an
                        // earlier row first, so each press adds a new process row. dt is stored as
                        // given in Push_Date.
                        sqlStat = "INSERT INTO Process_" + UserType + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC,Customer_Name,Address,Tractor_Sr_No,Tractor_Model,Date_of_Delivery,State,District,Tehsil,Village,Dealership_Name,Dealership_Code,RBM_Name,RBM_Number,ABM_Name,ABM_Number,WSM_Name,WSM_Number,RSM_NAME,RSM_Number,TSM_Name,TSM_Number,IMEI,latitude,Longitude,Running_Hours,Push_Date,GSM_no ) "
                                + " VALUES(GETDATE(),'Push Button','" + SqlText(dtTemp.Rows[0]["PM_MobileNo"].ToString()) + "',0,'" + SqlText(dtTemp.Rows[0]["CustomerName"].ToString()) + "','" + SqlText(dtTemp.Rows[0]["PM_Address"].ToString()) + "','" + SqlText(dtTemp.Rows[0]["VH_SerialNo"].ToString()) + "','" + SqlText(dtTemp.Rows[0]["TractorModel"].ToString()) + "','" + SqlText(dtTemp.Rows[0]["DeliveryDate"].ToString()) + "','" + SqlText(dtTemp.Rows[0]["STATENAME"].ToString()) + "','" + SqlText(dtTemp.Rows[0]["DISTRICT"].ToString()) + "','" + SqlText(dtTemp.Rows[0]["TEHSILNAME"].ToString()) + "','" + SqlText(dtTemp.Rows[0]["VILLAGE"].ToString()) + "','" + SqlText(dtTemp.Rows[0]["FirmName"].ToString()) + "','" + SqlText(dtTemp.Rows[0]["DealerCode"].ToString()) + "','" + SqlText(dtTemp.Rows[0]["RBMNAME"].ToString()) + "','" + SqlText(dtTemp.Rows[0]["RBMNO"].ToString()) + "','" + SqlText(dtTemp.Rows[0]["TBMNAME"].ToString()) + "','" + SqlText(dtTemp.Rows[0]["TBMNO"].ToString()) + "','" + SqlText(dtTemp.Rows[0]["WSMNAME"].ToString()) + "','" + SqlText(dtTemp.Rows[0]["WSMNO"].ToString()) + "','" + SqlText(dtTemp.Rows[0]["RSMNAME"].ToString()) + "','" + SqlText(dtTemp.Rows[0]["RSMNO"].ToString()) + "','" + SqlText(dtTemp.Rows[0]["TSMNAME"].ToString()) + "','" + SqlText(dtTemp.Rows[0]["TSMNO"].ToString()) + "','" + SqlText(Request.QueryString["imei"].ToString()) + "','" + SqlText(Request.QueryString["lat"].ToString()) + "','" + SqlText(Request.QueryString["lng"].ToString()) + "','" + SqlText(Request.QueryString["hr"].ToString()) + "','" + SqlText(Request.QueryString["dt"].ToString()) + "','" + SqlText(DtTemp1.Rows[0]["GSM_NO"].ToString()) + "'); SELECT SCOPE_IDENTITY() ";
                        Dtable = FunctionClassObj.ExecuteScalarString(sqlStat);


                        // Dtable and FileID go in without quotes as numeric ids. The callback
                        // number is the customer mobile from the lookup.
                        sqlStat = " INSERT INTO Campaign_" + UserType + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type) " +
                                    " Values(" + CampaignID + "," + Dtable + ",0,0,0,0," + FileID + ",'" + SqlText(dtTemp.Rows[0]["PM_MobileNo"].ToString()) + "',GETDATE(),'Push Button')";
                        FunctionClassObj.ExecuteScalarString(sqlStat);
                    }
                    else
                    {
                        string ID = "";
                        // This looks for an earlier process row whose Phone_No equals the mapped
                        // GSM number. The empty-string check below treats an empty result as no
                        // match.
                        ID = FunctionClassObj.ExecuteScalarString("SELECT MASTER_ID FROM Process_" + UserType + "_Master WHERE PHONE_NO='" + SqlText(DtTemp1.Rows[0]["GSM_NO"].ToString()) + "'");
                        if (ID == "")
                        {
                            // This inserts a minimal row that carries the device readings and puts
                            // DealerNo in Dealer_Phone. Its new id, from SCOPE_IDENTITY, is then
                            // used as the customer id.
                            ID = FunctionClassObj.ExecuteScalarString("INSERT INTO Process_" + UserType + "_Master(Phone_No,Running_Hours,IMEI,Push_Date,SAN_InsertDate,SAN_FileName,Dealer_Phone,Longitude,latitude,GSM_no) values('" + SqlText(DtTemp1.Rows[0]["GSM_NO"]) + "','" + SqlText(Request.QueryString["hr"].ToString()) + "', '" + SqlText(Request.QueryString["imei"].ToString()) + "', '" + SqlText(Request.QueryString["dt"].ToString()) + "',GETDATE(),'Push Button','" + SqlText(DtTemp1.Rows[0]["DealerNo"]) + "','" + SqlText(Request.QueryString["lng"].ToString()) + "','" + SqlText(Request.QueryString["lat"].ToString()) + "','" + SqlText(DtTemp1.Rows[0]["GSM_NO"]) + "'); SELECT SCOPE_IDENTITY();");

                        }
                        // If a mapping already exists for this customer, campaign and file, it is
                        // reset: Dialed goes back to 0, Call_Again_Time is set to now,
                        // Call_Again_Type becomes 'Test Push Button', and Do_Not_Call,
                        // Call_Connected and Unique_Id are cleared. Otherwise a new mapping is
                        // inserted with type 'Push Button'. Repeated presses for the same GSM
                        // number therefore reuse one process row and one mapping.
                        FunctionClassObj.ExecuteScalarString(" IF NOT EXISTS(SELECT Customer_Id FROM Campaign_" + UserType + "_Mapping WHERE Customer_Id = " + ID + " AND Campaign_Id = " + CampaignID + " AND File_Id = " + FileID + ") "
                                    + " INSERT INTO Campaign_" + UserType + "_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo,Call_Again_Time,Call_Again_Type) " +
                                    " Values(" + CampaignID + "," + ID + ",0,0,0,0," + FileID + ",'" + SqlText(DtTemp1.Rows[0]["GSM_NO"].ToString()) + "',GETDATE(),'Push Button') ELSE "
                                    + " UPDATE Campaign_" + UserType + "_Mapping SET Dialed = 0,Call_Again_Time =GETDATE(),Do_Not_Call = NULL,Call_Again_Type='Test Push Button' ,Call_Connected = NULL, Unique_Id = NULL WHERE Campaign_Id =" + CampaignID + " AND Customer_Id = " + ID + " AND File_Id = " + FileID + "");
                    }
                    // SUCCESS is written after either branch finishes without an exception.
                    Response.Write("SUCCESS");
                }
                else
                {
                    Response.Write("invalid IMEI NO !!!");
                }
            }
            catch (Exception ex)
            {
                // Any exception from the lookups or writes has its message sent as the response
                // body in place of SUCCESS.
                Response.Write(ex.Message);
            }
        }

    }
}
