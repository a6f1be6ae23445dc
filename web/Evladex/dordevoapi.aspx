<%@ Page Language="C#" Inherits="Evladex_dordevoapi" %>
