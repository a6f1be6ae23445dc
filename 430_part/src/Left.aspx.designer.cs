public partial class Left
{
    protected global::AjaxControlToolkit.AccordionPane AccordionPane1, AccordionPane2, AccordionPane3, AccordionPane4, AccordionPane5, AccordionPane6, AccordionPane7, AccordionPane8;
    protected global::System.Web.UI.WebControls.HyperLink lnkReindex, lnkUpdate, lnkShutDown, lnkBackup, lnkRegistration, lnkArchiveData, lnkRestoreData, lnkDeleteTempObjects, lnkGenerateProcessSQL, lnkGenerateProcessReportSQL, lnkPRIStatus;
    protected global::System.Web.UI.WebControls.DataList dlFavorite, dlMaster, dlMaster1, dlMaster2, dlMaster3, dlMaster4, dlMaster5, dlMaster6, dlMaster7, dlTranscation, dlAttendance, DataList1, DataList2, DataList3, DataList4, DataList5, dlTMS, dlCaseAssignment;
    protected global::System.Web.UI.HtmlControls.HtmlTable table1, table2, table3, table4, table5, table6, table7, table8, table9, table10, table11;
}
