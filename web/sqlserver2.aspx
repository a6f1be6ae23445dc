<%@ Page Language="C#" Inherits="sqlserver2" %>
