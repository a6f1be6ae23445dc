<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="DrabetixSMSTemplateConfig" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
    <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
      <asp:GridView ID="gvEmailTemplateMaster" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvReportRights_RowDataBound" OnRowDeleting="gvReportRights_RowDeleting" OnRowEditing="gvReportRights_RowEditing">
        <Columns>
          <asp:TemplateField HeaderText="Main Type"><ItemTemplate>
            <asp:DropDownList ID="Main_Type" runat="server">
              <asp:ListItem>--Select--</asp:ListItem>
              <asp:ListItem>Lead</asp:ListItem>
              <asp:ListItem>Complaint</asp:ListItem>
            </asp:DropDownList>
          </ItemTemplate></asp:TemplateField>
          <asp:TemplateField HeaderText="To"><ItemTemplate>
            <asp:DropDownList ID="Email_To_Type" runat="server">
              <asp:ListItem>--Select--</asp:ListItem>
              <asp:ListItem>Customer</asp:ListItem>
              <asp:ListItem>Dealer</asp:ListItem>
            </asp:DropDownList>
          </ItemTemplate></asp:TemplateField>
          <asp:TemplateField HeaderText="Template"><ItemTemplate>
            <asp:DropDownList ID="EMail_Template_Id" runat="server" />
          </ItemTemplate></asp:TemplateField>
        </Columns>
      </asp:GridView>
      <asp:LinkButton ID="LinkButtonAddLink1" runat="server" Text="Add" OnClick="LinkButtonAddLink1_Click" />
    </ContentTemplate></asp:UpdatePanel>
  </ContentTemplate></asp:UpdatePanel>
</asp:Content>
