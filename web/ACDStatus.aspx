<%@ Page Language="C#" Inherits="ACDStatus" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Timer ID="Timer1" runat="server" Interval="5000" OnTick="Timer1_Tick" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:Label ID="lblMessage" runat="server" />
<asp:HiddenField ID="sqlQuery" runat="server" />
<asp:HiddenField ID="sqlQuery1" runat="server" />
<asp:HiddenField ID="sqlQuery2" runat="server" />
<asp:GridView ID="GVACD_Status" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnRowDataBound="GVACD_Status_RowDataBound" OnSorting="GVACD_Status_Sorting">
<Columns>
<asp:BoundField DataField="ACDCode" HeaderText="ACDCode" />
<asp:BoundField DataField="ACDName" HeaderText="ACDName" />
<asp:BoundField DataField="Agents" HeaderText="Agents" />
<asp:BoundField DataField="Idle" HeaderText="Idle" />
<asp:BoundField DataField="Break" HeaderText="Break" />
<asp:BoundField DataField="ringing" HeaderText="ringing" />
<asp:BoundField DataField="OnCall" HeaderText="OnCall" />
<asp:BoundField DataField="busy" HeaderText="busy" />
<asp:BoundField DataField="Wrapup" HeaderText="Wrapup" />
<asp:BoundField DataField="queue" HeaderText="queue" />
<asp:BoundField DataField="queue_time" HeaderText="queue_time" />
</Columns>
</asp:GridView>
<asp:GridView ID="gvcallana" runat="server" />
<asp:GridView ID="gvTrunckStatus" runat="server" />
</ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>
