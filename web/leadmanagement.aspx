<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="leadmanagement" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Label ID="lblAddRight" runat="server" Visible="false" /><asp:Label ID="lblEditRight" runat="server" Visible="false" /><asp:Label ID="lblDelRight" runat="server" Visible="false" />
<asp:DropDownList ID="Process_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Process_Name_SelectedIndexChanged" />
<asp:DropDownList ID="sCampaign_Name" runat="server" />
<asp:ImageButton ID="imgBtnSearch" runat="server" OnClick="imgBtnSearch_Click" />
<asp:GridView ID="gvAgent" runat="server">
<Columns>
<asp:TemplateField HeaderText="No Of Lead"><ItemTemplate><asp:TextBox ID="No_Of_Lead" runat="server" Text='<%# Eval("No_of_Lead") %>' ToolTip='<%# Eval("Agent_Name") %>' /></ItemTemplate></asp:TemplateField>
</Columns>
</asp:GridView>
<asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
<asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" />
</asp:Content>
