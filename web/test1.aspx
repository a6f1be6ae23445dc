<%@ Page Language="C#" AutoEventWireup="true" Inherits="test1" %>

<!DOCTYPE html>

<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title></title>
</head>
<body>
    <form id="form1" runat="server">
        <div>
            <asp:TextBox ID="txt1" runat="server"></asp:TextBox>
            <asp:DropDownList ID="ddll" runat="server"></asp:DropDownList>
            <asp:TextBox ID="PricePerWordExtra" runat="server"></asp:TextBox>
            <asp:TextBox ID="Price" runat="server"></asp:TextBox>
            <asp:TextBox ID="Totamt" runat="server"></asp:TextBox>
            <asp:TextBox ID="TextBox1" runat="server"></asp:TextBox>
        </div>
    </form>
</body>
</html>
