<%@ Page Language="C#" Inherits="ExportToExcel" %>
<html><body><form id="form1" runat="server">
<asp:GridView ID="gvExcel" runat="server" />
</form></body></html>
