<%@ Page Language="C#" Inherits="AgentReport" MasterPageFile="~/MasterPage.master" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:ScriptManagerProxy ID="ScriptManagerProxy1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Label ID="lblProcessName" runat="server" />
    <asp:DropDownList ID="Report_Name" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Report_Name_SelectedIndexChanged" />
    <asp:DropDownList ID="Campaign_Name" runat="server" />
    <asp:DropDownList ID="Agent_Name" runat="server" />
    <asp:DropDownList ID="Disposition" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Disposition_SelectedIndexChanged" />
    <asp:DropDownList ID="Sub_Disposition" runat="server" />
    <asp:TextBox ID="Start_Time" runat="server" />
    <cc1:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="Start_Time" Format="dd/MM/yyyy" />
    <asp:DropDownList ID="start_timeHr" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList>
    <asp:DropDownList ID="starttimeMm" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="End_Time" runat="server" />
    <cc1:CalendarExtender ID="End_Time_CalendarExtender" runat="server" TargetControlID="End_Time" Format="dd/MM/yyyy" />
    <asp:DropDownList ID="end_timeHr" runat="server"><asp:ListItem>23</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>00</asp:ListItem></asp:DropDownList>
    <asp:DropDownList ID="end_timeMm" runat="server"><asp:ListItem>59</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>00</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="Extention_No" runat="server" />
    <asp:RadioButtonList ID="RbtCallType" runat="server"><asp:ListItem Selected="True">All</asp:ListItem><asp:ListItem>Call Back</asp:ListItem><asp:ListItem>Called</asp:ListItem><asp:ListItem>Dialed</asp:ListItem><asp:ListItem>Not Dialed</asp:ListItem><asp:ListItem>Missed</asp:ListItem><asp:ListItem>Incoming</asp:ListItem><asp:ListItem>Outgoing</asp:ListItem></asp:RadioButtonList>
    <asp:RadioButtonList ID="rbDisposed" runat="server"><asp:ListItem>System Disposed</asp:ListItem><asp:ListItem>Agent Disposed</asp:ListItem><asp:ListItem Selected="True">All</asp:ListItem></asp:RadioButtonList>
    <asp:Label ID="lbghtest" runat="server" />
    <asp:Label ID="lblByMasterField" runat="server" />
    <asp:PlaceHolder ID="PlaceHolder_Master" runat="server" />
    <asp:PlaceHolder ID="PlaceHolder_Log" runat="server" />
    <asp:Label ID="Hide_Phone_No" runat="server" Visible="false" />
    <asp:CheckBox ID="Mask_Email_Id" runat="server" Visible="false" />
    <asp:Label ID="Agent_CallLog_Report_Days" runat="server" Visible="false" />
    <asp:CheckBoxList ID="rdoReportFields" runat="server"><asp:ListItem>All</asp:ListItem><asp:ListItem>Master</asp:ListItem><asp:ListItem>Log</asp:ListItem><asp:ListItem Value="CallStatus">Disposition</asp:ListItem></asp:CheckBoxList>
    <asp:RadioButtonList ID="rdoReportOption" runat="server"><asp:ListItem Selected="True">All</asp:ListItem><asp:ListItem>Last Call</asp:ListItem><asp:ListItem>Recording</asp:ListItem></asp:RadioButtonList>
    <asp:RadioButtonList ID="RdBtnSearchType" runat="server"><asp:ListItem Selected="True">And</asp:ListItem><asp:ListItem>Or</asp:ListItem></asp:RadioButtonList>
    <asp:TextBox ID="txtRecordPerPage" runat="server" Text="100" />
    <asp:ImageButton ID="imgBtnSearch" runat="server" OnClick="imgBtnSearch_Click" />
    <asp:Label ID="lblMessage" runat="server" />
  </ContentTemplate></asp:UpdatePanel>
</asp:Content>
