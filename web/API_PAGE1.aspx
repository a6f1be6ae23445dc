<%@ Page Language="C#" Inherits="API_PAGE1" %>
