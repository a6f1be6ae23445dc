<%@ Page Language="C#" Inherits="intermidate" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html><body><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:HiddenField ID="HiddenField1" runat="server" />
  <asp:Label ID="lblRedirectPageURL" runat="server" Text="AgentConsole.aspx" />
  <asp:UpdatePanel ID="UpdatePanel3" runat="server"><ContentTemplate>
    <div id="selectCampaign" runat="server">
      <asp:ImageButton ID="ImageButton12" runat="server" />
      <asp:Label ID="Label52" runat="server" />
      <asp:DropDownList ID="ddlCampaign" runat="server" />
      <asp:Button ID="btnConfirmOk" runat="server" Text="OK" OnClick="btnConfirmOk_Click" />
      <asp:Button ID="btnConfirmCancel" runat="server" Text="Cancel" OnClick="btnConfirmCancel_Click" />
    </div>
  </ContentTemplate></asp:UpdatePanel>
  <cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="HiddenField1" PopupControlID="selectCampaign" />
</form></body></html>
