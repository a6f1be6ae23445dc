<%@ Page Language="C#" Inherits="Evladex_UpdateEvladex" %>
