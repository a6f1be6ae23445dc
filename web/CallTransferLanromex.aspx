<%@ Page Language="C#" Inherits="CallTransferLanromex" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html><head runat="server"><title>Call</title></head><body><form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Timer ID="Timer1" runat="server" Enabled="false" OnTick="Timer1_Tick" />
<asp:HiddenField ID="AutoSaveTimeInterval" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server" UpdateMode="Conditional"><ContentTemplate>
<div id="SoftwareBackColor2" runat="server"></div>
<div id="SoftwareBackColor3" runat="server"></div>
<div id="SoftwareBackColor4" runat="server"></div>
<asp:CheckBox ID="Hide_Phone_No" runat="server" />
<asp:CheckBox ID="IsDoNotCall" runat="server" />
<asp:DropDownList ID="Allow_Agent_Transfer" runat="server" />
<asp:DropDownList ID="Call_Transfer" runat="server" />
<asp:DropDownList ID="SANBranch_Master" runat="server" />
<asp:DropDownList ID="callbacktimeHr" runat="server" />
<asp:DropDownList ID="callbacktimeMm" runat="server" />
<asp:DropDownList ID="ddlCallStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCallStatus_SelectedIndexChanged" />
<asp:DropDownList ID="ddlExternalLink" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlExternalLink_SelectedIndexChanged" />
<asp:DropDownList ID="ddlNewCampaign" runat="server" />
<asp:GridView ID="gvLogTable" runat="server" />
<asp:Label ID="Call_Log_Attempt" runat="server" />
<asp:Label ID="DIDTemplate_Id" runat="server" />
<asp:Label ID="DID_No" runat="server" />
<asp:Label ID="ErrorMessage" runat="server" />
<asp:Label ID="Label10" runat="server" />
<asp:Label ID="Label2" runat="server" />
<asp:Label ID="Label4" runat="server" />
<asp:Label ID="Master_Id" runat="server" />
<asp:Label ID="Phone_No_Lable" runat="server" />
<asp:Label ID="Save_Url" runat="server" />
<asp:Label ID="lblAccount_Id" runat="server" />
<asp:Label ID="lblAgentTransfer" runat="server" />
<asp:Label ID="lblCallBack" runat="server" />
<asp:Label ID="lblCallBackTime" runat="server" />
<asp:Label ID="lblCallConnected" runat="server" />
<asp:Label ID="lblCallCount" runat="server" />
<asp:Label ID="lblCallMode" runat="server" />
<asp:Label ID="lblCall_Again_Type" runat="server" />
<asp:Label ID="lblCampaignId" runat="server" />
<asp:Label ID="lblCampaignName" runat="server" />
<asp:Label ID="lblDIDMobile_No" runat="server" />
<asp:Label ID="lblDialedPhone_No" runat="server" />
<asp:Label ID="lblEmailId" runat="server" />
<asp:Label ID="lblEmailTemplate_Id" runat="server" />
<asp:Label ID="lblEmail_Id" runat="server" />
<asp:Label ID="lblLogId" runat="server" />
<asp:Label ID="lblPhoneNo" runat="server" />
<asp:Label ID="lblPickTime" runat="server" />
<asp:Label ID="lblProcessName" runat="server" />
<asp:Label ID="lblSrNo" runat="server" />
<asp:Label ID="lblUniqueId" runat="server" />
<asp:Label ID="lblagentName" runat="server" />
<asp:Label ID="lblprocessid" runat="server" />
<asp:Label ID="lblstartTime" runat="server" />
<asp:PlaceHolder ID="PlaceHolder_Log" runat="server" />
<asp:PlaceHolder ID="PlaceHolder_Master" runat="server" />
<asp:TextBox ID="Call_Again_PhoneNo" runat="server" />
<asp:TextBox ID="Phone_No" runat="server" />
<asp:TextBox ID="txtCallBackDate" runat="server" />
<asp:TextBox ID="txtExtensionNo" runat="server" />
<div id="ShowError" runat="server"></div>
<asp:Button ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click1" />
<asp:Button ID="imgBtnSaveNext" runat="server" OnClick="imgBtnSaveNext_Click" />
<asp:Button ID="imgBtnNext" runat="server" OnClick="imgBtnNext_Click1" />
<asp:ImageButton ID="DialPhone_No" runat="server" />
<asp:ImageButton ID="ImgBtnCallTransfer" runat="server" OnClick="ImgBtnCallTransfer_Click" />
<asp:ImageButton ID="ImgBtnCallHangup" runat="server" OnClick="ImgBtnCallHangup_Click" />
<asp:ImageButton ID="ImgBtnEMail" runat="server" OnClick="ImgBtnEMail_Click" />
<asp:ImageButton ID="ImgBtnSMS" runat="server" />
<asp:ImageButton ID="imgBtnNewLead" runat="server" OnClick="imgBtnNewLead_Click" />
<asp:Button ID="Dial1" runat="server" OnClick="Dial1_Click" />
<asp:Button ID="btnSendSMS" runat="server" OnClick="btnSendSMS_Click" />
<asp:Button ID="btnScript" runat="server" OnClick="btnScript_Click" />
<asp:Button ID="btnStop" runat="server" OnClick="btnStop_Click" />
<asp:Button ID="btnAutoSave" runat="server" OnClick="btnAutoSave_Click" />
<asp:LinkButton ID="lnkAttachements" runat="server" OnClick="lnkAttachements_Click" />
<asp:LinkButton ID="LinkButton1" runat="server" OnClick="LinkButton1_Click" />
<asp:LinkButton ID="LinkButton2" runat="server" OnClick="LinkButton2_Click" />
<asp:LinkButton ID="LinkButton3" runat="server" OnClick="LinkButton3_Click" />
<asp:LinkButton ID="LinkButtonComplaints" runat="server" OnClick="LinkButtonComplaints_Click" />
<asp:LinkButton ID="lnkShowCenterDetails" runat="server" OnClick="lnkShowCenterDetails_Click" />
<asp:DropDownList ID="ddlDealerSearchStateMaster" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDealerSearchStateMaster_SelectedIndexChanged" />
<asp:DropDownList ID="ddlDealerSearchCityMaster" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDealerSearchCityMaster_SelectedIndexChanged" />
<asp:TextBox ID="txtDealerSearchPinCode" runat="server" AutoPostBack="true" OnTextChanged="txtDealerSearchPinCode_TextChanged" />
<asp:GridView ID="gvDataDealerSearchResult" runat="server" OnRowDataBound="gvDataDealerSearchResult_RowDataBound"><Columns><asp:TemplateField><ItemTemplate>
<asp:CheckBox ID="CheckBoxMasterId" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBoxMasterId_CheckedChanged" ToolTip='<%# Eval("Master_Id") %>' />
<asp:Label ID="labelDealerCode" runat="server" Text='<%# Eval("Panda_Code_Sales") %>' />
</ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<asp:SqlDataSource ID="sdsModel" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" SelectCommand="SELECT Pid, Process_Name FROM Process ORDER BY Process_Name" />
<asp:DropDownList ID="ddlModelSearchModelMaster" runat="server" AutoPostBack="true" AppendDataBoundItems="true" DataSourceID="sdsModel" DataTextField="Process_Name" DataValueField="Pid" OnSelectedIndexChanged="ddlModelSearchModelMaster_SelectedIndexChanged"><asp:ListItem>--Select--</asp:ListItem></asp:DropDownList>
<asp:DropDownList ID="ddlModelSearchState" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlModelSearchState_SelectedIndexChanged" />
<asp:DropDownList ID="ddlModelSearchCity" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlModelSearchCity_SelectedIndexChanged" />
<asp:DropDownList ID="ddlModelSearchColorMaster" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlModelSearchColorMaster_SelectedIndexChanged" />
<asp:DropDownList ID="ddlModelSearchVarientMaster" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlModelSearchVarientMaster_SelectedIndexChanged" />
<asp:GridView ID="gvDataModelSearch" runat="server" />
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="Search" runat="server" UpdateMode="Conditional"><ContentTemplate>
<asp:Button ID="btnPopupTarget" runat="server" />
<asp:Panel ID="panelSearch" runat="server">
<asp:PlaceHolder ID="PlaceHolder1" runat="server" />
<asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
<asp:GridView ID="gvSearchResult" runat="server" AutoGenerateSelectButton="true" OnSelectedIndexChanging="gvSearchResult_SelectedIndexChanging" />
</asp:Panel>
<cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="btnPopupTarget" PopupControlID="panelSearch" />
</ContentTemplate></asp:UpdatePanel>
</form></body></html>
