<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="RestoreArchive" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
    <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" CausesValidation="false" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
      <asp:DropDownList ID="Process_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Process_Name_SelectedIndexChanged" />
      <asp:CompareValidator ID="CompareValidator2" runat="server" ControlToValidate="Process_Name" Operator="NotEqual" ValueToCompare="--Select--" />
      <asp:DropDownList ID="Archive_Date" runat="server" />
      <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="Archive_Date" Operator="NotEqual" ValueToCompare="--Select--" />
    </ContentTemplate></asp:UpdatePanel>
    <asp:CheckBox ID="Restore_Log_Data" runat="server" />
    <asp:HiddenField ID="HiddenField1" runat="server" />
    <cc1:ModalPopupExtender ID="Modalpopupextender2" runat="server" TargetControlID="HiddenField1" PopupControlID="confirm" />
    <asp:Label ID="lblCurrentPosition" runat="server" /><asp:Label ID="lblRowId" runat="server" /><asp:Label ID="lblMode" runat="server" />
    <asp:Label ID="lblAddRight" runat="server" /><asp:Label ID="lblEditRight" runat="server" /><asp:Label ID="lblDelRight" runat="server" />
  </ContentTemplate></asp:UpdatePanel>
  <asp:UpdateProgress ID="UpdateProgress1" runat="server"><ProgressTemplate></ProgressTemplate></asp:UpdateProgress>
  <div id="confirm" runat="server">
    <asp:UpdatePanel ID="UpdatePanel3" runat="server"><ContentTemplate>
      <asp:ImageButton ID="ImageButton12" runat="server" CausesValidation="false" />
      <asp:Label ID="Label22" runat="server" /><asp:Label ID="Label52" runat="server" />
      <asp:TextBox ID="Admin_Password" runat="server" TextMode="Password" />
      <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="Admin_Password" ValidationGroup="pwd" />
      <asp:Button ID="btnOk" runat="server" OnClick="btnOk_Click" ValidationGroup="pwd" />
      <asp:Button ID="btnConfirmCancel" runat="server" CausesValidation="false" />
    </ContentTemplate></asp:UpdatePanel>
  </div>
</asp:Content>
