<%@ Page Language="C#" Inherits="Evladex_dordevoVYMOapi" %>
