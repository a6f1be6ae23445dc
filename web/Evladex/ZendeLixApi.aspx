<%@ Page Language="C#" Inherits="Evladex_ZendeLixApi" %>
