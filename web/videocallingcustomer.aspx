<%@ Page Language="C#" Inherits="videocallingcustomer" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Image ID="companylogo" runat="server" />
<asp:UpdatePanel ID="UpdatePanel" runat="server"><ContentTemplate>
<div id="sanmaindiv" runat="server"><iframe id="sanvCalling" runat="server"></iframe></div>
<asp:Timer ID="timer_1" runat="server" Interval="5000" Enabled="false" OnTick="timer_1_Tick" />
<asp:Label ID="lblvideoUrl" runat="server" /><asp:Label ID="MID" runat="server" /><asp:Label ID="PID" runat="server" /><asp:Label ID="CID" runat="server" />
<asp:Label ID="EXtNo" runat="server" /><asp:Label ID="sVID" runat="server" /><asp:Label ID="callType" runat="server" />
</ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>
