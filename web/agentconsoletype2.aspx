<%@ Page Language="C#" Inherits="agentconsoletype2" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="cc1" %>
<html>
<head id="Head" runat="server"><title>Agent Console</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<table id="SoftwareBackColor" runat="server"><tr><td>
<asp:Image ID="Company_Logo" runat="server" />
<asp:LoginName ID="LoginName1" runat="server" />
<asp:Label ID="lblSoftwareVersion" runat="server" />
<asp:HyperLink ID="HyperLink2" runat="server" />
<asp:HyperLink ID="Report" runat="server" />
<asp:LoginStatus ID="LoginStatus2" runat="server" OnLoggingOut="LoginStatus2_LoggingOut" />
<asp:LinkButton ID="LinkButton1" runat="server" />
</td></tr></table>
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:Timer ID="Timer1" runat="server" Interval="60000" OnTick="Timer1_Tick" />
<asp:Button ID="btnTime" runat="server" />
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="UpdatePanel2" runat="server" UpdateMode="Conditional"><ContentTemplate>
<table id="CallingTable" runat="server"><tr><td>
<asp:Button ID="btnAgentState" runat="server" OnClick="btnAgentState_Click" />
<asp:Label ID="lblBreakTimer" runat="server" />
<asp:Label ID="lblbreak" runat="server" Visible="false" />
<asp:Label ID="Label2" runat="server" />
<asp:DropDownList ID="ddlBreak" runat="server" Visible="false" />
<asp:CompareValidator ID="CompareValidator2" runat="server" ControlToValidate="ddlBreak" Operator="NotEqual" ValueToCompare="0" Enabled="false" />
<cc1:ValidatorCalloutExtender ID="ValidatorCalloutExtender2" runat="server" TargetControlID="CompareValidator2" />
</td></tr></table>
</ContentTemplate></asp:UpdatePanel>
<asp:UpdatePanel ID="UpdatePanel3" runat="server"><ContentTemplate>
<asp:Label ID="lblLoinId" runat="server" />
<asp:Label ID="lblLoginTime" runat="server" />
<asp:Label ID="lblExtentionNo" runat="server" />
<asp:Label ID="lblBreakTime" runat="server" />
<asp:Label ID="lblwrap" runat="server" />
<asp:Label ID="lblExtentionStatus" runat="server" />
<asp:Label ID="lblCampaign" runat="server" />
<asp:Label ID="lblTerminal" runat="server" />
<div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
</ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>
