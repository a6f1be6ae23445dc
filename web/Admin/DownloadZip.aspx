<%@ Page Language="C#" Inherits="Admin_DownloadZip" %>
<html>
<head runat="server"><title>Download Zip</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager" runat="server" EnablePageMethods="true" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<div id="waitdiv" runat="server">Please wait...</div>
<asp:HyperLink ID="zipfile" runat="server" Visible="false" Text="Download" />
<asp:Timer ID="Timer1" runat="server" Interval="5000" OnTick="Timer1_Tick" />
</ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>
