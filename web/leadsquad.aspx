<%@ Page Language="C#" Inherits="leadsquad" %>
