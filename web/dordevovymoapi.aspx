<%@ Page Language="C#" Inherits="dordevovymoapi" %>
