<%@ Page Language="C#" Inherits="Admin_ListLogStatus" %>
<html><body><form runat="server">
  <asp:ScriptManager runat="server" />
  <asp:Timer ID="Timer1" runat="server" OnTick="Timer1_Tick" />
  <asp:ListBox ID="San_FileName" runat="server" SelectionMode="Multiple" />
  <asp:Label ID="lblQuery" runat="server" Visible="false" />
  <asp:GridView ID="gvCampaign" runat="server" />
</form></body></html>
