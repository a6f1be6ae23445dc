<%@ Page Language="C#" Inherits="TORRELIAAgentCallingEvladex" %>
<html><body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel" runat="server"><ContentTemplate>
    <asp:Label ID="lblError" runat="server" />
    <asp:GridView ID="grdDetails" runat="server" OnRowCommand="grdDetails_RowCommand">
      <Columns>
        <asp:TemplateField HeaderText="Disposition"><ItemTemplate>
          <asp:DropDownList ID="ddlDisposition" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDisposition_SelectedIndexChanged" />
          <asp:DropDownList ID="ddlSubDisposition" runat="server" />
          <asp:TextBox ID="TxtRemarks" runat="server" />
          <asp:LinkButton ID="btnedit" runat="server" Text="Update" CommandName="UpdateData" CommandArgument='<%# Eval("Code") %>' />
          <asp:LinkButton ID="btnView" runat="server" Text="View" CommandName="View" CommandArgument='<%# Eval("Code") %>' />
          <asp:LinkButton ID="btnDial" runat="server" Text="Dial" CommandName="Dial" CommandArgument='<%# Eval("Code") %>' />
        </ItemTemplate></asp:TemplateField>
      </Columns>
    </asp:GridView>
    <asp:GridView ID="GridView1" runat="server" />
  </ContentTemplate></asp:UpdatePanel>
</form></body></html>
