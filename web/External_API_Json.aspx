<%@ Page Language="C#" Inherits="External_API_Json" %>
