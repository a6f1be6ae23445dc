<%@ Page Language="C#" Inherits="ProgressiveDialing" %>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
  <asp:ScriptManager ID="ScriptManager1" runat="server" />
  <table id="SoftwareBackColor" runat="server"><tr><td>
    <div id="ShowError" runat="server" visible="false"><asp:Label ID="ErrorMessage" runat="server" /></div>
    <asp:Panel ID="PanelAlwaysVisible" runat="server" />
    <asp:PlaceHolder ID="PlaceHolder1" runat="server" />
    <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
    <asp:Button ID="btnStartCalling" runat="server" Text="Start Calling" OnClick="btnStartCalling_Click" />
    <asp:GridView ID="gvSearchResults" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvNeedToCall_RowDataBound" />
  </td></tr></table>
</form>
</body>
</html>
