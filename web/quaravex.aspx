<%@ Page Language="C#" Inherits="quaravex" %>
