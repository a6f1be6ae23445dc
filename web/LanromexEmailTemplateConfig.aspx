<%@ Page Language="C#" Inherits="LanromexEmailTemplateConfig" %>
<html><body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
  <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" />
  <asp:GridView ID="gvEmailTemplateMaster" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvReportRights_RowDataBound" OnRowDeleting="gvReportRights_RowDeleting" OnRowEditing="gvReportRights_RowEditing">
    <Columns>
      <asp:TemplateField HeaderText="Disposition"><ItemTemplate>
        <asp:DropDownList ID="Master_Table_Disposition" runat="server">
          <asp:ListItem>--Select--</asp:ListItem><asp:ListItem>complaint</asp:ListItem><asp:ListItem>enquiry</asp:ListItem>
        </asp:DropDownList>
      </ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Sub Disposition"><ItemTemplate>
        <asp:DropDownList ID="Master_Table_Sub_Disposition" runat="server">
          <asp:ListItem>--Select--</asp:ListItem><asp:ListItem>complaint-crc</asp:ListItem><asp:ListItem>enquiry-crc</asp:ListItem>
        </asp:DropDownList>
      </ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="To"><ItemTemplate>
        <asp:DropDownList ID="Email_To_Type" runat="server">
          <asp:ListItem>--Select--</asp:ListItem><asp:ListItem>Customer</asp:ListItem><asp:ListItem>Dealer</asp:ListItem>
        </asp:DropDownList>
      </ItemTemplate></asp:TemplateField>
      <asp:TemplateField HeaderText="Template"><ItemTemplate>
        <asp:DropDownList ID="EMail_Template_Id" runat="server" />
      </ItemTemplate></asp:TemplateField>
    </Columns>
  </asp:GridView>
  <asp:LinkButton ID="LinkButtonAddLink1" runat="server" Text="Add" OnClick="LinkButtonAddLink1_Click" />
</form></body></html>
