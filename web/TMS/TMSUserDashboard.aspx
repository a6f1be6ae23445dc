<%@ Page Language="C#" Inherits="TMS_TMSUserDashboard" %>
<html>
<head id="Head" runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <asp:Image ID="Company_Logo" runat="server" />
  <asp:LoginName ID="LoginName1" runat="server" />
  <asp:Label ID="lblSoftwareVersion" runat="server" />
  <asp:HyperLink ID="HyperLink2" runat="server" />
  <asp:HyperLink ID="HyperLink1" runat="server" />
  <asp:LoginStatus ID="LoginStatus2" runat="server" />
  <asp:LinkButton ID="LinkButton1" runat="server" />
  <asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
    <asp:Timer ID="Timer1" runat="server" Enabled="false" OnTick="Timer1_Tick" />
    <span id="InitialStatus" runat="server" /> <asp:LinkButton ID="lnkinitialstatus" runat="server" Text="Initial Status" OnClick="lnkinitialstatus_Click" />
    <span id="NonFinalStatus" runat="server" /> <asp:LinkButton ID="lnknonfinalstatus" runat="server" Text="Non Final Status" OnClick="lnknonfinalstatus_Click" />
    <span id="FinalStatus" runat="server" /> <asp:LinkButton ID="lnkfinalstatus" runat="server" Text="Final Status" OnClick="lnkfinalstatus_Click" />
    <div id="ShowError" runat="server" visible="false"><asp:Label ID="ErrorMessage" runat="server" /></div>
    <asp:GridView ID="gvSearchResult" runat="server" OnRowDataBound="gvSearchResult_RowDataBound" />
  </ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>
