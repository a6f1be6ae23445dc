<%@ Page Language="C#" Inherits="Admin_Dashboard" %>
<html><body><form runat="server">
  <asp:ScriptManager runat="server" />
  <asp:Timer ID="Timer1" runat="server" OnTick="Timer1_Tick" Enabled="false" />
  <asp:Label ID="lblDashboardHeading" runat="server" /><asp:Label ID="lblQueryTxt" runat="server" Visible="false" />
  <asp:TextBox ID="Process_Id" runat="server" Visible="false" /><asp:CheckBox ID="IsEditable" runat="server" Visible="false" />
  <asp:ImageButton ID="pauseButton" runat="server" OnClick="pauseButton_Click" Visible="false" />
  <asp:ImageButton ID="refreshButton" runat="server" OnClick="refreshButton_Click" Visible="false" />
  <asp:DataGrid ID="dgvDashboard" runat="server" OnEditCommand="dgvDashboard_EditCommand">
    <Columns><asp:EditCommandColumn EditText="Edit" /></Columns>
  </asp:DataGrid>
</form></body></html>
