<%@ Page Language="C#" Inherits="SampleFileLog" %>
<html>
<head runat="server"><title>Sample File</title></head>
<body>
<form id="form1" runat="server">
  <div id="ShowError" runat="server"><asp:Label ID="ErrorMessage" runat="server" /></div>
  <asp:Label ID="lblAddRight" runat="server" Visible="false" />
  <asp:Label ID="lblEditRight" runat="server" Visible="false" />
  <asp:Label ID="lblDelRight" runat="server" Visible="false" />
  <asp:DropDownList ID="ddlProcessName" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProcessName_SelectedIndexChanged" />
  <asp:Label ID="processname" runat="server" />
  <asp:DropDownList ID="FileFormat" runat="server">
    <asp:ListItem>--Select--</asp:ListItem>
    <asp:ListItem Value=".xls">Excel</asp:ListItem>
    <asp:ListItem Value=".csv">CSV</asp:ListItem>
    <asp:ListItem Value=".txt">Text</asp:ListItem>
  </asp:DropDownList>
  <asp:Button ID="btnGetFile" runat="server" Text="Get File" OnClick="btnGetFile_Click" />
  <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
  <asp:GridView ID="gvSampleFile" runat="server" />
</form>
</body>
</html>
