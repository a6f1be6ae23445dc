<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="QA_Admin_Setup_Master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Label ID="lblCurrentPosition" runat="server" Text="0" Visible="false" />
<asp:Label ID="lblAddRight" runat="server" Visible="false" />
<asp:Label ID="lblEditRight" runat="server" Visible="false" />
<asp:Label ID="lblDelRight" runat="server" Visible="false" />
<asp:ListBox ID="ddlrectype" runat="server" SelectionMode="Multiple" />
<asp:ListBox ID="ddlDisposition" runat="server" SelectionMode="Multiple" />
<asp:ListBox ID="ddlreporttype" runat="server" SelectionMode="Multiple" />
<asp:CheckBox ID="chkintldash" runat="server" />
<asp:CheckBox ID="chkintl" runat="server" />
<asp:CheckBox ID="chkrptweekwise" runat="server" />
<asp:CheckBox ID="chkuploadrecording" runat="server" />
<asp:CheckBox ID="chkisshowlogic" runat="server" />
<asp:CheckBox ID="chkHidePhone" runat="server" />
<asp:CheckBox ID="chkWrongDisp" runat="server" />
<asp:RadioButton ID="rbyes" runat="server" GroupName="rating" />
<asp:RadioButton ID="rbsel" runat="server" GroupName="rating" />
<asp:Button ID="btnsave" runat="server" Text="Save" OnClick="btnsave_Click" />
</asp:Content>
