<%@ Page Language="C#" Inherits="JalraBex_OldRecording" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:Button ID="Refresh" runat="server" Text="Refresh" OnClick="Refresh_Click" />
<asp:ListView ID="ListView1" runat="server">
  <LayoutTemplate><ul><li runat="server" id="itemPlaceholder" /></ul></LayoutTemplate>
  <ItemTemplate><li><%# Eval("rec_file") %></li></ItemTemplate>
</asp:ListView>
</form>
</body>
</html>
