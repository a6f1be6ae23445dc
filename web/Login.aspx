<%@ Page Language="C#" Inherits="Login" EnableEventValidation="false" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
  <asp:Image ID="imgsanccs" runat="server" />
  <div id="Div1" runat="server" visible="false"></div>
  <div id="Div2" runat="server" visible="false"></div>
  <iframe id="tmsiframe" runat="server"></iframe>
  <div>
    <asp:TextBox ID="txtUserName" runat="server" AutoPostBack="true" OnTextChanged="txtUserName_TextChanged" />
    <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
    <div id="liExention" runat="server">
      <asp:Label ID="lblExtention" runat="server" Text="Extension" />
      <asp:DropDownList ID="ddlExtention" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlExtention_SelectedIndexChanged" />
      <asp:CompareValidator ID="CompareValidatorExtension" runat="server" ControlToValidate="ddlExtention" Operator="NotEqual" ValueToCompare="--Select--" Enabled="false" EnableClientScript="false" />
      <asp:Label ID="lblExtentionNo" runat="server" />
    </div>
    <div id="liProcess" runat="server">
      <asp:DropDownList ID="ddlProcess" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcess_SelectedIndexChanged" />
      <asp:Label ID="lblProcessName" runat="server" />
    </div>
    <div id="liCampaign" runat="server">
      <asp:ListBox ID="ddlCampaign" runat="server" SelectionMode="Multiple" />
    </div>
    <asp:Label ID="lblComputerName" runat="server" />
    <asp:ImageButton ID="imgBtnLogin" runat="server" AlternateText="Agent Login" OnClick="imgBtnLogin_Click" />
  </div>
  <div>
    <asp:TextBox ID="AdminUserName" runat="server" />
    <asp:TextBox ID="AdminPassword" runat="server" TextMode="Password" />
    <asp:ImageButton ID="imgBtnLoginAdmin" runat="server" AlternateText="Admin Login" OnClick="imgBtnLoginAdmin_Click" />
  </div>
  <asp:CheckBox ID="Authenticate_with_active_directory" runat="server" Visible="false" />
  <asp:CheckBox ID="Enable_Encryption" runat="server" Visible="false" />
  <asp:CheckBox ID="Enable_Otp_Admin_Login" runat="server" Visible="false" />
  <asp:CheckBox ID="Enable_Otp_Agent_Login" runat="server" Visible="false" />
  <asp:HiddenField ID="Otp_Attempt_Count" runat="server" />
  <asp:HiddenField ID="admin_multi_login" runat="server" />
  <asp:HiddenField ID="user_multi_login" runat="server" />
  <asp:Label ID="DevelopedBy" runat="server" />
  <div id="pnlChangePassword" runat="server">
    <asp:Label ID="lblMessage" runat="server" />
    <asp:TextBox ID="txtOldPassword" runat="server" TextMode="Password" />
    <asp:TextBox ID="txtNewPassword" runat="server" TextMode="Password" />
    <asp:ImageButton ID="imgBtnSave" runat="server" AlternateText="Save" OnClick="imgBtnSave_Click" />
  </div>
  <cc1:ModalPopupExtender ID="ModalPopupExtender2" runat="server" TargetControlID="Otp_Attempt_Count" PopupControlID="pnlChangePassword" />
  <div id="pnlOTP" runat="server">
    <asp:Label ID="lblOTPMessage" runat="server" />
    <asp:TextBox ID="txtOTP" runat="server" />
    <asp:Button ID="btnOTPSubmit" runat="server" Text="Submit" OnClick="btnOTPSubmit_Click1" />
    <asp:Button ID="btnResendOTP" runat="server" Text="Resend" OnClick="btnResendOTP_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
  </div>
  <cc1:ModalPopupExtender ID="ModalPopupExtenderOTP" runat="server" TargetControlID="Otp_Attempt_Count" PopupControlID="pnlOTP" />
</form>
</body>
</html>
