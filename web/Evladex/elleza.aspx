<%@ Page Language="C#" Inherits="Evladex_elleza" %>
<html>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
