<%@ Page Language="C#" Inherits="ResetAllPrimaryKey" EnableEventValidation="false" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head runat="server"><title>Reset Primary Keys</title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
  <asp:HiddenField ID="HiddenField1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel3" runat="server"><ContentTemplate>
    <div id="confirm" runat="server">
      <asp:TextBox ID="Admin_Password" runat="server" TextMode="Password" />
      <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="Admin_Password" EnableClientScript="false" />
      <asp:Button ID="btnConfirmOk" runat="server" Text="OK" OnClick="btnConfirmOk_Click" />
      <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" CausesValidation="false" />
    </div>
  </ContentTemplate></asp:UpdatePanel>
  <cc1:ModalPopupExtender ID="Modalpopupextender2" runat="server" TargetControlID="HiddenField1" PopupControlID="confirm" />
</form>
</body>
</html>
