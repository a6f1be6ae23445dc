/*
 * On first load only, binds gvData to call log rows for master 118 that have a call status other
 * than Email Lead Assignment.
 */
using System;
using System.Data;

public partial class MaxWelcome : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Postbacks skip both the query and the rebind.
        if (!this.IsPostBack)
        {
            // Srno is numbered in Log_Id order, not in the final sort order, so its values need
            // not run in sequence down the grid.
            dtTemp = FunctionClassObj.GetData("SELECT Row_Number() OVER (ORDER BY Log_Id) AS Srno,t1.Phone_No,Policy_Number,Product_Name,Agent_Name,CONVERT(Varchar,Start_Time,13) Start_Time,CONVERT(Varchar,End_Time,13) End_Time,  CallStatus,Remarks_1  FROM Process_1_Log t1 JOIN Campaign_1_Mapping t2 ON t1.SrNo = t2.SrNo  JOIN Process_1_Master PM ON PM.Master_Id=t1.Master_Id  WHERE CallStatus IS NOT NULL AND CallStatus!='Email Lead Assignment' AND t1.Master_Id=118 order by Start_Time desc ");
            gvData.DataSource = dtTemp;
            gvData.DataBind();
        }
    }
}
