<%@ Page Language="C#" Inherits="ExternalAPI" %>
