<%@ Page Language="C#" Inherits="zallaLix_Zallalix" %>
<html>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Timer ID="Timer1" runat="server" Interval="1000" OnTick="Timer1_Tick" />
<asp:Label ID="lblPhoneNo" runat="server" />
<asp:Label ID="lblMasterId" runat="server" />
</form>
</body>
</html>
