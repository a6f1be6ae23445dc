<%@ Page Language="C#" Inherits="AfterSaveAPI" %>
<form id="form1" runat="server"></form>
