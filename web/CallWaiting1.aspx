<%@ Page Language="C#" Inherits="CallWaiting1" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html><head id="Head1" runat="server"><title>Call Waiting</title></head>
<body id="SoftwareBackColor" runat="server"><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:Timer ID="Timer1" runat="server" OnTick="Timer1_Tick" Interval="3000" />
  <asp:UpdatePanel ID="UpdatePanelIRec" runat="server"><ContentTemplate>
    <asp:Label ID="lblRecordingFileName" runat="server" />
    <asp:LinkButton ID="lnkRefreshFileName" runat="server" CausesValidation="false" OnClick="lnkRefreshFileName_Click" />
  </ContentTemplate></asp:UpdatePanel>
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <table id="CallingTable" runat="server"><tr><td>
      <asp:Button ID="btnTime" runat="server" Text="btnTime" CausesValidation="false" />
      <asp:Label ID="Label1" runat="server" />
      <asp:LinkButton ID="lnkShowDetail" runat="server" Text="lnkShowDetail" CausesValidation="false" OnClick="lnkShowDetail_Click" />
      <asp:HiddenField ID="CheckCall" runat="server" />
      <asp:Button ID="btnAgentState" runat="server" Text="btnAgentState" CausesValidation="false" OnClick="btnAgentState_Click" />
      <asp:Label ID="lblBreakTimer" runat="server" />
      <asp:Button ID="btnManualDialOn" runat="server" Text="btnManualDialOn" CausesValidation="false" OnClick="btnManualDialOn_Click" />
      <asp:Button ID="btnTakeNextCall" runat="server" Text="btnTakeNextCall" CausesValidation="false" OnClick="btnTakeNextCall_Click" />
      <asp:Label ID="lblStartTime" runat="server" />
      <asp:Label ID="lblCaller_Id" runat="server" />
      <asp:Label ID="Master_Id" runat="server" />
      <asp:Label ID="Popup_Length" runat="server" />
      <asp:Label ID="lblPhoneNoLength" runat="server" />
      <asp:Label ID="ACD_Code" runat="server" />
      <asp:Label ID="Show_Caller_Id" runat="server" />
      <asp:Label ID="No_Callback_On_Manual" runat="server" />
      <asp:Label ID="Stop_Call_Back" runat="server" />
      <asp:Label ID="Allow_Callback_Reshedule" runat="server" />
      <asp:CheckBox ID="Prevent_CallWaiting" runat="server" />
      <asp:CheckBox ID="IsCustomUrlOpen" runat="server" />
      <asp:CheckBox ID="Open_Search_If_RecordNotExist" runat="server" />
      <asp:HiddenField ID="CustomUrl" runat="server" />
      <asp:Label ID="lblBreakTime" runat="server" />
      <asp:Label ID="lblstr2" runat="server" />
      <asp:Label ID="lblSQLStateMent" runat="server" />
      <asp:Label ID="Call_back_Interval_Time" runat="server" />
      <asp:Label ID="lblbreak" runat="server" />
      <asp:Label ID="Label2" runat="server" />
      <asp:CompareValidator ID="CompareValidator2" runat="server" ControlToValidate="ddlBreak" Operator="NotEqual" ValueToCompare="--Select--" ValidationGroup="break" />
      <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender2" runat="server" TargetControlID="CompareValidator2" />
      <asp:DropDownList ID="ddlBreak" runat="server" />
      <asp:Label ID="lblPhoneNo" runat="server" />
      <asp:TextBox ID="txtCaller_Id" runat="server" />
      <asp:Button ID="ImgBtnSearch" runat="server" Text="ImgBtnSearch" CausesValidation="false" OnClick="ImgBtnSearch_Click" />
      <cc1:ModalPopupExtender ID="ModalPopupExtender3" runat="server" TargetControlID="HiddenField1" PopupControlID="confirm" />
      <cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="HiddenField1" PopupControlID="Panel3" />
      <asp:Button ID="btnDial" runat="server" Text="btnDial" CausesValidation="false" OnClick="btnDial_Click" />
      <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtCaller_Id" ValidationGroup="dial" />
      <asp:ImageButton ID="ImgBtnCallHangup" runat="server" CausesValidation="false" OnClick="ImgBtnCallHangup_Click" />
      <asp:ImageButton ID="ImgbtnHold" runat="server" AlternateText="HOLD" CausesValidation="false" OnClick="ImgbtnHold_Click" />
      <asp:Button ID="ImgBtnCallTransfer" runat="server" CausesValidation="false" OnClick="ImgBtnCallTransfer_Click" />
      <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="ddlDisp" ValidationGroup="save" />
      <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender1" runat="server" TargetControlID="RequiredFieldValidator2" />
      <asp:DropDownList ID="ddlDisp" runat="server" />
      <asp:ImageButton ID="imgBtnSave" runat="server" ValidationGroup="save" OnClick="imgBtnSave_Click" />
      <asp:Button ID="btnHindi" runat="server" CausesValidation="false" OnClick="btnHindi_Click" />
      <asp:Button ID="btnEnglish" runat="server" CausesValidation="false" OnClick="btnEnglish_Click" />
      <asp:TextBox ID="txtnote" runat="server" />
      <asp:Label ID="lblSelectDisposition" runat="server" />
      <asp:DropDownList ID="ddlDisposition" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDisposition_SelectedIndexChanged" />
      <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender3" runat="server" TargetControlID="RequiredFieldValidator1" />
      <cc1:ModalPopupExtender ID="Modalpopupextender2" runat="server" TargetControlID="HiddenField1" PopupControlID="ShowError" />
      <asp:HiddenField ID="HiddenField1" runat="server" />
      <asp:ImageButton ID="ImageButton1" runat="server" CausesValidation="false" />
      <asp:DropDownList ID="ddlSearchField" runat="server" />
      <asp:TextBox ID="SearchFieldValue" runat="server" />
      <asp:Button ID="btnSearch" runat="server" Text="btnSearch" CausesValidation="false" OnClick="btnSearch_Click" />
      <asp:Label ID="lblMsg" runat="server" />
      <asp:GridView ID="gvSearchResult" runat="server" OnSelectedIndexChanging="gvSearchResult_SelectedIndexChanging" AutoGenerateSelectButton="true" />
      <asp:Label ID="lblCallbackSrNo" runat="server" />
      <asp:ImageButton ID="ImageButton12" runat="server" ValidationGroup="callback" />
      <asp:Label ID="Label22" runat="server" />
      <asp:Label ID="lblCallBackPhoneNo" runat="server" />
      <asp:Label ID="lblCallBackType" runat="server" />
      <asp:Label ID="lblCallBackTime" runat="server" />
      <asp:TextBox ID="txtCallBakcDate" runat="server" />
      <asp:DropDownList ID="callbacktimeHr" runat="server" />
      <asp:DropDownList ID="callbacktimeMm" runat="server" />
      <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtCallBakcDate" ValidationGroup="callback" />
      <asp:Label ID="lblCallbackErrorMessage" runat="server" />
      <asp:Button ID="btnConfirmOk" runat="server" Text="btnConfirmOk" CausesValidation="false" OnClick="btnConfirmOk_Click" />
      <asp:Button ID="btnConfirmCancel" runat="server" Text="btnConfirmCancel" CausesValidation="false" OnClick="btnConfirmCancel_Click" />
      <asp:Panel ID="panelCallTransfer" runat="server" Visible="false">
        <asp:DropDownList ID="Call_Transfer" runat="server" />
        <asp:Button ID="ImgBtnCallTransferConfirm" runat="server" CausesValidation="false" OnClick="ImgBtnCallTransferConfirm_Click" />
        <asp:Button ID="ImgBtnCallTransferCancel" runat="server" CausesValidation="false" OnClick="ImgBtnCallTransferCancel_Click" />
      </asp:Panel>
    </td></tr></table>
    <div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
  </ContentTemplate></asp:UpdatePanel>
  <asp:UpdatePanel ID="UpdatePanel2" runat="server" UpdateMode="Conditional"><ContentTemplate>
    <asp:Panel ID="Panel3" runat="server"><div id="AddNew" runat="server"></div></asp:Panel>
  </ContentTemplate></asp:UpdatePanel>
  <asp:UpdatePanel ID="UpdatePanel3" runat="server"><ContentTemplate>
    <div id="confirm" runat="server"></div>
  </ContentTemplate></asp:UpdatePanel>
</form></body></html>
