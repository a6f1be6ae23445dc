<%@ Page Language="C#" Inherits="TalviRa_PolicyData" %>
<html><body><form runat="server"></form></body></html>
