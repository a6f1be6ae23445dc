<%@ Page Language="C#" Inherits="duplicateData" %>
<html><head runat="server"><title>Duplicate Data</title></head><body><form id="form1" runat="server">
  <asp:ImageButton ID="printExcel" runat="server" OnClick="printExcel_Click" />
  <asp:ImageButton ID="printWord" runat="server" OnClick="printWord_Click" />
  <asp:GridView ID="GridView1" runat="server" />
</form></body></html>
