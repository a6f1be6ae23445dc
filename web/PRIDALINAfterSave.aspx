<%@ Page Language="C#" AutoEventWireup="true" CodeFile="PRIDALINAfterSave.aspx.cs" Inherits="PRIDALINAfterSave" %>

<!DOCTYPE html>

<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title></title>
</head>
<body>
    <form id="form1" runat="server">
    <div>
    </div>
    </form>
</body>
</html>
