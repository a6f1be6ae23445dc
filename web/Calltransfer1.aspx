<%@ Page Language="C#" Inherits="Calltransfer1" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html><head runat="server"><title>Call</title></head><body><form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Timer ID="Timer1" runat="server" Enabled="false" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="SoftwareBackColor1" runat="server"></div>
<div id="SoftwareBackColor2" runat="server"></div>
<div id="SoftwareBackColor3" runat="server"></div>
<div id="SoftwareBackColor4" runat="server"></div>
<asp:CheckBox ID="Allow_Edit_Once_Only" runat="server" />
<asp:CheckBox ID="Hide_Phone_No" runat="server" />
<asp:CheckBox ID="IsDoNotCall" runat="server" />
<asp:CheckBox ID="Map_To_Agent" runat="server" />
<asp:DropDownList ID="Allow_Agent_Transfer" runat="server" />
<asp:DropDownList ID="Call_Conf" runat="server" />
<asp:DropDownList ID="Call_Transfer" runat="server" />
<asp:DropDownList ID="SANBranch_Master" runat="server" />
<asp:DropDownList ID="callbacktimeHr" runat="server" />
<asp:DropDownList ID="callbacktimeMm" runat="server" />
<asp:DropDownList ID="ddlCallStatus" runat="server" />
<asp:DropDownList ID="ddlExternalLink" runat="server" />
<asp:DropDownList ID="ddlNewCampaign" runat="server" />
<asp:GridView ID="gvLogTable" runat="server" />
<asp:GridView ID="gvSearchResult" runat="server" AutoGenerateSelectButton="true" OnSelectedIndexChanging="gvSearchResult_SelectedIndexChanging"/>
<asp:HiddenField ID="AutoSaveTimeInterval" runat="server" />
<asp:ImageButton ID="DialPhone_No" runat="server" />
<asp:ImageButton ID="ImgBtnCallTransfer" runat="server" OnClick="ImgBtnCallTransfer_Click"/>
<asp:ImageButton ID="ImgBtnEMail" runat="server" OnClick="ImgBtnEMail_Click"/>
<asp:ImageButton ID="ImgBtnSMS" runat="server" />
<asp:ImageButton ID="ImgbtnHold" runat="server" OnClick="ImgbtnHold_Click"/>
<asp:ImageButton ID="btnSANOther_Phone_No_Dial" runat="server" OnClick="btnSANOther_Phone_No_Dial_Click"/>
<asp:ImageButton ID="imgBtnNewLead" runat="server" OnClick="imgBtnNewLead_Click"/>
<asp:ImageButton ID="imgBtnNext" runat="server" OnClick="imgBtnNext_Click1"/>
<asp:ImageButton ID="imgBtnNextCall" runat="server" />
<asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click1"/>
<asp:ImageButton ID="imgBtnSaveNext" runat="server" OnClick="imgBtnSaveNext_Click"/>
<asp:Label ID="Call_Log_Attempt" runat="server" />
<asp:Label ID="DIDTemplate_Id" runat="server" />
<asp:Label ID="DID_No" runat="server" />
<asp:Label ID="ErrorMessage" runat="server" />
<asp:Label ID="IVRDigits" runat="server" />
<asp:Label ID="Label10" runat="server" />
<asp:Label ID="Label2" runat="server" />
<asp:Label ID="Label4" runat="server" />
<asp:Label ID="Master_Id" runat="server" />
<asp:Label ID="Phone_No_Lable" runat="server" />
<asp:Label ID="Save_Url" runat="server" />
<asp:Label ID="lblAccount_Id" runat="server" />
<asp:Label ID="lblAgentTransfer" runat="server" />
<asp:Label ID="lblBranch" runat="server" />
<asp:Label ID="lblCRM_Unique_ID" runat="server" />
<asp:Label ID="lblCallBack" runat="server" />
<asp:Label ID="lblCallBackTime" runat="server" />
<asp:Label ID="lblCallConnected" runat="server" />
<asp:Label ID="lblCallCount" runat="server" />
<asp:Label ID="lblCallMode" runat="server" />
<asp:Label ID="lblCall_Again_Type" runat="server" />
<asp:Label ID="lblCampaignId" runat="server" />
<asp:Label ID="lblCampaignName" runat="server" />
<asp:Label ID="lblDIDMobile_No" runat="server" />
<asp:Label ID="lblDID_Desc" runat="server" />
<asp:Label ID="lblDialedPhone_No" runat="server" />
<asp:Label ID="lblEmailId" runat="server" />
<asp:Label ID="lblEmailTemplate_Id" runat="server" />
<asp:Label ID="lblEmail_Id" runat="server" />
<asp:Label ID="lblIVR_Desc" runat="server" />
<asp:Label ID="lblLogId" runat="server" />
<asp:Label ID="lblPhoneNo" runat="server" />
<asp:Label ID="lblPhoneNoHide" runat="server" />
<asp:Label ID="lblPickTime" runat="server" />
<asp:Label ID="lblProcessName" runat="server" />
<asp:Label ID="lblRecordingFileName" runat="server" />
<asp:Label ID="lblSANOtherPhoneNo" runat="server" />
<asp:Label ID="lblScriptText" runat="server" />
<asp:Label ID="lblSrNo" runat="server" />
<asp:Label ID="lblUniqueId" runat="server" />
<asp:Label ID="lblagentName" runat="server" />
<asp:Label ID="lblprocessid" runat="server" />
<asp:Label ID="lblstartTime" runat="server" />
<asp:LinkButton ID="lnkAttachements" runat="server" />
<asp:LinkButton ID="lnkShowCenterDetails0" runat="server" />
<asp:Panel ID="PanelScript" runat="server" />
<asp:Panel ID="panelCallTransfer" runat="server" />
<asp:PlaceHolder ID="PlaceHolder1" runat="server" />
<asp:PlaceHolder ID="PlaceHolder_Log" runat="server" />
<asp:PlaceHolder ID="PlaceHolder_Master" runat="server" />
<asp:TextBox ID="Call_Again_PhoneNo" runat="server" />
<asp:TextBox ID="Phone_No" runat="server" />
<asp:TextBox ID="txtCallBackDate" runat="server" />
<asp:TextBox ID="txtExtensionNo" runat="server" />
<asp:TextBox ID="txtSANOther_Phone_No" runat="server" />
<div id="ShowError" runat="server"></div>
<asp:ImageButton ID="Dial1" runat="server" OnClick="Dial1_Click" />
<asp:ImageButton ID="ImgBtnCallHangup" runat="server" OnClick="ImgBtnCallHangup_Click" />
<asp:ImageButton ID="ImgbtnConference" runat="server" OnClick="ImgbtnConference_Click" />
<asp:ImageButton ID="btnCheckPhoneNo" runat="server" OnClick="btnCheckPhoneNo_Click" />
<asp:ImageButton ID="btnSendSMS" runat="server" OnClick="btnSendSMS_Click" />
<asp:ImageButton ID="ImageButtonDial" runat="server" OnClick="ImageButtonDial_Click" />
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="Search" runat="server" UpdateMode="Conditional"><ContentTemplate>
<asp:Button ID="btnPopupTarget" runat="server" />
<cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="btnPopupTarget" PopupControlID="panelCallTransfer" />
</ContentTemplate></asp:UpdatePanel>
</form></body></html>
