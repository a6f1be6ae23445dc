<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="SoldaTo_ApiFieldMappign" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:DropDownList ID="ddlProcess" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcess_SelectedIndexChanged" />
  <asp:GridView ID="gvApiMappign" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvApiMappign_RowDataBound">
    <Columns>
      <asp:TemplateField HeaderText="API Field"><ItemTemplate><asp:Label ID="lblAPIField" runat="server" Text='<%# Eval("API_Field") %>' /></ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Process Field"><ItemTemplate><asp:DropDownList ID="ddlProcessFields" runat="server" /></ItemTemplate></asp:TemplateField>
    </Columns>
  </asp:GridView>
  <asp:ImageButton ID="btnsave" runat="server" OnClick="btnsave_Click" />
</asp:Content>
