<%@ Page Language="C#" Inherits="DynamicAppAPI" %>
