<%@ Page Language="C#" Inherits="ACDStatus" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Timer ID="Timer1" runat="server" Interval="5000" OnTick="Timer1_Tick" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:Label ID="lblMessage" runat="server" />
<asp:HiddenField ID="sqlQuery" runat="server" />
<asp:HiddenField ID="sqlQuery1" runat="server" />
<asp:HiddenField ID="sqlQuery2" runat="server" />
<asp:GridView ID="GVACD_Status" runat="server" AllowSorting="true" OnRowDataBound="GVACD_Status_RowDataBound" OnSorting="GVACD_Status_Sorting" />
<asp:GridView ID="gvcallana" runat="server" />
<asp:GridView ID="gvTrunckStatus" runat="server" />
</ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>
