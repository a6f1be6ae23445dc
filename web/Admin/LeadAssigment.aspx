<%@ Page Language="C#" Inherits="LeadAssigment" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Label ID="lblMessage" runat="server" />
    <asp:Button ID="btnRefresh" runat="server" Text="Refresh" OnClick="btnRefresh_Click" />
    <asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" />
    <asp:HiddenField ID="sqlQuery" runat="server" />
    <asp:GridView ID="GVEmailInbox" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnRowDataBound="GVEmailInbox_RowDataBound" OnSorting="GVAgent_Sorting">
      <Columns>
        <asp:TemplateField>
          <HeaderTemplate><asp:CheckBox ID="Select_All" runat="server" AutoPostBack="true" OnCheckedChanged="Select_All_CheckedChanged" /><asp:DropDownList ID="Assigned_To_All" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Assigned_To_All_SelectedIndexChanged" /></HeaderTemplate>
          <ItemTemplate><asp:CheckBox ID="select" runat="server" /><asp:DropDownList ID="Assigned_To" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="Phone_No" HeaderText="Phone No" SortExpression="Phone_No" />
        <asp:BoundField DataField="Agent_Name" HeaderText="Agent" SortExpression="Agent_Name" />
        <asp:BoundField DataField="Campaign_Name" HeaderText="Campaign" SortExpression="Campaign_Name" />
        <asp:BoundField DataField="CallDate" HeaderText="Call Date" SortExpression="Start_Time" />
      </Columns>
    </asp:GridView>
  </ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>
