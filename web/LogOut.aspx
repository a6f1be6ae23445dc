<%@ Page Language="C#" Inherits="LogOut" %>
