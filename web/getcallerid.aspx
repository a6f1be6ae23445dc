<%@ Page Language="C#" Inherits="GeCallerId" %>
