<%@ Page Language="C#" Inherits="_Default" %>
<html>
<head runat="server"><title></title></head>
<body>
  <iframe id="frmMain" name="frmMain" src="<%= sPageName %>" style="width:100%;height:100%"></iframe>
</body>
</html>
