<%@ Page Language="C#" Inherits="acsdialno" %>
