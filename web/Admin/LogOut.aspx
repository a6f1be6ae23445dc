<%@ Page Language="C#" Inherits="Admin_LogOut" %>
