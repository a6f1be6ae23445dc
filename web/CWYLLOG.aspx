<%@ Page Language="C#" Inherits="CWYLLOG" %>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Label ID="Error" runat="server" />
    <asp:Timer ID="Timer1" runat="server" OnTick="Timer1_Tick" />
    <asp:GridView ID="GRDvw1" runat="server" OnRowCommand="GRDvw1_RowCommand">
      <Columns><asp:ButtonField ButtonType="Button" CommandName="Call" Text="Call" /></Columns>
    </asp:GridView>
    <asp:GridView ID="GRDvw2" runat="server" OnRowCommand="GRDvw2_RowCommand">
      <Columns><asp:ButtonField ButtonType="Button" CommandName="Call" Text="Call" /></Columns>
    </asp:GridView>
  </ContentTemplate></asp:UpdatePanel>
</form>
