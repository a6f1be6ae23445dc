<%@ Page Language="C#" Inherits="ContactMaster" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head id="Head1" runat="server"><title>Contact Master</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<table id="SoftwareBackColor" runat="server"><tr><td>
<asp:Label ID="lblPageName" runat="server" /><asp:LinkButton ID="lblProcessName" runat="server" /><asp:LinkButton ID="lblCampaignName" runat="server" /><asp:Label ID="lblUserName" runat="server" />
<asp:Label ID="lblCampaignId" runat="server" Visible="false" /><asp:Label ID="lblProcessId" runat="server" Visible="false" /><asp:Label ID="lblOldCampaignId" runat="server" Visible="false" />
</td></tr></table>
<asp:UpdatePanel ID="UpdatePanel1" runat="server" UpdateMode="Conditional"><ContentTemplate>
<asp:ImageButton ID="btnAdd" runat="server" OnClick="btnAdd_Click" CausesValidation="false" />
<asp:ImageButton ID="imgBtnAddLog" runat="server" OnClick="imgBtnAddLog_Click" CausesValidation="false" />
<asp:ImageButton ID="imgBtnSave" runat="server" OnClick="imgBtnSave_Click" />
<asp:ImageButton ID="imgBtnCancel" runat="server" OnClick="imgBtnCancel_Click" CausesValidation="false" />
<asp:ImageButton ID="imgBtnDelete" runat="server" OnClick="imgBtnDelete_Click" CausesValidation="false" />
<asp:ImageButton ID="imgBtnFirst" runat="server" OnClick="imgBtnFirst_Click" CausesValidation="false" />
<asp:ImageButton ID="imgBtnPrevious" runat="server" OnClick="imgBtnPrevious_Click" CausesValidation="false" />
<asp:ImageButton ID="imgBtnNext" runat="server" OnClick="imgBtnNext_Click" CausesValidation="false" />
<asp:ImageButton ID="imgBtnLast" runat="server" OnClick="imgBtnLast_Click" CausesValidation="false" />
<asp:ImageButton ID="ImgBtnEMail" runat="server" OnClick="ImgBtnEMail_Click" CausesValidation="false" />
<asp:ImageButton ID="ImgBtnSearch" runat="server" CausesValidation="false" />
<asp:ImageButton ID="ImageButton1" runat="server" OnClick="ImgBtnClose_Click" CausesValidation="false" />
<div id="ShowMessage" runat="server"><asp:Label ID="lblMessage" runat="server" /></div>
<div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
<asp:Panel ID="Panel1" runat="server">
<cc1:AlwaysVisibleControlExtender ID="AlwaysVisibleControlExtender1" runat="server" TargetControlID="Panel1" />
<asp:CheckBox ID="Hide_Phone_No" runat="server" Visible="false" />
<asp:Label ID="Label6" runat="server" Text="Master Id" /><asp:TextBox ID="Master_Id" runat="server" ReadOnly="true" />
<asp:Label ID="Label8" runat="server" Text="Phone No" /><asp:TextBox ID="Phone_No" runat="server" ValidationGroup="savemaster" /><asp:Label ID="Phone_No_Lable" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="Phone_No" ValidationGroup="savemaster" ErrorMessage="Required" />
<asp:Button ID="DialPhone_No" runat="server" Text="Dial" OnClick="Dial1_Click" CausesValidation="false" /><asp:Button ID="ImgBtnSMS" runat="server" Text="SMS" OnClick="btnSendSMS_Click" CausesValidation="false" />
<asp:Label ID="Label9" runat="server" Text="Branch" /><asp:DropDownList ID="SANBranch_Master" runat="server" /><asp:LinkButton ID="lnkShowCenterDetails" runat="server" Text="Details" OnClick="lnkShowCenterDetails_Click" CausesValidation="false" />
<asp:Label ID="lblFileNameDropDown" runat="server" Text="File" /><asp:DropDownList ID="File_NameDropDown" runat="server" />
<asp:Label ID="lblstartTime" runat="server" /><asp:Label ID="lblPickTime" runat="server" /><asp:Label ID="lblUniqueId" runat="server" />
</asp:Panel>
<asp:PlaceHolder ID="PlaceHolder_Master" runat="server" />
<asp:LinkButton ID="lnkAttachements" runat="server" Text="Attachments" OnClick="lnkAttachements_Click" CausesValidation="false" />
<div id="SoftwareBackColor5" runat="server">
<asp:PlaceHolder ID="PlaceHolder_Master_Sub" runat="server" /><asp:Label ID="lblSubMasterId" runat="server" Visible="false" />
<asp:GridView ID="gvmasterSub" runat="server" OnRowCreated="gvmasterSub_RowCreated"><Columns>
<asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkBtnedit" runat="server" Text="Edit" ToolTip='<%# Eval("Sub_Master_Id") %>' OnClick="lnkBtnedit_Click" CausesValidation="false" /><asp:LinkButton ID="lnkBtnDelete" runat="server" Text="Delete" ToolTip='<%# Eval("Sub_Master_Id") %>' OnClick="lnkBtnDelete_Click" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
</Columns></asp:GridView>
</div>
<asp:Label ID="Label3" runat="server" Text="Call Status" /><asp:DropDownList ID="ddlCallStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlCallStatus_SelectedIndexChanged" />
<asp:DropDownList ID="ddlSubDisposition" runat="server" OnSelectedIndexChanged="ddlSubDisposition_SelectedIndexChanged" /><asp:CheckBox ID="Sub_Disposition_Required" runat="server" Visible="false" />
<asp:Label ID="Label4" runat="server" Text="Campaign" /><asp:DropDownList ID="ddlCampaign" runat="server" />
<asp:Label ID="Label2" runat="server" Text="Call Back" /><asp:TextBox ID="txtCallBackDate" runat="server" /><cc1:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtCallBackDate" Format="dd/MM/yyyy" /><cc1:MaskedEditExtender ID="MaskedEditExtender2" runat="server" TargetControlID="txtCallBackDate" />
<asp:DropDownList ID="callbacktimeHr" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList><asp:DropDownList ID="callbacktimeMm" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>45</asp:ListItem></asp:DropDownList>
<asp:Label ID="Label10" runat="server" Text="Call Back No" /><asp:TextBox ID="Call_Again_PhoneNo" runat="server" />
<asp:PlaceHolder ID="PlaceHolder_Log" runat="server" />
<asp:Panel ID="pnlLog" runat="server"><asp:GridView ID="gvLogTable" runat="server"><Columns>
<asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkBtnViewDetails" runat="server" Text="View" ToolTip='<%# Eval("Log_Id") %>' OnClick="lnkBtnViewDetails_Click" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
</Columns></asp:GridView></asp:Panel>
<asp:Label ID="lblCurrentPosition" runat="server" Text="1" Visible="false" /><asp:Label ID="lblRowId" runat="server" Text="0" Visible="false" /><asp:Label ID="lblMode" runat="server" Visible="false" />
<asp:Label ID="lblAddRight" runat="server" Visible="false" /><asp:Label ID="lblEditRight" runat="server" Visible="false" /><asp:Label ID="lblDelRight" runat="server" Visible="false" />
<asp:Label ID="lblLogId" runat="server" Visible="false" /><asp:Label ID="Mode" runat="server" Visible="false" />
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="Search" runat="server" UpdateMode="Conditional"><ContentTemplate>
<asp:Panel ID="Panel3" runat="server">
<asp:PlaceHolder ID="PlaceHolder1" runat="server" /><asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" CausesValidation="false" />
<asp:GridView ID="gvSearchResult" runat="server" OnSelectedIndexChanging="gvSearchResult_SelectedIndexChanging"><Columns>
<asp:TemplateField><ItemTemplate><asp:LinkButton ID="lnkSelect" runat="server" Text="Select" CommandArgument='<%# Eval("Master_Id") %>' OnClick="lnkSelect_Click" CausesValidation="false" /></ItemTemplate></asp:TemplateField>
</Columns></asp:GridView>
</asp:Panel>
</ContentTemplate></asp:UpdatePanel>
<cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="ImgBtnSearch" PopupControlID="Panel3" />
<asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
<div id="changecampaign" runat="server"><asp:Label ID="Label52" runat="server" Text="Process" /><asp:DropDownList ID="ddlProcess" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcess_SelectedIndexChanged" />
<asp:Button ID="btnCampaignOk" runat="server" Text="OK" OnClick="btnCampaignOk_Click" CausesValidation="false" /></div>
<div id="AddNew" runat="server"></div>
</ContentTemplate></asp:UpdatePanel>
<cc1:ModalPopupExtender ID="ModalPopupExtender2" runat="server" TargetControlID="lblCampaignName" PopupControlID="changecampaign" />
<asp:Button ID="btnScript" runat="server" Text="Script" OnClick="btnScript_Click" CausesValidation="false" />
</form>
</body>
</html>
