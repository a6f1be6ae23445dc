<%@ Page Language="C#" Inherits="AgentACDStatus" %>
<html><head runat="server"></head><body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Timer ID="Timer1" runat="server" Interval="10000" OnTick="Timer1_Tick" />
    <asp:Label ID="lblMessage" runat="server" />
    <asp:HiddenField ID="sqlQuery" runat="server" />
    <asp:HiddenField ID="sqlQuery1" runat="server" />
    <asp:GridView ID="GVACD_Status" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnRowDataBound="GVACD_Status_RowDataBound" OnSorting="GVACD_Status_Sorting">
      <Columns>
        <asp:BoundField DataField="Process_Name" SortExpression="Process_Name" HeaderText="Process" />
        <asp:BoundField DataField="ACDName" SortExpression="ACDName" HeaderText="ACD" />
        <asp:BoundField DataField="Agents" SortExpression="Agents" HeaderText="Agents" />
        <asp:BoundField DataField="Idle" SortExpression="Idle" HeaderText="Idle" />
        <asp:BoundField DataField="Break" SortExpression="Break" HeaderText="Break" />
        <asp:BoundField DataField="Ringing" SortExpression="Ringing" HeaderText="Ringing" />
        <asp:BoundField DataField="OnCall" SortExpression="OnCall" HeaderText="On Call" />
        <asp:BoundField DataField="Busy" SortExpression="Busy" HeaderText="Busy" />
        <asp:BoundField DataField="Queue" SortExpression="Queue" HeaderText="Queue" />
        <asp:BoundField DataField="Queue_Time" SortExpression="Queue_Time" HeaderText="Queue Time" />
      </Columns>
    </asp:GridView>
  </ContentTemplate></asp:UpdatePanel>
</form></body></html>
