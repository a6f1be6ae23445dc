<%@ Page Language="C#" Inherits="SQLServer1" %>
