<%@ Page Language="C#" Inherits="CampaignReport" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:Label ID="lblAddRight" runat="server" Visible="false" /><asp:Label ID="lblEditRight" runat="server" Visible="false" /><asp:Label ID="lblDelRight" runat="server" Visible="false" />
<asp:DropDownList ID="Process_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcessName_SelectedIndexChanged" />
<asp:ListBox ID="Campaign_Name" runat="server" SelectionMode="Multiple" AutoPostBack="true" OnSelectedIndexChanged="Campaign_Name_SelectedIndexChanged" />
<asp:DropDownList ID="Branch_Name" runat="server" />
<asp:ListBox ID="File_Name" runat="server" SelectionMode="Multiple" />
<asp:ListBox ID="Disposition" runat="server" SelectionMode="Multiple" AutoPostBack="true" OnSelectedIndexChanged="Disposition_SelectedIndexChanged" />
<asp:ListBox ID="SubDisposition" runat="server" SelectionMode="Multiple" />
<asp:DropDownList ID="ddlAgentName" runat="server" />
<asp:TextBox ID="From_Date" runat="server" /><asp:DropDownList ID="ddlFromhh" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>23</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList><asp:DropDownList ID="ddlfrommm" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>23</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
<asp:TextBox ID="To_Date" runat="server" /><asp:DropDownList ID="ddltohh" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>23</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList><asp:DropDownList ID="ddlTomm" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>23</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
<asp:TextBox ID="Churn_Count_From" runat="server" /><asp:TextBox ID="Churn_Count_To" runat="server" />
<asp:CheckBox ID="chkSystemDispose" runat="server" /><asp:CheckBox ID="chkAgentDisposed" runat="server" /><asp:CheckBox ID="chkNotDialed" runat="server" /><asp:CheckBox ID="chkCallBack" runat="server" />
<asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" /><asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
<asp:Label ID="lblReportname" runat="server" />
<asp:Label ID="lblSystemDisposed" runat="server" /><asp:Label ID="lblMessageSystemDisposed" runat="server" />
<asp:GridView ID="gvSystemDisposed" runat="server"><Columns><asp:TemplateField><HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" /></HeaderTemplate><ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" ToolTip='<%# Eval("HangupCause_Code") %>' /></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<asp:Button ID="btnCallAgainSystemDisposed" runat="server" Text="Call Again" OnClick="btnCallAgain_Click" />
<asp:Label ID="lblAgentDisposed0" runat="server" /><asp:Label ID="lblMessageAgentDisposed" runat="server" />
<asp:GridView ID="gvAgentDisposed" runat="server"><Columns><asp:TemplateField><HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged1" /></HeaderTemplate><ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" /></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<asp:Button ID="btnCallAgainAgentDisposed" runat="server" Text="Call Again" OnClick="btnCallAGingAGentDisposed_Click" />
<asp:Label ID="lblNotDialed" runat="server" /><asp:Label ID="lblMessageNotDialed" runat="server" />
<asp:GridView ID="gvtNotDialed" runat="server"><Columns><asp:TemplateField><HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged2" /></HeaderTemplate><ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" ToolTip='<%# Eval("HangupCause_Code") %>' /></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<asp:Button ID="btnCallAgainNotDialed" runat="server" Text="Call Again" OnClick="btnCallAgainNotDialed_Click" /><asp:Button ID="btnDoNotCallNotDialed" runat="server" Text="Do Not Call" OnClick="btnDoNotCall_Click" />
<asp:Label ID="lblCallBack" runat="server" /><asp:Label ID="lblMessageCallBack" runat="server" />
<asp:GridView ID="gvCallBack" runat="server"><Columns><asp:TemplateField><HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged3" /></HeaderTemplate><ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" ToolTip='<%# Eval("HangupCause_Code") %>' /></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<asp:Button ID="btnClearCallBack" runat="server" Text="Clear" OnClick="btnClearCallBack_Click" />
<asp:DropDownList ID="ddlAssignAgentName" runat="server" /><asp:Button ID="btnAssignLead" runat="server" Text="Assign" OnClick="btnAssignLead_Click" />
<asp:TextBox ID="txtFileName" runat="server" /><asp:DropDownList ID="ddlExportTo" runat="server"><asp:ListItem Value=".xls" Text="Excel" /><asp:ListItem Value=".doc" Text="Word" /></asp:DropDownList>
<asp:Button ID="btnExport" runat="server" Text="Export" OnClick="btnExport_Click" /><asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
</form>
</body>
</html>
