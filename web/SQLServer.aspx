<%@ Page Language="C#" Inherits="SQLServer" %>
