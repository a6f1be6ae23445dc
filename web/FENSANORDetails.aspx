<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="FENSANORDetails" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
  <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" />
  <asp:TextBox ID="SFTPhost" runat="server" /><asp:TextBox ID="SFTPport" runat="server" />
  <asp:TextBox ID="SFTPuserName" runat="server" /><asp:TextBox ID="SFTPPassword" runat="server" />
  <asp:TextBox ID="SFTPdestinationpath" runat="server" /><asp:TextBox ID="ExcelPwd" runat="server" />
  <asp:TextBox ID="CloseEmail" runat="server" /><asp:TextBox ID="FromEmail" runat="server" />
  <asp:TextBox ID="SMTP_server" runat="server" /><asp:TextBox ID="EmailUserName" runat="server" />
  <asp:TextBox ID="EmailPassword" runat="server" /><asp:TextBox ID="SMTP_Port" runat="server" />
  <asp:TextBox ID="Success_Mail" runat="server" /><asp:CheckBox ID="SMTP_isSSL" runat="server" />
  <asp:Label ID="lblAddRight" runat="server" /><asp:Label ID="lblEditRight" runat="server" /><asp:Label ID="lblDelRight" runat="server" />
</asp:Content>
