<%@ Page Language="C#" Inherits="Evladex_netcore" %>
