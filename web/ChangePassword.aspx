<%@ Page Language="C#" Inherits="ChangePasword" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head runat="server"><title>Change Password</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:TextBox ID="txtOldPassword" runat="server" TextMode="Password" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtOldPassword" ErrorMessage="Required" /><cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender3" runat="server" TargetControlID="RequiredFieldValidator1" />
<asp:TextBox ID="txtNewPassword" runat="server" TextMode="Password" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtNewPassword" ErrorMessage="Required" /><cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender5" runat="server" TargetControlID="RequiredFieldValidator2" />
<cc1:PasswordStrength ID="PasswordStrength3" runat="server" TargetControlID="txtNewPassword" />
<asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txtNewPassword" ErrorMessage="Invalid" /><cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender" runat="server" TargetControlID="RegularExpressionValidator1" />
<asp:CompareValidator ID="CompareValidator2" runat="server" ControlToValidate="txtNewPassword" Operator="DataTypeCheck" Type="String" ErrorMessage="Invalid" /><cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtenderss" runat="server" TargetControlID="CompareValidator2" />
<asp:TextBox ID="txtConfirmPassword" runat="server" TextMode="Password" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtConfirmPassword" ErrorMessage="Required" /><cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender6" runat="server" TargetControlID="RequiredFieldValidator3" />
<asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="txtConfirmPassword" ControlToCompare="txtNewPassword" ErrorMessage="Does not match" /><cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender7" runat="server" TargetControlID="CompareValidator1" />
<asp:Label ID="lblMessage" runat="server" /><asp:Label ID="Label1" runat="server" />
<asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" /><asp:ImageButton ID="ImgCancel" runat="server" OnClick="ImgCancel_Click" CausesValidation="false" />
<asp:Button ID="Button1" runat="server" Text=" " OnClick="Button1_Click" CausesValidation="false" />
</ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>
