<%@ Page Language="C#" Inherits="Evladex_WELTETROSelveto" %>
