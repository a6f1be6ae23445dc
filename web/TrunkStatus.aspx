<%@ Page Language="C#" Inherits="TrunkStatus" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Timer ID="Timer1" runat="server" Interval="5000" OnTick="Timer1_Tick" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:Label ID="lblMessage" runat="server" />
<asp:Label ID="lblQuery" runat="server" Visible="false" />
<asp:GridView ID="GVTrunk_Status" runat="server" OnRowDataBound="GVTrunk_Status_RowDataBound" />
</ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>
