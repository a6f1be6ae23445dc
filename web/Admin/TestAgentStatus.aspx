<%@ Page Language="C#" Inherits="Admin_TestAgentStatus" %>
<html>
<head id="Head1" runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Timer ID="Timer1" runat="server" Interval="5000" OnTick="Timer1_Tick" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:HiddenField ID="sqlQuery" runat="server" />
<asp:GridView ID="GVAgent" runat="server" AllowSorting="true" OnRowDataBound="GVAgent_RowDataBound" OnSorting="GVAgent_Sorting">
<Columns>
<asp:TemplateField><ItemTemplate><asp:Label ID="Label1" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField><ItemTemplate><asp:Label ID="lblXlite" runat="server" /></ItemTemplate></asp:TemplateField>
</Columns>
</asp:GridView>
</ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>
