<%@ Page Language="C#" Inherits="FcsAftersave" %>
<form id="form1" runat="server"></form>
