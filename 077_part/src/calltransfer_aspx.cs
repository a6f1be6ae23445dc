using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

public partial class CallTransfer : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// An empty TableType loads both tables, "Master" or "Log" loads only that one. Each table is
    /// read from the database only when ViewState lacks it, so later postbacks reuse the first
    /// result instead of re-reading settings.
    /// </summary>

    #region CSS Settings...

    /// <summary>
    /// Picks the Bootstrap column span from the larger of two estimates, 14 label characters per
    /// column and 75 width units per column, capped at 12. Example: a width of 200 and a label of
    /// 30 characters give 3 and 3, so the result is col-md-3.
    /// </summary>


    #endregion
}
