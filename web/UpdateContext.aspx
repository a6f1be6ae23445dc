<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="UpdateContext" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Label ID="lblAddRight" runat="server" Visible="false" /><asp:Label ID="lblEditRight" runat="server" Visible="false" /><asp:Label ID="lblDelRight" runat="server" Visible="false" />
<asp:DropDownList ID="Context_Name" runat="server" />
<asp:TextBox ID="txtExtFrom" runat="server" /><asp:TextBox ID="txtExtTo" runat="server" />
<asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
<asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" />
</asp:Content>
