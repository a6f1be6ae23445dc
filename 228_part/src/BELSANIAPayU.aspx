<%@ Page Language="C#" AutoEventWireup="true" CodeFile="ATMADM_Merchant_ATML_App_Web_byrpayu.aspx.20e71e56.cs" Inherits="BELSANIA_BELSANIAPayU" %>

<!DOCTYPE html>

<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title></title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
