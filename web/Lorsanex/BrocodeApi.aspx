<%@ Page Language="C#" Inherits="Lorsanex_BrocodeApi" %>
