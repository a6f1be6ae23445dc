<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="SyroTroTemplateConfig" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
  <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" />
  <asp:GridView ID="gvSMSTemplateMaster" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvReportRights_RowDataBound">
    <Columns>
      <asp:TemplateField HeaderText="Disposition"><ItemTemplate>
        <asp:DropDownList ID="Master_Table_Disposition" runat="server">
          <asp:ListItem>--Select--</asp:ListItem>
          <asp:ListItem>enquiry</asp:ListItem>
          <asp:ListItem>complaint</asp:ListItem>
        </asp:DropDownList>
      </ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Sub Disposition"><ItemTemplate>
        <asp:DropDownList ID="Master_Table_Sub_Disposition" runat="server">
          <asp:ListItem>--Select--</asp:ListItem>
          <asp:ListItem>enquiry-general</asp:ListItem>
          <asp:ListItem>complaint-service</asp:ListItem>
        </asp:DropDownList>
      </ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="To"><ItemTemplate>
        <asp:DropDownList ID="SMS_To_Type" runat="server">
          <asp:ListItem>--Select--</asp:ListItem>
          <asp:ListItem>Customer</asp:ListItem>
          <asp:ListItem>Dealer</asp:ListItem>
        </asp:DropDownList>
      </ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Template"><ItemTemplate>
        <asp:DropDownList ID="SMS_Template_Id" runat="server" />
      </ItemTemplate></asp:TemplateField>
    </Columns>
  </asp:GridView>
  <asp:LinkButton ID="LinkButtonAddLink1" runat="server" Text="Add" OnClick="LinkButtonAddLink1_Click" />
</asp:Content>
