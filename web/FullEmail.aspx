<%@ Page Language="C#" Inherits="FullEmail" %>
<html><head runat="server"><title>Email</title></head><body>
<form id="form1" runat="server">
<asp:Label ID="lblSrNo" runat="server" />
<asp:Label ID="lblFromEMail" runat="server" />
<asp:Label ID="lblToEMail" runat="server" />
<asp:Label ID="lblDate" runat="server" />
<asp:Label ID="lblSubject" runat="server" />
<asp:Literal ID="ltrMessage" runat="server" />
</form></body></html>
