<%@ Page Language="C#" Inherits="PreviewReportExcel" %>
<html>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Timer ID="Timer1" runat="server" Interval="3000" Enabled="false" OnTick="Timer1_Tick" />
<asp:Label ID="lblMessage" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<div id="waitdiv" runat="server">...</div>
<asp:Label ID="lblmsg" runat="server" Visible="false" />
<asp:HyperLink ID="dwdexl" runat="server" Text="Download" Visible="false" />
</ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>
