<%@ Page Language="C#" Inherits="CallTransfer" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html><head runat="server"><title>Call</title></head><body><form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Timer ID="Timer1" runat="server" Enabled="false" OnTick="Timer1_Tick" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server" UpdateMode="Conditional"><ContentTemplate>
<asp:Button ID="imgBtnNextCall" runat="server" OnClick="imgBtnNextCall_Click" />
<asp:CheckBox ID="Allow_Edit_Once_Only" runat="server" />
<asp:CheckBox ID="Attachment_Mandatory" runat="server" />
<asp:CheckBox ID="CallbackFromAnyCampaign" runat="server" />
<asp:CheckBox ID="Hide_Phone_No" runat="server" />
<asp:CheckBox ID="IsDoNotCall" runat="server" />
<asp:CheckBox ID="ManualDialOn" runat="server" />
<asp:CheckBox ID="Map_To_Agent" runat="server" />
<asp:CheckBox ID="Mask_Email_Id" runat="server" />
<asp:CheckBox ID="Save_next_On_auto_Save" runat="server" />
<asp:CheckBox ID="Sub_Disposition_Required" runat="server" />
<asp:DropDownList ID="Allow_Agent_Transfer" runat="server" />
<asp:DropDownList ID="Call_Conf" runat="server" />
<asp:DropDownList ID="Call_Transfer" runat="server" />
<asp:DropDownList ID="Call_Transfer_new" runat="server" />
<asp:DropDownList ID="ELVAROBranch_Master" runat="server" />
<asp:DropDownList ID="ELVARO_Prefix" runat="server" />
<asp:DropDownList ID="SANBranch_Master" runat="server" AutoPostBack="true" OnSelectedIndexChanged="SANBranch_Master_SelectedIndexChanged" />
<asp:DropDownList ID="callbacktimeHr" runat="server" />
<asp:DropDownList ID="callbacktimeMm" runat="server" />
<asp:DropDownList ID="ddlBreak1" runat="server" />
<asp:DropDownList ID="ddlCallStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCallStatus_SelectedIndexChanged" />
<asp:DropDownList ID="ddlExternalLink" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlExternalLink_SelectedIndexChanged" />
<asp:DropDownList ID="ddlNewCampaign" runat="server" />
<asp:DropDownList ID="ddlSubDisposition" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlSubDisposition_SelectedIndexChanged" />
<asp:GridView ID="gvLogTable" runat="server" OnRowCreated="gvLogTable_RowCreated" OnRowDataBound="gvLogTable_RowDataBound"><Columns>
<asp:TemplateField><ItemTemplate><asp:HyperLink ID="SANAgentLoc" runat="server" Visible="false" /></ItemTemplate></asp:TemplateField>
</Columns></asp:GridView>
<asp:GridView ID="gvSearchResult" runat="server" AutoGenerateSelectButton="true" OnSelectedIndexChanging="gvSearchResult_SelectedIndexChanging" />
<asp:GridView ID="gvmasterSub" runat="server" OnRowCreated="gvmasterSub_RowCreated" />
<asp:HiddenField ID="HidCallback" runat="server" />
<asp:HiddenField ID="HidSubDisposition" runat="server" />
<asp:HiddenField ID="isPostBack" runat="server" />
<div id="ShowError" runat="server"></div>
<div id="SoftwareBackColor1" runat="server"></div>
<div id="SoftwareBackColor2" runat="server"></div>
<div id="SoftwareBackColor3" runat="server"></div>
<div id="SoftwareBackColor4" runat="server"></div>
<div id="SoftwareBackColor5" runat="server"></div>
<asp:ImageButton ID="DialPhone_No" runat="server" />
<asp:ImageButton ID="ImgBtnCallTransfer" runat="server" OnClick="ImgBtnCallTransfer_Click" />
<asp:ImageButton ID="ImgBtnEMail" runat="server" OnClick="ImgBtnEMail_Click" />
<asp:ImageButton ID="ImgBtnSMS" runat="server" />
<asp:ImageButton ID="ImgbtnHold" runat="server" OnClick="ImgbtnHold_Click" />
<asp:ImageButton ID="btnELVAROOther_Phone_No_Dial" runat="server" />
<asp:ImageButton ID="imgBtnNewLead" runat="server" OnClick="imgBtnNewLead_Click" />
<asp:ImageButton ID="imgBtnNext" runat="server" OnClick="imgBtnNext_Click1" />
<asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click1" />
<asp:ImageButton ID="imgBtnSaveNext" runat="server" OnClick="imgBtnSaveNext_Click" />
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
<asp:Label ID="lblELVAROOtherPhoneNo" runat="server" />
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
<asp:Label ID="lblScriptText" runat="server" />
<asp:Label ID="lblSrNo" runat="server" />
<asp:Label ID="lblSubMasterId" runat="server" />
<asp:Label ID="lblUniqueId" runat="server" />
<asp:Label ID="lblagentName" runat="server" />
<asp:Label ID="lblprocessid" runat="server" />
<asp:Label ID="lblstartTime" runat="server" />
<asp:LinkButton ID="LinkButton2" runat="server" OnClick="LinkButton2_Click" />
<asp:LinkButton ID="LinkButton5" runat="server" />
<asp:LinkButton ID="LinkButton6" runat="server" OnClick="LinkButton6_Click" />
<asp:LinkButton ID="lnkAttachements" runat="server" OnClick="lnkAttachements_Click" />
<asp:LinkButton ID="lnkShowCenterDetails0" runat="server" />
<asp:Panel ID="PanelScript" runat="server" />
<asp:Panel ID="pnlLog" runat="server" />
<asp:PlaceHolder ID="PlaceHolder1" runat="server" />
<asp:PlaceHolder ID="PlaceHolder_Log" runat="server" />
<asp:PlaceHolder ID="PlaceHolder_Master" runat="server" />
<asp:PlaceHolder ID="PlaceHolder_Master_Sub" runat="server" />
<asp:TextBox ID="Call_Again_PhoneNo" runat="server" />
<asp:TextBox ID="Phone_No" runat="server" />
<asp:TextBox ID="SAN_Prefix" runat="server" />
<asp:TextBox ID="txtCallBackDate" runat="server" />
<asp:TextBox ID="txtELVAROOther_Phone_No" runat="server" />
<asp:TextBox ID="txtExtensionNo" runat="server" /><asp:Label ID="did_no_out" runat="server" />
<asp:TextBox ID="txtSANOther_Phone_No" runat="server" />
<asp:ImageButton ID="ImgBtnATransfer" runat="server" OnClick="ImgBtnATransfer_Click1" />
<asp:ImageButton ID="imgBtnVcall" runat="server" OnClick="imgBtnVcall_Click" />
<asp:ImageButton ID="ImgBtnWhatsApp" runat="server" OnClick="ImgBtnWhatsApp_Click" />
<asp:TextBox ID="txtTransferNo" runat="server" />
<asp:ImageButton ID="Dial1" runat="server" OnClick="Dial1_Click" />
<asp:ImageButton ID="ImgBtnCallHangup" runat="server" OnClick="ImgBtnCallHangup_Click" />
<asp:ImageButton ID="btnSANOther_Phone_No_Dial" runat="server" OnClick="btnSANOther_Phone_No_Dial_Click" />
<asp:ImageButton ID="ImgbtnConference" runat="server" OnClick="ImgbtnConference_Click" />
<asp:ImageButton ID="btnCheckPhoneNo" runat="server" OnClick="btnCheckPhoneNo_Click" />
<asp:ImageButton ID="btnSendSMS" runat="server" OnClick="btnSendSMS_Click" />
<asp:Button ID="btnSearch" runat="server" OnClick="btnSearch_Click" />
<asp:Button ID="btnScript" runat="server" OnClick="btnScript_Click" />
<asp:Button ID="btnStop" runat="server" OnClick="btnStop_Click" />
<asp:Button ID="btnAutoSave" runat="server" OnClick="btnAutoSave_Click" />
<asp:Button ID="Open" runat="server" OnClick="Open_Click" />
<asp:Button ID="btnFENSANORFlexi" runat="server" OnClick="btnFENSANORFlexi_Click" />
<asp:Button ID="btnSendOtp" runat="server" OnClick="btnSendOtp_Click" />
<asp:Button ID="btncallARIAPi" runat="server" OnClick="btncallARIAPi_Click" />
<asp:Button ID="btncallARIAPi1" runat="server" />
<asp:DropDownList ID="DropDown_Campaign" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDown_Campaign_SelectedIndexChanged" />
<asp:LinkButton ID="LinkButton1" runat="server" OnClick="LinkButton1_Click" />
<asp:LinkButton ID="LinkButton3" runat="server" OnClick="LinkButton3_Click" />
<asp:LinkButton ID="LinkButtonComplaints" runat="server" OnClick="LinkButtonComplaints_Click" />
<asp:LinkButton ID="lnkPlayRecording" runat="server" OnClick="lnkPlayRecording_Click" />
<asp:LinkButton ID="lnkRefreshFileName" runat="server" OnClick="lnkRefreshFileName_Click" />
<asp:LinkButton ID="lnkShowCenterDetails" runat="server" OnClick="lnkShowCenterDetails_Click" />
<asp:LinkButton ID="lnkSelect" runat="server" OnClick="lnkSelect_Click" />
<asp:LinkButton ID="lnkBtnViewDetails" runat="server" OnClick="lnkBtnViewDetails_Click" />
<asp:LinkButton ID="lnkBtnedit" runat="server" OnClick="lnkBtnedit_Click" />
<asp:LinkButton ID="lnkBtnDelete" runat="server" OnClick="lnkBtnDelete_Click" />
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="UpdatePanelIframe" runat="server" UpdateMode="Conditional"><ContentTemplate>
<asp:PlaceHolder ID="PlaceHolderIframe" runat="server" />
</ContentTemplate></asp:UpdatePanel>
<asp:HiddenField ID="UsingSignalr" runat="server" /><asp:HiddenField ID="AutoSaveTimeInterval" runat="server" />
<asp:TextBox ID="txtComplaintHistoryDepartment" runat="server" /><asp:TextBox ID="txtComplaintHistoryVIN" runat="server" /><asp:TextBox ID="txtComplaintHistoryVehicleNumber" runat="server" />
<asp:Button ID="btnSearchComplaintHistory" runat="server" Text="Search" OnClick="btnSearchComplaintHistory_Click" /><asp:GridView ID="gvDataComplaintHistory" runat="server" />
<asp:TextBox ID="txtMasterDataCustomer_Name" runat="server" /><asp:TextBox ID="txtMasterDataMobileNo" runat="server" /><asp:TextBox ID="txtMasterDataVin" runat="server" /><asp:TextBox ID="txtMasterDataDealerName" runat="server" />
<asp:TextBox ID="txtMasterDataInvoiceDateSale" runat="server" /><asp:TextBox ID="txtMasterDataInvoiceDateSaleTo" runat="server" /><asp:DropDownList ID="ddlMasterDataCarModel" runat="server" /><asp:DropDownList ID="ddlMasterDataState" runat="server" />
<asp:Button ID="btnSearchMasterData" runat="server" Text="Search" OnClick="btnSearchMasterData_Click" /><asp:GridView ID="gvDataMasterData" runat="server" />
<asp:TextBox ID="txtServiceHistoryMobileNo" runat="server" /><asp:TextBox ID="txtServiceHistoryVin" runat="server" /><asp:TextBox ID="txtServiceRegistrationNo" runat="server" /><asp:TextBox ID="txtServiceHistoryRoDate" runat="server" /><asp:TextBox ID="txtServiceHistoryRoDateTo" runat="server" />
<asp:Button ID="btnSearchServiceHistory" runat="server" Text="Search" OnClick="btnSearchServiceHistory_Click" /><asp:GridView ID="gvDataServiceHistory" runat="server" />
<asp:DropDownList ID="ddlDealerSearchStateMaster" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDealerSearchStateMaster_SelectedIndexChanged" />
<asp:GridView ID="gvDataDealerSearchResult" runat="server"><Columns><asp:TemplateField><ItemTemplate><asp:CheckBox ID="CheckBoxMasterId" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBoxMasterId_CheckedChanged" ToolTip='<%# Eval("Master_Id") %>' /></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<asp:UpdatePanel ID="Search" runat="server" UpdateMode="Conditional"><ContentTemplate>
<asp:Button ID="btnPopupTarget" runat="server" />
<asp:Panel ID="panelCallTransfer" runat="server">
<asp:Button ID="ImgBtnCallTransferConfirm" runat="server" OnClick="ImgBtnCallTransferConfirm_Click" />
<asp:Button ID="ImgBtnCallTransferCancel" runat="server" OnClick="ImgBtnCallTransferCancel_Click" />
</asp:Panel>
<cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="btnPopupTarget" PopupControlID="panelCallTransfer" />
</ContentTemplate></asp:UpdatePanel>
</form></body></html>
