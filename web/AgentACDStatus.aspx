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
        <asp:BoundField DataField="Process_Name" HeaderText="Process" />
        <asp:BoundField DataField="ACDName" HeaderText="ACD" />
        <asp:BoundField DataField="Agents" HeaderText="Agents" />
        <asp:BoundField DataField="Idle" HeaderText="Idle" />
        <asp:BoundField DataField="Break" HeaderText="Break" />
        <asp:BoundField DataField="Ringing" HeaderText="Ringing" />
        <asp:BoundField DataField="OnCall" HeaderText="On Call" />
        <asp:BoundField DataField="Busy" HeaderText="Busy" />
        <asp:BoundField DataField="Queue" HeaderText="Queue" />
        <asp:BoundField DataField="Queue_Time" HeaderText="Queue Time" />
      </Columns>
    </asp:GridView>
  </ContentTemplate></asp:UpdatePanel>
</form></body></html>
