<%@ Page Language="C#" AutoEventWireup="true" Inherits="StreamLine" %>

<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head id="Head1" runat="server">
    <title>StreamLine</title>
</head>
<body>
    <form id="form1" runat="server">
        <div>
            <asp:Button ID="btnToExcel" runat="server" Text="Export" OnClick="btnToExcel_Click" />
            <asp:GridView ID="gvResult" runat="server" AutoGenerateColumns="true">
            </asp:GridView>
        </div>
    </form>
</body>
</html>
