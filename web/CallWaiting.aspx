<%@ Page Language="C#" Inherits="_CallWaiting" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html><head id="Head1" runat="server"><title>Call Waiting</title></head>
<body id="SoftwareBackColor" runat="server"><form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:Timer ID="Timer1" runat="server" OnTick="Timer1_Tick" Interval="3000" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <div id="idspin" runat="server"></div>
    <div id="CallingTable" runat="server">
      <asp:Button ID="btnTime" runat="server" Text="btnTime" CausesValidation="false" />
      <asp:Label ID="Label1" runat="server" />
      <asp:LinkButton ID="lnkShowDetail" runat="server" Text="lnkShowDetail" CausesValidation="false" OnClick="lnkShowDetail_Click" />
      <asp:HiddenField ID="CheckCall" runat="server" />
      <asp:Button ID="btnAgentState" runat="server" Text="btnAgentState" CausesValidation="false" OnClick="btnAgentState_Click" />
      <asp:Label ID="lblBreakTimer" runat="server" />
      <asp:Button ID="btnManualDialOn" runat="server" Text="btnManualDialOn" CausesValidation="false" OnClick="btnManualDialOn_Click" />
      <asp:Button ID="btnTakeNextCall" runat="server" Text="btnTakeNextCall" CausesValidation="false" OnClick="btnTakeNextCall_Click" />
      <asp:TextBox ID="crState" runat="server" />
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
      <asp:CheckBox ID="Enable_Show_Detail" runat="server" />
      <asp:CheckBox ID="Use_Evvatra" runat="server" />
      <asp:HiddenField ID="HidCallbackPopupTime" runat="server" />
      <asp:HiddenField ID="EnableSignalr" runat="server" />
      <asp:HiddenField ID="CustomUrl" runat="server" />
      <asp:Label ID="lblBreakTime" runat="server" />
      <asp:Button ID="btnAutoDial" runat="server" Text="btnAutoDial" CausesValidation="false" OnClick="btnAutoDial_Click" />
      <asp:Button ID="btnAutoBreak" runat="server" Text="btnAutoBreak" CausesValidation="false" OnClick="btnAutoBreak_Click" />
      <asp:Label ID="lblstr2" runat="server" />
      <asp:Label ID="lblSQLStateMent" runat="server" />
      <asp:Label ID="Call_back_Interval_Time" runat="server" />
      <asp:Label ID="lblbreak" runat="server" />
      <asp:Label ID="Label2" runat="server" />
      <asp:DropDownList ID="ddlBreak" runat="server" />
      <asp:Label ID="lblPhoneNo" runat="server" />
      <asp:DropDownList ID="SAN_Prefix" runat="server" />
      <asp:TextBox ID="txtCaller_Id" runat="server" />
      <asp:Button ID="ImgBtnSearch" runat="server" Text="ImgBtnSearch" CausesValidation="false" OnClick="ImgBtnSearch_Click" />
      <asp:Button ID="btnDial" runat="server" Text="btnDial" CausesValidation="false" OnClick="btnDial_Click" />
      <asp:Label ID="lblSelectDisposition" runat="server" />
      <asp:DropDownList ID="ddlDisposition" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDisposition_SelectedIndexChanged" />
      <asp:HiddenField ID="HiddenField1" runat="server" />
      <asp:HiddenField ID="HiddenField3" runat="server" />
      <asp:ImageButton ID="ImageButton1" runat="server" CausesValidation="false" />
      <asp:DropDownList ID="ddlSearchField" runat="server" />
      <asp:TextBox ID="SearchFieldValue" runat="server" />
      <asp:Button ID="btnSearch" runat="server" Text="btnSearch" CausesValidation="false" OnClick="btnSearch_Click" />
      <asp:Label ID="lblMsg" runat="server" />
      <asp:GridView ID="gvSearchResult" runat="server" OnSelectedIndexChanging="gvSearchResult_SelectedIndexChanging" AutoGenerateSelectButton="true" />
      <asp:HiddenField ID="PreviousState" runat="server" />
      <asp:HiddenField ID="HiddenField2" runat="server" />
      <asp:HiddenField ID="ChatUrl" runat="server" />
      <asp:Label ID="Label3" runat="server" />
      <asp:Label ID="lblCallbackSrNo" runat="server" />
      <asp:ImageButton ID="btnreshedulecallbackclose" runat="server" CausesValidation="false" OnClick="btnreshedulecallbackclose_Click" />
      <asp:Label ID="Label22" runat="server" />
      <asp:Label ID="lblCallBackPhoneNo" runat="server" />
      <asp:Label ID="lblCallBackPhoneNoHid" runat="server" />
      <asp:Label ID="lblCallBackType" runat="server" />
      <asp:Label ID="lblCallBackTime" runat="server" />
      <asp:TextBox ID="txtCallBakcDate" runat="server" />
      <asp:DropDownList ID="callbacktimeHr" runat="server" />
      <asp:DropDownList ID="callbacktimeMm" runat="server" />
      <asp:Label ID="lblCallbackErrorMessage" runat="server" />
      <asp:Button ID="btnConfirmOk" runat="server" Text="btnConfirmOk" CausesValidation="false" OnClick="btnConfirmOk_Click" />
      <asp:Button ID="btnConfirmCancel" runat="server" Text="btnConfirmCancel" CausesValidation="false" OnClick="btnConfirmCancel_Click" />
      <asp:CompareValidator ID="CompareValidator2" runat="server" ControlToValidate="ddlBreak" Operator="NotEqual" ValueToCompare="--Select--" ValidationGroup="break" />
      <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender2" runat="server" TargetControlID="CompareValidator2" />
      <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtCaller_Id" ValidationGroup="dial" />
      <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender3" runat="server" TargetControlID="RequiredFieldValidator1" />
      <cc1:ModalPopupExtender ID="ModalPopupExtender3" runat="server" TargetControlID="HiddenField3" PopupControlID="confirm" />
      <cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="HiddenField1" PopupControlID="Panel3" />
      <cc1:ModalPopupExtender ID="Modalpopupextender2" runat="server" TargetControlID="HiddenField2" PopupControlID="ShowError" />
      <cc1:ModalPopupExtender ID="Modalpopupextender4" runat="server" TargetControlID="PreviousState" PopupControlID="custDetails" />
    </div>
    <div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
    <div id="custDetails" runat="server"><asp:Literal ID="litcustDetails" runat="server" /></div>
  </ContentTemplate></asp:UpdatePanel>
  <asp:UpdatePanel ID="UpdatePanel2" runat="server" UpdateMode="Conditional"><ContentTemplate>
    <asp:Panel ID="Panel3" runat="server"><div id="AddNew" runat="server"></div></asp:Panel>
  </ContentTemplate></asp:UpdatePanel>
  <asp:UpdatePanel ID="UpdatePanel3" runat="server"><ContentTemplate>
    <div id="confirm" runat="server">
      <asp:ImageButton ID="ImageButton12" runat="server" ValidationGroup="callback" OnClick="ImageButton12_Click" />
      <asp:GridView ID="gvCallBack" runat="server" OnRowDeleting="gvCallBack_RowDeleting" />
      <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtCallBakcDate" ValidationGroup="callback" />
      <cc1:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtCallBakcDate" Format="dd/MM/yyyy" />
    </div>
  </ContentTemplate></asp:UpdatePanel>
</form></body></html>
