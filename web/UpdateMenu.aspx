<%@ Page Language="C#" Inherits="UpdateMenu" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head runat="server"><title>Update Menu</title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate><asp:HyperLink ID="HyperLink1" runat="server" /></ContentTemplate></asp:UpdatePanel>
  <asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel1"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
  <asp:HiddenField ID="HiddenField1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel3" runat="server"><ContentTemplate>
    <div id="confirm" runat="server">
      <asp:ImageButton ID="ImageButton12" runat="server" />
      <asp:Label ID="Label22" runat="server" Text="Admin Password" /> <asp:Label ID="Label52" runat="server" />
      <asp:TextBox ID="Admin_Password" runat="server" TextMode="Password" />
      <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="Admin_Password" EnableClientScript="false" />
      <asp:Button ID="btnConfirmOk" runat="server" Text="OK" OnClick="btnConfirmOk_Click" />
      <asp:Button ID="btnConfirmCancel" runat="server" Text="Cancel" />
    </div>
  </ContentTemplate></asp:UpdatePanel>
  <cc1:ModalPopupExtender ID="Modalpopupextender2" runat="server" TargetControlID="HiddenField1" PopupControlID="confirm" />
</form>
</body>
</html>
