<%@ Page Language="C#" Inherits="Admin_AgentStatusProcessWise" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html><body><form runat="server">
  <asp:ScriptManager runat="server" />
  <asp:Timer ID="Timer1" runat="server" OnTick="Timer1_Tick" Interval="5000" />
  <input type="hidden" id="ipExtn" runat="server" /><input type="hidden" id="sqlQuery" runat="server" />
  <input type="hidden" id="agentname" runat="server" /><input type="hidden" id="btnPausetext" runat="server" />
  <asp:Button ID="btnPauseAll" runat="server" OnClick="btnPauseAll_Click" />
  <asp:Button ID="btnLogoutAll" runat="server" OnClick="btnLogoutAll_Click" />
  <asp:Button ID="btnHiddenLogout" runat="server" OnClick="btnLogout_Click" />
  <asp:Button ID="btnHiddenPause" runat="server" OnClick="btnPause_Click" />
  <asp:Panel ID="pnlOk" runat="server"><asp:Button ID="btnOK" runat="server" OnClick="btnOK_Click" /></asp:Panel>
  <cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="btnPauseAll" PopupControlID="pnlOk" />
  <asp:CheckBoxList ID="GridViewColumns" runat="server">
    <asp:ListItem Selected="True">Process</asp:ListItem><asp:ListItem Selected="True">No</asp:ListItem><asp:ListItem Selected="True">Agent</asp:ListItem><asp:ListItem Selected="True">Ext</asp:ListItem>
    <asp:ListItem Selected="True">State</asp:ListItem><asp:ListItem Selected="True">CRM State</asp:ListItem><asp:ListItem Selected="True">State Time</asp:ListItem><asp:ListItem Selected="True">Campaign</asp:ListItem>
    <asp:ListItem Selected="True">Phone</asp:ListItem><asp:ListItem Selected="True">Break Threshold</asp:ListItem><asp:ListItem Selected="True">Idle Threshold</asp:ListItem><asp:ListItem Selected="True">Incoming Threshold</asp:ListItem>
    <asp:ListItem Selected="True">Outgoing Threshold</asp:ListItem><asp:ListItem Selected="True">Wrapup Threshold</asp:ListItem><asp:ListItem Selected="True">DND</asp:ListItem>
    <asp:ListItem Selected="True">Manual</asp:ListItem><asp:ListItem Selected="True">Manual On</asp:ListItem><asp:ListItem Selected="True">Pause</asp:ListItem><asp:ListItem>Logout</asp:ListItem>
  </asp:CheckBoxList>
  <asp:GridView ID="GVAgent" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnRowDataBound="GVAgent_RowDataBound" OnRowCreated="GVAgent_RowCreated" OnSorting="GVAgent_Sorting">
    <Columns>
      <asp:BoundField DataField="Process_Name" HeaderText="Process" />
      <asp:TemplateField HeaderText="No"><ItemTemplate><asp:Label ID="Label1" runat="server" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Agent" SortExpression="Agent_Name"><ItemTemplate><asp:Label ID="Label2" runat="server" Text='<%# Eval("AgentName") %>' /><asp:Label ID="lblXlite" runat="server" Text="&#9679;" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Ext" SortExpression="Extention_No"><ItemTemplate><asp:Label ID="Label3" runat="server" Text='<%# Eval("ExtNo") %>' /></ItemTemplate></asp:TemplateField>
      <asp:BoundField DataField="State" HeaderText="State" SortExpression="State" />
      <asp:BoundField DataField="CRM_State" HeaderText="CRM State" SortExpression="CRM_State" />
      <asp:BoundField DataField="State_Time" HeaderText="State Time" />
      <asp:BoundField DataField="Campaign_Name" HeaderText="Campaign" />
      <asp:BoundField DataField="Phone_No" HeaderText="Phone" />
      <asp:BoundField DataField="Break_Threshold_Reached" HeaderText="Break Threshold" />
      <asp:BoundField DataField="Idle_Threshold_Reached" HeaderText="Idle Threshold" />
      <asp:BoundField DataField="Incoming_Threshold_Reached" HeaderText="Incoming Threshold" />
      <asp:BoundField DataField="Outgoing_Threshold_Reached" HeaderText="Outgoing Threshold" />
      <asp:BoundField DataField="Wrapup_Threshold_Reached" HeaderText="Wrapup Threshold" />
      <asp:TemplateField HeaderText="DND"><ItemTemplate><asp:Label ID="lblDND" runat="server" Text="&#9679;" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Manual"><ItemTemplate><asp:Label ID="lblManualOn" runat="server" Text='<%# Eval("Manual_On") %>' /></ItemTemplate></asp:TemplateField>
      <asp:BoundField DataField="Manual_On" HeaderText="Manual On" />
      <asp:TemplateField HeaderText="Pause"><ItemTemplate><asp:Button ID="btnPause" runat="server" Text='<%# Eval("Pause") %>' OnClick="btnPause_Click" /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Logout"><ItemTemplate><asp:Button ID="btnLogout" runat="server" Text="Logout" ToolTip="Logout" OnClick="btnLogout_Click" /></ItemTemplate></asp:TemplateField>
    </Columns>
  </asp:GridView>
</form></body></html>
