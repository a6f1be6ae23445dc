<%@ Page Language="C#" Inherits="Evladex_AlraLio" %>
