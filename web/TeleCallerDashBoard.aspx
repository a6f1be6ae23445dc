<%@ Page Language="C#" Inherits="ASP.TeleCallerDashBoard" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head id="Head" runat="server"><title>Dashboard</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<table id="SoftwareBackColor" runat="server"><tr><td>
<asp:Image ID="Company_Logo" runat="server" /><asp:LoginName ID="LoginName1" runat="server" /><asp:Label ID="lblSoftwareVersion" runat="server" />
<asp:HyperLink ID="HyperLink2" runat="server" /><asp:HyperLink ID="Report" runat="server" />
<asp:LoginStatus ID="LoginStatus2" runat="server" OnLoggingOut="LoginStatus2_LoggingOut" /><asp:LinkButton ID="LinkButton1" runat="server" />
</td></tr></table>
<asp:UpdatePanel ID="UpdatePanel3" runat="server"><ContentTemplate>
<asp:Label ID="lblLoinId" runat="server" /><asp:Label ID="lblLoginTime" runat="server" /><asp:Label ID="lblExtentionNo" runat="server" />
<asp:Label ID="lblBreakTime" runat="server" /><asp:Label ID="lblwrap" runat="server" /><asp:Label ID="lblExtentionStatus" runat="server" />
<asp:Label ID="lblCampaign" runat="server" /><asp:Label ID="lblTerminal" runat="server" />
<asp:Timer ID="Timer1" runat="server" Interval="10000" OnTick="Timer1_Tick" />
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="UpdatePanel2" runat="server" UpdateMode="Conditional"><ContentTemplate>
<cc1:TabContainer ID="TabContainer1" runat="server" ActiveTabIndex="5" AutoPostBack="true" OnActiveTabChanged="TabContainer1_ActiveTabChanged">
<cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Campaign"><ContentTemplate><asp:GridView ID="gvDispositionCampaign" runat="server" /></ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel2" runat="server" HeaderText="Today"><ContentTemplate><asp:GridView ID="gvDispositionToday" runat="server" /><asp:Button ID="btnRefresh" runat="server" Text="Refresh" OnClick="btnRefresh_Click" /></ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel3" runat="server" HeaderText="Missed Call"><ContentTemplate><asp:GridView ID="gvMissedCall" runat="server" /></ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel4" runat="server" HeaderText="Callback"><ContentTemplate><asp:GridView ID="gvCallBack" runat="server" OnRowDeleting="gvCallBack_RowDeleting" /></ContentTemplate></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel5" runat="server" HeaderText="-"><ContentTemplate /></cc1:TabPanel>
<cc1:TabPanel ID="TabPanel6" runat="server" HeaderText="Script"><ContentTemplate><asp:Literal ID="LiteralScript" runat="server" /></ContentTemplate></cc1:TabPanel>
</cc1:TabContainer>
</ContentTemplate></asp:UpdatePanel>
<div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
</form>
</body>
</html>
