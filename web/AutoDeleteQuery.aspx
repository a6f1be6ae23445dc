<%@ Page Language="C#" MasterPageFile="~/ReportMasterPage.master" Inherits="AutoDeleteQuery" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
<asp:Panel ID="pnlConfirm" runat="server">
  <asp:TextBox ID="Admin_Password" runat="server" TextMode="Password" />
  <asp:Button ID="btnConfirmOk" runat="server" Text="OK" OnClick="btnConfirmOk_Click" />
  <asp:Button ID="btnConfirmCancel" runat="server" Text="Cancel" OnClick="btnConfirmCancel_Click" />
</asp:Panel>
<asp:HiddenField ID="hdnPopup" runat="server" />
<cc1:ModalPopupExtender ID="Modalpopupextender2" runat="server" TargetControlID="hdnPopup" PopupControlID="pnlConfirm" />
<asp:CheckBox ID="CheckBox10" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox10_CheckedChanged" />
<asp:TextBox ID="TextBox11" runat="server" Text="0" AutoPostBack="true" OnTextChanged="TextBox11_TextChanged" />
  <asp:CheckBox ID="CheckBox1" runat="server" /><asp:TextBox ID="TextBox1" runat="server" Text="0" />
  <asp:CheckBox ID="CheckBox2" runat="server" /><asp:TextBox ID="TextBox2" runat="server" Text="0" />
  <asp:CheckBox ID="CheckBox3" runat="server" /><asp:TextBox ID="TextBox3" runat="server" Text="0" />
  <asp:CheckBox ID="CheckBox4" runat="server" /><asp:TextBox ID="TextBox4" runat="server" Text="0" />
  <asp:CheckBox ID="CheckBox5" runat="server" /><asp:TextBox ID="TextBox5" runat="server" Text="0" />
  <asp:CheckBox ID="CheckBox6" runat="server" /><asp:TextBox ID="TextBox6" runat="server" Text="0" />
  <asp:CheckBox ID="CheckBox7" runat="server" /><asp:TextBox ID="TextBox7" runat="server" Text="0" />
  <asp:CheckBox ID="CheckBox8" runat="server" /><asp:TextBox ID="TextBox8" runat="server" Text="0" />
  <asp:CheckBox ID="CheckBox9" runat="server" /><asp:TextBox ID="TextBox9" runat="server" Text="0" />
  <asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
  <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
  <asp:TextBox ID="TextBox10" runat="server" TextMode="MultiLine" />
</asp:Content>
