<%@ Page Language="C#" Inherits="Evladex_dordevosmsapi" %>
