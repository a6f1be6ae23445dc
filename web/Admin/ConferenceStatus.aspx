<%@ Page Language="C#" Inherits="ConferenceStatus" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:Timer ID="Timer1" runat="server" Interval="5000" OnTick="Timer1_Tick" />
  <asp:HiddenField ID="sqlQuery" runat="server" />
  <asp:GridView ID="GVAgent" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnRowDataBound="GVAgent_RowDataBound" OnSorting="GVAgent_Sorting">
    <Columns>
      <asp:BoundField DataField="ROOM_NO" HeaderText="Room" />
      <asp:BoundField DataField="POSITION" HeaderText="Position" SortExpression="POSITION" />
      <asp:BoundField DataField="CALLER_ID" HeaderText="Caller Id" SortExpression="CALLER_ID" />
      <asp:BoundField DataField="CHANNEL" HeaderText="Channel" SortExpression="CHANNEL" />
      <asp:BoundField DataField="Duration" HeaderText="Duration" SortExpression="Duration" />
    </Columns>
  </asp:GridView>
</form>
</body>
</html>
