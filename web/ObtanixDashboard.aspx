<%@ Page Language="C#" Inherits="ObtanixDashboard" %>
<html><body><form id="form1" runat="server"><asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
<asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
</form></body></html>
