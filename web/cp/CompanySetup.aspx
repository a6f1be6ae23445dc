<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="cp_CompanySetup" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
  <asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" />
  <asp:UpdatePanel ID="UpdatePanel11" runat="server"><ContentTemplate>
  <cc1:TabContainer ID="TabContainer1" runat="server">
    <cc1:TabPanel ID="TabPanel1" runat="server"><ContentTemplate>
      <asp:TextBox ID="txtCompanyName" runat="server" />
      <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtCompanyName" EnableClientScript="false" />
      <asp:Image ID="CompanyLogo" runat="server" />
      <asp:FileUpload ID="FileUploadLogo" runat="server" />
      <asp:TextBox ID="Software_BackColor" runat="server" />
      <asp:Button ID="Button1" runat="server" />
      <cc1:ColorPickerExtender ID="ColorPickerExtender2" runat="server" TargetControlID="Software_BackColor" />
      <asp:DropDownList ID="Default_Deshboard" runat="server" />
      <asp:TextBox ID="Max_PhoneNo_Length" runat="server" />
      <asp:CheckBox ID="Instant_SMS" runat="server" />
      <asp:CheckBox ID="apply_changes_capture" runat="server" />
      <asp:CheckBox ID="Instant_Email" runat="server" />
      <asp:CheckBox ID="Admin_Multi_Login" runat="server" />
      <asp:CheckBox ID="User_Multi_Login" runat="server" />
      <asp:TextBox ID="DND_Table_Name" runat="server" />
      <asp:TextBox ID="DND_Phone_No_Field_Name" runat="server" />
      <asp:CheckBox ID="Show_Sql_Statement" runat="server" />
      <asp:CheckBox ID="Encode_SMS_String" runat="server" />
      <asp:Image ID="Home_Page_Logo" runat="server" />
      <asp:FileUpload ID="FileHomePageLogo" runat="server" />
      <asp:TextBox ID="PreviewReportExcel_Text" runat="server" />
      <asp:Label ID="lblCompanyId" runat="server" />
      <div id="SoftwareBackColor2" runat="server"></div>
    </ContentTemplate></cc1:TabPanel>
    <cc1:TabPanel ID="TabPanel3" runat="server"><ContentTemplate>
      <asp:TextBox ID="txtIpAddress" runat="server" />
      <asp:TextBox ID="PBX_Public_IP" runat="server" />
      <asp:TextBox ID="txtWaveFileAddress" runat="server" />
      <asp:TextBox ID="Recording_Backup_Path" runat="server" />
      <asp:TextBox ID="TMS_IP" runat="server" />
      <asp:TextBox ID="Softphone_Url" runat="server" />
      <asp:TextBox ID="textboxspu" runat="server" />
      <asp:TextBox ID="textboxspup" runat="server" TextMode="Password" />
      <asp:TextBox ID="Max_Call_InQueue" runat="server" />
      <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="Max_Call_InQueue" Operator="DataTypeCheck" Type="Integer" EnableClientScript="false" />
      <cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender1" runat="server" TargetControlID="CompareValidator1" />
      <asp:TextBox ID="Video_Call_API" runat="server" />
      <fieldset id="Fieldset1" runat="server"></fieldset>
      <asp:Label ID="lblCurrentPosition" runat="server" />
      <asp:Label ID="lblRowId" runat="server" />
      <asp:Label ID="lblMode" runat="server" />
      <asp:Label ID="lblAddRight" runat="server" />
      <asp:Label ID="lblEditRight" runat="server" />
      <asp:Label ID="lblDelRight" runat="server" />
    </ContentTemplate></cc1:TabPanel>
    <cc1:TabPanel ID="TabPanel2" runat="server"><ContentTemplate>
      <asp:TextBox ID="SAN_DND_API" runat="server" />
      <asp:TextBox ID="SAN_API_KEY" runat="server" />
      <asp:TextBox ID="SAN_API_EMAIL_ID" runat="server" />
      <fieldset id="Fieldset3" runat="server"></fieldset>
      <asp:Label ID="Label1" runat="server" />
      <asp:Label ID="Label2" runat="server" />
      <asp:Label ID="Label3" runat="server" />
      <asp:Label ID="Label4" runat="server" />
      <asp:Label ID="Label5" runat="server" />
      <asp:Label ID="Label6" runat="server" />
    </ContentTemplate></cc1:TabPanel>
    <cc1:TabPanel ID="TabPanel4" runat="server"><ContentTemplate>
      <asp:TextBox ID="Auth_Key" runat="server" />
      <asp:TextBox ID="Sender_Id" runat="server" />
      <asp:TextBox ID="Recording_Ip" runat="server" />
      <asp:TextBox ID="App_Auto_logout" runat="server" />
      <fieldset id="Fieldset4" runat="server"></fieldset>
    </ContentTemplate></cc1:TabPanel>
    <cc1:TabPanel ID="TabPanel7" runat="server"><ContentTemplate>
      <asp:CheckBox ID="Authenticate_with_active_directory" runat="server" />
      <asp:TextBox ID="Domain_Controller_Name" runat="server" />
      <asp:TextBox ID="Domain_Server_IP" runat="server" />
      <asp:TextBox ID="Domain_Server_uname" runat="server" />
      <asp:TextBox ID="Domain_Server_UP" runat="server" />
      <fieldset id="Fieldset5" runat="server"></fieldset>
    </ContentTemplate></cc1:TabPanel>
    <cc1:TabPanel ID="TabPanel6" runat="server"><ContentTemplate>
      <asp:CheckBox ID="Admin_Change_Pwd" runat="server" />
      <asp:CheckBox ID="Admin_Reset_Pwd" runat="server" AutoPostBack="true" OnCheckedChanged="Admin_Reset_Pwd_CheckedChanged" />
      <asp:TextBox ID="Admin_Reset_Pwd_Days" runat="server" />
      <asp:CheckBox ID="Is_Previous_Pwd_Admin" runat="server" />
      <asp:CheckBox ID="Enable_Otp_Admin_Login" runat="server" />
      <asp:CheckBox ID="Agent_Change_Pwd" runat="server" />
      <asp:CheckBox ID="Agent_Reset_Pwd" runat="server" AutoPostBack="true" OnCheckedChanged="Agent_Reset_Pwd_CheckedChanged" />
      <asp:TextBox ID="Agent_Reset_Pwd_Days" runat="server" />
      <asp:CheckBox ID="Is_Previous_Pwd_Agent" runat="server" />
      <asp:CheckBox ID="Enable_Otp_Agent_Login" runat="server" />
      <asp:TextBox ID="Otp_Attempt_Count" runat="server" />
      <asp:TextBox ID="Authentication_String" runat="server" />
      <fieldset id="Fieldset2" runat="server"></fieldset>
    </ContentTemplate></cc1:TabPanel>
    <cc1:TabPanel ID="TabPanel5" runat="server"><ContentTemplate>
      <asp:TextBox ID="txtEmail" runat="server" />
      <asp:TextBox ID="txtEmailPassword" runat="server" TextMode="Password" />
      <asp:TextBox ID="Email_SMTP_Server" runat="server" />
      <asp:TextBox ID="SMTP_Port" runat="server" />
      <asp:CheckBox ID="Enable_ssl" runat="server" />
      <asp:Button ID="btnTestEmail" runat="server" OnClick="btnTestEmail_Click" />
      <asp:TextBox ID="Default_Email_Ids" runat="server" />
      <fieldset id="Fieldset6" runat="server"></fieldset>
    </ContentTemplate></cc1:TabPanel>
  </cc1:TabContainer>
  </ContentTemplate></asp:UpdatePanel>
</asp:Content>
