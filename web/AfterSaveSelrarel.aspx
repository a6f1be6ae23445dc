<%@ Page Language="C#" Inherits="AfterSaveSelrarel" %>
<html>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
