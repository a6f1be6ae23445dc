<%@ Page Language="C#" Inherits="Qa_Default2" %>
<html>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
<span id="lblWeekWise" runat="server"></span>
<ul>
  <li id="liagentwise" runat="server">Agent Wise Graph</li>
  <li id="lidefectanalysis" runat="server">Defect Analysis</li>
  <li id="liftrstatus" runat="server">FTR Status</li>
  <li id="litimewisescore" runat="server">Team Wise Score</li>
  <li id="lisalewise" runat="server">Sale Wise</li>
  <li id="liperformers" runat="server">Performers</li>
  <li id="lidqr" runat="server">DQR</li>
  <li id="liqawise" runat="server">QA Wise</li>
  <li id="litlwise" runat="server">TL Wise</li>
  <li id="liagentwisedetails" runat="server">Agent Wise Summary</li>
</ul>
</form>
</body>
</html>
