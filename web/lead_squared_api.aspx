<%@ Page Language="C#" Inherits="lead_squared_api" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel" runat="server"><ContentTemplate>
  <asp:Timer ID="Timer1" runat="server" Interval="1000" OnTick="Timer1_Tick" />
  <asp:Button ID="btnTime" runat="server" />
  <asp:Button ID="btnIdle" runat="server" Text="Save" OnClick="btnIdle_Click" />
</ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>
