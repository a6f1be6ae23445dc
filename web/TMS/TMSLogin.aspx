<%@ Page Language="C#" Inherits="TMS_TMSLogin" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head id="Head1" runat="server"><title></title>
  <link id="Link1" runat="server" /><link id="Link2" runat="server" />
</head>
<body>
<form id="form2" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:Image ID="Company_Logo" runat="server" />
  <div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
  <cc1:TabContainer ID="TabContainer1" runat="server"><cc1:TabPanel ID="TabPanel2" runat="server"><ContentTemplate>
    <asp:TextBox ID="TMSUserName" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldAdminUserName" runat="server" ControlToValidate="TMSUserName" />
    <asp:TextBox ID="TMSPassword" runat="server" TextMode="Password" />
    <asp:RequiredFieldValidator ID="RequiredFieldAdminPassword" runat="server" ControlToValidate="TMSPassword" />
    <asp:Label ID="lblMessage1" runat="server" />
    <asp:Button ID="AdminLogin" runat="server" Text="Login" OnClick="AdminLogin_Click" />
    <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender3" runat="server" TargetControlID="RequiredFieldAdminUserName" />
    <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender4" runat="server" TargetControlID="RequiredFieldAdminPassword" />
  </ContentTemplate></cc1:TabPanel></cc1:TabContainer>
  </ContentTemplate></asp:UpdatePanel>
  <asp:HyperLink ID="HyperLink1" runat="server" />
</form>
</body>
</html>
