<%@ Page Language="C#" Inherits="rendaro" %>
