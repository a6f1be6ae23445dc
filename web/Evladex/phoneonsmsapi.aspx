<%@ Page Language="C#" Inherits="Evladex_phoneonsmsapi" %>
