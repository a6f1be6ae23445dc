<%@ Page Language="C#" Inherits="SuperviorMonitor" %>
<html><head runat="server"><title>Agent Status</title></head><body><form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
  <asp:Timer ID="Timer1" runat="server" Interval="5000" OnTick="Timer1_Tick" />
  <asp:Label ID="lblCampaign_Id" runat="server" Visible="false" /><asp:HiddenField ID="sqlQuery" runat="server" />
  <asp:ListBox ID="LoggedIn_Agents" runat="server" SelectionMode="Multiple" /><asp:ListBox ID="Available_Campaign" runat="server" SelectionMode="Multiple" />
  <asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" /><asp:Button ID="btnRemove" runat="server" Text="Remove" OnClick="btnRemove_Click" />
  <asp:Button ID="btnLogoutAll" runat="server" Text="Logout All" OnClick="btnLogoutAll_Click" /><asp:Button ID="btnOK" runat="server" Text="OK" OnClick="btnOK_Click" />
  <asp:GridView ID="GVAgent" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnRowDataBound="GVAgent_RowDataBound" OnRowCreated="GVAgent_RowCreated" OnSorting="GVAgent_Sorting">
    <Columns>
      <asp:BoundField DataField="Process_Name" />
      <asp:TemplateField><ItemTemplate><asp:Label ID="Label1" runat="server" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Agent" SortExpression="AgentName"><ItemTemplate><asp:Label ID="lblXlite" runat="server" Text="&#9679;" /><asp:Label ID="Label2" runat="server" Text='<%# Eval("AgentName") %>' /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Ext" SortExpression="Extention_No"><ItemTemplate><asp:Label ID="Label3" runat="server" Text='<%# Eval("ExtNo") %>' /></ItemTemplate></asp:TemplateField>
      <asp:BoundField DataField="Emp_Code" HeaderText="Emp_Code" SortExpression="Emp_Code" /><asp:BoundField DataField="TL_Name" HeaderText="TL_Name" SortExpression="TL_Name" /><asp:BoundField DataField="Campaign" HeaderText="Campaign" SortExpression="Campaign" /><asp:BoundField DataField="DialMode" HeaderText="DialMode" SortExpression="DialMode" /><asp:BoundField DataField="CallerId" HeaderText="CallerId" SortExpression="CallerId" /><asp:BoundField DataField="CalledNo" HeaderText="CalledNo" SortExpression="CalledNo" /><asp:BoundField DataField="State" HeaderText="State" SortExpression="State" /><asp:BoundField DataField="PBXState" HeaderText="PBXState" SortExpression="PBXState" /><asp:BoundField DataField="Duration" HeaderText="Duration" SortExpression="Duration" />
      <asp:TemplateField HeaderText="Manual"><ItemTemplate><asp:Label ID="lblManualOn" runat="server" Text='<%# Eval("Manual_On") %>' /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField><ItemTemplate><asp:Button ID="btnLogout" runat="server" Text="Logout" OnClick="btnLogout_Click" /></ItemTemplate></asp:TemplateField>
    </Columns>
  </asp:GridView>
</ContentTemplate></asp:UpdatePanel>
</form></body></html>
