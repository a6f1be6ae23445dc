<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="QA_Agent_Master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Label ID="lblCurrentPosition" runat="server" Text="0" Visible="false" />
<asp:Label ID="lblAddRight" runat="server" Visible="false" /><asp:Label ID="lblEditRight" runat="server" Visible="false" /><asp:Label ID="lblDelRight" runat="server" Visible="false" />
<asp:Label ID="hdnqaagentid" runat="server" Visible="false" />
<asp:DropDownList ID="ddlqaAgent" runat="server" />
<asp:GridView ID="Gridview1" runat="server" AutoGenerateColumns="false" OnRowCreated="Gridview1_RowCreated" OnRowDataBound="Gridview1_RowDataBound">
  <Columns>
    <asp:TemplateField><ItemTemplate><asp:LinkButton ID="LinkButton1" runat="server" Text="Remove" OnClick="LinkButton1_Click" /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Agent"><ItemTemplate><asp:DropDownList ID="ddlagent" runat="server" /></ItemTemplate></asp:TemplateField>
  </Columns>
</asp:GridView>
<asp:Button ID="ButtonAdd" runat="server" Text="Add" OnClick="ButtonAdd_Click" />
<asp:Button ID="btnsave" runat="server" Text="Save" OnClick="btnsave_Click" />
<asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" />
<asp:DataGrid ID="gvmasterdata" runat="server" OnItemCommand="gvmasterdata_ItemCommand">
  <Columns><asp:ButtonColumn CommandName="Edit" Text="Edit" /><asp:ButtonColumn CommandName="Delete" Text="Delete" /></Columns>
</asp:DataGrid>
</asp:Content>
