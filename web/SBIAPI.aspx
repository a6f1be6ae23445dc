<%@ Page Language="C#" Inherits="SBIAPI" %>
