<%@ Page Language="C#" Inherits="JalraBex_Jalrabexapi" %>
