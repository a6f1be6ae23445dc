<%@ Page Language="C#" Inherits="DorteNo_apfapi" %>
