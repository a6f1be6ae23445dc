<%@ Page Language="C#" Inherits="Admin_TicketStatus" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
  <asp:DropDownList ID="ddlProcess" runat="server" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ddlProcess" Display="None" ErrorMessage="Process required." />
  <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender1" runat="server" TargetControlID="RequiredFieldValidator1" />
  <asp:TextBox ID="Conversation_Date" runat="server" />
  <cc1:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="Conversation_Date" Format="dd/MM/yyyy" />
  <asp:TextBox ID="Conversation_Date_to" runat="server" />
  <cc1:CalendarExtender ID="Start_Date_To_CalendarExtender" runat="server" TargetControlID="Conversation_Date_to" Format="dd/MM/yyyy" />
  <asp:TextBox ID="Ticket_Id" runat="server" />
  <asp:TextBox ID="mailFrom" runat="server" />
  <asp:TextBox ID="mailSubject" runat="server" />
  <asp:DropDownList ID="ddlAlo" runat="server"><asp:ListItem>All</asp:ListItem><asp:ListItem>Allocated</asp:ListItem><asp:ListItem>UnAllocated</asp:ListItem></asp:DropDownList>
  <asp:Button ID="btnSearch0" runat="server" Text="Search" OnClick="btnSearch_Click" />
  <asp:Button ID="btnInbox" runat="server" Text="Inbox" OnClick="btnInbox_Click" />
  <asp:DropDownList ID="ddlList" runat="server"><asp:ListItem>All</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>50</asp:ListItem></asp:DropDownList>
  <asp:Button ID="btnRefresh" runat="server" Text="Refresh" OnClick="btnRefresh_Click" />
  <asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" />
  <asp:Button ID="btnDelete" runat="server" Text="Delete" OnClick="btnDelete_Click" />
  <asp:Label ID="lblMsg" runat="server" />
  <asp:GridView ID="GVEmailInbox" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnRowDataBound="GVEmailInbox_RowDataBound" OnSorting="GVAgent_Sorting" OnPageIndexChanging="GVEmailInbox_PageIndexChanging">
    <Columns>
      <asp:TemplateField>
        <HeaderTemplate><asp:DropDownList ID="Assigned_To_All" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Assigned_To_All_SelectedIndexChanged" /></HeaderTemplate>
        <ItemTemplate><asp:DropDownList ID="Assigned_To" runat="server" /></ItemTemplate>
      </asp:TemplateField>
      <asp:TemplateField>
        <HeaderTemplate><asp:CheckBox ID="Select_All" runat="server" AutoPostBack="true" OnCheckedChanged="Select_All_CheckedChanged" /></HeaderTemplate>
        <ItemTemplate><asp:CheckBox ID="select" runat="server" ToolTip='<%# Eval("Conversation_Id") %>' /></ItemTemplate>
      </asp:TemplateField>
      <asp:BoundField DataField="Ticket_Id" SortExpression="Ticket_Id" />
      <asp:BoundField DataField="From" />
      <asp:BoundField DataField="Subject" />
    </Columns>
  </asp:GridView>
  <asp:HiddenField ID="sqlQuery" runat="server" />
  <asp:Timer ID="Timer1" runat="server" Interval="60000" OnTick="Timer1_Tick" />
</ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>
