<%@ Page Language="C#" Inherits="TicketStatus" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
  <asp:Timer ID="Timer1" runat="server" Interval="60000" OnTick="Timer1_Tick" />
  <asp:HiddenField ID="sqlQuery" runat="server" />
  <asp:Button ID="btnRefresh" runat="server" Text="Refresh" OnClick="btnRefresh_Click" />
  <asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" />
  <asp:Button ID="btnDelete" runat="server" Text="Delete" OnClick="btnDelete_Click" />
  <asp:Label ID="lblMsg" runat="server" />
  <asp:GridView ID="GVEmailInbox" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnRowDataBound="GVEmailInbox_RowDataBound" OnSorting="GVAgent_Sorting">
    <Columns>
      <asp:TemplateField>
        <HeaderTemplate><asp:DropDownList ID="Assigned_To_All" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Assigned_To_All_SelectedIndexChanged" /></HeaderTemplate>
        <ItemTemplate><asp:DropDownList ID="Assigned_To" runat="server" /></ItemTemplate>
      </asp:TemplateField>
      <asp:TemplateField>
        <HeaderTemplate><asp:CheckBox ID="Select_All" runat="server" AutoPostBack="true" OnCheckedChanged="Select_All_CheckedChanged" /></HeaderTemplate>
        <ItemTemplate><asp:CheckBox ID="select" runat="server" ToolTip='<%# Eval("Ticket_Id") %>' /></ItemTemplate>
      </asp:TemplateField>
      <asp:BoundField DataField="Ticket_Id" HeaderText="Ticket Id" SortExpression="Ticket_Id" />
      <asp:BoundField DataField="Process_Name" HeaderText="Process" SortExpression="Process_Name" />
      <asp:BoundField DataField="From" HeaderText="From" />
      <asp:BoundField DataField="Subject" HeaderText="Subject" />
      <asp:BoundField DataField="Received_On" HeaderText="Received On" />
    </Columns>
  </asp:GridView>
</ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>
