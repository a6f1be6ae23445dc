<%@ Page Language="C#" Inherits="CRMStatus" %>
<html><head runat="server"><title>CRM Status</title></head><body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Timer ID="Timer1" runat="server" OnTick="Timer1_Tick" Interval="5000" />
    <asp:Label ID="lblState" runat="server" /><asp:Label ID="Process_Code" runat="server" />
    <asp:GridView ID="GVState" runat="server" AutoGenerateColumns="false" OnRowDataBound="GVState_RowDataBound">
      <Columns>
        <asp:BoundField DataField="State" HeaderText="State" />
        <asp:BoundField DataField="StateCount" HeaderText="Count" />
        <asp:TemplateField HeaderText="Graph"><ItemTemplate><asp:Label ID="lblGraph" runat="server" Text="." /><asp:Label ID="lblGraphValue" runat="server" /></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="Process_Name" HeaderText="Process" />
      </Columns>
    </asp:GridView>
  </ContentTemplate></asp:UpdatePanel>
</form></body></html>
