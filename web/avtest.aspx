<%@ Page Language="C#" Inherits="avtest" %>
<html>
<body>
    <form id="form1" runat="server">
        <asp:TextBox ID="txtphoneNo" runat="server" />
        <asp:Button ID="btnaudioCall" runat="server" Text="Audio Call" OnClick="btnaudioCall_Click" />
        <asp:Button ID="btnvideocall" runat="server" Text="Video Call" OnClick="btnvideocall_Click" />
    </form>
</body>
</html>
