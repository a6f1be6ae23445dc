<%@ Page Language="C#" Inherits="cp_DataManagement" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit.HTMLEditor" TagPrefix="cc2" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Label ID="lblAddRight" runat="server" Visible="False" />
    <asp:Label ID="lblEditRight" runat="server" Visible="False" />
    <asp:Label ID="lblDelRight" runat="server" Visible="False" />
    <div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
    <div id="ShowMessage" runat="server"><asp:Label ID="lblMessage" runat="server" /></div>
    <asp:Label ID="processname" runat="server" Visible="False" />
    <asp:DropDownList ID="ddlProcessName" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcessName_SelectedIndexChanged" />
    <asp:ListBox ID="ddlCampaign" runat="server" SelectionMode="Multiple" AutoPostBack="true" OnSelectedIndexChanged="ddlCampaign_SelectedIndexChanged" />
    <asp:ListBox ID="ddlFileName" runat="server" SelectionMode="Multiple" />
    <asp:ListBox ID="ddlLastDisposition" runat="server" SelectionMode="Multiple" />
    <asp:ListBox ID="Hangup_Cause" runat="server" SelectionMode="Multiple" />
    <asp:DropDownList ID="Disposition" runat="server" />
    <asp:DropDownList ID="Except_Disposition" runat="server" />
    <asp:DropDownList ID="Attempts_Operator" runat="server"><asp:ListItem>=</asp:ListItem><asp:ListItem Text="&gt;" /><asp:ListItem Text="&lt;" /><asp:ListItem Text="&gt;=" /><asp:ListItem Text="&lt;=" /></asp:DropDownList>
    <asp:TextBox ID="No_of_Attempts" runat="server" />
    <asp:RadioButtonList ID="rdoType" runat="server"><asp:ListItem Selected="True">All</asp:ListItem><asp:ListItem Value="NULL">Not Allocated</asp:ListItem><asp:ListItem Value="NOT NULL">Allocated</asp:ListItem></asp:RadioButtonList>
    <asp:RadioButtonList ID="rdoCallType" runat="server"><asp:ListItem Selected="True">All</asp:ListItem><asp:ListItem Value="True">Dialed</asp:ListItem><asp:ListItem Value="False">Not Dialed</asp:ListItem><asp:ListItem>Call Back</asp:ListItem></asp:RadioButtonList>
    <asp:RadioButtonList ID="rdoCallStatus" runat="server"><asp:ListItem Selected="True">All</asp:ListItem><asp:ListItem Value="True">Connected</asp:ListItem><asp:ListItem Value="False">Not Connected</asp:ListItem></asp:RadioButtonList>
    <asp:DropDownList ID="Call_Again_Type" runat="server"><asp:ListItem>--Select--</asp:ListItem><asp:ListItem>Admin User</asp:ListItem></asp:DropDownList>
    <asp:CheckBox ID="chkIsDND" runat="server" />
    <asp:CheckBox ID="chkAgentDNC" runat="server" />
    <asp:CheckBox ID="chkLastCallTimeNull" runat="server" />
    <asp:CheckBox ID="chkDisplayAll" runat="server" />
    <asp:TextBox ID="LastIVRDigit" runat="server" />
    <asp:TextBox ID="txtFileDate" runat="server" /><cc1:CalendarExtender ID="txtFileDate_CalendarExtender" runat="server" TargetControlID="txtFileDate" Format="dd/MM/yyyy" /><asp:DropDownList ID="filedateHr" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList><asp:DropDownList ID="filedateMm" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>45</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="txtFileDateTo" runat="server" /><cc1:CalendarExtender ID="txtFileDateTo_CalendarExtender" runat="server" TargetControlID="txtFileDateTo" Format="dd/MM/yyyy" /><asp:DropDownList ID="fileDateToHr" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList><asp:DropDownList ID="fileDatetoMm" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>45</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="Call_Again_Time" runat="server" /><cc1:CalendarExtender ID="Call_Again_Time_CalendarExtender" runat="server" TargetControlID="Call_Again_Time" Format="dd/MM/yyyy" /><asp:DropDownList ID="Call_Again_TimeHH" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList><asp:DropDownList ID="Call_Again_TimeMM" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>45</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="Call_Again_TimeTo" runat="server" /><cc1:CalendarExtender ID="Call_Again_TimeTo_CalendarExtender" runat="server" TargetControlID="Call_Again_TimeTo" Format="dd/MM/yyyy" /><asp:DropDownList ID="Call_Again_TimeToHH" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList><asp:DropDownList ID="Call_Again_TimeToMM" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>45</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="calldateFrom" runat="server" /><cc1:CalendarExtender ID="calldateFrom_CalendarExtender" runat="server" TargetControlID="calldateFrom" Format="dd/MM/yyyy" /><asp:DropDownList ID="fromHr" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList><asp:DropDownList ID="fromMm" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>45</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="calldateTo" runat="server" /><cc1:CalendarExtender ID="calldateTo_CalendarExtender" runat="server" TargetControlID="calldateTo" Format="dd/MM/yyyy" /><asp:DropDownList ID="toHr" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList><asp:DropDownList ID="toMm" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>45</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="SAN_InsertDate" runat="server" /><cc1:CalendarExtender ID="SAN_InsertDate_CalendarExtender" runat="server" TargetControlID="SAN_InsertDate" Format="dd/MM/yyyy" /><asp:DropDownList ID="SAN_InsertDateHr" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList><asp:DropDownList ID="SAN_InsertDateMM" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>45</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="SAN_InsertDate_To" runat="server" /><cc1:CalendarExtender ID="SAN_InsertDate_To_CalendarExtender" runat="server" TargetControlID="SAN_InsertDate_To" Format="dd/MM/yyyy" /><asp:DropDownList ID="SAN_InsertDate_To_Hr" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList><asp:DropDownList ID="SAN_InsertDate_To_MM" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>45</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="txtNoofRecords" runat="server" />
    <asp:PlaceHolder ID="PlaceHolder_Master" runat="server" />
    <asp:ImageButton ID="imgBtnSearch" runat="server" OnClick="imgBtnSearch_Click" />
    <asp:ImageButton ID="printButton" runat="server" OnClick="printButton_Click" />
    <asp:ImageButton ID="printExcel" runat="server" OnClick="printExcel_Click" />
    <asp:ImageButton ID="printWord" runat="server" OnClick="printWord_Click" />
    <asp:CheckBox ID="Apply_All" runat="server" />
    <asp:DropDownList ID="ddlAgentName" runat="server" />
    <asp:DropDownList ID="ddlAgentId" runat="server" />
    <asp:Button ID="btnAllocate" runat="server" Text="Allocate" OnClick="btnAllocate_Click" />
    <asp:Button ID="btnDeallocate" runat="server" Text="Deallocate" OnClick="btnDeallocate_Click" />
    <asp:Button ID="btnStop" runat="server" Text="Stop" OnClick="btnStop_Click" />
    <asp:Button ID="btnDialAgain" runat="server" Text="Dial Again" OnClick="btnDialAgain_Click" />
    <asp:Button ID="RemoveDNCByAgent" runat="server" Text="Remove DNC" OnClick="RemoveDNCByAgent_Click" />
    <asp:DropDownList ID="ddlCampaignName" runat="server" />
    <asp:Button ID="btnAllocateCampaign" runat="server" Text="Allocate Campaign" OnClick="btnAllocateCampaign_Click" />
    <asp:DropDownList ID="Branch_Name" runat="server" />
    <asp:DropDownList ID="BranchName" runat="server" />
    <asp:Button ID="btnAllocateBranch" runat="server" Text="Allocate Branch" OnClick="btnAllocateBranch_Click" />
    <asp:Button ID="Deallocate_Branch" runat="server" Text="Deallocate Branch" OnClick="Deallocate_Branch_Click" />
    <asp:TextBox ID="CallbackDate" runat="server" /><cc1:CalendarExtender ID="CallbackDate_CalendarExtender" runat="server" TargetControlID="CallbackDate" Format="dd/MM/yyyy" /><asp:DropDownList ID="CallbackTimehh" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList><asp:DropDownList ID="CallbackTimeMM" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>45</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
    <asp:Button ID="Allocate_CallBack" runat="server" Text="Allocate Callback" OnClick="Allocate_CallBack_Click" />
    <asp:Button ID="Deallocate_Callback" runat="server" Text="Deallocate Callback" OnClick="Deallocate_Callback_Click" />
    <asp:Button ID="btnStartCalling" runat="server" Text="Start Calling" OnClick="btnStartCalling_Click" />
    <asp:Button ID="btnStopCalling" runat="server" Text="Stop Calling" OnClick="btnStopCalling_Click" />
    <asp:Button ID="btnDeleteAll" runat="server" Text="Delete All" OnClick="btnDeleteAll_Click" />
    <asp:Button ID="btnDeleteFromCampaign" runat="server" Text="Delete From Campaign" OnClick="btnDeleteFromCampaign_Click" />
    <asp:Button ID="btnExcelDownload" runat="server" Text="Excel" OnClick="btnExcelDownload_Click" />
    <asp:Button ID="btnBulkEmail" runat="server" Text="Bulk Email" OnClick="btnBulkEmail_Click" />
    <asp:Button ID="btnPopup1" runat="server" Text="SMS" />
    <asp:Panel ID="Panel1" runat="server">
      <asp:DropDownList ID="SMS_Template" runat="server" AutoPostBack="true" OnSelectedIndexChanged="SMS_Template_SelectedIndexChanged" />
      <asp:TextBox ID="SMS_Message" runat="server" TextMode="MultiLine" />
      <asp:Button ID="btnSendSMS" runat="server" Text="Send SMS" OnClick="btnSendSMS_Click" />
      <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
    </asp:Panel>
    <cc1:ModalPopupExtender ID="ModalPopupExtender1" runat="server" TargetControlID="btnPopup1" PopupControlID="Panel1" />
    <asp:Button ID="btnPopup2" runat="server" Text="Delete" />
    <asp:Panel ID="Panel2" runat="server">
      <asp:Label ID="Delete_Option" runat="server" />
      <asp:TextBox ID="Admin_Password" runat="server" TextMode="Password" />
      <asp:Button ID="btnOk" runat="server" Text="Ok" OnClick="btnOk_Click" />
    </asp:Panel>
    <cc1:ModalPopupExtender ID="Modalpopupextender2" runat="server" TargetControlID="btnPopup2" PopupControlID="Panel2" />
    <asp:Button ID="btnPopup3" runat="server" Text="Email" />
    <asp:Panel ID="Panel3" runat="server">
      <asp:DropDownList ID="Email_Account" runat="server" />
      <asp:DropDownList ID="Email_Template" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Email_Template_SelectedIndexChanged" />
      <asp:TextBox ID="Email_Subject" runat="server" />
      <cc2:Editor ID="Email_Content" runat="server" />
      <asp:Button ID="btnSendEmail" runat="server" Text="Send Email" OnClick="btnSendEmail_Click" />
      <asp:TextBox ID="txtNewFileName" runat="server" />
      <asp:Button ID="btnFileName_Ok" runat="server" Text="Ok" OnClick="btnFileName_Ok_Click" />
    </asp:Panel>
    <cc1:ModalPopupExtender ID="Modalpopupextender3" runat="server" TargetControlID="btnPopup3" PopupControlID="Panel3" />
    <asp:GridView ID="GridView1" runat="server" AllowSorting="true" OnSorting="GridView1_Sorting" OnRowDataBound="GridView1_RowDataBound"><Columns>
      <asp:TemplateField>
        <HeaderTemplate><asp:CheckBox ID="SelectAll" runat="server" /></HeaderTemplate>
        <ItemTemplate><asp:CheckBox ID="SelectAll" runat="server" ToolTip='<%# Eval("CSrNo") %>' /></ItemTemplate>
      </asp:TemplateField>
    </Columns></asp:GridView>
  </ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>
