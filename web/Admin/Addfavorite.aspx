<%@ Page Language="C#" Inherits="Admin_Addfavorite" MasterPageFile="~/Administrator/MasterPage.master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
    <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" CausesValidation="false" />
  </ContentTemplate></asp:UpdatePanel>
  <asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
    <asp:GridView ID="gvDetails" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvDetails_RowDataBound" OnRowDeleting="gvDetails_RowDeleting" OnRowEditing="gvDetails_RowEditing">
      <Columns>
        <asp:TemplateField HeaderText="Sr No"><ItemTemplate>
          <asp:TextBox ID="Order_No" runat="server" ReadOnly="true" Text='<%# Eval("Order_No") %>' />
        </ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="Form"><ItemTemplate>
          <asp:DropDownList ID="Form_ID" runat="server" />
        </ItemTemplate></asp:TemplateField>
        <asp:TemplateField><ItemTemplate>
          <asp:LinkButton ID="lnkUp" runat="server" Text="UP" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkUpDownMaster_Click" />
          <asp:LinkButton ID="lnkDown" runat="server" Text="DOWN" CommandArgument='<%# Eval("Order_No") %>' OnClick="lnkUpDownMaster_Click" />
        </ItemTemplate></asp:TemplateField>
        <asp:TemplateField><ItemTemplate>
          <asp:LinkButton ID="lnkInsert" runat="server" Text="Insert" CommandName="Edit" />
          <asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="Delete" />
        </ItemTemplate></asp:TemplateField>
      </Columns>
    </asp:GridView>
    <asp:LinkButton ID="LinkButtonAddLink" runat="server" Text="Add" OnClick="LinkButtonAddLink_Click" />
  </ContentTemplate></asp:UpdatePanel>
  <asp:Label ID="lblCurrentPosition" runat="server" Visible="false" /><asp:Label ID="lblRowId" runat="server" Visible="false" /><asp:Label ID="lblMode" runat="server" Visible="false" />
  <asp:Label ID="lblAddRight" runat="server" Visible="false" /><asp:Label ID="lblEditRight" runat="server" Visible="false" /><asp:Label ID="lblDelRight" runat="server" Visible="false" />
</asp:Content>
