<%@ Page Language="C#" Inherits="JalraBex_getIMStatus" %>
