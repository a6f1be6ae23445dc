<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="Admin_UpdateProcess" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Label ID="lblAddRight" runat="server" /><asp:Label ID="lblEditRight" runat="server" /><asp:Label ID="lblDelRight" runat="server" />
<asp:DropDownList ID="ddlProcess" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcess_SelectedIndexChanged" />
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false">
<Columns>
<asp:TemplateField><ItemTemplate><asp:Label ID="Field_Name" runat="server" Text='<%# Eval("Field_Name") %>' /></ItemTemplate></asp:TemplateField>
<asp:TemplateField><ItemTemplate><asp:DropDownList ID="Calling_Order_By_New" runat="server" SelectedValue='<%# Eval("Calling_Order_By_New") %>'><asp:ListItem Value="" /><asp:ListItem Value="Asc" /><asp:ListItem Value="Desc" /></asp:DropDownList></ItemTemplate></asp:TemplateField>
</Columns>
</asp:GridView>
<asp:TextBox ID="Calling_Order_By" runat="server" />
<asp:CheckBox ID="Allow_Set_DNC" runat="server" />
<asp:ImageButton ID="btnSave" runat="server" OnClick="btnSave_Click" />
</asp:Content>
