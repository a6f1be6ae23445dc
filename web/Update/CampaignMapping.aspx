<%@ Page Language="C#" Inherits="Update_CampaignMapping" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html><head id="Head1" runat="server"><title></title></head><body><form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:Timer ID="Timer1" runat="server" Interval="100" Enabled="false" OnTick="Timer1_Tick" />
</ContentTemplate></asp:UpdatePanel>
<asp:UpdateProgress ID="UpdateProgress1" runat="server"><ProgressTemplate><asp:Label ID="ErrorMessage2" runat="server" /></ProgressTemplate></asp:UpdateProgress>
<asp:UpdatePanel ID="UpdatePanel3" runat="server"><ContentTemplate>
<asp:HiddenField ID="HiddenField1" runat="server" />
<cc1:ModalPopupExtender ID="Modalpopupextender2" runat="server" TargetControlID="HiddenField1" PopupControlID="confirm" />
<div id="confirm" runat="server">
<asp:ImageButton ID="ImageButton12" runat="server" AlternateText="Close" /> <asp:Label ID="Label22" runat="server" Text="Admin Password" /> <asp:Label ID="Label52" runat="server" />
<asp:TextBox ID="Admin_Password" runat="server" TextMode="Password" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="Admin_Password" ErrorMessage="Password required" />
<asp:Button ID="btnConfirmOk" runat="server" Text="OK" OnClick="btnConfirmOk_Click" />
<asp:Button ID="btnConfirmCancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnConfirmCancel_Click" />
</div>
</ContentTemplate></asp:UpdatePanel>
</form></body></html>
