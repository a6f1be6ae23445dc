<%@ Page Language="C#" Inherits="ANINetwork" %>
<html>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<iframe id="iframe1" runat="server"></iframe>
<asp:UpdatePanel ID="UpdatePanel1" runat="server">
<ContentTemplate>
<asp:Timer ID="Timer1" runat="server" OnTick="Timer1_Tick" />
</ContentTemplate>
</asp:UpdatePanel>
</form>
</body>
</html>
