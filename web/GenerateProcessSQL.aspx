<%@ Page Language="C#" Inherits="GenerateProcessSQL" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:Label ID="Label53" runat="server" Text="Process" />
<asp:ListBox ID="lstProcess_Master" runat="server" SelectionMode="Multiple" />
<asp:Button ID="btnSubmit" runat="server" Text="Generate" OnClick="btnSubmit_Click" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click1" />
<asp:HiddenField ID="HiddenField1" runat="server" />
<cc1:ModalPopupExtender ID="Modalpopupextender2" runat="server" TargetControlID="HiddenField1" PopupControlID="confirm" />
</ContentTemplate></asp:UpdatePanel>
<div id="confirm" runat="server">
<asp:UpdatePanel ID="UpdatePanel3" runat="server"><ContentTemplate>
<asp:ImageButton ID="ImageButton12" runat="server" AlternateText="Close" />
<asp:Label ID="Label22" runat="server" Text="Confirm" />
<asp:Label ID="Label52" runat="server" Text="Admin Password" />
<asp:TextBox ID="Admin_Password" runat="server" TextMode="Password" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="Admin_Password" Text="*" />
<asp:Button ID="btnConfirmOk" runat="server" Text="OK" OnClick="btnConfirmOk_Click" />
<asp:Button ID="btnConfirmCancel" runat="server" Text="Cancel" CausesValidation="false" />
</ContentTemplate></asp:UpdatePanel>
</div>
</form>
</body>
</html>
