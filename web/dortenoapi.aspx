<%@ Page Language="C#" Inherits="dortenoapi" %>
