<%@ Page Language="C#" Inherits="mlogin" EnableEventValidation="false" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
  <asp:Image ID="imgsanccs" runat="server" />
  <div>
    <asp:TextBox ID="txtUserName" runat="server" AutoPostBack="true" OnTextChanged="txtUserName_TextChanged" />
    <asp:Label ID="lblExtention" runat="server" Text="Extension" />
    <asp:DropDownList ID="ddlExtention" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlExtention_SelectedIndexChanged" />
    <asp:CompareValidator ID="CompareValidatorExtension" runat="server" ControlToValidate="ddlExtention" Operator="NotEqual" ValueToCompare="--Select--" Enabled="false" EnableClientScript="false" />
    <asp:Label ID="lblExtentionNo" runat="server" />
    <asp:DropDownList ID="ddlProcess" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcess_SelectedIndexChanged" />
    <asp:Label ID="lblProcessName" runat="server" />
    <asp:ListBox ID="ddlCampaign" runat="server" SelectionMode="Multiple" />
    <asp:Label ID="lblComputerName" runat="server" />
    <asp:ImageButton ID="imgBtnLogin" runat="server" AlternateText="Agent Login" OnClick="imgBtnLogin_Click" />
  </div>
  <div>
    <asp:TextBox ID="AdminUserName" runat="server" />
    <asp:TextBox ID="AdminPassword" runat="server" TextMode="Password" />
    <asp:ImageButton ID="imgBtnLoginAdmin" runat="server" AlternateText="Admin Login" OnClick="imgBtnLoginAdmin_Click" />
  </div>
  <asp:Label ID="DevelopedBy" runat="server" />
  <div id="pnlChangePassword" runat="server">
    <asp:Label ID="lblMessage" runat="server" />
    <asp:TextBox ID="txtOldPassword" runat="server" TextMode="Password" />
    <asp:TextBox ID="txtNewPassword" runat="server" TextMode="Password" />
    <asp:ImageButton ID="imgBtnSave" runat="server" AlternateText="Save" OnClick="imgBtnSave_Click" />
  </div>
  <asp:HiddenField ID="hfChangePassword" runat="server" />
  <cc1:ModalPopupExtender ID="ModalPopupExtender2" runat="server" TargetControlID="hfChangePassword" PopupControlID="pnlChangePassword" />
</form>
</body>
</html>
