<%@ Page Language="C#" Inherits="Report" %>
<%@ Register Assembly="CrystalDecisions.Web" Namespace="CrystalDecisions.Web" TagPrefix="CR" %>
<html>
<body>
<form id="form1" runat="server">
<asp:Label ID="lblmsg" runat="server" />
<CR:CrystalReportViewer ID="CrystalReportViewer1" runat="server" />
</form>
</body>
</html>
