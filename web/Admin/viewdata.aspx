<%@ Page Language="C#" Inherits="Admin_viewdata" EnableEventValidation="false" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:Button ID="btnExport" runat="server" Text="Export" OnClick="btnExport_Click" />
<asp:GridView ID="gvReport" runat="server" />
</form>
</body>
</html>
