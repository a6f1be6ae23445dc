/*
 * Holds per-page state for a partial page class: data tables, a sort clause, a hangup cause code
 * and a small result type pairing a string array with a message.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Xml.Serialization;
using Newtonsoft.Json;

public partial class CallTransfer : MyDataPage
{    

    private garterix garterixObj = new garterix();
    private DataTable dtProcessMaster_Act = new DataTable();
    public DataTable dtSubDDLDetails = new DataTable();
    public DataTable dtMailDetail = new DataTable();
    /// <summary>
    /// Sorts by attempt count, then SrNo; the padding spaces keep it from running into text it is
    /// joined with.
    /// </summary>
    private string orderBy = " ORDER BY No_Of_Attempts,SrNo ";
    

    private string sHangupCauseCode = "";




    public class getCls
    {
        public string[] data { get; set; }
        public string message { get; set; }
    }
}
