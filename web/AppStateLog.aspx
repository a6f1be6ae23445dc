<%@ Page Language="C#" Inherits="AppStateLog" %>
<html><body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Label ID="Error" runat="server" />
    <asp:GridView ID="GRDvw1" runat="server" OnRowCommand="GRDvw1_RowCommand">
      <Columns><asp:TemplateField><ItemTemplate><asp:Button ID="btnCall" runat="server" Text="Call" CommandName="Call" CommandArgument='<%# Eval("Master_id") %>' /></ItemTemplate></asp:TemplateField></Columns>
    </asp:GridView>
    <asp:GridView ID="GRDvw2" runat="server" OnRowCommand="GRDvw2_RowCommand">
      <Columns><asp:TemplateField><ItemTemplate><asp:Button ID="btnCall" runat="server" Text="Call" CommandName="Call" CommandArgument='<%# Eval("Master_id") %>' /></ItemTemplate></asp:TemplateField></Columns>
    </asp:GridView>
    <asp:Timer ID="Timer1" runat="server" OnTick="Timer1_Tick" />
  </ContentTemplate></asp:UpdatePanel>
</form></body></html>
