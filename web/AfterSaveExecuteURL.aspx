<%@ Page Language="C#" Inherits="AfterSaveExecuteURL" %>
<html>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
