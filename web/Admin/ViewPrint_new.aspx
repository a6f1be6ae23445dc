<%@ Page Language="C#" Inherits="Admin_ViewPrint" %>
<%@ Register Assembly="CrystalDecisions.Web" Namespace="CrystalDecisions.Web" TagPrefix="CR" %>
<html><body><form id="form1" runat="server">
  <CR:CrystalReportViewer ID="CrystalReportViewer1" runat="server" OnUnload="CrystalReportViewer1_Unload" />
</form></body></html>
