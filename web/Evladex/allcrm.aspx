<%@ Page Language="C#" Inherits="Evladex_allcrm" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <div id="ShowError" runat="server" visible="false"><asp:Label ID="ErrorMessage" runat="server" /></div>
    <div id="ShowSuccess" runat="server" visible="false"><asp:Label ID="SuccessMessage" runat="server" /></div>
    <div id="SoftwareBackColor2" runat="server"></div>
    <div id="SoftwareBackColor3" runat="server"></div>
    <div id="SoftwareBackColor4" runat="server"></div>
    <div id="tdSAN" runat="server"></div>
    <asp:Label ID="lblagentName" runat="server" />
    <asp:TextBox ID="txtExtensionNo" runat="server" />
    <asp:Label ID="lblCRM_Unique_ID" runat="server" />
    <asp:Label ID="lblprocessid" runat="server" />
    <asp:Label ID="lblCampaignId" runat="server" />
    <asp:Label ID="lblSrNo" runat="server" />
    <asp:Label ID="Master_Id" runat="server" />
    <asp:Label ID="lblLogId" runat="server" />
    <asp:Label ID="lblstartTime" runat="server" />
    <asp:TextBox ID="Phone_No" runat="server" Visible="false" />
    <asp:Label ID="Phone_No_Lable" runat="server" Visible="false" />
    <asp:CheckBox ID="Hide_Phone_No" runat="server" />
    <asp:CheckBox ID="Allow_Edit_Once_Only" runat="server" />
    <asp:CheckBox ID="Mask_Email_Id" runat="server" />
    <asp:CheckBox ID="Sub_Disposition_Required" runat="server" />
    <asp:PlaceHolder ID="PlaceHolder_Master" runat="server" />
    <asp:PlaceHolder ID="PlaceHolder_Log" runat="server" />
    <asp:DropDownList ID="ddlCallStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCallStatus_SelectedIndexChanged" />
    <asp:DropDownList ID="ddlSubDisposition" runat="server" />
    <asp:TextBox ID="txtCallBackDate" runat="server" />
    <asp:DropDownList ID="callbacktimeHr" runat="server" />
    <asp:DropDownList ID="callbacktimeMm" runat="server" />
    <asp:TextBox ID="Call_Again_PhoneNo" runat="server" />
    <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
    <asp:Button ID="btnFENSANORFlexi" runat="server" ToolTip="0" OnClick="btnFENSANORFlexi_Click" />
    <asp:ImageButton ID="ImgBtnCallTransfer" runat="server" OnClick="ImgBtnCallTransfer_Click" />
    <asp:Panel ID="panelCallTransfer" runat="server" Visible="false">
      <asp:DropDownList ID="Call_Transfer" runat="server" />
      <asp:TextBox ID="txtTransferNo" runat="server" />
      <asp:Button ID="ImgBtnCallTransferConfirm" runat="server" OnClick="ImgBtnCallTransferConfirm_Click" />
      <asp:Button ID="ImgBtnCallTransferCancel" runat="server" OnClick="ImgBtnCallTransferCancel_Click" />
    </asp:Panel>
    <asp:Panel ID="pnlLog" runat="server">
      <asp:GridView ID="gvLogTable" runat="server" OnRowCreated="gvLogTable_RowCreated" />
    </asp:Panel>
  </ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>
