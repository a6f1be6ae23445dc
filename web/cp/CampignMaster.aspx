<%@ Page Language="C#" MasterPageFile="~/Administrator/MasterPage.master" Inherits="cp_CampignMaster" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Label ID="lblRowId" runat="server" Text="0" /> <asp:Label ID="lblMode" runat="server" Text="Edit" /> <asp:Label ID="lblCurrentPosition" runat="server" Text="1" /> <asp:Label ID="lblAddRight" runat="server" /> <asp:Label ID="lblEditRight" runat="server" /> <asp:Label ID="lblDelRight" runat="server" />
<asp:ImageButton ID="imgBtnAdd" runat="server" AlternateText="Add" CausesValidation="false" OnClick="imgBtnAdd_Click" /> <asp:ImageButton ID="imgBtnSave" runat="server" AlternateText="Save" CausesValidation="false" OnClick="imgBtnSave_Click" /> <asp:ImageButton ID="imgBtnCancel" runat="server" AlternateText="Cancel" CausesValidation="false" OnClick="imgBtnCancel_Click" /> <asp:ImageButton ID="imgBtnDelete" runat="server" AlternateText="Delete" CausesValidation="false" OnClick="imgBtnDelete_Click" /> <asp:ImageButton ID="imgBtnFirst" runat="server" AlternateText="First" CausesValidation="false" OnClick="imgBtnFirst_Click" /> <asp:ImageButton ID="imgBtnPrevious" runat="server" AlternateText="Previous" CausesValidation="false" OnClick="imgBtnPrevious_Click" /> <asp:ImageButton ID="imgBtnNext" runat="server" AlternateText="Next" CausesValidation="false" OnClick="imgBtnNext_Click" /> <asp:ImageButton ID="imgBtnLast" runat="server" AlternateText="Last" CausesValidation="false" OnClick="imgBtnLast_Click" />
<asp:ImageButton ID="ImageButton1" runat="server" AlternateText="Search panel" />
<asp:Panel ID="Panel2" runat="server">
<asp:DropDownList ID="ddSearch" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sCampaign_Name">Campaign Name</asp:ListItem><asp:ListItem Value="nACD_Code">ACD Code</asp:ListItem></asp:DropDownList> <asp:DropDownList ID="Search_Opr1" runat="server"><asp:ListItem>=</asp:ListItem><asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem></asp:DropDownList> <asp:TextBox ID="txtSearch" runat="server" />
<asp:RadioButtonList ID="RadioButtonList1" runat="server"><asp:ListItem Selected="True">AND</asp:ListItem><asp:ListItem>OR</asp:ListItem></asp:RadioButtonList>
<asp:DropDownList ID="ddSearch1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddSearch1_SelectedIndexChanged"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem Value="sCampaign_Name">Campaign Name</asp:ListItem><asp:ListItem Value="nACD_Code">ACD Code</asp:ListItem></asp:DropDownList> <asp:DropDownList ID="Search_Opr2" runat="server"><asp:ListItem>=</asp:ListItem><asp:ListItem>Like</asp:ListItem><asp:ListItem>Start With</asp:ListItem><asp:ListItem>End With</asp:ListItem></asp:DropDownList> <asp:TextBox ID="txtSearch1" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtSearch1" Enabled="false" ValidationGroup="Search" ErrorMessage="Search value required" />
<asp:Button ID="BtnSearch" runat="server" Text="Search" ValidationGroup="Search" OnClick="BtnSearch_Click" />
</asp:Panel>
<cc1:CollapsiblePanelExtender ID="CollapsiblePanelExtender1" runat="server" TargetControlID="Panel2" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:DropDownList ID="Search_Campaign_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Search_Campaign_Name_SelectedIndexChanged" />
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="UpdatePanel3" runat="server"><ContentTemplate>
<cc1:TabContainer ID="TabContainer1" runat="server" OnActiveTabChanged="TabContainer1_ActiveTabChanged">
<cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Campaign"><ContentTemplate>
<asp:Label ID="Label11" runat="server" Text="Campaign Id" /> <asp:Label ID="lblCampignId" runat="server" /><br />
txtCampaignName <asp:TextBox ID="txtCampaignName" runat="server" /><br />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtCampaignName" ValidationGroup="Save" ErrorMessage="Campaign name required" />
Process <asp:DropDownList ID="ddlProcessName" runat="server" /> <asp:HyperLink ID="ExternalLinkProcessName" runat="server" Text="Process" />
<asp:CompareValidator ID="CompareValidator3" runat="server" ControlToValidate="ddlProcessName" ValueToCompare="--Select--" Operator="NotEqual" ValidationGroup="Save" ErrorMessage="Select process" /><br />
Type <asp:DropDownList ID="ddlType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlType_SelectedIndexChanged"><asp:ListItem>Outbound</asp:ListItem><asp:ListItem>Inbound</asp:ListItem><asp:ListItem>IVR</asp:ListItem></asp:DropDownList>
<asp:CompareValidator ID="CompareValidator4" runat="server" ControlToValidate="ddlType" ValueToCompare="--Select--" Operator="NotEqual" ValidationGroup="Save" ErrorMessage="Select type" /><br />
ACD_Code <asp:TextBox ID="ACD_Code" runat="server" /><br />
txtStartDate <asp:TextBox ID="txtStartDate" runat="server" /><br /><cc1:CalendarExtender ID="txtStartDate_CalendarExtender" runat="server" TargetControlID="txtStartDate" />
<asp:CompareValidator ID="CompareValidator2" runat="server" ControlToValidate="txtStartDate" Operator="DataTypeCheck" Type="Date" ValidationGroup="Save" ErrorMessage="Start date" />
txtEndDate <asp:TextBox ID="txtEndDate" runat="server" /><br /><cc1:CalendarExtender ID="txtEndDate_CalendarExtender" runat="server" TargetControlID="txtEndDate" />
<asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="txtEndDate" Operator="DataTypeCheck" Type="Date" ValidationGroup="Save" ErrorMessage="End date" />
From <asp:DropDownList ID="From_Hrs" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList>:<asp:DropDownList ID="From_MM" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>25</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>35</asp:ListItem><asp:ListItem>40</asp:ListItem><asp:ListItem>45</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>55</asp:ListItem></asp:DropDownList> To <asp:DropDownList ID="To_Hr" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList>:<asp:DropDownList ID="To_Mm" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>25</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>35</asp:ListItem><asp:ListItem>40</asp:ListItem><asp:ListItem>45</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>55</asp:ListItem></asp:DropDownList><br />
Max_Dial_Time <asp:TextBox ID="Max_Dial_Time" runat="server" /><br />
Max_Call_Time <asp:TextBox ID="Max_Call_Time" runat="server" /><br />
Pacing <asp:TextBox ID="Pacing" runat="server" /><br />
<asp:RangeValidator ID="RangeValidator1" runat="server" ControlToValidate="Pacing" MinimumValue="0" MaximumValue="100" Type="Double" ValidationGroup="Save" ErrorMessage="Pacing" />
Dynamic_Pacing <asp:TextBox ID="Dynamic_Pacing" runat="server" /><br />
Abandoned_Call_Per <asp:TextBox ID="Abandoned_Call_Per" runat="server" /><br />
Dynamic_Pacing_Time <asp:DropDownList ID="Dynamic_Pacing_Time" runat="server"><asp:ListItem>5</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>30</asp:ListItem></asp:DropDownList><br />
txtWrapUpTime <asp:TextBox ID="txtWrapUpTime" runat="server" /><br />
Prifix_To_Dial <asp:TextBox ID="Prifix_To_Dial" runat="server" /><br />
Prifix_To_Dial_Other <asp:TextBox ID="Prifix_To_Dial_Other" runat="server" /><br />
<asp:Label ID="lblIVRNo" runat="server" Text="IVR No" /> <asp:TextBox ID="IVR_No" runat="server" /> <asp:Label ID="lblIVRCall" runat="server" Text="IVR Calls" /> <asp:TextBox ID="IVR_Calls" runat="server" /><br />
Campaign_Color <asp:TextBox ID="Campaign_Color" runat="server" /><br /><cc1:ColorPickerExtender ID="ColorPickerExtender2" runat="server" TargetControlID="Campaign_Color" /> <asp:Button ID="Button1" runat="server" Text="Colour" CausesValidation="false" /><br />
Call_Log_Count <asp:TextBox ID="Call_Log_Count" runat="server" /><br />
Caller_Id <asp:TextBox ID="Caller_Id" runat="server" /><br />
DID_No <asp:TextBox ID="DID_No" runat="server" /><br />
Script <asp:DropDownList ID="Campaign_Script" runat="server" /> <asp:HyperLink ID="ExternalLinkCampaignScript" runat="server" Text="Script" /><br />
Trunk group <asp:DropDownList ID="Group_Id" runat="server" /><br />
Idle_Threshold_Time <asp:TextBox ID="Idle_Threshold_Time" runat="server" /><br />
Wrapup_Threshold_Time <asp:TextBox ID="Wrapup_Threshold_Time" runat="server" /><br />
Break_Threshold_Time <asp:TextBox ID="Break_Threshold_Time" runat="server" /><br />
Incoming_Threshold_Time <asp:TextBox ID="Incoming_Threshold_Time" runat="server" /><br />
Outgoing_Threshold_Time <asp:TextBox ID="Outgoing_Threshold_Time" runat="server" /><br />
agent_cont <asp:TextBox ID="agent_cont" runat="server" /><br />
Calling_Delay_Time <asp:TextBox ID="Calling_Delay_Time" runat="server" /><br />
Context <asp:DropDownList ID="Context_Value" runat="server" /><br />
SMS_API <asp:TextBox ID="SMS_API" runat="server" /><br />
WhatsApp_API <asp:TextBox ID="WhatsApp_API" runat="server" /><br />
Custom_URL <asp:TextBox ID="Custom_URL" runat="server" /><br />
<asp:CheckBox ID="Open_Customize_URL_Only" runat="server" Text="Open_Customize_URL_Only" /><br />
<asp:CheckBox ID="Prevent_CallWaiting" runat="server" Text="Prevent_CallWaiting" /><br />
<asp:GridView ID="gvDisposition0" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvDisposition0_RowDataBound"><Columns>
<asp:TemplateField HeaderText="Disposition"><ItemTemplate> <asp:DropDownList ID="Disposition" runat="server" /></ItemTemplate></asp:TemplateField>
</Columns></asp:GridView>
<asp:LinkButton ID="LinkButtonAddLink0" runat="server" Text="Add Disposition" CausesValidation="false" OnClick="LinkButtonAddLink0_Click" />
<asp:GridView ID="gvDisposition" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvDisposition_RowDataBound"><Columns>
<asp:TemplateField HeaderText="Call Status"><ItemTemplate> <asp:DropDownList ID="callstatus" runat="server" /></ItemTemplate></asp:TemplateField>
</Columns></asp:GridView>
<asp:LinkButton ID="LinkButtonAddLink" runat="server" Text="Add Call Status" CausesValidation="false" OnClick="LinkButtonAddLink_Click" />
<asp:RadioButtonList ID="Dial_Mode" runat="server"><asp:ListItem>None</asp:ListItem><asp:ListItem>Preview</asp:ListItem><asp:ListItem>Progressive</asp:ListItem><asp:ListItem>Predictive</asp:ListItem></asp:RadioButtonList>
<asp:CheckBox ID="chkStatus" runat="server" Text="chkStatus" /><br />
<asp:CheckBox ID="chkDefaultCampaign" runat="server" Text="chkDefaultCampaign" /><br />
<asp:CheckBox ID="Enable_Dial" runat="server" Text="Enable_Dial" /><br />
<asp:CheckBox ID="chkAgentMapping" runat="server" Text="chkAgentMapping" /><br />
<asp:CheckBox ID="chkAllow_c_Transfer" runat="server" Text="chkAllow_c_Transfer" /><br />
<asp:CheckBox ID="Retain_Callback" runat="server" Text="Retain_Callback" /><br />
<asp:CheckBox ID="Call_Log_Any_Campaign" runat="server" Text="Call_Log_Any_Campaign" /><br />
<asp:CheckBox ID="Call_Log_Active_File" runat="server" Text="Call_Log_Active_File" /><br />
<asp:CheckBox ID="AMD" runat="server" Text="AMD" /><br />
<asp:CheckBox ID="Manual_Mode_On" runat="server" Text="Manual_Mode_On" /><br />
<asp:CheckBox ID="Set_AutoCallback_On_Incoming_Call" runat="server" Text="Set_AutoCallback_On_Incoming_Call" /><br />
<asp:CheckBox ID="Old_Autocallback" runat="server" Text="Old_Autocallback" /><br />
<asp:CheckBox ID="Dont_Dial_Agent_On_Call" runat="server" Text="Dont_Dial_Agent_On_Call" /><br />
<asp:CheckBox ID="SIP_Auto_Answer" runat="server" Text="SIP_Auto_Answer" /><br />
<asp:CheckBox ID="Dial_On_Idle" runat="server" Text="Dial_On_Idle" /><br />
<asp:CheckBox ID="Hangup_before_SaveNext" runat="server" Text="Hangup_before_SaveNext" /><br />
<asp:CheckBox ID="Enable_Dynamic_Pacing" runat="server" Text="Enable_Dynamic_Pacing" /><br />
<asp:CheckBox ID="Calling_From_Server" runat="server" Text="Calling_From_Server" /><br />
<asp:CheckBox ID="Allow_DND_On_Softphone" runat="server" Text="Allow_DND_On_Softphone" /><br />
<asp:CheckBox ID="Check_Cb_on_Pd_Mode" runat="server" Text="Check_Cb_on_Pd_Mode" /><br />
<asp:CheckBox ID="Disable_Hangup" runat="server" Text="Disable_Hangup" /><br />
</ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Search"><ContentTemplate>
<asp:ImageButton ID="printButton" runat="server" AlternateText="Print" OnClick="printButton_Click" /> <asp:ImageButton ID="printExcel" runat="server" AlternateText="Excel" OnClick="printExcel_Click" /> <asp:ImageButton ID="printWord" runat="server" AlternateText="Word" OnClick="printWord_Click" />
<asp:DataGrid ID="dgvSearchGrid" runat="server" OnItemCommand="dgvSearchGrid_ItemCommand"><Columns><asp:ButtonColumn CommandName="Edit" Text="Select" /></Columns></asp:DataGrid>
</ContentTemplate></cc1:TabPanel>
</cc1:TabContainer>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdateProgress ID="UpdateProgress1" runat="server"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
<cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender1" runat="server" TargetControlID="RequiredFieldValidator1" />
<cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender2" runat="server" TargetControlID="CompareValidator3" />
<cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender3" runat="server" TargetControlID="CompareValidator4" />
<cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender4" runat="server" TargetControlID="CompareValidator2" />
<cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender5" runat="server" TargetControlID="CompareValidator1" />
<asp:HiddenField ID="HiddenField1" runat="server" />
<cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="HiddenField1" PopupControlID="confirm" />
<div id="confirm" runat="server">
<asp:ImageButton ID="ImageButton11" runat="server" AlternateText="Close" CausesValidation="false" /> <asp:Label ID="Label2" runat="server" Text="Admin Password" /> <asp:Label ID="Label5" runat="server" />
<asp:TextBox ID="Admin_Password" runat="server" TextMode="Password" /> <asp:Button ID="btnOk" runat="server" Text="OK" CausesValidation="false" OnClick="btnOk_Click" /> <asp:Button ID="btnCancel" runat="server" Text="Cancel" CausesValidation="false" />
</div>
</asp:Content>
