<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="Admin_ProcessRuleMaster" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:DropDownList ID="ddlProcessName" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcessName_SelectedIndexChanged" />
<asp:GridView ID="gvDetails" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvDetails_RowDataBound" OnRowDeleting="gvDetails_RowDeleting">
<Columns>
<asp:TemplateField><ItemTemplate><asp:TextBox ID="Order_no" runat="server" Text='<%# Eval("Order_No") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField><ItemTemplate><asp:DropDownList ID="Field_Name" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField><ItemTemplate><asp:TextBox ID="Field_Value" runat="server" Text='<%# Eval("Field_Value") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField><ItemTemplate><asp:DropDownList ID="Agent_Name" runat="server" /></ItemTemplate></asp:TemplateField>
<asp:CommandField ShowDeleteButton="true" />
</Columns>
</asp:GridView>
<asp:LinkButton ID="LinkButtonAddLink" runat="server" OnClick="LinkButtonAddLink_Click" />
<asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
</asp:Content>
