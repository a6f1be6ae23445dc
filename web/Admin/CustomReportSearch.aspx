<%@ Page Language="C#" Inherits="Admin_CustomReportSearch" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:Label ID="lblAddRight" runat="server" Visible="false" />
  <asp:Label ID="lblEditRight" runat="server" Visible="false" />
  <asp:Label ID="lblDelRight" runat="server" Visible="false" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:DropDownList ID="Custom_Report" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Custom_Report_SelectedIndexChanged" />
    <asp:RadioButtonList ID="ReportTo" runat="server">
      <asp:ListItem Selected="True">Screen</asp:ListItem>
      <asp:ListItem>Excel</asp:ListItem>
    </asp:RadioButtonList>
    <asp:PlaceHolder ID="PlaceHolder_DashBoard" runat="server" />
    <asp:Button ID="btnSearch" runat="server" Text="Search" ValidationGroup="s" OnClick="btnSearch_Click" />
  </ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>
