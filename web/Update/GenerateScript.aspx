<%@ Page Language="C#" Inherits="Update_GenerateScript" %>
<html><body><form id="form1" runat="server">
  <asp:CheckBox ID="CheckBox1" runat="server" Text="File Master" />
  <asp:CheckBox ID="CheckBox2" runat="server" Text="Campaign Mapping File Id" />
  <asp:CheckBox ID="CheckBox3" runat="server" Text="SrNo columns" />
  <asp:CheckBox ID="CheckBox4" runat="server" Text="Log SrNo" />
  <asp:CheckBox ID="CheckBox5" runat="server" Text="Last Log Id" />
  <asp:Button ID="Button1" runat="server" Text="Generate" OnClick="Button1_Click" />
</form></body></html>
