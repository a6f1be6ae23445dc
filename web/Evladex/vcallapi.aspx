<%@ Page Language="C#" Inherits="Evladex_vcallapi" %>
