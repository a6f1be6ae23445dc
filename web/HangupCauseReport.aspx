<%@ Page Language="C#" Inherits="HangupCauseReport" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head runat="server"><title>Hangup Cause Report</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Label ID="lblMessage" runat="server" /><asp:HyperLink ID="lnkExportData" runat="server" Text="Export" />
<asp:Label ID="lblSystemDisposed" runat="server" /><asp:Label ID="lblMessageSystemDisposed" runat="server" />
<asp:GridView ID="gvSystemDisposed" runat="server"><Columns><asp:TemplateField><HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged" /></HeaderTemplate><ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" ToolTip='<%# Eval("HangupCause_Code") %>' /></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<asp:Button ID="btnCallAgainSystemDisposed" runat="server" Text="Call Again" OnClick="btnCallAgain_Click" />
<asp:Label ID="lblAgentDisposed" runat="server" /><asp:Label ID="lblMessageAgentDisposed" runat="server" />
<asp:GridView ID="gvAgentDisposed" runat="server"><Columns><asp:TemplateField><HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged1" /></HeaderTemplate><ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" /></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<asp:Button ID="btnCallAgainAgentDisposed" runat="server" Text="Call Again" OnClick="btnCallAGingAGentDisposed_Click" />
<asp:Label ID="lblNotDialed" runat="server" /><asp:Label ID="lblMessageNotDialed" runat="server" />
<asp:GridView ID="gvtNotDialed" runat="server"><Columns><asp:TemplateField><HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged2" /></HeaderTemplate><ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" ToolTip='<%# Eval("HangupCause_Code") %>' /></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<asp:Button ID="btnCallAgainNotDialed" runat="server" Text="Call Again" OnClick="btnCallAgainNotDialed_Click" /><asp:Button ID="btnDoNotCallNotDialed" runat="server" Text="Do Not Call" OnClick="btnDoNotCall_Click" />
<asp:Label ID="lblCallBack" runat="server" /><asp:Label ID="lblMessageCallBack" runat="server" />
<asp:GridView ID="gvCallBack" runat="server"><Columns><asp:TemplateField><HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectAll_CheckedChanged3" /></HeaderTemplate><ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" ToolTip='<%# Eval("HangupCause_Code") %>' /></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<asp:Button ID="btnClearCallBack" runat="server" Text="Clear" OnClick="btnClearCallBack_Click" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:Label ID="Label1" runat="server" /><asp:Label ID="Label2" runat="server" Text="Export To" />
<asp:DropDownList ID="ddlExportTo" runat="server"><asp:ListItem Value=".xls" Text="Excel" /><asp:ListItem Value=".doc" Text="Word" /><asp:ListItem Value=".csv" Text="CSV" /><asp:ListItem Value=".pdf" Text="PDF" /></asp:DropDownList>
<asp:Label ID="Label3" runat="server" Text="File Name" /><asp:TextBox ID="txtFileName" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtFileName" ValidationGroup="Export" />
<asp:Button ID="btnExport" runat="server" Text="Export" OnClick="btnExport_Click" ValidationGroup="Export" /><asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
<div id="export" runat="server"></div>
</ContentTemplate><Triggers><asp:PostBackTrigger ControlID="btnExport" /></Triggers></asp:UpdatePanel>
<cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="lnkExportData" PopupControlID="export" />
<asp:UpdateProgress ID="UpdateProgress1" runat="server"><ProgressTemplate>Loading...</ProgressTemplate></asp:UpdateProgress>
</form>
</body>
</html>
