<%@ Page Language="C#" Inherits="DeleteTempObjects" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html><body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
  <div id="export" runat="server">
    <asp:Button ID="btnOk" runat="server" Text="Delete" OnClick="btnOk_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
  </div>
  <asp:HiddenField ID="HiddenField1" runat="server" />
  <cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="HiddenField1" PopupControlID="export" />
  <div id="confirm" runat="server">
    <asp:TextBox ID="Admin_Password" runat="server" TextMode="Password" />
    <asp:Button ID="btnConfirmOk" runat="server" Text="OK" OnClick="btnConfirmOk_Click" />
  </div>
  <cc1:ModalPopupExtender ID="Modalpopupextender2" runat="server" TargetControlID="HiddenField1" PopupControlID="confirm" />
</form></body></html>
