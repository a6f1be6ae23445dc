<%@ Page Language="C#" Inherits="Admin_fenestrationAPI" %>
