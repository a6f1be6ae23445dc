<%@ Page Language="C#" Inherits="AgentStatus" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:Timer ID="Timer1" runat="server" Interval="5000" Enabled="false" OnTick="Timer1_Tick" />
  <asp:Panel ID="Panel1" runat="server"><asp:Button ID="btnOK" runat="server" Text="OK" OnClick="btnOK_Click" /></asp:Panel>
  <cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="btnOK" PopupControlID="Panel1" />
  <asp:HiddenField ID="sqlQuery" runat="server" />
  <asp:CheckBoxList ID="GridViewColumns" runat="server" RepeatDirection="Horizontal">
    <asp:ListItem>Process</asp:ListItem><asp:ListItem Selected="True">Sr</asp:ListItem><asp:ListItem Selected="True">Agent</asp:ListItem>
    <asp:ListItem Selected="True">Ext</asp:ListItem><asp:ListItem Selected="True">TL</asp:ListItem><asp:ListItem Selected="True">Campaign</asp:ListItem>
    <asp:ListItem Selected="True">Dial Mode</asp:ListItem><asp:ListItem Selected="True">Caller Id</asp:ListItem><asp:ListItem Selected="True">Called No</asp:ListItem>
    <asp:ListItem Selected="True">State</asp:ListItem><asp:ListItem Selected="True">PBX State</asp:ListItem><asp:ListItem Selected="True">Break</asp:ListItem>
    <asp:ListItem Selected="True">Duration</asp:ListItem><asp:ListItem Selected="True">Login Hrs</asp:ListItem><asp:ListItem Selected="True">Login Time</asp:ListItem>
    <asp:ListItem Selected="True">Manual</asp:ListItem><asp:ListItem Selected="True">Logout</asp:ListItem><asp:ListItem Selected="True">Pause</asp:ListItem>
  </asp:CheckBoxList>
  <asp:Button ID="btnLogoutAll" runat="server" Text="Logout All" OnClick="btnLogoutAll_Click" />
  <asp:Button ID="btnPauseAll" runat="server" Text="Pause All" OnClick="btnPauseAll_Click" />
  <asp:GridView ID="GVAgent" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnRowDataBound="GVAgent_RowDataBound" OnRowCreated="GVAgent_RowCreated" OnSorting="GVAgent_Sorting">
    <Columns>
      <asp:BoundField DataField="Process_Name" />
      <asp:TemplateField HeaderText="Sr"><ItemTemplate><asp:Label ID="Label1" runat="server" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Agent" SortExpression="Agent_Name"><ItemTemplate><asp:Label ID="lblXlite" runat="server" Text="&#9679;" /><asp:Label ID="Label2" runat="server" Text='<%# Eval("AgentName") %>' /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Ext" SortExpression="Extention_No"><ItemTemplate><asp:Label ID="Label3" runat="server" Text='<%# Eval("ExtNo") %>' /></ItemTemplate></asp:TemplateField>
      <asp:BoundField DataField="TL_Name" HeaderText="TL" />
      <asp:BoundField DataField="Campaign" HeaderText="Campaign" SortExpression="Campaign_Name" />
      <asp:BoundField DataField="DialMode" HeaderText="Dial Mode" />
      <asp:BoundField DataField="CallerId" HeaderText="Caller Id" />
      <asp:BoundField DataField="CalledNo" HeaderText="Called No" />
      <asp:BoundField DataField="State" HeaderText="State" />
      <asp:BoundField DataField="PBXState" HeaderText="PBX State" />
      <asp:BoundField DataField="Break_Name" HeaderText="Break" />
      <asp:BoundField DataField="Duration" HeaderText="Duration" />
      <asp:BoundField DataField="LoginHrs" HeaderText="Login Hrs" />
      <asp:BoundField DataField="LogInTime" HeaderText="Login Time" />
      <asp:TemplateField HeaderText="Manual"><ItemTemplate><asp:Label ID="lblManualOn" runat="server" Text='<%# Eval("Manual_On") %>' /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Logout"><ItemTemplate><asp:Button ID="btnLogout" runat="server" Text="Logout" OnClick="btnLogout_Click" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Pause"><ItemTemplate><asp:Button ID="btnPause" runat="server" Text='<%# Eval("Pause_Ext") %>' OnClick="btnPause_Click" /></ItemTemplate></asp:TemplateField>
    </Columns>
  </asp:GridView>
</form>
</body>
</html>
